/*
 * Converts kills into character levels using a quadratic curve. Level L starts at 15·L² − 15·L XP
 * (0, 30, 90, 180 …), and GetLevelByXP inverts this with the quadratic formula. SaveLevel clears
 * IsLevelUp, adds the points controller's Kills to the active skin's XP, and raises its level when
 * the curve allows, setting IsLevelUp so the caller can read it afterwards.
 */
using UnityEngine;

public static class LevelHelper
{
	private static int _levelTwoXP = 15;

	public static bool IsLevelUp { get; set; }

	public static int SaveLevel()
	{
		IsLevelUp = false;
		if (DataManager.Instance.ActiveSkinAchievement != null)
		{
			DataManager.Instance.ActiveSkinAchievement.XP += GameManager.Instance.pointsController.Kills;
			DataManager.Instance.ActiveSkinAchievement.Level = GetNextLevel(DataManager.Instance.ActiveSkinAchievement.Level, DataManager.Instance.ActiveSkinAchievement.XP);
			return DataManager.Instance.ActiveSkinAchievement.Level;
		}
		return 1;
	}

	public static void PrintLevels()
	{
		for (int i = 1; i < 10; i++)
		{
			Utils.Log("level : " + i + ", xp: " + GetXPForLevel(i));
		}
	}

	public static float GetLevelProgress(int currentLevel, int currentXP)
	{
		int levelXP = GetXPForLevel(currentLevel);
		int nextLevelXP = GetXPForLevel(currentLevel + 1);
		// Returns the fraction of the way to the next level. For example, level 2 with 60 XP gives
		// (60−30)/(90−30) = 0.5. The result is clamped at 0 when XP is below the level's starting
		// value.
		return Mathf.Max((float)(currentXP - levelXP) / (nextLevelXP - levelXP), 0f);
	}

	private static int GetNextLevel(int currentLevel, int currentXp)
	{
		if (currentXp == 0)
		{
			return 1;
		}
		int levelByXP = GetLevelByXP(currentXp);
		if (levelByXP == currentLevel)
		{
			return currentLevel;
		}
		if (levelByXP < 1 && currentLevel < 1)
		{
			return 1;
		}
		// Levels only go up and never past 999. A lower computed level keeps the current one, with
		// no level-up flagged.
		if (levelByXP > currentLevel && levelByXP <= 999)
		{
			IsLevelUp = true;
			return levelByXP;
		}
		return currentLevel;
	}

	public static int GetLevelByXP(int xp)
	{
		// Example: 30 XP gives (15 + √(225 + 1800)) / 30 = (15 + 45) / 30 = 2.
		float f = (_levelTwoXP + Mathf.Sqrt(_levelTwoXP * _levelTwoXP + _levelTwoXP * 4 * xp)) / (2 * _levelTwoXP);
		return Mathf.FloorToInt(f);
	}

	public static int GetXPForLevel(int level)
	{
		float f = _levelTwoXP * level * level - _levelTwoXP * level;
		return Mathf.FloorToInt(f);
	}
}
