/*
 * Leaderboard for boss kills; DataManager.Save reports Data.numBossKills to it, and Initialize
 * does nothing.
 */
using UnityEngine;

public class BossKillsLeaderboard : Leaderboard
{
	public BossKillsLeaderboard ()
	{
	}

	#region implemented abstract members of Leaderboard

	public override void Initialize (MonoBehaviour owner)
	{

	}

	public override string ID {
		get {
			return "YOUR_BOSS_KILLS_LEADERBOARD_ID";
		}
	}

	#endregion
}
