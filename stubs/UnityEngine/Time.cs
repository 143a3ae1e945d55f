// Stand-in for the Unity engine: game time, advanced by the frame loop.
namespace UnityEngine
{
	public static class Time
	{
		private static double timeValue;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float time
		{
			get { return (float)timeValue; }
		}

		public static double timeAsDouble
		{
			get { return timeValue; }
		}

		public static float deltaTime
		{
			get;
			internal set;
		}

		public static float unscaledDeltaTime
		{
			get;
			private set;
		}

		public static int frameCount
		{
			get;
			private set;
		}

		/// <summary>
		/// Unlike Unity, which caps deltaTime at maximumDeltaTime, time here moves by exactly the
		/// delta passed in.
		/// </summary>
		internal static void Advance(float delta)
		{
			frameCount++;
			unscaledDeltaTime = delta;
			deltaTime = delta * timeScale;
			timeValue += deltaTime;
		}

		internal static void Reset()
		{
			timeValue = 0;
			timeScale = 1f;
			deltaTime = 0;
			unscaledDeltaTime = 0;
			frameCount = 0;
		}
	}
}
