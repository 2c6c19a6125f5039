/*
 * Implements OnlineServicePlatform with Unity's Social API. Reporting and UI calls go straight
 * through, while Authenticate, Sync and Reset do nothing, so this class never sets IsAuthenticated
 * or dispatches OnAuthenticated.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;

public sealed class GameCenterService : OnlineServicePlatform
{
	public GameCenterService ()
	{
	}

	public override void Authenticate ()
	{
		
	}


	public override void Sync (Hashtable achievements)
	{
		
	}

	private void reportProgressOnComplete (bool sucess)
	{

	}

	public override void Reset ()
	{
		
	}


	#region implemented abstract members of OnlineServicePlatform

	public override void ReportProgress (MyAchievement achievement)
	{
		Social.ReportProgress (achievement.GameServiceID, achievement.PercentCompleted, reportProgressOnComplete);
	}

	public override void UnlockAchievement (MyAchievement achievement)
	{
		// Unlocking reports 100 percent progress.
		Social.ReportProgress (achievement.GameServiceID, 100, reportProgressOnComplete);
	}

	public override void ReportScore (Leaderboard leaderboard)
	{
		// The result of the score report is ignored.
		Social.ReportScore (leaderboard.Score, leaderboard.ID, success => {
	
		});
	}

	public override void ShowLeaderBoardUI ()
	{
		Social.ShowLeaderboardUI ();

	}

	public override void ShowAchievements ()
	{
		Social.ShowAchievementsUI ();
	}
	#endregion
}
