/*
 * Process-wide switch and single callback for integrity failures. SetCallback turns checking on
 * and replaces any earlier handler, and NotifyFalsification invokes the handler if one is set.
 */
namespace CytaVan
{
	internal static class NotifyEvent
	{
		public static bool bEnable;
		public static event CallbackFalsificationNotify CallbackFalsificationNotifyHandler;

		public delegate void CallbackFalsificationNotify();

		public static void NotifyFalsification()
		{
			if (NotifyEvent.CallbackFalsificationNotifyHandler != null)
			{
				NotifyEvent.CallbackFalsificationNotifyHandler();
			}
		}

		public static void SetCallback(CallbackFalsificationNotify callback)
		{
			bEnable = true;
			CallbackFalsificationNotifyHandler = callback;
		}
	}
}
