// Stand-in for UnityEngine's Social API and the UnityEngine.SocialPlatforms(.GameCenter) namespaces (Game Center /
// Play Games; Unity engine is not available here): there is no game service; the local user signs in at once,
// achievement progress and scores are logged, recorded in public lists and answered with success.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		public struct ProgressReport { public string achievementId; public double progress; }
		public struct ScoreReport { public long score; public string leaderboardId; }

		public static readonly List<ProgressReport> reportedProgress = new List<ProgressReport>();
		public static readonly List<ScoreReport> reportedScores = new List<ScoreReport>();

		public static UnityEngine.SocialPlatforms.ILocalUser localUser { get { return UnityEngine.SocialPlatforms.LocalUser.Instance; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reportedProgress.Add(new ProgressReport { achievementId = achievementID, progress = progress });
			Console.Out.WriteLine("Social.ReportProgress: " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (callback != null) callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			reportedScores.Add(new ScoreReport { score = score, leaderboardId = board });
			Console.Out.WriteLine("Social.ReportScore: " + board + " " + score);
			if (callback != null) callback(true);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	sealed class LocalUser : ILocalUser
	{
		internal static readonly LocalUser Instance = new LocalUser();
		public bool authenticated { get; private set; }
		public string userName { get { return Environment.UserName; } }
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			if (callback != null) callback(true);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
		public static bool achievementBannersShown { get; private set; }
		public static void ShowDefaultAchievementCompletionBanner(bool value) { achievementBannersShown = value; }
	}
}
