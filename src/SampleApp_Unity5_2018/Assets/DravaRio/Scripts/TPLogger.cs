using UnityEngine;

namespace DravaRio
{
	public static class TPSDKVersion
	{
		public const string version = "2.4.0";
	}

	// Logging of the SDK and its game: sdkInternal messages are the SDK's own diagnostics, shown while ShowInternalLogs is set.
	public static class TPLogger
	{
		public static bool ShowInternalLogs = true;

		public static void Log(string message, bool sdkInternal = false)
		{
			if (sdkInternal && !ShowInternalLogs) return;
			Debug.Log(message);
		}

		public static void LogWarning(string message, bool sdkInternal = false)
		{
			if (sdkInternal && !ShowInternalLogs) return;
			Debug.LogWarning(message);
		}

		public static void LogError(string message, bool sdkInternal = false)
		{
			Debug.LogError(message);
		}
	}
}
