// Stand-in for the Android native plug-in's singleton holder: one plain instance per type, made on first use.

public static class SA_Singleton<T> where T : new()
{
	private static T s_instance;
	private static bool s_created = false;

	public static T instance
	{
		get
		{
			if (!s_created)
			{
				s_instance = new T();
				s_created = true;
			}
			return s_instance;
		}
	}
}
