// Stand-in for UnityEngine's Time (Unity engine is not available here): game time advanced by the host's fixed
// frame step (EngineLoop.FrameStep), scaled by timeScale; realtimeSinceStartup is real wall-clock time.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();
		public static float time { get; private set; }
		public static float deltaTime { get; private set; } = 1f / 30f;
		public static float unscaledDeltaTime { get; private set; } = 1f / 30f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }

		internal static void Advance(float step)
		{
			frameCount++;
			unscaledDeltaTime = step;
			deltaTime = step * timeScale;
			time += deltaTime;
		}
		internal static void ResetTime()
		{
			time = 0f;
			frameCount = 0;
			timeScale = 1f;
			deltaTime = unscaledDeltaTime = EngineLoop.FrameStep;
		}
	}
}
