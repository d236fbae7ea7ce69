// Stand-in of the game engine's Random (the engine cannot be had here).

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// max is excluded; min is returned when max <= min.
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive) return minInclusive;
			return rng.Next(minInclusive, maxExclusive);
		}
	}
}
