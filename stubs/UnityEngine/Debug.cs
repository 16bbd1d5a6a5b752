// Stand-in for UnityEngine's Debug (Unity engine is not available here): the console log goes to standard output,
// warnings prefixed "Warning: ", errors "Error: ", exceptions with their type, message and top stack frames.
using System;
using System.Reflection;

namespace UnityEngine
{
	public static class Debug
	{
		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }

		public static void LogException(Exception exception)
		{
			// A message called by reflection arrives wrapped; show what the game's code threw.
			while (exception is TargetInvocationException && exception.InnerException != null) exception = exception.InnerException;
			if (exception == null) { LogError("Null exception"); return; }
			Console.Out.WriteLine("Exception: " + exception.GetType().FullName + ": " + exception.Message);
			if (exception.StackTrace != null)
			{
				string[] frames = exception.StackTrace.Split('\n');
				for (int i = 0; i < frames.Length && i < 5; i++) Console.Out.WriteLine(frames[i].TrimEnd('\r'));
			}
		}
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + Text(message)); }
	}
}
