// Stand-in for the Unity engine (UnityEngine): Time on simulated time that Host.RunFrame advances, not the wall clock.
namespace UnityEngine
{
	/// <summary>Game time (scaled by timeScale) and real time, advanced frame by frame by the host.</summary>
	public static class Time
	{
		private static float frameDelta;
		private static float fixedStep = 0.02f;
		private static float scale = 1f;
		internal static bool inFixedStep;

		/// <summary>The scaled length of this frame (the fixed step inside FixedUpdate).</summary>
		public static float deltaTime
		{
			get { return inFixedStep ? fixedStep : frameDelta; }
		}

		public static float unscaledDeltaTime { get; private set; }

		/// <summary>Scaled game time since the start.</summary>
		public static float time { get; private set; }

		public static float unscaledTime { get; private set; }

		public static float fixedTime { get; internal set; }

		internal static float levelLoadTime;

		/// <summary>Real time since the start; it goes on while timeScale is 0.</summary>
		public static float realtimeSinceStartup { get; private set; }

		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime
		{
			get { return fixedStep; }
			set { fixedStep = value; }
		}

		internal static void Advance(float seconds)
		{
			unscaledDeltaTime = seconds;
			unscaledTime += seconds;
			realtimeSinceStartup += seconds;
			frameDelta = seconds * scale;
			time += frameDelta;
			frameCount++;
		}

		internal static void Reset()
		{
			frameDelta = 0f;
			fixedStep = 0.02f;
			scale = 1f;
			inFixedStep = false;
			unscaledDeltaTime = 0f;
			time = 0f;
			unscaledTime = 0f;
			fixedTime = 0f;
			levelLoadTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}
}
