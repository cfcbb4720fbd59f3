// Stand-in for the Unity engine: Random, seeded so that runs repeat (InitState sets the seed).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static float value => (float)rng.NextDouble();

		// max exclusive; with max < min the result lies in (max, min]
		public static int Range(int min, int max) =>
			max > min ? min + rng.Next(max - min) : max < min ? min - rng.Next(min - max) : min;

		// max inclusive
		public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next(0x1000001) / (double)0x1000000);
	}
}
