// Stand-in for the Unity engine's Time: game time, advanced by the driver's frames (UnityEngine.StandIn.Host).
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeExact;
		internal static double realtimeExact;

		public static float time { get { return (float)timeExact; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }

		// Unscaled game time since the start (the driver's frames, not the wall clock).
		public static float realtimeSinceStartup { get { return (float)realtimeExact; } }

		internal static void Advance(float delta)
		{
			frameCount++;
			realtimeExact += delta;
			deltaTime = delta * timeScale;
			timeExact += deltaTime;
		}

		internal static void Reset()
		{
			timeExact = 0;
			realtimeExact = 0;
			deltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
