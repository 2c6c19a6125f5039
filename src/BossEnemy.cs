/*
 * Runs the boss fight as a state machine: INACTIVE parks the boss above the screen, ACTIVATING
 * waits for it to reach its slot, ACTIVE pins it there and ticks both timers, and DEACTIVATING
 * plays a death tween before returning to INACTIVE. While active, the sequence timer calls
 * CreateSequence, which dispatches a random touch list, lays its indicators out under the camera
 * and fades them in one by one. After a short hold they fade out, and the fire timer then
 * dispatches one bullet per item. MinionKilled and the underAttack setter decide whether the boss
 * is hit, loses a strike or retries with a new sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BossEnemy : BigEnemy 
{
	public const float BOSS_START_Y = 70;
	
	public EventDispatcher onFireSequenceOrder = new EventDispatcher();
	public EventDispatcher onFireBullet = new EventDispatcher();
	public EventDispatcher onDisable = new EventDispatcher();
	public EventDispatcher onStateChanged = new EventDispatcher();

	public eBossState state;
	public bool showingSequence;

	public int hitStrikes = 3; // Number to fails allowed once sequence has ended
	public int minSeqSize = 2;
	public int maxSeqSize = 3;
	public float reloadSequenceTime = 2; // Time to reload because sequence is over
	public float reloadTime = 1; // Time to reload if during a sequence
	public float redIndicatorProb = 0.5f;
	public float showSequenceTime = 0.1f;
	public float sequenceItemAnimDuration = 0.15f;
	public float sequenceItemAnimDelay = 0.1f;
	public float deathAnimY1 = 100;
	public float deathAnimY2 = 100;
	
	private bool _first = true;
		
	private BossNameData _bossName;
	private BossInputIndicator[] _indicatorsList;
	
	private ObjectPool _pool;

	/// <summary>
	/// The two timers advance only from Update in the ACTIVE state, so they stand still in every
	/// other state.
	/// </summary>
	private Timer _sequenceTimer;
	private Timer _fireBulletTimer;
		
	private int _nItemsSequence;
	private Sequence _sequence;
	private Sequence _bossSequence;
	/// <summary>
	/// Holds the touch types of the current sequence in fire order; the first items of
	/// _indicatorsList mirror it one to one.
	/// </summary>
	private List<eTouchType> _sequenceList;
	private int _sequenceIndex;
	private int _minionsKilled;
	/// <summary>
	/// Counts down from hitStrikes on each ACTIVATING; reaching zero or below moves the boss to
	/// DEACTIVATING.
	/// </summary>
	private int _currentStrikes;
	/// <summary>
	/// ANDed with each minion result, so one wrong kill marks the whole sequence as failed.
	/// </summary>
	private bool _sequenceCorrect;
	private bool _underAttack;
	private Vector2 _cachedBounds = Vector2.zero;
	/// <summary>
	/// Size of the next sequence; it grows by one per sequence up to maxSeqSize.
	/// </summary>
	private int _currentSize;
	private float _scale;
	private bool _incrementMaxSize;
	private Transform _cam;
	private Vector3 _vec3;
	private bool _easyMode;

	protected override void Awake ()
	{
		_idle_anim_name = Const.ANIM_BOSS_ENEMY_IDLE_DEFAULT;
		_death_anim_name = Const.ANIM_BOSS_ENEMY_DEATH_DEFAULT;

		_sequenceTimer = new Timer(reloadSequenceTime, false);
		_sequenceTimer.tickEvent.AddListener += OnNewSequenceTick;
				
		_fireBulletTimer = new Timer(reloadTime, true);
		_fireBulletTimer.tickEvent.AddListener += OnFireTick;
		
		_indicatorsList = GetComponentsInChildren<BossInputIndicator>();
		
		_cam = Camera.main.transform;
		
		state = eBossState.INACTIVE;
		
		base.Awake ();
		
		// Set after base.Awake, so by default a defeated boss raises maxSeqSize for the next
		// fight.
		EasyMode = false;
		
		// Only the x scale is read, and it scales both axes in getBounds and getCenterPos.
		_scale = _animator.Sprite.scale.x;
	}
	
	protected override void Start ()
	{
		base.Start ();
		
		_vec3.y = CameraController.GetMaxVisibleY + BOSS_START_Y;
	}
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
		
		ClearSequence();
		_sequenceTimer.Reset();
		
		// The first enable happens at creation and leaves the boss INACTIVE; each later enable
		// starts the entry.
		if(_first)
		{
			_first = false;
		}
		else
		{
			Activate();
		}
	}
	
	protected override void Update ()
	{
		_vec3 = _transform.localPosition;
		
		switch(state)
		{
			case eBossState.ACTIVATING:
				// Reset every frame while entering; with min 2 and max 3 this gives max(2, 1) = 2,
				// so sequences run 2, 3, 3, and so on.
				_currentSize = Mathf.Max (minSeqSize, maxSeqSize - 2);
			
				// getBounds stays zero until bossName is set, so the target slot is then simply
				// the top visible edge.
				if( _vec3.y <= CameraController.GetMaxVisibleY - getBounds.y / 6)
				{
					SetState(eBossState.ACTIVE);
				}
				break;
			case eBossState.ACTIVE:
				_sequenceTimer.Tick();
				_fireBulletTimer.Tick();
				
				// While under attack the position is left to other code; otherwise the boss sits a
				// sixth of its height below the top edge.
				if(!_underAttack)
				{
					_vec3.y = CameraController.GetMaxVisibleY - getBounds.y / 6;
					_transform.localPosition = _vec3;
				}
				break;
			case eBossState.INACTIVE:
				_vec3.y = CameraController.GetMaxVisibleY + BOSS_START_Y;
				_transform.localPosition = _vec3;
				
				break;
		}
	}
		
	private void OnFireTick (params object[] args)
	{
		// Each tick fires the next item in order; the tick after the last item stops the timer.
		if(_sequenceIndex < _sequenceList.Count)
		{
			if(_sequenceIndex == 0)
			{
				GameManager.Instance.uiGame.HideMessage();
			}
			
			onFireBullet.Dispatch(_sequenceList[_sequenceIndex]);
			_sequenceIndex++;
		}
		else
		{
			_fireBulletTimer.Stop();
		}
	}
	
	private void OnNewSequenceTick(params object[] args)
	{
		CreateSequence();
	}
	
	private void ClearSequence ()
	{
		// Killing a running tween also keeps its OnComplete from firing, so a stale chain cannot
		// start hiding or shooting.
		if(_sequence != null && _sequence.IsPlaying()) _sequence.Kill();
		
		showingSequence = false;
		
		_nItemsSequence = 0;
		_minionsKilled = 0;
				
		if(_indicatorsList != null)
		{
			for (int i = 0; i < _indicatorsList.Length; i++) 
			{
				// Indicators are parented to the camera while shown, so they are handed back to
				// the boss here.
				_indicatorsList[i].tf.parent = _transform;
				_indicatorsList[i].ShowDetection(false);
				_indicatorsList[i].Hide(false);
			}
		}
	}
	
	private void HideCurrentSequence()
	{
		float delaySum = 0;
		
		if(_sequence != null && _sequence.IsPlaying()) _sequence.Kill();
		
		_sequence = DOTween.Sequence();
		
		for (int i = 0; i < _nItemsSequence; i++) 
		{
			// Item i starts at i * sequenceItemAnimDelay, and its three sprites fade together.
			delaySum = i * sequenceItemAnimDelay;
			
			_sequence.Insert(delaySum,
				              _indicatorsList[i].fireSp.FadeOutSprite(sequenceItemAnimDuration));
			
			_sequence.Insert(delaySum,
				             _indicatorsList[i].backSprite.FadeOutSprite(sequenceItemAnimDuration));
			
			_sequence.Insert(delaySum,
				             _indicatorsList[i].fronSprite.FadeOutSprite(sequenceItemAnimDuration));
		}
		
		// Shooting starts only once every indicator has faded out.
		_sequence.OnComplete(StartBossShooting);
	}
	
	public void ResetSequence ()
	{
		ClearSequence();
		
		_sequenceTimer.Reset();
		_fireBulletTimer.Stop();
	}
	
	private void StartBossShooting ()
	{
		showingSequence = false;
		_fireBulletTimer.Reset();
		_fireBulletTimer.Start();
		
		GameManager.Instance.uiGame.ShowBossReady();
	}
	
	public void CreateSequence ()
	{
		_sequenceCorrect = true;
		
		// The list is drawn at the current size, and only then is the size grown for the next
		// call.
		_sequenceList = Utils.GetRandomSequenceList(_currentSize);
		
		_currentSize = Mathf.Min (maxSeqSize, _currentSize + 1);
		
		onFireSequenceOrder.Dispatch(_sequenceList);
		
		_sequenceIndex = 0;
		
		_nItemsSequence = _sequenceList.Count;
		
		float sepX = 0;
		float sepY = 0;
		
		_minionsKilled = 0;
		
		bool isRed;
		
		// Centres the column on the camera using the first indicator's height; with height 20 and
		// 3 items, rows sit at -30, -10 and 10.
		float sumPosY = -((_indicatorsList[0].size.y + sepY) * _nItemsSequence) / 2;

		for (int i = 0; i < _sequenceList.Count; i++) 
		{
 			// Range(0, 1) can return 1, so a probability of 1 makes every indicator red.
 			isRed = UnityEngine.Random.Range(0F, 1F) <= redIndicatorProb;
			
 			_indicatorsList[i].showColor = isRed ? Color.red : Color.green;
			_indicatorsList[i].hideColor = isRed ? Color.red : Color.green;
			_indicatorsList[i].SetTouchType(_sequenceList[i], isRed);
			// Under the camera at local z 50, the indicators stay in view whatever the boss's
			// position.
			_indicatorsList[i].tf.parent = _cam;
			_indicatorsList[i].tf.localPosition = new Vector3(sepX, sumPosY, 50);
			
			sumPosY += _indicatorsList[i].size.y;
		}
				
		showingSequence = true;
		
		if(_sequence != null && _sequence.IsPlaying()) _sequence.Kill();
		
		_sequence = DOTween.Sequence();
		
		float delaySum = 0;
		
		for (int i = 0; i < _nItemsSequence; i++) 
		{
			delaySum = i * sequenceItemAnimDelay;
			
			_indicatorsList[i].ShowDetection(true);
			
			_sequence.Insert(delaySum,
				             _indicatorsList[i].fireSp.FadeInSprite(sequenceItemAnimDuration));
			
			_sequence.Insert(delaySum,
				             _indicatorsList[i].backSprite.FadeInSprite(sequenceItemAnimDuration));
			
			_sequence.Insert(delaySum,
				             _indicatorsList[i].fronSprite.FadeInSprite(sequenceItemAnimDuration));
		}
		
		// With delay 0.1, duration 0.15 and 3 items, the fades end at 0.35, and the hold makes
		// hiding start at 0.45.
		_sequence.AppendInterval(showSequenceTime);
		
		_sequence.OnComplete(HideCurrentSequence);
	}
	
	public override void MinionKilled (bool correct)
	{
		_minionsKilled ++;
		_sequenceCorrect = correct && _sequenceCorrect;
						
		// Only a full set of kills settles the sequence: all correct starts the attack on the
		// boss, otherwise a new sequence is queued.
		if(_minionsKilled >= _sequenceList.Count)
		{
			if(_sequenceCorrect)
			{
				GameManager.Instance.animEventsController.StartAttackOnBoss();
			}
			else
			{
				// Reset next sequence
				_sequenceTimer.Reset();
				_sequenceTimer.Start();
			}
		}
	}	
	
	private void SetState (eBossState newState)
	{
		// Repeating the current state does nothing, and side effects run before state changes and
		// listeners are told.
		if(newState != state)
		{
			if(newState == eBossState.ACTIVATING)
			{
				GameManager.Instance.uiGame.bossWarning.SetActive(true);
				
				_underAttack = false;
				_currentStrikes = hitStrikes;
				
				_vec3 = _transform.localPosition;
				// Starts a full boss height plus BOSS_START_Y above the visible top, so the entry
				// begins off screen.
				_vec3.y = CameraController.GetMaxVisibleY + getBounds.y + BOSS_START_Y;
				_transform.localPosition = _vec3;
			}
			else if(newState == eBossState.ACTIVE)
			{
				GameManager.Instance.tipsController.ShowTip(eTipType.BOSS_ENEMY, 0, eTouchType.USER_CLICK);
				GameManager.Instance.uiGame.bossWarning.SetActive(false);
				
				_sequenceTimer.Reset();
				_sequenceTimer.Start();
			}
			else if(newState == eBossState.DEACTIVATING)
			{
				MasterAudio.PlaySoundAndForget("bossdies");
				
				GameManager.Instance.uiGame.ShowMessage(tk2dLocalization.Localize("boss_kill_text"));
				GameManager.Instance.pointsController.AddPoints(GameSettings.Instance.pointsSettings.pointsPerEnemy * pointsMultiplier);
				GameManager.Instance.pointsController.AddBossKill(bossName.ID);
				
				if(_incrementMaxSize)
				{
					// Growth is capped at 7, and EasyMode turns it off.
					maxSeqSize = Mathf.Min (maxSeqSize + 1, 7);
				}
				
				_fireBulletTimer.Stop();
				_sequenceTimer.Stop();
				
				_animator.Play(_death_anim_name);
				
				if(_bossSequence != null && _bossSequence.IsPlaying())
					_bossSequence.Kill();
				
				_bossSequence = DOTween.Sequence();
				
				// Both targets use the position at build time, so from y 200 with 100 and 100 the
				// boss rises to 300, then drops to 100.
				_bossSequence  .Append (_transform.DOLocalMoveY(_transform.localPosition.y + deathAnimY1, 1.5F).SetEase(Ease.OutCirc))
						.Append(_transform.DOLocalMoveY(_transform.localPosition.y - deathAnimY2, 1.5F).SetEase(Ease.InCirc));
				
				_bossSequence.OnComplete(SlideOutComplete);
			}
			else if(newState == eBossState.INACTIVE)
			{
				GameManager.Instance.uiGame.HideMessage();
				
				onDisable.Dispatch();
			}
			
			state = newState;
			onStateChanged.Dispatch(state);
		}
	}
	
	private void SlideOutComplete ()
	{
		SetState(eBossState.INACTIVE);
	}
	
	private void Activate ()
	{
		SetState(eBossState.ACTIVATING);
	}
	
	public Vector3 getCenterPos
	{
		get
		{
			return _animator.Sprite.GetUntrimmedBounds().center * _scale;
		}
	}
	
	public override bool underAttack 
	{
		set
		{
			_underAttack = value;
			
			// Starting an attack resets _sequenceCorrect, so a strike is lost when the attack ends
			// unless MinionKilled clears that flag in between.
			if(value)
			{
				_sequenceCorrect = true;
				
				_animator.Pause();
			}
			else
			{
				if(_sequenceCorrect)
					_currentStrikes--;
				
				_animator.Resume();
			
				if(_currentStrikes <= 0)
				{
					SetState(eBossState.DEACTIVATING);
				}
				else
				{
					_sequenceTimer.Reset();
					_sequenceTimer.Start();
				}
			}
		}
		get { return _underAttack; }
	}
	
	/// <summary>
	/// Runs only from the bossName setter, so the cached bounds follow the current skin.
	/// </summary>
	private void UpdateBounds ()
	{
		_vec = _animator.Sprite.GetUntrimmedBounds().size;	
		_cachedBounds = new Vector2(_vec.x * _scale, _vec.y * _scale);
	}
	
	public override Vector2 getBounds 
	{
		get 
		{ 
			return _cachedBounds; 
		}
	}
	
	public BossNameData bossName 
	{
		set 
		{ 
			_bossName = value;
			
			// Int Range excludes 3, so an empty skin becomes "skin0", "skin1" or "skin2".
			if(_bossName.skin == string.Empty)
			{
				_bossName.skin = "skin" + UnityEngine.Random.Range(0, 3);
			}
			
			_idle_anim_name =  "boss_" + _bossName.skin +  "_idle";
			_death_anim_name =  "boss_" + _bossName.skin +  "_death";
			
			_animator.Play(_idle_anim_name);
			
			UpdateBounds();
		}
		get { return _bossName; }
	}
	
	public override bool EasyMode 
	{
		set 
		{ 
			_easyMode = value;
			
			if(value)
			{
				// Forces one-item sequences; turning easy mode off later does not restore the
				// earlier sizes.
				minSeqSize = maxSeqSize = 1;
				_incrementMaxSize = false;
			}
			else
			{
				_incrementMaxSize = true;
			}
		}
		get { return _easyMode; }
	}
}
