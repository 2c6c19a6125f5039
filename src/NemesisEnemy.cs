/*
 * Runs the boss as a state machine: INACTIVE parks it above the screen, ACTIVATING ends once it
 * reaches the top edge, ACTIVE runs the rounds, and DEACTIVATING plays the death slide before
 * going back to INACTIVE. Each round builds a random list of touch types, shows it on indicators
 * held by the camera, fades them out, and then fires one bullet per entry on the fire timer. Kills
 * are reported through MinionKilled. A round counts against the boss only if every kill in it was
 * correct, and once strikes drop below zero the attack on the boss starts. Setting underAttack
 * back to false begins the death.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class NemesisEnemy : BigEnemy {

	/// <summary>
	/// Distance above the top visible y where the boss waits while inactive; it is also the z given
	/// to the indicators.
	/// </summary>
	public const float BOSS_START_Y = 50f;

	public int hitStrikes = 1;
	public int minSeqSize = 2;
	public int maxSeqSize = 3;
	public float reloadSequenceTime = 2f;
	public float reloadTime = 1f;
	public float redIndicatorProb = 0.5f;
	public float showSequenceTime = 0.1f;
	public float sequenceItemAnimDuration = 0.15f;
	public float sequenceItemAnimDelay = 0.1f;
	public float deathAnimY1 = 100f;
	public float deathAnimY2 = 100f;

	public eBossState state;
	public bool showingSequence;

	public EventDispatcher onFireSequenceOrder = new EventDispatcher();
	public EventDispatcher onFireBullet = new EventDispatcher ();
	public EventDispatcher onDisable = new EventDispatcher();
	public EventDispatcher onStateChanged = new EventDispatcher();

	private bool _first = true;
	private BossNameData _bossName;
	private BossInputIndicator[] _indicatorsList;
	private ObjectPool _pool;
	private Timer _sequenceTimer;
	private Timer _fireBulletTimer;
	private int _nItemsSequence;
	private Sequence _sequence;
	private Sequence _bossSequence;
	private List<eTouchType> _sequenceList;
	private int _sequenceIndex;
	private int _minionsKilled;
	private int _currentStrikes;
	private bool _sequenceCorrect;
	private bool _underAttack;
	private int _currentSize;
	private float _scale;
	private Vector2 _cachedBounds = Vector2.zero;
	private Transform _cam;
	private Vector3 _vec3;
	private bool _easyMode;

	protected override void Awake ()
	{
		_idle_anim_name = Const.ANIM_NEMESIS_IDLE;
		_death_anim_name = Const.ANIM_NEMESIS_DEATH;
		_attack_anim_name = Const.ANIM_NEMESIS_ATACK_1;
		// Both timers are built from the inspector values as they stand at Awake, so later edits
		// to reloadSequenceTime or reloadTime don't reach them.
		_sequenceTimer = new Timer (reloadSequenceTime, false);
		_sequenceTimer.tickEvent.AddListener	+= OnNewSequenceTick;
		_fireBulletTimer = new Timer (reloadTime, true);
		_fireBulletTimer.tickEvent.AddListener	+= OnFireTick;
		_indicatorsList = GetComponentsInChildren<BossInputIndicator> ();
		_cam = Camera.main.transform;
		state = eBossState.INACTIVE;
		base.Awake ();
		// Set after base.Awake; false leaves the sequence sizes as they are.
		EasyMode = false;
		// Read after base.Awake, which is where _animator is assigned.
		_scale = _animator.Sprite.scale.x;
	}

	protected override void Start ()
	{
		base.Start ();
		_vec3.y = CameraController.GetMaxVisibleY + BOSS_START_Y;
		// Bounds are cached once here, so getBounds does not follow later sprite changes.
		UpdateBounds();
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		ClearSequence ();
		_sequenceTimer.Reset ();
		// The first enable only resets; each later enable starts activation.
		if ( _first )
		{
			_first = false;
			return;
		}
		Activate ();
	}

	protected override void Update ()
	{
		// base.Update is not called; position is handled per state here.
		_vec3 = _transform.localPosition;
		switch (state) {
		case eBossState.ACTIVATING:
			// Recomputed every frame while activating: min 2 and max 3 give max(2, 1) = 2 for the
			// first round.
			_currentSize = Mathf.Max (minSeqSize, maxSeqSize - 2);
			// Becomes ACTIVE once the boss is at or below the top visible y minus half its cached
			// height.
			if ( _vec3.y <= CameraController.GetMaxVisibleY - getBounds.y/2f )
			{
				SetState ( eBossState.ACTIVE );
			}
			break;
		case eBossState.ACTIVE:
			_sequenceTimer.Tick();
			_fireBulletTimer.Tick();
			// While under attack the position is left alone, so other movement can take effect.
			if ( !_underAttack )
			{
				_vec3.y = CameraController.GetMaxVisibleY - getBounds.y/2f;
				_transform.localPosition = _vec3;
			}
			break;
		case eBossState.INACTIVE:
			_vec3.y = CameraController.GetMaxVisibleY + BOSS_START_Y;
			_transform.localPosition = _vec3;
			break;
		}
	}

	private void OnFireTick( params object[] args )
	{
		// Fires one entry per call. With three entries, StartBossShooting fires index 0, the next
		// two ticks fire 1 and 2, and the fourth call stops the timer.
		if ( _sequenceIndex < _sequenceList.Count )
		{
			if ( _sequenceIndex == 0 )
			{
				_animator.Play ( _attack_anim_name );
				GameManager.Instance.uiGame.HideMessage();
			}
			onFireBullet.Dispatch ( _sequenceList [_sequenceIndex] );
			_sequenceIndex++;
		}
		else
		{
			_fireBulletTimer.Stop ();
		}
	}

	private void OnNewSequenceTick( params object[] args )
	{
		CreateSequence ();
	}

	private void ClearSequence ()
	{
		if ( _sequence != null && _sequence.IsPlaying () )
		{
			_sequence.Kill ();
		}
		showingSequence = false;
		_nItemsSequence = 0;
		_minionsKilled = 0;
		if (_indicatorsList != null)
		{
			for ( int i = 0; i < _indicatorsList.Length; i++ )
			{
				// Indicators are parented back to the boss, since CreateSequence moves them under
				// the camera.
				_indicatorsList [i].tf.parent = _transform;
				_indicatorsList [i].ShowDetection ( false );
				_indicatorsList [i].Hide ( false );
			}
		}
	}

	private void HideCurrentSequence ()
	{
		float startTime = 0f;
		if ( _sequence != null && _sequence.IsPlaying () )
		{
			_sequence.Kill ();
		}
		_sequence = DOTween.Sequence ();
		// All shown indicators fade out together at time zero, and shooting starts only when the
		// fade ends.
		for ( int i = 0; i < _nItemsSequence; i++ )
		{
			_sequence.Insert ( startTime, _indicatorsList [i].fireSp.FadeOutSprite(sequenceItemAnimDuration, 0f, true )  );
			_sequence.Insert ( startTime, _indicatorsList [i].backSprite.FadeOutSprite(sequenceItemAnimDuration, 0f, true )  );
			_sequence.Insert ( startTime, _indicatorsList [i].fronSprite.FadeOutSprite(sequenceItemAnimDuration, 0f, true )  );
		}
		_sequence.OnComplete ( StartBossShooting );
	}

	public void ResetSequence()
	{
		ClearSequence();
		_sequenceTimer.Reset();
		_fireBulletTimer.Stop();
	}

	private void StartBossShooting ()
	{
		showingSequence = false;
		_fireBulletTimer.Reset();
		_fireBulletTimer.Start ();
		GameManager.Instance.uiGame.ShowBossReady();
		OnFireTick ();
	}

	private void CreateSequence ()
	{
		_sequenceCorrect = true;
		
		_sequenceList = Utils.GetRandomSequenceList( _currentSize );
		// Each round is one longer than the last, up to maxSeqSize: 2, then 3, then stays at 3.
		_currentSize = Mathf.Min ( maxSeqSize, _currentSize + 1 );
		
		onFireSequenceOrder.Dispatch( _sequenceList );
		
		_sequenceIndex = 0;
		_nItemsSequence = _sequenceList.Count;
		float xOffset = 0f;
		float yOffset = 0f;
		_minionsKilled = 0;
		bool colorRed;
		// Starts half the stack below zero so the column is centred: three items of height 20 give
		// -30, -10 and 10. The indicator list needs at least as many entries as the sequence.
		float ypos = -((_indicatorsList[0].size.y + yOffset) * _nItemsSequence)/2f;
		for ( int i = 0; i < _sequenceList.Count; i++)
		{
			// Each indicator is red on its own with chance redIndicatorProb; the test is
			// inclusive, so a value of 1 always gives red.
			colorRed = UnityEngine.Random.Range( 0f, 1f) <= redIndicatorProb;
			_indicatorsList [i].showColor = colorRed ? Color.red : Color.green;
			_indicatorsList [i].hideColor = colorRed ? Color.red : Color.green;
			_indicatorsList [i].SetTouchType ( _sequenceList[i], colorRed );
			// Under the camera the indicators stay fixed on screen while the boss moves.
			_indicatorsList [i].tf.parent = _cam;
			_indicatorsList[i].tf.localPosition = new Vector3 ( xOffset, ypos, NemesisEnemy.BOSS_START_Y );
			ypos += _indicatorsList[i].size.y;
		}
		
		showingSequence = true;
		if ( _sequence != null && _sequence.IsPlaying () )
		{
			_sequence.Kill ();
		}
		_sequence = DOTween.Sequence ();
		float currentItemTime;
		for ( int i = 0; i < _nItemsSequence; i++ )
		{
			// Items start staggered: a delay of 0.1 gives starts at 0, 0.1 and 0.2. The sequence
			// then holds for showSequenceTime before hiding.
			currentItemTime = i * sequenceItemAnimDelay;
			_indicatorsList[i].ShowDetection(true);
			_sequence.Insert (currentItemTime, _indicatorsList[i].fireSp.FadeInSprite(sequenceItemAnimDuration, 0f, true, 1f, Ease.InOutExpo) );
			_sequence.Insert (currentItemTime, _indicatorsList[i].backSprite.FadeInSprite(sequenceItemAnimDuration, 0f, true, 1f, Ease.InOutExpo) );
			_sequence.Insert (currentItemTime, _indicatorsList[i].fronSprite.FadeInSprite(sequenceItemAnimDuration, 0f, true, 1f, Ease.InOutExpo) );
		}
		_sequence.AppendInterval ( showSequenceTime );
		_sequence.OnComplete(HideCurrentSequence);

	}

	public override void MinionKilled ( bool correct )
	{
		_minionsKilled++;
		// One wrong kill makes the whole round count as failed.
		_sequenceCorrect = _sequenceCorrect && correct;
		if ( _minionsKilled >= _sequenceList.Count )
		{
			// With hitStrikes 1, the first correct round takes strikes to 0 and schedules another
			// round, and the second correct round reaches -1 and starts the attack.
			if ( _sequenceCorrect ) _currentStrikes--;
			if ( _currentStrikes < 0 )
			{
				GameManager.Instance.animEventsController.StartAttackOnNemesis ();
			}
			else
			{
				_sequenceTimer.Reset();
				_sequenceTimer.Start();
			}
		}
	}

	private void SetState ( eBossState newState )
	{
		// Setting the same state again does nothing, so onStateChanged fires only on real changes.
		if ( newState == state) return;
		if ( newState == eBossState.ACTIVATING )
		{
			GameManager.Instance.uiGame.bossWarning.SetActive(true);
			_underAttack = false;
			_animator.Resume();
			_animator.Play(_idle_anim_name);
			_currentStrikes = hitStrikes;
			_vec3 = _transform.localPosition;
			// Starts a full height plus BOSS_START_Y above the visible top.
			_vec3.y = CameraController.GetMaxVisibleY + getBounds.y + BOSS_START_Y;
			_transform.localPosition = _vec3;
		}
		else if ( newState == eBossState.ACTIVE )
		{
			GameManager.Instance.tipsController.ShowTip (eTipType.BOSS_ENEMY, 0f, eTouchType.USER_CLICK);
			GameManager.Instance.uiGame.bossWarning.SetActive(false);
			// Runs before state is assigned below, so the first round is built while state still
			// reads ACTIVATING.
			CreateSequence();
		}
		else if ( newState == eBossState.DEACTIVATING )
		{
			MasterAudio.PlaySoundAndForget("bossdies");
			GameManager.Instance.uiGame.ShowMessage( tk2dLocalization.Localize("nemesis_kill_text") );
			GameManager.Instance.pointsController.AddPoints( GameSettings.Instance.pointsSettings.pointsPerEnemy * pointsMultiplier );
			GameManager.Instance.pointsController.AddBossKill(-1);
			_fireBulletTimer.Stop();
			_sequenceTimer.Stop();
			// Persists across activations: each defeat makes the next fight's rounds one item
			// longer, up to 3.
			maxSeqSize = Mathf.Min( maxSeqSize + 1, 3);
			_animator.Play ( _death_anim_name );
			if ( _bossSequence != null && _bossSequence.IsPlaying () )
			{
				_bossSequence.Kill ();
			}
			_bossSequence = DOTween.Sequence ();
			// Both targets are computed now from the current y, so the second move ends
			// deathAnimY2 below the starting point, not below the raised one.
			_bossSequence.Append ( _transform.DOLocalMoveY( _transform.localPosition.y + deathAnimY1, 0.5f).SetEase ( Ease.InCirc ) );
			_bossSequence.Append ( _transform.DOLocalMoveY( _transform.localPosition.y - deathAnimY2, 0.5f).SetEase ( Ease.InOutExpo ) );
			_bossSequence.OnComplete( SlideOutComplete );
		}
		else if ( newState == eBossState.INACTIVE )
		{
			GameManager.Instance.uiGame.HideMessage();
			onDisable.Dispatch ();
		}
		state = newState;
		onStateChanged.Dispatch ( state );
	}

	private void SlideOutComplete ()
	{
		SetState ( eBossState.INACTIVE );
	}

	private void Activate ()
	{
		SetState ( eBossState.ACTIVATING );
	}

	public Vector3 getCenterPos
	{
		get
		{
			// Same scale factor as the cached bounds, so the centre and the size agree.
			return ( _animator.Sprite.GetUntrimmedBounds().center * _scale );
		}
	}

	private void UpdateBounds ()
	{
		_vec = _animator.Sprite.GetUntrimmedBounds().size;
		_cachedBounds = new Vector2( _vec.x * _scale, _vec.y * _scale);
	}

	public override Vector2 getBounds
	{
		get
		{
			return _cachedBounds;
		}
	}

	public override bool EasyMode {
		get {
			return _easyMode;
		}
		set {
			_easyMode = value;
			if ( value )
			{
				// Easy mode forces one-item rounds; setting it back to false does not restore the
				// earlier sizes.
				minSeqSize = maxSeqSize = 1;
			}
		}
	}

	public override bool underAttack {
		get {
			return _underAttack;
		}
		set {
			_underAttack = value;
			if ( value )
			{
				// Correctness is reset and the animator frozen while the attack plays. Clearing
				// the flag triggers death, not a return to ACTIVE.
				_sequenceCorrect = true;
				_animator.Pause();
			}
			else
			{
				SetState ( eBossState.DEACTIVATING );
			}
		}
	}
}
