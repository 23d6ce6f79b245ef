// Stand-in for the Unity engine's Time (UnityEngine): frame clock advanced by EngineHost.Step, one
// frame time (a 30th of a second) per frame, scaled by timeScale; realtimeSinceStartup is the
// unscaled simulated clock, so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_Time;
		internal static double s_TimeD;
		internal static double s_UnscaledTimeD;
		internal static float s_DeltaTime;
		internal static float s_UnscaledTime;
		internal static float s_UnscaledDeltaTime;
		internal static float s_FixedTime;
		internal static float s_LevelLoadTime;
		internal static int s_FrameCount;
		internal static bool s_InFixedUpdate;
		private static float s_TimeScale = 1f;
		private static float s_FixedDeltaTime = 0.02f;

		public static float time
		{
			get { return s_InFixedUpdate ? s_FixedTime : s_Time; }
		}

		public static float deltaTime
		{
			get { return s_InFixedUpdate ? s_FixedDeltaTime : s_DeltaTime; }
		}

		public static float unscaledTime
		{
			get { return s_UnscaledTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return s_UnscaledDeltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return s_UnscaledTime; }
		}

		public static float fixedTime
		{
			get { return s_FixedTime; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
		}

		public static float timeSinceLevelLoad
		{
			get { return s_Time - s_LevelLoadTime; }
		}

		public static int frameCount
		{
			get { return s_FrameCount; }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set
			{
				if (value < 0f || float.IsNaN(value))
				{
					Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
					return;
				}
				s_TimeScale = value;
			}
		}
	}
}
