/*
 * Holds a boss's ID, name, skin and times chosen, with a shared default entry using ID 0.
 */
using UnityEngine;

[System.Serializable]
public class BossNameData
{
	public int ID { get; set;}
	public string name;
	public string skin;
	public int timesChosen { get; set;}

	public static BossNameData defaultBoss = new BossNameData()
	{ 
		ID = 0,
		name = "Boss",
		skin = "skin0",
	};
}
