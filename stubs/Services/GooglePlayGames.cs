// Stand-in for the Google Play Games plug-in (a sign-in service): Authenticate signs the local player in
// at once, and the native client gives back the achievements reported so far.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : UnityEngine.SocialPlatforms.Local
	{
		/// <summary>The platform Social reports to, once activated.</summary>
		public static PlayGamesPlatform Instance { get { return Social.Active as PlayGamesPlatform ?? new PlayGamesPlatform(); } }

		/// <summary>Makes Google Play Games the platform that Social reports to.</summary>
		public static PlayGamesPlatform Activate()
		{
			if (!(Social.Active is PlayGamesPlatform)) Social.Active = new PlayGamesPlatform();
			return (PlayGamesPlatform)Social.Active;
		}

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}

		public PlayGamesPlatform nativeClient { get { return this; } }

		public Dictionary<string, Achievement> GetNativeAchievements()
		{
			Dictionary<string, Achievement> list = new Dictionary<string, Achievement>();
			foreach (KeyValuePair<string, double> p in progress)
				list[p.Key] = new Achievement { Id = p.Key, Name = p.Key, CurrentSteps = (int)p.Value, TotalSteps = 100, IsUnlocked = p.Value >= 100 };
			return list;
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class Achievement
	{
		public string Id;
		public string Name;
		public int CurrentSteps;
		public int TotalSteps;
		public bool IsUnlocked;
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Logger
	{
		public static bool DebugLogEnabled;
	}
}
