/*
 * Keeps a single GameSettings object that survives scene loads, sets up DOTween and the frame
 * rate, and holds tuning grouped into serializable classes. In Awake, a later copy finds an
 * existing instance and destroys itself. The survivor becomes Instance and snapshots its level
 * values so LevelSettings.Load can restore them after they change. Reset fills in defaults when
 * Unity resets the component. BossSpawnData paces boss spawns on a growing interval.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

public class GameSettings : MonoBehaviour 
{
	#region MEMBERS

	/***** PUBLIC  *****/
	public List<BossNameData> bossNames = new List<BossNameData>();
	public PowerModeSettings powerModeData;
	public LevelSettings level;
	public PSettings playerSettings;
	public PointsSettings pointsSettings;

	/***** PRIVATE  *****/
	private PlayerController _player;
	/***** STATICS  *****/
	private static GameSettings _instance;
	#endregion
	#region PROPERTIES

	public static GameSettings Instance
	{
		get{ return _instance; }
	}
	#endregion

	void Awake()
	{
		// Arguments in order: recycling off, safe mode on, and only errors logged.
		DOTween.Init (false, true, LogBehaviour.ErrorsOnly);
		Application.targetFrameRate = 60; 
		DontDestroyOnLoad(gameObject);
		
		// The count includes this object, so any earlier GameSettings makes this one be destroyed
		// after 0.15 seconds without ever becoming Instance.
		if(HasMultipleInstances())
			Destroy(gameObject, 0.15f);
		else
		{
			_instance = this;
			_instance.level.Save ();
		}
	}
	
	bool HasMultipleInstances()
	{
		GameSettings[] objs = (GameSettings[])FindObjectsOfType(typeof(GameSettings));
		if (objs.Length > 1)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Unity's editor Reset callback. The two spawn percentages add up to 1 (0.97 + 0.03).
	/// </summary>
	void Reset()
	{
		/***** POWER  *****/
		powerModeData = new PowerModeSettings ()
		{
			inputVal = 8.8f, decSpeed = 3, powerSpeedBoostPerc = 5f, powerDecSpeed = 25f, zoomInAnimTime = 0.4f
		};
		/***** LEVEL  *****/
		level = new LevelSettings ()
		{
			minInterval = 0.4f, maxInterval = 1.3f, minIntervalLimit = 0.35f, maxIntervalLimit = 0.40f,minY = 600, ySpeed = 240, maxYSpeed = 400, minDistanceFromPlayer = 1f, maxDistanceFromPlayer = 300,
			prefabType = new List<SpawnPrefabData>()
			{
				new SpawnPrefabData(){name = Const.PREFAB_NAME_BASIC_MINION, spawnPercent = 0.97f},
				new SpawnPrefabData(){name = Const.PREFAB_NAME_SPECIAL_MINION, spawnPercent = 0.03f}
			},
			boostSpeed = 0.6f,
			bossSpawn = new BossSpawnData ()
			{
				firstTime = 12f, baseTime = 30, multiplier = 1.1f
			}
		};
		/***** PLAYER  *****/
		playerSettings = new PSettings (){yJumpDist = 80f, yJumpMargin = 50f, nLives = 1,};
		/***** POINTS  *****/
		pointsSettings = new PointsSettings () {pointsPerEnemy = 50f, pointsPerDistance = 1f, pointsPerSpeedBonus = 100f};
	}
}



[System.Serializable]
public class PowerModeSettings
{
	public float inputVal;
	public float decSpeed;
	public float powerSpeedBoostPerc;
	public float powerDecSpeed;
	public float zoomInAnimTime;
}

[System.Serializable]
public class PSettings
{
	public float yJumpDist;
	public float yJumpMargin;
	public int nLives;
}

[System.Serializable]
public class LevelSettings : ISaveOriginalValues
{
	#region MEMBERS

	/***** PUBLIC  *****/
	public bool godMode;
	public bool demoMode;
	public bool useSlowMo;
	public bool showAds;
	
	public float minInterval;
	public float maxInterval;
	public float minIntervalLimit;
	public float maxIntervalLimit;
	public float minY;
	public float ySpeed;
	public float maxYSpeed;
	
	public float minDistanceFromPlayer;
	public float maxDistanceFromPlayer;
	
	public List<SpawnPrefabData> prefabType;
	public float boostSpeed;
	public BossSpawnData bossSpawn;
	/***** PRIVATE  *****/
	
	private float _minInterval;
	private float _maxInterval;
	private float _ySpeed;
	#endregion

	//saves the level settings locally since they may be updated on TimeManager
 	public void Save()
	{
		_minInterval = minInterval;
		_maxInterval = maxInterval;
		_ySpeed = ySpeed;
	}

	/// <summary>
	/// Restores only minInterval, maxInterval and ySpeed. Other fields keep any changes made to
	/// them.
	/// </summary>
	public void Load()
	{
		minInterval = _minInterval;
		maxInterval = _maxInterval;
		ySpeed = _ySpeed;
	}
}

[System.Serializable]
public class SpawnPrefabData
{
	public string name;
	public float spawnPercent;
}

[System.Serializable]
public class PointsSettings
{
	public float pointsPerDistance;
	public float pointsPerEnemy;
	public float pointsPerSpeedBonus;
}

/// <summary>
/// Boss spawn settings
/// </summary>
[System.Serializable]
public class BossSpawnData
{
	private float _elapsedTime;
	private float _currentSpawnTime;
	private bool _first = true;

	public float firstTime;
	public float baseTime;
	public float multiplier;
	#region PROPERTIES
	
	public bool First
	{
		get{ return _first; }
		set{ _first = value; }
	}
	public float elapsedTime
	{
		get{ return _elapsedTime; }
		set{ _elapsedTime = value; }
	}
	public float currentSpawnTime
	{
		get{ return _currentSpawnTime; }
		set{ _currentSpawnTime = value; }
	}
	#endregion
	
	/// <summary>
	/// Example with firstTime 12, baseTime 30 and multiplier 1.1: Reset gives 12, then each Next
	/// gives 30, 33 and then 36.3. Each call also restarts elapsedTime at 0.
	/// </summary>
	public void Next()
	{
		_elapsedTime = 0;

		if (_first) 
		{
			_first = false;
			_currentSpawnTime = baseTime;
		}
		else
		{
			_currentSpawnTime *= multiplier;
		}
	}
	
	/// <summary>
	/// Restores the first spawn time and sets _first again, so the next Next uses baseTime.
	/// </summary>
	public void Reset()
	{
		_first = true;
		_elapsedTime = 0;
		_currentSpawnTime = firstTime;
	}
}
