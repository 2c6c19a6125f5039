/*
 * Plain data holders: skin achievement progress, level and xp; a death hint; a bobble's color and
 * scale; a spawn point and direction.
 */
using UnityEngine;

public class SkinAchievementSaveData
{
	public string ID;
	public double Progress;
	public bool Hidden;
	public int level;
	public int xp;
}

[System.Serializable]
public class DeathHintData
{
	public string classMame;
	public string description;
}

[System.Serializable]
public class BobbleState
{
	public Color color;
	public float scale;
}

public struct SpawnData
{
	public Vector2 direction;
	public Vector3 pos;
}
