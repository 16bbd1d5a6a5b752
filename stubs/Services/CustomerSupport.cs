// Stand-in for the customer-support SDK behind the DravaRio SDK (a Helpshift-style in-app help desk: FAQ/conversation
// screen, unread-message count, user tags). No support server is reachable here: the stand-in keeps the installed app, the
// logged-in user and the tags the app sets; its help screen opens and the user closes it after SessionSeconds of game time;
// unread messages exist only when a support agent (a test, through SendMessageToUser) writes to a user.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
	public static class CustomerSupport
	{
		public static float SessionSeconds = 1f;

		public static string ApiKey { get; private set; }
		public static string UserId { get; private set; }
		public static bool Installed { get; private set; }
		public static readonly HashSet<string> Tags = new HashSet<string>();
		public static readonly Dictionary<string, string> Metadata = new Dictionary<string, string>();
		private static readonly Dictionary<string, int> _unread = new Dictionary<string, int>();

		public static event Action<string> SessionBegan, SessionEnded;
		public static event Action<int> UnreadMessageCountReceived;

		public static void Install(string apiKey, string domain, string appId)
		{
			ApiKey = apiKey;
			Installed = !string.IsNullOrEmpty(apiKey);
			Debug.Log("[CustomerSupport] Install " + (Installed ? "done for " + appId : "failed: no api key"));
		}

		public static bool Login(string userId)
		{
			if (!Installed || string.IsNullOrEmpty(userId))
				return false;
			UserId = userId;
			return true;
		}

		public static void AddTags(IEnumerable<string> tags) { foreach (string t in tags) Tags.Add(t); }

		public static void RemoveTags(IEnumerable<string> tags) { foreach (string t in tags) Tags.Remove(t); }

		public static void SetMetadata(string key, string value) { Metadata[key] = value; }

		// Support agent side: a reply waiting for the user.
		public static void SendMessageToUser(string userId, string message)
		{
			int n;
			_unread.TryGetValue(userId ?? "", out n);
			_unread[userId ?? ""] = n + 1;
		}

		public static bool ShowFAQs()
		{
			if (!Installed)
				return false;
			Debug.Log("[CustomerSupport] Help screen shown for user " + UserId + ", tags: " + string.Join(",", new List<string>(Tags).ToArray()));
			_unread.Remove(UserId ?? "");
			if (SessionBegan != null) SessionBegan("Help screen opened");
			StandInRunner.Schedule(SessionSeconds, () => { if (SessionEnded != null) SessionEnded("Help screen closed"); });
			return true;
		}

		public static void RequestUnreadMessageCount()
		{
			int n = 0;
			if (Installed)
				_unread.TryGetValue(UserId ?? "", out n);
			StandInRunner.Schedule(0f, () => { if (UnreadMessageCountReceived != null) UnreadMessageCountReceived(n); });
		}
	}
}
