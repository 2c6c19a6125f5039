/*
 * Achievement that unlocks a player skin and carries a level and XP alongside its progress.
 * UpdateProgress derives progress from the counters in DataManager.Data according to unlockMode
 * and reports changes. UpdateLocalData works the other way, writing progress received from the
 * service back into those counters. Subclasses supply the service IDs.
 */
using UnityEngine;
using DG.Tweening;

public class SkinAchievement : MyAchievement
{
	private int _level;
	private bool _levelChanged;

	public SkinAchievement ()
	{
	}
	#region implemented abstract members of MyAchievement


	#region implemented abstract members of MyAchievement
	public int Level {
		set {
			var lastLevel = _level;
			// Levels never drop below 1: setting 0 stores 1. LevelChanged is true only when the
			// stored level differs from the previous one.
			_level = Mathf.Max(value,1);
			LevelChanged = _level != lastLevel;
		}
		get {
			return _level;
		}
	}

	public int XP {
		get;
		set;
	}

	public override void Initialize (GameObject owner)
	{

	}

	public override void UpdateLocalData ()
	{
		if (unlockMode == eUnlockMode.KILL_BOSS_ID) {
			if (Completed) {
				// Adds this boss ID to the killed list once, skipping it when it is already
				// present.
				var l = DataManager.Data.bossIDsKilled;
				var changed = true;
				for (int i = 0; i < l.Count; i++) {
					if (l[i] == unlockVal) {
						changed = false;
						break;
					}
				}
				if (changed) {
					l.Add(unlockVal);
					DataManager.Data.bossIDsKilled = l;
				}
			}
		} else if (unlockMode == eUnlockMode.TOTAL_KILLS_VALUE) {
			// Converts the percentage back into a count and only ever raises the counter: 50
			// percent of an unlockVal of 200 gives 100 kills, kept only if above the saved count.
			DataManager.Data.numKills = Mathf.Max((int)(PercentCompleted * 0.01 * unlockVal),DataManager.Data.numKills);
		} 
		else if (unlockMode == eUnlockMode.TOTAL_POWER_USES) {
			DataManager.Data.powerModeUsed = Mathf.Max((int)(PercentCompleted * 0.01 * unlockVal),DataManager.Data.powerModeUsed);
		} 
		else if (unlockMode == eUnlockMode.TOTAL_BOSS_KILL) {
			DataManager.Data.numBossKills = Mathf.Max((int)(PercentCompleted * 0.01 * unlockVal),DataManager.Data.numBossKills);
		}
	}
	public override void UpdateProgress ()
	{
		int val = 0;
		// Completed and DEFAULT-mode achievements skip the progress calculation, but a level
		// change is still reported below.
		if (!Completed && unlockMode != eUnlockMode.DEFAULT) {
			if (unlockMode == eUnlockMode.KILL_BOSS_ID) {
				var l = DataManager.Data.bossIDsKilled;
				for (int i = 0; i < l.Count; i++) {
					if (l[i] == unlockVal) {
						PercentCompleted = 100;
						break;
					}
				}
				
			} else {
				if (unlockMode == eUnlockMode.SCORE_VALUE) {
					val = DataManager.Data.highScore;
				} else if (unlockMode == eUnlockMode.TOTAL_KILLS_VALUE) {
					val = DataManager.Data.numKills;
				} 
				else if (unlockMode == eUnlockMode.TOTAL_POWER_USES) {
					val = DataManager.Data.powerModeUsed;
				} 
				else if (unlockMode == eUnlockMode.TOTAL_BOSS_KILL) {
					val = DataManager.Data.numBossKills;
				}
				currentValue = Mathf.Max(val,currentValue);
				// Progress is the counter divided by unlockVal, capped at 100: a highScore of 750
				// against an unlockVal of 1000 gives 75.
				PercentCompleted = Mathf.Min(100.00f * ((float)val / (float)unlockVal),100f);
			}
			// ProgressChanged reflects the last write to PercentCompleted and clears when read.
			if (ProgressChanged)
				DataManager.Instance.ReportProgress (this);
		}
		if(LevelChanged)
			DataManager.Instance.ReportLevel (LevelID, Level);
	}

	public override string ID {
		get {
			return string.Empty;
		}
	}

	public override string GameServiceID {
		get {
			return string.Empty;
		}
	}

	public override string ProductID {
		get {
			return string.Empty;
		}
	}

	public override string LevelID {
		get {
			return string.Empty;
		}
	}

	public bool LevelChanged {
		get {
			return _levelChanged;
		}
		set {
			_levelChanged = value;
		}
	}
	#endregion
	#endregion
	public override string ToString ()
	{
		return string.Format ("[\nSkinAchievement: ID={0},\n LevelID={1},\n ProductID={2},\n GameServiceID={3},\n XP={4},\n Level={5}\n]", ID, LevelID, ProductID, GameServiceID, XP, Level);
	}
}
