// Stand-in for Fabric Answers (Fabric.Answers.Answers), the analytics SDK the game logs shares and level start/end to:
// Fabric's servers are not reachable here, so each call is printed and kept in Answers.Logged.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric.Answers
{
	public static class Answers
	{
		public static readonly List<string> Logged = new List<string>();

		private static void Log(string line)
		{
			Logged.Add(line);
			Debug.Log("[Answers] " + line);
		}

		private static string Attributes(Dictionary<string, object> customAttributes)
		{
			return customAttributes == null ? "{}" : SwrveUnityMiniJSON.Json.Serialize(customAttributes);
		}

		public static void LogShare(string method = null, string contentName = null, string contentType = null, string contentId = null, Dictionary<string, object> customAttributes = null)
		{
			Log(string.Format("Share method={0} contentName={1} contentType={2} contentId={3} {4}", method, contentName, contentType, contentId, Attributes(customAttributes)));
		}

		public static void LogLevelStart(string level = null, Dictionary<string, object> customAttributes = null)
		{
			Log(string.Format("LevelStart level={0} {1}", level, Attributes(customAttributes)));
		}

		public static void LogLevelEnd(string level = null, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
		{
			Log(string.Format("LevelEnd level={0} score={1} success={2} {3}", level, score, success, Attributes(customAttributes)));
		}

		public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
		{
			Log(string.Format("Custom {0} {1}", eventName, Attributes(customAttributes)));
		}
	}
}
