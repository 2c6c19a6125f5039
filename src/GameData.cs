/*
 * Plain holder of tuning values. DEFAULT sets intervals of 0.2–0.4, boss sequences of 2–5, nemesis
 * sequences of 2–3, a ySpeed of 85 and 1500 points, and leaves bossFirstTime false.
 */
using UnityEngine;

public class GameData
{
	public float minInterval;
	public float maxInterval;
	public float ySpeed;

	public int bossMinSeqSize; 
	public int bossMaxSeqSize;
	public int nemesisMinSeqSize; 
	public int nemesisMaxSeqSize;

	public bool bossFirstTime;

	public int points;

	public float playerY;

	public static GameData DEFAULT = new GameData()
	{
		minInterval = 0.2f, maxInterval = 0.4f, bossMinSeqSize= 2, bossMaxSeqSize = 5, nemesisMinSeqSize = 2, nemesisMaxSeqSize = 3, ySpeed = 85, points = 1500, playerY = 10000f
	};
}
