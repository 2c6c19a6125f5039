/*
 * Runs a level's minion stream: a RangedTimer, ticked from Update while spawning is on, takes
 * pooled enemies and adds them to the ActivesListController. UpdateLevelStats shortens spawn
 * intervals, raises fall speed and decides when a boss or nemesis appears. Boss and nemesis
 * exclude each other, and while one is shown regular spawning stops and its bullets are spawned as
 * minions. Swipes go through CheckInput, which asks the SequenceListController about the sequence
 * head and returns hit minions to the pool. Load must run before Update ticks, since it builds the
 * timer and data references.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using P31RestKit;
using DG.Tweening;

/// <summary>
/// Minions controller.
/// This class controls the creation and removal of minions, and, the mode of the minions (power mode ;)
/// </summary>
[RequireComponent(typeof(ObjectPool), typeof(SequenceListController), typeof(ActivesListController))]
public class MinionsController : MonoBehaviour, ILoadGameData, ILoadable, ISetPowerMode
{
    #region public vars
    /// <summary>
    /// Random.Range with ints excludes the max, so with these defaults the spawn-down limit is
    /// drawn from 7 to 14.
    /// </summary>
    public int minSpawnNum = 7;                             //! the min random/pseudo random minion spawn limit
    public int maxSpawnNum = 15;                            //! the max random/pseudo random minion spawn limit
    /// <summary>
    /// This value is multiplied by the frame delta to give the short spawn-down interval; see
    /// RandomSpawn.
    /// </summary>
    public float downIntervalSeed = 40f;                    //! do not touch
    public BossEnemy boss;
    public NemesisEnemy nemesis;
    public bool TwoInARow;
    public bool RedSlowMo;
    public bool RotateSloMo;
    #endregion

    #region private vars
    //const vars
    private const float NEXT_UPDATE_TIME = 3f;
    //ref
    private ObjectPool _pool;
    private SequenceListController _seqListController;
    private ActivesListController _activeItems;
    private LevelSettings _data;
    private PlayerController _player;
    private Vector3 _vec;
    private List<BossNameData> _bossNames;
    private List<BossNameData> _availableBossNames;
    //vars
    private float _y0;
    private float _y1;
    private float _powerModeSpeedPerc;
    private float _playerPosX;
    private float _originalSpeed;
    /// <summary>
    /// Scales how fast _currSeedTime grows: 1 normally, and powerModeSpeedPerc during power mode.
    /// </summary>
    private float _timeDeltaPerc = 1f;
    private bool _paused;
    private RangedTimer _spawnTimer;
    private bool _powerMode;
    private float _totalDistance;
    private float _minY;
    private BigEnemy _currentSpecial;
    private Vector2 _xRandomMinionsRange = Vector2.zero;
    private float _intervalSeed;
    private float _currSeedTime;
    /// <summary>
    /// Holds each prefab type's spawnPercent paired with its index in prefabType; Load sorts the
    /// list ascending by probability.
    /// </summary>
    List<ProbValues> _percents = new List<ProbValues>();
    private float _inputTime;
    private float _lastInputTime;
    private string _tString;
    private GameObject _tObj;
    private OneInputEnemy _tInputEnemy;
    private bool _spawning;
    private float _currentPoints;
    private BossSpawnData _bossSpData;
    /// <summary>
    /// _spawnDownMode marks one quick extra spawn after _nextNumSpawnedLimit regular spawns.
    /// _prevMinInterval and _prevMaxInterval hold the intervals to restore after that spawn.
    /// </summary>
    private bool _spawnDownMode;
    private int _numSpawned;
    private int _nextNumSpawnedLimit;
    private float _prevMinInterval;
    private float _prevMaxInterval;
    /// <summary>
    /// These intervals are saved when power mode starts and restored when it ends.
    /// </summary>
    private float _prevPowerMinInterval;
    private float _prevPowerMaxInterval;
    private bool _wideAttackRange;
    private bool _easyBoss;
    #endregion

    #region unity calls

    private void Awake()
    {
        _activeItems = GetComponent<ActivesListController>();
        this.TwoInARow = false;
        _easyBoss = false;
        RedSlowMo = false;
        RotateSloMo = false;

        // This also covers a missing component, so later code can use _activeItems without a null
        // check.
        if (_activeItems == null)
            _activeItems = gameObject.AddComponent<ActivesListController>();

        // Picks how many regular spawns happen before the first spawn-down.
        _nextNumSpawnedLimit = UnityEngine.Random.Range(minSpawnNum, maxSpawnNum);
    }

    public void Load()
    {
        _data = GameSettings.Instance.level;
        _bossNames = GameSettings.Instance.bossNames;
        // Each boss name gets an ID equal to its list index and a pick count of zero.
        // GetNewBossNameData later finds names again by this ID.
        for (int i = 0; i < _bossNames.Count; i++)
        {
            _bossNames[i].ID = i;
            _bossNames[i].timesChosen = 0;
        }
        // Picked names are removed from this copy, so a name is not reused until Load rebuilds it.
        // The master list keeps the counts.
        _availableBossNames = new List<BossNameData>(_bossNames);

        _minY = _data.minY;

        boss.onFireSequenceOrder.AddListener += OnBossNewSequence;
        boss.onFireBullet.AddListener += OnBossFireBullet;
        boss.onDisable.AddListener += OnBossDisable;

        nemesis.onFireSequenceOrder.AddListener += OnNemesisNewSequence;
        nemesis.onFireBullet.AddListener += OnNemesisFireBullet;
        nemesis.onDisable.AddListener += OnNemesisDisable;

        for (int i = 0; i < _data.prefabType.Count; i++)
            _percents.Add(new ProbValues(_data.prefabType[i].spawnPercent, i));
        _percents.Sort((ProbValues a, ProbValues b) => { return a.prob.CompareTo(b.prob); });

        _pool = GetComponent<ObjectPool>();
        _currSeedTime = 0;
        _player = GameManager.Instance.player;
        _spawnTimer = new RangedTimer();
        _seqListController = GetComponent<SequenceListController>();
        if (_seqListController == null)
            _seqListController = gameObject.AddComponent<SequenceListController>();

        // The actives list shares this sequence controller and distance setting, and reports
        // enemies that leave the screen through OnOutOfBounds.
        _activeItems.sequenceListController = _seqListController;
        _activeItems.minDistanceFromPlayer = _data.minDistanceFromPlayer;
        _activeItems.outOfBoundsEvent.AddListener += OnOutOfBounds;

        // In tip mode spawns slow to 2 to 2.5 times maxIntervalLimit. For example, a limit of 1.2
        // s gives 2.4 to 3 s. OnShowMinionTipChanged switches back when tips end.
        if (GameManager.Instance.tipsController.ShowMinionTips)
        {
            _spawnTimer.minInterval = _data.maxIntervalLimit * 2;
            _spawnTimer.maxInterval = _data.maxIntervalLimit * 2.5f;
            GameManager.Instance.tipsController.OnShowMinionTipsChanged.AddListener += OnShowMinionTipChanged;
        }
        else
        {
            _spawnTimer.minInterval = _data.minInterval;
            _spawnTimer.maxInterval = _data.maxInterval;
        }

        _spawnTimer.tickEvent.AddListener += OnTickEvent;
        _spawnTimer.Reset();
        _spawnTimer.Start();

        _originalSpeed = _data.ySpeed;
        _playerPosX = _player.tf.localPosition.x;

        _xRandomMinionsRange.x = CameraController.GetMinVisibleX;
        _xRandomMinionsRange.y = _playerPosX;

        // currentSpawnTime starts at baseTime. UpdateLevelStats compares elapsedTime against it.
        _bossSpData = _data.bossSpawn;
        _bossSpData.currentSpawnTime = _bossSpData.baseTime;
        _bossSpData.Reset();

        // With neither special active, both calls go through. They hide the boss and nemesis and
        // leave _spawning true, which is what lets Update start spawning.
        SetBossActive(false);
        SetNemesisActive(false);
        WideAttackRange = false;
    }

    private void OnShowMinionTipChanged(params object[] args)
    {
        // args[0] is the new tip state. The timer restarts so the new interval range takes effect
        // at once.
        if ((bool)args[0])
        {
            _spawnTimer.minInterval = _data.maxIntervalLimit * 2;
            _spawnTimer.maxInterval = _data.maxIntervalLimit * 2.5f;
        }
        else
        {
            _spawnTimer.minInterval = _data.minInterval;
            _spawnTimer.maxInterval = _data.maxInterval;
        }
        _spawnTimer.Reset();
        _spawnTimer.Start();
    }

    private void Update()
    {
        // While paused nothing advances: no timer ticks, no stats and no updates to active
        // enemies.
        if (_paused)
            return;

        // Time since the last swipe; CheckInput moves it into LastInputTime.
        _inputTime += TimeManager.deltaTime;

        // _spawning is false while a boss or nemesis is shown. During that time there are no new
        // minions, no difficulty growth and no boss timing, though active enemies still update
        // below.
        if (_spawning)
        {
            _spawnTimer.Tick();
            UpdateLevelStats(TimeManager.deltaTime);
        }

        _activeItems.UpdateActives();
    }

    #endregion

    #region private methods

    private void UpdateLevelStats(float time)
    {
        // During a spawn-down the seed clock and boss clock both stand still. The seed clock runs
        // at _timeDeltaPerc, so in power mode it reaches NEXT_UPDATE_TIME sooner.
        if (!_spawnDownMode)
        {
            _currSeedTime += time * _timeDeltaPerc;
            _bossSpData.elapsedTime += TimeManager.deltaTime;
        }

        // A boss or nemesis comes only after the boss tip has been shown and only outside power
        // mode. SetBigActive then turns _spawning off, which stops these calls until the special
        // is gone.
        if (GameManager.Instance.tipsController.CheckIfShown(eTipType.BOSS_ENEMY) && !_powerMode && _bossSpData.elapsedTime >= _bossSpData.currentSpawnTime)
        {
            _bossSpData.Next();
            SetBigActive(true);
        }

        // Every 3 s of scaled time, the intervals shrink by one frame's delta times 0.33 and
        // 0.495. At time = 0.02 that is 0.0066 s and 0.0099 s. They are then held between their
        // data limits and 10.
        if (_currSeedTime >= NEXT_UPDATE_TIME)
        {
            _currSeedTime = 0;

            if (!GameManager.Instance.tipsController.ShowMinionTips)
            {
                _spawnTimer.minInterval -= 0.33f * time;
                _spawnTimer.maxInterval -= 0.495f * time;

                _spawnTimer.minInterval = Mathf.Clamp(_spawnTimer.minInterval, _data.minIntervalLimit, 10);
                _spawnTimer.maxInterval = Mathf.Clamp(_spawnTimer.maxInterval, _data.maxIntervalLimit, 10);

                 if (_powerMode)
                 {
                     // In power mode the clamped intervals are divided by half the speed factor.
                     // With powerModeSpeedPerc = 4 they halve; with 1.5 they grow by a third.
                     _spawnTimer.minInterval /= _powerModeSpeedPerc / 2;
                     _spawnTimer.maxInterval /= _powerModeSpeedPerc / 2;
                 }
            }

            if (!_powerMode)
            {
                // Fall speed grows by 8 times the frame delta, up to maxYSpeed, and stays fixed in
                // power mode.
                _data.ySpeed += 8f * time;
                _data.ySpeed = Mathf.Clamp(_data.ySpeed, 0f, _data.maxYSpeed);
            }
        }
    }

    #endregion

    #region spawner
    private void Spawn(string prefabName, eTouchType type, Vector2 pos = default(Vector2))
    {
        // The shared scratch fields are filled in order. The actives list may swap the prefab name
        // for another type before the pool lookup.
        _tString = prefabName;
        _tString = _activeItems.CheckNextSpawnTypeProb(_tString);
        _tObj = _pool.GetObjectForType(_tString, false);
        _tInputEnemy = _tObj.GetComponent<OneInputEnemy>();
        // The two subscriptions below are removed in OnReturnObject, so a reused pooled object
        // does not gather duplicate handlers.
        _activeItems.list.Add(_tInputEnemy);
        _tInputEnemy.SetTouchType(type);
        _tInputEnemy.SetPosition(pos.x, pos.y);
        _tInputEnemy.onReturnToPool.AddListener += OnReturnObject;
        _tInputEnemy.onTypeChanged.AddListener += OnSeqTouchTypeChanged;
    }

    private void RandomSpawn()
    {
        if (!_powerMode)
        {
            // Regular spawns are counted only outside power mode.
            _numSpawned++;

            // The spawn after a spawn-down restores the saved intervals, so the quick mode lasts a
            // single tick.
            if (_spawnDownMode)
            {
                _spawnDownMode = false;

                _spawnTimer.minInterval = _prevMinInterval;
                _spawnTimer.maxInterval = _prevMaxInterval;
                _currSeedTime = 0;
            }
                
            // For example, with 40 and a 0.016 s frame, the next spawn comes after 0.64 to 0.96 s.
            // A new limit is drawn for the next round.
            if (_numSpawned >= _nextNumSpawnedLimit)
            {
                _spawnDownMode = true;
                _prevMinInterval = _spawnTimer.minInterval;
                _prevMaxInterval = _spawnTimer.maxInterval;
                _spawnTimer.minInterval = downIntervalSeed * TimeManager.deltaTime;
                _spawnTimer.maxInterval = _spawnTimer.minInterval * 1.5f;
                _numSpawned = 0;
                _currSeedTime = 0;
                _nextNumSpawnedLimit = UnityEngine.Random.Range(minSpawnNum, maxSpawnNum);
            }
        }

        // Spawn x is the player's x, and y is the top visible edge plus minY. The touch type is 1
        // to 4, because the int Range excludes 5.
        Spawn(_data.prefabType[Utils.RandomIndexWithPercentage(_percents)].name, (eTouchType)UnityEngine.Random.Range(1, 5), new Vector2(_playerPosX, CameraController.GetMaxVisibleY + _minY));
    }
    #endregion

    #region public methods
    public void ResetSequence()
    {
        // Iterates a copy because ReturnActiveToPool removes items from the list. Only boss
        // minions are returned here, counted as misses, before the actives list is cleared.
        _seqListController.sequenceList.Clear();
        foreach (OneInputEnemy item in _activeItems.list.ToArray())
            if (item is BossMinionEnemy) ReturnActiveToPool(item, false);
        _activeItems.Clear(true);
    }

    public void SetNemesisActive(bool val)
    {
        // Boss and nemesis exclude each other, so this call does nothing while the boss is active,
        // even with false. When it goes through, spawning is set to the opposite of val.
        if (bossActive)
            return;
        _spawning = !val;
        nemesis.gameObject.SetActive(val);

        if (val)
        {
            _currentSpecial = nemesis;
            // EasyBoss is copied only at activation, so a later change affects the next
            // appearance.
            nemesis.EasyMode = _easyBoss;
        }
        nemesisActive = val;
    }

    public void SetBossActive(bool val)
    {
        if (nemesisActive)
            return;
        _spawning = !val;
        // A new name is drawn only on activation.
        if (val)
            boss.bossName = GetNewBossNameData();
        boss.gameObject.SetActive(val);
        
        if (val)
        {
            _currentSpecial = boss;
            boss.EasyMode = _easyBoss;
        }
        bossActive = val;
    }

    public void SetBigActive(bool val)
    {
        if (val)
        {
            if (nemesisActive || bossActive)
                return;

            // Chooses a boss with probability about 0.55, otherwise a nemesis.
            if (UnityEngine.Random.Range(0f, 1f) <= 0.55f)
                SetBossActive(val);
            else
                SetNemesisActive(val);
        }
        else
        {
            // Turning off hides whichever one is active.
            if (nemesisActive)
                SetNemesisActive(false);

            if (bossActive)
                SetBossActive(false);
        }
    }

    private BossNameData GetNewBossNameData()
    {
        BossNameData val = null;
        // Picks a random remaining name and removes it so it is not repeated. Once all names are
        // used, BossNameData.defaultBoss is returned.
        if (_availableBossNames.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, _availableBossNames.Count);
            val = _availableBossNames[i];
            _availableBossNames.RemoveAt(i);
            // The pick is counted in the master list, found by ID because the available copy is in
            // a different order.
            _bossNames[GetBossNameIndexByID(val.ID)].timesChosen++;
        }

        if (val == null)
            val = BossNameData.defaultBoss;
        return val;
    }
    #endregion

    #region utils methods

    /// <summary>
    /// Linear search; returns -1 when no name has that ID.
    /// </summary>
    private int GetBossNameIndexByID(int ID)
    {
        for (int i = 0; i < _bossNames.Count; i++)
        {
            if (_bossNames[i].ID == ID)
                return i;
        }
        return -1;
    }
    #endregion

    #region events

    private void OnNemesisDisable(params object[] args)
    {
        SetNemesisActive(false);
    }

    private void OnNemesisFireBullet(params object[] args)
    {
        // The bullet starts at the nemesis's center x, 42% of its bounds height below its
        // position. args[0] carries the touch type as an int.
        Vector2 pos = new Vector2(nemesis.tf.localPosition.x + nemesis.getCenterPos.x, nemesis.tf.localPosition.y - (nemesis.getBounds.y * 0.42f));
        eTouchType type = (eTouchType)(int)args[0];
        Spawn(Const.PREFAB_NAME_NEMESIS_MINION, type, pos);
    }
    private void OnNemesisNewSequence(params object[] args)
    {
    }

    /// <summary>
    /// Unlike the nemesis handler, this goes through SetBigActive, which turns off whichever
    /// special is active.
    /// </summary>
    private void OnBossDisable(params object[] args)
    {
        SetBigActive(false);
    }

    private void OnBossFireBullet(params object[] args)
    {
        Vector2 pos = new Vector2(boss.tf.localPosition.x + boss.getCenterPos.x, boss.tf.localPosition.y - (boss.getBounds.y * 0.42f));
        eTouchType type = (eTouchType)(int)args[0];
        Spawn(Const.PREFAB_NAME_BOSS_MINION, type, pos);
    }

    private void OnBossNewSequence(params object[] args)
    {
    }

    private void OnOutOfBounds(params object[] args)
    {
        // An enemy that leaves the screen is returned as not correct, which counts as a miss for a
        // boss minion.
        ReturnActiveToPool((OneInputEnemy)args[0], false);
    }

    private void OnTickEvent(object[] args)
    {
        // During minion tips the tips controller picks the prefab, and no spawn-down counting
        // happens.
        if (GameManager.Instance.tipsController.ShowMinionTips)
            Spawn(GameManager.Instance.tipsController.GetNextMinionName(), (eTouchType)UnityEngine.Random.Range(1, 5), new Vector2(_playerPosX, CameraController.GetMaxVisibleY + _minY));
        else
            RandomSpawn();
    }

    private void OnSeqTouchTypeChanged(object[] arg)
    {
        // arg[0] is the enemy ID and arg[1] its new touch type as an int.
        _seqListController.UpdateItemDetection((eTouchType)(int)arg[1], (int)arg[0]);
    }

    private void OnReturnObject(Transform tf)
    {
        OneInputEnemy item = tf.GetComponent<OneInputEnemy>();
        item.onReturnToPool.AddListener -= OnReturnObject;
        item.onTypeChanged.AddListener -= OnSeqTouchTypeChanged;
        // Remove returns false when ReturnActiveToPool has already taken the item out, so a boss
        // minion is reported as killed only once.
        if (_activeItems.list.Remove(item) && item is BossMinionEnemy)
            _currentSpecial.MinionKilled(false);
        _seqListController.UnregisterItemDetection(item.ID);
        _pool.ReturnObjectToPool(tf.gameObject);
    }

    /// <summary>
    /// Wrapper matching the event signature; args[0] is the Transform of the pooled object.
    /// </summary>
    private void OnReturnObject(object[] args)
    {
        OnReturnObject((Transform)args[0]);
    }

    #endregion

    #region ILoadGameData implementation
    public void LoadGameData(GameData data)
    {
        // Without saved data, the values set in Load stay in place.
        if (data == null)
            return;

        _spawnTimer.minInterval = data.minInterval;
        _spawnTimer.maxInterval = data.maxInterval;
        _data.ySpeed = data.ySpeed;

        // Restores the boss-first flag, then hides both specials, which also leaves _spawning on.
        _bossSpData.Reset();
        _bossSpData.First = data.bossFirstTime;

        SetBossActive(false);
        SetNemesisActive(false);
    }

    public void Reset()
    {
        // Sets the objects inactive directly rather than through SetBossActive and
        // SetNemesisActive, so bossActive, nemesisActive and _spawning keep their values. The
        // timer stays stopped until restarted.
        boss.gameObject.SetActive(false);
        nemesis.gameObject.SetActive(false);
        _activeItems.Clear(false);
        _spawnTimer.Reset();
        _spawnTimer.Stop();
    }
    #endregion

    #region ISetPowerMode implementation
    public Vector3 GetNextPos()
    {
        // Returns the target of the next attack: the position of the enemy at the head of the
        // sequence, or Const.VEC3_NULL when the sequence is empty.
        if (_seqListController.sequenceList.Count > 0)
            return _activeItems.GetActiveByID(_seqListController.sequenceList[0].ID).transform.localPosition;
        
        return Const.VEC3_NULL;
    }

    /// <summary>
    /// The item is dropped from the head of the sequence and returned as a correct hit.
    /// </summary>
    public void PushDestroy(OneInputEnemy item)
    {
        item.isActive = false;
        if (_seqListController.sequenceList.Count > 0)
            _seqListController.sequenceList.RemoveAt(0);

        ReturnActiveToPool(item, true);
    }

    public void ReturnActiveToPool(OneInputEnemy item, bool correct = false)
    {
        // Every removal ends slow motion when either slow-mo ability is on.
        if (RedSlowMo || RotateSloMo)
            GameManager.Instance.SlowMotion(false);
        item.Die(true);
        _activeItems.list.Remove(item);
        // Counted once it has left the list: the boss's answer (an attack that ends power mode) may clear the list.
        if (item is BossMinionEnemy)
        {
            _currentSpecial.MinionKilled(correct);
        }
    }

    /// <summary>
    /// Forces a boss, skipping the random choice in SetBigActive. It is still refused while the
    /// nemesis is active.
    /// </summary>
    public void ShowBoss()
    {
        _bossSpData.Next();
        SetBossActive(true);
    }

    public void ReturnActiveToPool(int id, bool correct = false)
    {
        ReturnActiveToPool(_activeItems.GetActiveByID(id), correct);
    }

    public void SetPowerMode(bool value)
    {
        _powerMode = value;
        if (value)
        {
            // Entering power mode multiplies ySpeed by the speed factor: 10 at factor 1.5 becomes
            // 15, and it goes back to 10 when power mode ends. A pending spawn-down is cancelled
            // first, so the saved intervals are the normal ones.
            _originalSpeed = _data.ySpeed;
            _data.ySpeed *= _powerModeSpeedPerc;
            _timeDeltaPerc = _powerModeSpeedPerc;

            if (_spawnDownMode)
            {
                _spawnDownMode = false;

                _spawnTimer.minInterval = _prevMinInterval;
                _spawnTimer.maxInterval = _prevMaxInterval;
                _currSeedTime = 0;
                _numSpawned = 0;
            }

            _prevPowerMinInterval = _spawnTimer.minInterval;
            _prevPowerMaxInterval = _spawnTimer.maxInterval;
        }
        else
        {
            // Leaving power mode restores the intervals saved on entry, dropping any shrink made
            // meanwhile, and clears the sequence and boss minions.
            _spawnTimer.minInterval = _prevPowerMinInterval;
            _spawnTimer.maxInterval = _prevPowerMaxInterval;
            _timeDeltaPerc = 1f;
            _data.ySpeed = _originalSpeed;
            ResetSequence();
        }
    }
    #endregion

    #region public getter / setters

    public void GetSameInARow()
    {

    }
    /**
     * \brief checks for player input
     * \param inputtype type of input according to direction swiped
     * \return the result of the input and the position for the animation/attack to go
     **/
    public MinionInputResult CheckInput(eTouchType inputtype, bool forceCorrect)
    {
        // animToPos is taken before any removal, so it points at the enemy the input was aimed at.
        MinionInputResult result = new MinionInputResult { result = eInputResult.NONE, animToPos = GetNextPos() };
        // With no swipe nothing changes, not even the input timers.
        if (inputtype == eTouchType.NONE)
            return result;

        _lastInputTime = _inputTime;
        _inputTime = 0f;
        result.result = _seqListController.CheckInput(inputtype, forceCorrect);
        
        // INVALID means an empty sequence. Otherwise the head of the sequence is the targeted
        // minion.
        if (result.result != eInputResult.INVALID)
        {
            OneInputEnemy minion = _activeItems.GetActiveByID(_seqListController.sequenceList[0].ID);
            // The index is taken before removal, so afterwards the same index holds the minion
            // that followed it.
            int minionIndex = _activeItems.list.IndexOf(minion);
            GameManager.Instance.lastEnemyType = minion.GetType().Name;
            if (result.result == eInputResult.CORRECT)
            {
                GameManager.Instance.AddEnemyPoints(minion.pointsMultiplier);
                ReturnActiveToPool(minion, true);
            }
            else if (minion is BossMinionEnemy)
            {
                // A wrong swipe removes only boss minions; a regular minion stays in play.
                ReturnActiveToPool(minion, false);
            }

            // Both results leave the minion inactive and out of the sequence.
            minion.isActive = false;
            _seqListController.UnregisterItemDetection(minion.ID);

            // Example: actives are [A up, B up, C left]. A correct up swipe on A removes A, so
            // index 0 now holds B. B also matches up, so it is removed too and earns its own
            // points.
            if (TwoInARow && !GameManager.Instance.powerMode && result.result == eInputResult.CORRECT && _activeItems.list.Count > minionIndex)
            {
                OneInputEnemy nextMinion = _activeItems.list[minionIndex];
                if (nextMinion != null && nextMinion.type == inputtype)
                {
                    _player.ExplodeAttack();
                    GameManager.Instance.AddEnemyPoints(nextMinion.pointsMultiplier);
                    ReturnActiveToPool(nextMinion, true);
                    _seqListController.UnregisterItemDetection(nextMinion.ID);
                }
            }
        }
        return result;
    }

    #endregion


    #region getter / setters

    /// <summary>
    /// Pausing also pauses the spawn timer.
    /// </summary>
    public bool paused
    {
        get
        {
            return _paused;
        }
        set
        {
            _paused = value;
            _spawnTimer.Pause(value);
        }
    }

    public float MinInterval
    {
        get
        {
            return _spawnTimer.minInterval;
        }
    }

    public float MaxInterval
    {
        get
        {
            return _spawnTimer.maxInterval;
        }
    }

    public float YSpeed
    {
        get
        {
            return _data.ySpeed;
        }
    }

    public bool BossFirstTime
    {
        get
        {
            return _bossSpData.First;
        }
    }

    public ActivesListController activesListController
    {
        get
        {
            return _activeItems;
        }
    }

    public EventDispatcher collisionEvent
    {
        get
        {
            return _activeItems.collisionEvent;
        }
    }
    public float powerModeSpeedPerc
    {
        get
        {
            return _powerModeSpeedPerc;
        }
        set
        {
            _powerModeSpeedPerc = value;
        }
    }

    public float LastInputTime
    {
        get
        {
            return _lastInputTime;
        }
    }

    public bool bossActive { get; set; }

    public bool nemesisActive { get; set; }

    /// <summary>
    /// Wide range raises the actives list's maximum distance 1.6 times; for example, 5 becomes 8.
    /// </summary>
    public bool WideAttackRange
    {
        get
        {
            return _wideAttackRange;
        }
        set
        {
            _wideAttackRange = value;
            if (_wideAttackRange)
                _activeItems.maxDistanceFromPlayer = _data.maxDistanceFromPlayer * 1.6f;
            else
                _activeItems.maxDistanceFromPlayer = _data.maxDistanceFromPlayer;
        }
    }

    public bool EasyBoss
    {
        get
        {
            return _easyBoss;
        }
        set
        {
            _easyBoss = value;
        }
    }
    #endregion
}

/// <summary>
/// CheckInput returns this: the input verdict and where the attack animation should go.
/// </summary>
public class MinionInputResult {
    public eInputResult result;
    public Vector3 animToPos;
}
