// Stand-in for the Unity engine (UnityEngine): Time, advanced by Engine.Step (simulated, not wall-clock)
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, real, fixedTime;
		internal static bool inFixed;
		const float fixedDelta = 0.02f;
		static float delta, scale = 1f;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return inFixed ? fixedDelta : delta; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return scale; } set { scale = value < 0f ? 0f : value; } }
		/// <summary>
		/// Fixed at 0.02 and read-only here, while Unity lets scripts set fixedDeltaTime.
		/// </summary>
		public static float fixedDeltaTime { get { return fixedDelta; } }

		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			real += dt;
			delta = dt * scale;
			now += delta;
		}

		internal static void Reset()
		{
			now = real = fixedTime = 0;
			delta = unscaledDeltaTime = 0f;
			frameCount = 0;
			scale = 1f; inFixed = false;
		}
	}
}
