/*
 * Serializable pair of a pool prefab name and a spawn weight, with two default lists. The name
 * must match an ObjectPool prefab's name, because Factory fetches objects by that name.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PrefabSpawnData
{
    /// <summary>
    /// The weights add up to 0.02 + 0.46 + 0.52 = 1.0, which meets the total that
    /// ProbabilityFactory checks.
    /// </summary>
    public static List<PrefabSpawnData> MinionsDefault = new List<PrefabSpawnData>()
    {
        new PrefabSpawnData()
        {
            prefabName = "Boss1GO", 
            spawnProbability = 0.02f
        },
        new PrefabSpawnData()
        {
            prefabName = "SeekerMinionGO",
            spawnProbability = 0.46f
        },
        new PrefabSpawnData()
        {
            prefabName = "Basic2MinionGO",
            spawnProbability = 0.52f
        }
    };

    public static List<PrefabSpawnData> PowerUpsDefault = new List<PrefabSpawnData>()
    {
        new PrefabSpawnData()
        {
            prefabName = "BasicPowerUp",
            spawnProbability = 1.0f
        }
    };

    public string prefabName;
    public float spawnProbability;
}
