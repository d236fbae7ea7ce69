// Stand-in of the game engine's Time (the engine cannot be had here).
namespace UnityEngine
{
	/// <summary>
	/// Clocks advanced by EngineHost.Step. Scaled time follows timeScale; realtimeSinceStartup is
	/// the sum of the host's unscaled frame times. Inside FixedUpdate and the contact pass, time is
	/// the fixed clock and deltaTime is fixedDeltaTime.
	/// </summary>
	public static class Time
	{
		internal static double scaledTime, fixedClock, realTime, levelLoadTime;
		internal static float frameDelta, unscaledDelta;
		internal static bool inFixedStep;
		static float scale = 1f;

		public static float time { get { return (float)(inFixedStep ? fixedClock : scaledTime); } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get { return unscaledDelta; } }
		public static float fixedDeltaTime { get; set; }
		public static float realtimeSinceStartup { get { return (float)realTime; } }
		public static float timeSinceLevelLoad { get { return time - (float)levelLoadTime; } }
		public static int frameCount { get; internal set; }

		/// <summary>0 freezes scaled time, FixedUpdate and WaitForSeconds.</summary>
		public static float timeScale
		{
			get { return scale; }
			set
			{
				if (value < 0f) { Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); return; }
				scale = value;
			}
		}

		internal static void Reset()
		{
			scaledTime = fixedClock = realTime = levelLoadTime = 0;
			frameDelta = unscaledDelta = 0f;
			inFixedStep = false;
			scale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}

		static Time() { Reset(); }
	}
}
