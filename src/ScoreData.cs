/*
 * Holds the last score and the high score, both as floats.
 */
using UnityEngine;

public class ScoreData
{
	public float lastScore;
	public float highScore;
}
