// Stand-in for UnityEngine.Random (Unity engine is not available here): a seedable generator;
// Range(float, float) includes both ends, Range(int, int) excludes max.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator = new System.Random();
		static int currentSeed = Environment.TickCount;

		public static void InitState(int seed) { currentSeed = seed; generator = new System.Random(seed); }

		public static int seed { get { return currentSeed; } set { InitState(value); } }

		// [0, 1] inclusive, as Unity documents.
		public static float value { get { return (float)(generator.Next(0, 16777217) / 16777216.0); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return generator.Next(min, max);
		}
	}
}
