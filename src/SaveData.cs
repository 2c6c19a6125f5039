/*
 * Record of player progress: scores, lifetime counters, audio and play settings, current skin, the
 * ad flag, and lists of achievements, tips and killed boss IDs. Reset returns every field to its
 * first-run value.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveData
{
	public int lastScore;
	public int highScore;

	public int numKills;
	public int numBossKills;
	public int numDeaths;
	public int numDashs;
	public int numOfPlays;
	public int totalDistance;
	public int powerModeUsed;

	public int soundMode;
	public bool mute;
	public bool restoredPurchases;

	public int gamePlayMode;
	public int currentSkin;
	public bool showAds = true;

	public List<SkinAchievementSaveData> achievementsData = new List<SkinAchievementSaveData>();
	public List<TipData> tipDataList = new List<TipData>();
	public List<int> bossIDsKilled = new List<int>();
	public override string ToString()
	{
		// Debug text covering scores and counters. The skinsUnlocked slot is filled with the
		// literal 0.
		string s = string.Format("[SaveData: lastScore={0},\n highScore={1},\n numKills={2},\n numBossKills={3},\n numDeaths={4},\n numDashs={5},\n totalDistance={6},\n powerModeUsed={7},\nskinsUnlocked={8}]",
		                         lastScore, highScore, numKills, numBossKills, numDeaths, numDashs, totalDistance, powerModeUsed, 0);
		return s;
	}

	public void Reset()
	{
		lastScore = 0;
		highScore = 0;
		
		numKills = 0;
		numBossKills = 0;
		numDeaths = 0;
		numDashs = 0;
		totalDistance = 0;
		powerModeUsed = 0;
		
		gamePlayMode = 0;
		numOfPlays = 0;
		mute = false;
		soundMode = 0;
		showAds = true;
		
		achievementsData = new List<SkinAchievementSaveData>();
		bossIDsKilled = new List<int>();
		// Six tips in a fixed order. The first uses TipData's default type.
		tipDataList = new List<TipData>()
		{
			new TipData(),
			new TipData(){type = eTipType.BASIC_ENEMY},
			new TipData(){type = eTipType.ROTATE_ENEMY},
			new TipData(){type = eTipType.SPECIAL_ENEMY},
			new TipData(){type = eTipType.POWER_UP},
			new TipData(){type = eTipType.BOSS_ENEMY}
		};
		currentSkin = 0;
		restoredPurchases = false;
	}
}
