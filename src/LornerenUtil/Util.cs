using System.Collections.Generic;

namespace LornerenUtil
{
	public class Util
	{
		private static System.Random s_random = new System.Random();

		/// <summary>
		/// min to max - 1; max is left out. For example, Rand(1, 10) gives 1 to 9.
		/// </summary>
		public static int Rand(int min, int max)
		{
			return s_random.Next(min, max);
		}

		/// <summary>
		/// min to max.
		/// </summary>
		public static float RandFloat(float min, float max)
		{
			return min + (float)s_random.NextDouble() * (max - min);
		}

		/// <summary>
		/// Shuffles the list in place (Fisher-Yates) and returns it.
		/// </summary>
		public static List<T> Shuffle<T>(List<T> list)
		{
			for (int i = list.Count - 1; i > 0; --i)
			{
				int j = s_random.Next(0, i + 1);
				T temp = list[i];
				list[i] = list[j];
				list[j] = temp;
			}
			return list;
		}
	}
}
