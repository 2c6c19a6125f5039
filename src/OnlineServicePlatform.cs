/*
 * Common contract for the online game services that DataManager drives. DataManager subscribes to
 * OnAuthenticated and starts its sync when the event fires, checking IsAuthenticated first.
 */
using UnityEngine;
using System.Collections;

public abstract class OnlineServicePlatform : MonoBehaviour
{
	public bool IsAuthenticated{ get; protected set; }
	public EventDispatcher OnAuthenticated=new EventDispatcher();

	#region Abstraction
	public abstract void Authenticate ();
	public abstract void Sync (Hashtable achievements);
	public abstract void Reset ();
	public abstract void UnlockAchievement(MyAchievement achievement);
	public abstract void ReportProgress (MyAchievement achievement);
	public abstract void ReportScore(Leaderboard leaderboard);
	public abstract void ShowLeaderBoardUI ();
	public abstract void ShowAchievements();
	#endregion
}
