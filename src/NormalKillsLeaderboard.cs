/*
 * Leaderboard for total kills, identified by a constant; DataManager.Save reports Data.numKills to
 * it.
 */
using UnityEngine;

public class NormalKillsLeaderboard : Leaderboard
{
	public NormalKillsLeaderboard ()
	{
	}

	#region implemented abstract members of Leaderboard

	public override void Initialize (MonoBehaviour owner)
	{

	}

	public override string ID {
		get {
			return Const.LEAD_ANDROID_KILLS;
		}
	}

	#endregion
}
