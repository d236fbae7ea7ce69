// Stand-in of the game engine's Random (the engine cannot be had here).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int currentSeed;

		public static int seed
		{
			get { return currentSeed; }
			set { InitState(value); }
		}

		public static void InitState(int newSeed)
		{
			currentSeed = newSeed;
			rng = new System.Random(newSeed);
		}

		// Uniform in [0, 1], both ends included.
		public static float value
		{
			get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); }
		}

		// Both ends included.
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		// max is excluded; min is returned when max <= min.
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive) return minInclusive;
			return rng.Next(minInclusive, maxExclusive);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float r = MathF.Sqrt(value);
				float angle = value * 2f * MathF.PI;
				return new Vector2(r * MathF.Cos(angle), r * MathF.Sin(angle));
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float zc = Range(-1f, 1f);
				float angle = value * 2f * MathF.PI;
				float r = MathF.Sqrt(MathF.Max(0f, 1f - zc * zc));
				return new Vector3(r * MathF.Cos(angle), r * MathF.Sin(angle), zc);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * MathF.Cbrt(value); }
		}
	}
}
