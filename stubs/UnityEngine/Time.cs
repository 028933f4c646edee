// Stand-in for the Unity engine's Time (no engine here): advanced by Engine.Step, 0.02 s of real time a frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeDouble, unscaledTimeDouble;
		internal static bool inFixedStep;
		static float scale = 1f, frameDelta;

		public static float time { get { return (float)timeDouble; } }
		public static float unscaledTime { get { return (float)unscaledTimeDouble; } }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get { return scale; } set { scale = value < 0 ? 0 : value; } }
		public static int frameCount { get; private set; }

		internal static void Advance(float unscaled)
		{
			unscaledDeltaTime = unscaled;
			// Unity caps deltaTime at Time.maximumDeltaTime. Here the frame delta is the given
			// step times timeScale, with no cap.
			frameDelta = unscaled * scale;
			unscaledTimeDouble += unscaled;
			timeDouble += frameDelta;
			frameCount++;
		}

		internal static void Reset()
		{
			timeDouble = unscaledTimeDouble = 0;
			scale = 1f; frameDelta = 0; unscaledDeltaTime = 0; fixedDeltaTime = 0.02f; frameCount = 0; inFixedStep = false;
		}
	}
}
