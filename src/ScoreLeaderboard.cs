/*
 * Leaderboard for top scores; DataManager.Save reports Data.highScore to it, and Initialize does
 * nothing.
 */
using UnityEngine;

public class ScoreLeaderboard : Leaderboard
{
	public ScoreLeaderboard ()
	{
	}
	#region implemented abstract members of Leaderboard
	public override void Initialize (MonoBehaviour owner)
	{
	}
	public override string ID {
		get {
			return Const.LEAD_ANDROID_TOPSCORES;
		}
	}
	#endregion
}
