/*
 * Keeps the current run's score and its counters for kills, boss kills, deaths, dashes and power
 * mode uses. Save folds them into SaveData with a level-based bonus, zeroes the counters and
 * raises events for the score display and new highscores. Points added through AddPoints pass
 * through the multiplier set by UpdateData.
 */
using UnityEngine;


public class PointsController : MonoBehaviour
{
	public EventDispatcher OnPointsChanged = new EventDispatcher();
	public EventDispatcher OnScoreDataUpdated = new EventDispatcher();
	public EventDispatcher OnNewHighscore = new EventDispatcher();

	PointsSettings _psettings;

	int _points;
    public int Kills { get; set; }
	int _bossKills;
	int _deaths;
	int _dashes;
    int _powerModeUsed;

	float _multiplier = 1.0f;
    public int Points
    {
        get { return _points; }
        set { _points = value; }
    }

    private static float GetLevelPointsVal(int level)
    {
        // The bonus rate is a quarter of the natural log of the skin level: level 1 gives 0 and
        // level 4 about 0.347.
        return Mathf.Log(level) * 0.25f;
    }

	void Awake()
	{
		Kills = 0;
		_points = 0;
		_psettings = GameSettings.Instance.pointsSettings;
	}
	
	void Update()
	{
	}


	public void LoadData(SaveData data)
	{
	}
	
	public SaveData Save(SaveData saveData)
	{
        int scoreTemp = _points;
        // For example, 1000 points at level 4 give a bonus of 346 after truncation and a lastScore
        // of 1346. lastScore is overwritten, while the other totals are added to.
        int pointMultiplier = (int)(scoreTemp * GetLevelPointsVal(DataManager.Instance.ActiveSkinAchievement.Level));
        saveData.lastScore = scoreTemp + pointMultiplier;
		saveData.numKills += Kills;
		saveData.numBossKills += _bossKills;
		saveData.numDeaths += _deaths;
		saveData.numDashs += _dashes;
		saveData.totalDistance += GameManager.Instance.finalY;
        saveData.powerModeUsed += _powerModeUsed;

        // Counters are zeroed so a later Save adds only new ones. _points is kept until Reset.
        Kills = _bossKills = _deaths = _dashes = _powerModeUsed = 0;

        if (saveData.lastScore > saveData.highScore)
        {
            saveData.highScore = saveData.lastScore;
            OnNewHighscore.Dispatch(saveData.highScore);
        }

        OnScoreDataUpdated.Dispatch(scoreTemp,saveData.lastScore, pointMultiplier, saveData.highScore);

		return saveData;
	}

    void OnDisable()
    {
        
    }

    #region PublicMethods

    public void AddDistancePoints(float yy)
    {
		AddPoints(_psettings.pointsPerDistance*yy);
    }
    
    public void AddPowerModeUse(){
        _powerModeUsed ++;
    }
    public void AddDeath()
    {
        _deaths++;
    }

	public void AddKill()
	{
		this.Kills++;
	}

	public void AddBossKill(int bossId=-1)
	{
		// Every boss kill is counted, but each boss id is stored only once. An id of -1 means
		// there is no id to record.
		_bossKills++;
		
		if(bossId == -1)
		{
			return;
		}
		for(int i =0; i<DataManager.Data.bossIDsKilled.Count; i++)
		{
			if(DataManager.Data.bossIDsKilled[i] == bossId)
			{
				return;
			}
		}
		DataManager.Data.bossIDsKilled.Add(bossId);
		return;
    }
    
	public void AddDash()
	{
		_dashes++;
	}
	
	public bool AddPoints(float value)
	{
		// The multiplier applies before truncation, so 3 points at 1.5 add 4. RemovePoints does
		// not use the multiplier.
		_points += (int)(value * _multiplier);
		OnPointsChanged.Dispatch(_points);
		if(_points > 0)
		{
			return true;
		}
		return false;
	}

    public bool RemovePoints(float value)
    {
        _points -= (int)value;
        OnPointsChanged.Dispatch(_points);
        if (_points > 0)
        {
            return true;
        }
        return false;
    }

	public void UpdateData(float multiplier)
	{
		_multiplier = multiplier;
    }

    public void Reset()
    {
        _points = 0;
    }

    #endregion Public Methods
}
