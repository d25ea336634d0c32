// Stand-in for Unity's Time: simulated clock advanced by Host's frame loop (a set time per frame, not the wall clock).
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_Unscaled, s_Fixed, s_LevelLoad;
		internal static float s_Delta, s_UnscaledDelta;
		internal static bool s_InFixed;

		public static float time => (float)(s_InFixed ? s_Fixed : s_Time);
		public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Delta;
		public static float smoothDeltaTime => s_Delta;
		public static float unscaledTime => (float)s_Unscaled;
		public static float unscaledDeltaTime => s_UnscaledDelta;
		public static float realtimeSinceStartup => (float)s_Unscaled;
		public static float fixedTime => (float)s_Fixed;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoad);
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			s_Time = s_Unscaled = s_Fixed = s_LevelLoad = 0;
			s_Delta = s_UnscaledDelta = 0f;
			s_InFixed = false;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
