// Stand-in for the Unity engine: Random, one shared sequence that InitState fixes.
namespace UnityEngine
{
	public static class Random
	{
		private const int ResetSeed = 0;

		private static System.Random generator = new System.Random();

		/// <summary> Starts the sequence again from this seed. </summary>
		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		/// <summary> Used by Engine.Reset: the same fixed seed every time. </summary>
		internal static void Reset()
		{
			InitState(ResetSeed);
		}

		/// <summary> A float in 0..1, both ends included. </summary>
		public static float value => (float)generator.Next(0, 16777217) / 16777216f;

		/// <summary> A float in min..max, both ends included. </summary>
		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		/// <summary> An int in min..max-1; min when max is not above min. </summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (maxExclusive <= minInclusive)
			{
				return minInclusive;
			}
			return generator.Next(minInclusive, maxExclusive);
		}
	}
}
