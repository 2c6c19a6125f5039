/*
 * Connects the game to Google Play Games. Authenticate activates the Play Games platform once,
 * signs in, stores the result in IsAuthenticated and dispatches OnAuthenticated. Sync merges each
 * local SkinAchievement with the service's achievements, matching both its progress achievement
 * and its level achievement. It keeps whichever side is ahead and reports local values the service
 * lacks. The other members forward reports and UI requests to Unity's Social API.
 */
using System;
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using System.Collections.Generic;
using GooglePlayGames.OurUtils;

public sealed class GooglePlayService : OnlineServicePlatform
{
	private bool _activated = false;
	public GooglePlayService ()
	{
	}
	#region implemented abstract members of OnlineServicePlatform
	public override void Authenticate ()
	{
		GooglePlayGames.OurUtils.Logger.DebugLogEnabled = true;
		// Activate runs only on the first sign-in, so later SignIn calls only re-authenticate.
		if (!_activated) {
			PlayGamesPlatform.Activate ();
			_activated = true;
		}
		PlayGamesPlatform.Instance.Authenticate (success => {
			Utils.Log ("Authenticated!: " + success);
			IsAuthenticated = success;
			// Dispatches on failure too; DataManager's handler checks IsAuthenticated before
			// syncing.
			OnAuthenticated.Dispatch();
		});
	}
	public override void Sync (Hashtable achievements)
	{
		var found = false;
		if (IsAuthenticated) {
			float progress;
			Dictionary<string,Achievement> a = PlayGamesPlatform.Instance.nativeClient.GetNativeAchievements ();
			if (a.Keys.Count == 0 ) {
				Utils.Log("ACHIEVEMENTS NOT FOUND! TRY AGAIN");
			}
			Utils.Log ("Sync : "+ a.Keys.Count + ", "+ a.Values.Count );
			foreach(var az in a.Values){
				Utils.Log ("ACHV: "+az.Id + ", "+az.Name + ", "+ az.CurrentSteps);
			}
			int progressResult;
			foreach (var v in achievements.Values) {
				Utils.Log("LOCAL : "+(v as SkinAchievement).ID + "," + (v as SkinAchievement).GameServiceID+", "+ (v as SkinAchievement).LevelID +","+(v as SkinAchievement).Level );
				found = false;
				progressResult = 0;
				foreach (var s in a.Values) {
					if (s.Id == (v as SkinAchievement).GameServiceID) {
						found = true;
						// Remote steps become a percentage: 3 of 10 steps gives 30.
						progress = 100f * s.CurrentSteps / s.TotalSteps ;
						
						// A remote unlock wins. UpdateLocalData then raises the matching counters
						// in DataManager.Data, so the local unlock survives the next
						// UpdateProgress.
						if (!(v as SkinAchievement).Completed && s.IsUnlocked) {
							(v as SkinAchievement).PercentCompleted = 100;
							(v as SkinAchievement).UpdateLocalData();
							DataManager.Instance.ShowBanner(v as MyAchievement);
						}
						else if ((v as SkinAchievement).PercentCompleted <= progress) {
							(v as SkinAchievement).PercentCompleted=progress;
							(v as SkinAchievement).UpdateLocalData();
						} else {
							// Local progress is ahead in this branch, so it is pushed to the
							// service.
							if((v as SkinAchievement).Completed){
								DataManager.Instance.ShowBanner(v as MyAchievement);
							}
							Social.ReportProgress(( v as SkinAchievement).GameServiceID, ( v as SkinAchievement).PercentCompleted, reportProgressOnComplete);
						}
						progressResult++;
					} 
					else if (s.Id == (v as SkinAchievement).LevelID) {
						Utils.Log("FOUND LEVEL: "+ s.Name);
						// For the level achievement, the remote step count is the level itself.
						progress = s.CurrentSteps;
						Utils.Log("LOC LEVEL: "+ (v as SkinAchievement).Level +" REM LEVEL: "+ progress);
						
						// The higher level wins. A remote level above the local one is adopted,
						// with its XP taken from LevelHelper. A remote level below the local one
						// is overwritten by reporting the local level times 0.1.
						if ((v as SkinAchievement).Level < progress) {
							(v as SkinAchievement).Level = (int)progress;
							(v as SkinAchievement).LevelChanged = false;
							(v as SkinAchievement).XP = LevelHelper.GetXPForLevel((v as SkinAchievement).Level);
						} else if((v as SkinAchievement).Level > progress){
							(v as SkinAchievement).LevelChanged = false;
							Social.ReportProgress((v as SkinAchievement).LevelID,((v as SkinAchievement).Level * 0.1), reportProgressOnComplete);

						}
						progressResult++;
					}
					// Each local entry has at most two remote matches, progress and level, so the
					// scan stops once both are handled.
					if(progressResult >=2){
						break;
					}
					
				}
				// found tracks only the progress achievement; when the service has none for this
				// skin, nonzero local progress is reported.
				if(!found){
					Utils.Log("REPORT: "+(v as SkinAchievement).GameServiceID+", "+ (v as SkinAchievement).PercentCompleted);
					
					if((v as SkinAchievement).Completed){
						DataManager.Instance.ShowBanner(v as MyAchievement);
					}
					var pc = (v as SkinAchievement).PercentCompleted;
					if(pc > 0){
						Social.ReportProgress((v as SkinAchievement).GameServiceID, pc , reportProgressOnComplete);
					}
				}
			}
		}
	}


	private void reportProgressOnComplete (bool sucess)
	{

	}

	public override void Reset ()
	{
		Social.ShowAchievementsUI();
	}

	public override void ReportProgress (MyAchievement achievement)
	{
		Social.ReportProgress (achievement.GameServiceID, achievement.PercentCompleted, reportProgressOnComplete);
	}
	public override void UnlockAchievement (MyAchievement achievement)
	{
		Social.ReportProgress (achievement.GameServiceID, 100, reportProgressOnComplete);
	}
	public override void ReportScore (Leaderboard leaderboard)
	{
		Social.ReportScore (leaderboard.Score, leaderboard.ID, success => {
		});
	}
	public override void ShowLeaderBoardUI ()
	{
		Social.ShowLeaderboardUI ();
	}
	public override void ShowAchievements ()
	{
		Social.ShowAchievementsUI();
	}
	#endregion
}
