// Stand-in for the Unity engine's Random: a seedable pseudo-random source.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random source = new System.Random();

		public static int seed
		{
			set { source = new System.Random(value); }
		}

		// Minimum inclusive, maximum exclusive (as Unity's int overload).
		public static int Range(int min, int max)
		{
			return max <= min ? min : source.Next(min, max);
		}

		// Both ends inclusive.
		public static float Range(float min, float max)
		{
			return min + (float)source.NextDouble() * (max - min);
		}
	}
}
