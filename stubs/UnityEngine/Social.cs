// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): the active platform
// keeps the scores and achievement progress reported to it in memory, gives the local user's scores
// back, and prints them when asked to show its leaderboard or achievements.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Holds only id and authenticated; Unity's ILocalUser also has Authenticate, friends and
	/// underage, and inherits userName and the other profile members.
	/// </summary>
	public interface ILocalUser
	{
		string id { get; }
		bool authenticated { get; }
	}

	public interface IScore
	{
		string leaderboardID { get; }
		string userID { get; }
		long value { get; }
	}

	/// <summary>
	/// Unity's ISocialPlatform also has Authenticate, LoadAchievements,
	/// LoadAchievementDescriptions, LoadUsers, CreateLeaderboard and more; this stub keeps only the
	/// calls listed here.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>The platform in force until another is activated: everything kept in memory.</summary>
	public class Local : ISocialPlatform, ILocalUser
	{
		private class Score : IScore
		{
			public string leaderboardID { get; set; }
			public string userID { get; set; }
			public long value { get; set; }
		}

		protected readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		private readonly List<Score> _scores = new List<Score>();

		public ILocalUser localUser { get { return this; } }
		public string id { get { return "local"; } }
		public bool authenticated { get; protected set; }

		public void ReportProgress(string achievementID, double value, Action<bool> callback)
		{
			progress[achievementID] = value;
			if (callback != null) callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			_scores.Add(new Score { leaderboardID = board, userID = id, value = score });
			if (callback != null) callback(true);
		}

		public void LoadScores(string leaderboardID, Action<IScore[]> callback)
		{
			callback(_scores.FindAll(s => s.leaderboardID == leaderboardID && s.userID == id).ToArray());
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("Achievements:");
			foreach (KeyValuePair<string, double> p in progress) Console.WriteLine("  " + p.Key + ": " + p.Value);
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("Leaderboards:");
			Dictionary<string, long> best = new Dictionary<string, long>();
			foreach (Score s in _scores)
				best[s.leaderboardID] = best.ContainsKey(s.leaderboardID) ? Math.Max(best[s.leaderboardID], s.value) : s.value;
			foreach (KeyValuePair<string, long> b in best) Console.WriteLine("  " + b.Key + ": " + b.Value);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active = new Local();

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
