/*
 * Drives the player sprite. Each unpaused frame it climbs by the level's y speed, and touch input
 * becomes DOTween moves toward an enemy or straight up, along with an attack, dash or jump clip.
 * All moves share one _activeTween, and each new move kills the running one. The completion
 * callbacks return the player to the walk line or, if _dying was set in the meantime, start the
 * death animation. Grounded versus aerial is decided only by comparing the target x with the
 * starting x. Upgrade properties listen to UI bars and show readiness through particle systems
 * switched by AbilityCooldown.
 */
using UnityEngine;
using DG.Tweening;


public class PlayerController : MonoBehaviour,ICachable, ILoadGameData, ISetPowerMode
{
	public EventDispatcher deathAnimEnded = new EventDispatcher();
	public EventDispatcher animSequenceEnded = new EventDispatcher();
	public EventDispatcher animSequenceStep = new EventDispatcher();
	
	public ParticleSystem explosionParticleSystem;
	
	public RadialBlast powerWave;
	public ParticleSystem powerParticleSystem;
	public ParticleSystem abilityParticleSystem;

	public ParticleSystem dashParticleSystem;
	public ParticleSystem dashGlowParticleSystem;

	public float jumpAnimSpeed = 0.25f;
	public float powerXpos = -78f;
	
	private Transform _tf;
	private tk2dSpriteAnimator _animator;
	private tk2dCloneTrailController _trailController;
	
	private float _startY;
	private float _startX;
	private float _startZ;
	private float _endY;

	private Vector3 _vec;
	private Bounds _bounds;
	private float _float;
	private int _nLives;
	private int _varX;

	private bool _paused;
	ePlayerPosState _posState = ePlayerPosState.GROUNDED;

	private bool _usePowerPush;
	public ePlayerPosState posState
	{
		get { return _posState; }
		set { _posState = value; }
	}
	
	Tween _activeTween;
	public Tween activeTween
	{
		get
		{
			return _activeTween;
		}
		set { _activeTween = value; }
	}
	
	private PSettings _settings;
	private float _jumpDist;
	private int _strikesLeft;
	private float _scale;
	private bool _attackSequenceActive;
	private bool _dying;
	
	private Vector2 _sizeInit = new Vector2();
	
	private float _prevY = 0;
	private float _newY = 0;
	private float _deltaY = 0;


    private bool _useSuperDashing;

    private bool _abilityCooldownActive;
    private Color _cTemp;
    private bool _powerMode;
    
    private float _pointsTimer;
    private DashBarController _dashBar;
    private VariationBar _pushBar;

    private Vector3 _explodeMaxPos;
    private Vector3 _vec3;

    #region Fields
    public bool paused
    {
        get { return _paused; }
        set { _paused = value; }
    }
    public int numLives
    {
        get { return _nLives; }
        set { _nLives = value; }
    }
    public Transform tf
    {
        get { return _tf; }
    }
    public Vector2 getBounds
    {
        get { return new Vector2(_sizeInit.x * _scale, _sizeInit.y * _scale); }
    }

    public float StartX
	{
		get
		{
			return _startX;
		}
	}
	
	public float StartY
	{
		get
		{
			return _startY;
		}
	}
	
	public float StartZ
	{
		get
		{
			return _startZ;
		}
	}
	
	public float EndY
	{
		get { return _endY; }
	}

    public bool superDashingActive { get; set; }
    public tk2dSpriteAnimator animator
    {
        get { return _animator; }
    }
    #endregion Fields

	void Awake()
	{
		// LoadReferences must run first because _tf is read right after it. The start position
		// recorded here is the grounded x line and the base for ResetPos.
		LoadReferences();
		_startX = _tf.localPosition.x;
		_startY = _tf.localPosition.y;
		_startZ = _tf.localPosition.z;

        _settings = GameSettings.Instance.playerSettings;
        _jumpDist = _settings.yJumpDist;
        // Every finished clip goes to OnAnimationCompleted, which advances attack sequences and
        // handles the return from PUSH.
        _animator.AnimationCompleted = OnAnimationCompleted;

		_scale = _animator.Sprite.scale.x;
		// Scale and untrimmed size feed getBounds: a 64 by 64 sprite at scale 0.5 reports 32 by
		// 32.
		_sizeInit = _animator.Sprite.GetUntrimmedBounds().size;
		// Hidden until Show is called.
		_tf.renderer.enabled = false;

		PowerModeReady(false);

		abilityParticleSystem.Stop();
		abilityParticleSystem.Clear();
        
        dashGlowParticleSystem.Stop();
        dashGlowParticleSystem.Clear();

        dashParticleSystem.Stop();
        dashParticleSystem.Clear();

        // No upgrade flag is set yet, so this takes the last branch of AbilityCooldown and only
        // clears the ability particles.
        AbilityCooldown = true;
	}
	   
	void Start()
	{
		// Stays paused until OnFadeComplete2, a super-dash OnJumpComplete or the paused property
		// clears it.
		_paused = true;
		_prevY = _tf.localPosition.y;
        _pointsTimer = 0;
	}
	
	
	public void LoadGameData(GameData data)
	{
		if (data == null) return;
		Utils.SetLocalY(_tf, data.playerY);
		// Reset so that FixedUpdate does not count the restored height as climbed distance.
		_prevY = _tf.localPosition.y;
	}

	
	void LoadReferences()
	{
		_tf = transform;
		_trailController = GetComponent<tk2dCloneTrailController>();
		explosionParticleSystem.Stop();

		_animator = GetComponent<tk2dSpriteAnimator>();
		SetTrailActive(false);
	}

	 
	void Update()
	{
		if (_paused) return;
		MoveY(TimeManager.deltaTime * GameSettings.Instance.level.ySpeed);
	}

	void FixedUpdate()
	{
		if (_paused) return;
        _pointsTimer += TimeManager.deltaTime;
		// The threshold is 60 times the current delta, so with a steady delta the check fires
		// about every 60 steps; for example, a delta of 0.02 reaches 1.2 after 60 additions. Rises
		// of 1 unit or less award nothing, and _prevY moves on anyway, so that climb is dropped.
		if (_pointsTimer >= 60f * TimeManager.deltaTime)
        {
			_pointsTimer = 0;
			_newY = _tf.localPosition.y;
			_deltaY = _newY - _prevY;
			if (_deltaY > 1f)
				GameManager.Instance.pointsController.AddDistancePoints(_deltaY);
			_prevY = _newY;
		}   
	}
	   
	void ResetPos()
	{
		_vec = _tf.localPosition;
		_vec.y = _startY;
		_tf.localPosition = _vec;
	}
	
	private void AnimSequenceStep()
	{
		// Each call uses up a strike and plays the kill sound. While strikes remain, it awards 2
		// enemy points, flashes and plays a random air attack whose completion calls back here.
		// Once the count drops below zero, it lands and signals the end.
		_strikesLeft--;
        MasterAudio.PlaySoundAndForget("enemy_death");
		if (_strikesLeft < 0)
        {
			_attackSequenceActive = false;
			_animator.Play(PlayerAnimFactory.LAND);
			animSequenceEnded.Dispatch();
		}
		else
        {
			GameManager.Instance.AddEnemyPoints(2f);
			GameManager.Instance.ShowFlash();
			animSequenceStep.Dispatch();
			PlayAnim(PlayerAnimFactory.GetRandomPlayerAttack());
		}
	}
	
	/// <summary>
	/// Play the jump down sequence
	/// </summary>
	public void JumpDown(float mult)
	{	
		// A killed tween does not reach its OnComplete, so only the newest move's callback runs.
		if (_activeTween != null && _activeTween.IsPlaying())
        {
			_activeTween.Kill();
		}

		if (_posState == ePlayerPosState.AERIAL)
        {
			_animator.Play(PlayerAnimFactory.LAND);
			// Slides back to the start x. The duration is jumpAnimSpeed times mult, so
			// OnJumpComplete's 1.5 gives 0.375 s at the default 0.25.
			_activeTween = _tf.DOLocalMoveX(_startX, jumpAnimSpeed * mult).SetEase(Ease.InOutQuint).OnComplete(OnLandComplete);
		}
        else
        {
			_animator.Play(PlayerAnimFactory.WALK);
		}
	}

    #region Events
    #region SuperDashEvents
    void OnSuperDashMax(params object[] args)
    {
        AbilityCooldown = false;
    }
    void OnSuperDashMin(params object[] args)
    {
        AbilityCooldown = true;
    }
    #endregion SuperDashEvents

    #region PowerPushEvents
    void OnPowerPushMax(params object[] args)
    {
        AbilityCooldown = false;
    }
    void OnFadeComplete1()
	{
		
	}
	void OnFadeComplete2()
	{
		_paused = false;
	}
    #endregion PowerPushEvents

    public void OnJumpComplete()
	{
		// A super dash ends here: the flag is cleared and, unless death is pending, movement
		// resumes and the dash particles stop.
		if (_useSuperDashing)
        {
            superDashingActive = false;
			if (!_dying)
            {
				_paused = false;
				dashParticleSystem.Stop();
			}
		}
		// A death requested during the move waits until now, so the death clip plays from where
		// the move ended.
		if (_dying)
        {
			PlayDeathAnimation();
		}
        else
        {
			JumpDown(1.5f);
		}
	}
	
	void OnLandComplete()
	{
		if (_dying)
        {
			PlayDeathAnimation();
		}
        else
        {
			_posState = ePlayerPosState.GROUNDED;
			_animator.Play(PlayerAnimFactory.WALK);
		}
	}

	/// <summary>A death that came during the move in or out of power mode plays once the player is in place.</summary>
	void OnPowerMoveComplete()
	{
		if (_dying)
			PlayDeathAnimation();
	}
	
	
	void OnDeathAnimationCompleted()
	{
	}

    void OnAnimationCompleted(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if (_attackSequenceActive)
        {
			AnimSequenceStep();
		}
        else
        {
			// DEATH stays on its last frame. A finished PUSH goes back to WALK on the ground or
			// FLY in the air.
			if (animator.CurrentClip.name == PlayerAnimFactory.DEATH) return;
            if (animator.CurrentClip.name == PlayerAnimFactory.PUSH)
            {
                _animator.Play(_posState == ePlayerPosState.GROUNDED ? PlayerAnimFactory.WALK : PlayerAnimFactory.FLY);
            }
		}
	}
    #endregion Events

    #region Methods
    public void PlayPlayerAttackSequence(int nStrikes)
	{
		// One extra because the call below uses up a strike at once. For nStrikes 2 the count
		// starts at 3, steps leave 2, 1 and 0 with attack clips, and -1 lands, so nStrikes + 1
		// attacks play.
		_strikesLeft = nStrikes + 1;
		_attackSequenceActive = true;
		AnimSequenceStep();
	}
	
	public void PlayAnim(string animName)
	{
		_animator.Play(animName);
	}
	
	public void PlayAttack(eTouchType touchType, Vector3 enemyPos, bool hyperspeed)
	{
        if (touchType == eTouchType.USER_TAP) 
		{
			float endY = _tf.localPosition.y + _jumpDist;

			if (_useSuperDashing)
			{
				// With super dash, a tap works only while AbilityCooldown is off. It then aims
				// half a unit above a given enemy, spends a dash bar point and starts the dash
				// particles. During cooldown the tap does nothing.
				if (!AbilityCooldown)
				{
					if (enemyPos != Const.VEC3_NULL)
						endY = enemyPos.y + 0.5f;
					
					superDashingActive = true;					
					dashParticleSystem.Play();
                    _dashBar.RemovePoint();
				}
				else
				{
					return;
				}
			}

			if (_activeTween != null && _activeTween.IsPlaying()) 
			{
				_activeTween.Kill();
			}
			_animator.Play(PlayerAnimFactory.DASH);

            MasterAudio.PlaySoundAndForget("dash", 0.3f);
			if (!_useSuperDashing)
				_activeTween = _tf.DOLocalMoveY(endY, jumpAnimSpeed).SetEase(Ease.InExpo).OnComplete(OnJumpComplete);
			else
			{
				_vec3 = enemyPos;
				_vec3.y = endY;
				if (enemyPos != Const.VEC3_NULL)
					_activeTween = _tf.DOLocalMove(_vec3, jumpAnimSpeed).SetEase(Ease.InExpo).OnComplete(OnJumpComplete);
				else
					_activeTween = _tf.DOLocalMoveY(endY, jumpAnimSpeed).SetEase(Ease.InExpo).OnComplete(OnJumpComplete);
			}

			// Grounded only when the x being moved to equals _startX. That x is the enemy's for a
			// targeted super dash and the current one otherwise.
			_posState = (_useSuperDashing && enemyPos != Const.VEC3_NULL ? enemyPos.x : _tf.localPosition.x) == _startX ? ePlayerPosState.GROUNDED : ePlayerPosState.AERIAL;
		}
		else 
		{
			if (_activeTween != null && _activeTween.IsPlaying()) 
				_activeTween.Kill();

			_varX = 0;

			// Swipes chase only an enemy above the player. _varX is the horizontal gap, positive
			// when the enemy is to the left.
			if (enemyPos != Const.VEC3_NULL && _tf.localPosition.y < enemyPos.y) 
			{
				enemyPos.z = _tf.localPosition.z;
				_varX = (int)(_tf.localPosition.x - enemyPos.x);
				
				// In power mode there is no tween: the player snaps to the enemy and
				// OnJumpComplete runs at once.
				if (!_powerMode)
				{
					_activeTween = _tf.DOLocalMove(enemyPos, jumpAnimSpeed).SetEase(Ease.InExpo).OnComplete(OnJumpComplete);
					_posState = enemyPos.x == _startX ? ePlayerPosState.GROUNDED : ePlayerPosState.AERIAL;
				}
				else
				{	
					_posState = enemyPos.x == _startX ? ePlayerPosState.GROUNDED : ePlayerPosState.AERIAL;
					Utils.SetLocalX(_tf, enemyPos.x);
					Utils.SetLocalY(_tf, enemyPos.y);
					OnJumpComplete();
				}
			}
			else
			{
				if (!_powerMode)
				{
					this._activeTween = _tf.DOLocalMoveY(_tf.localPosition.y + _jumpDist, jumpAnimSpeed).SetEase(Ease.InExpo).OnComplete(OnJumpComplete);
					_posState = _tf.localPosition.x == _startX ? ePlayerPosState.GROUNDED : ePlayerPosState.AERIAL;
				}
				else
				{
					_posState = _tf.localPosition.x == _startX ? ePlayerPosState.GROUNDED : ePlayerPosState.AERIAL;
					Utils.SetLocalY(_tf, _tf.localPosition.y + _jumpDist);
					OnJumpComplete();
				}
			}
			
			// Near enemies (gap up to 50) get the attack for the swipe direction, with ground or
			// air chosen by posState. Farther ones get JUMP when the enemy is to the left and LAND
			// when it is to the right; for example, player x 0 and enemy x -78 give _varX 78 and
			// JUMP. These clips play after any snap-path OnJumpComplete, so they replace the clip
			// JumpDown started.
			if (Mathf.Abs(_varX) <= 50)
			{
				switch (touchType)
				{
					case eTouchType.USER_SWIPE_UP:
						{
							_animator.Play(_posState == ePlayerPosState.GROUNDED ? PlayerAnimFactory.GROUND_ATTACK_3 : PlayerAnimFactory.AIR_ATTACK_3);
							break;
						}
					case eTouchType.USER_SWIPE_DOWN:
						{
							_animator.Play(_posState == ePlayerPosState.GROUNDED ? PlayerAnimFactory.GROUND_ATTACK_4 : PlayerAnimFactory.AIR_ATTACK_4);
							break;
						}
					case eTouchType.USER_SWIPE_LEFT:
						{
							_animator.Play(_posState == ePlayerPosState.GROUNDED ? PlayerAnimFactory.GROUND_ATTACK_1 : PlayerAnimFactory.AIR_ATTACK_1);
							break;
						}
					case eTouchType.USER_SWIPE_RIGHT:
						{
							_animator.Play(_posState == ePlayerPosState.GROUNDED ? PlayerAnimFactory.GROUND_ATTACK_2 : PlayerAnimFactory.AIR_ATTACK_2);
							break;
						}
				}
			}
			else
			{
				_animator.Play(_varX > 0 ? PlayerAnimFactory.JUMP : PlayerAnimFactory.LAND);
			}
		}
	}
	
	
	
	public void StartToDie()
	{
		
		PowerModeReady(false);

        MasterAudio.PlaySoundAndForget("loselife", 1f);
		
		// While a move is running, death is deferred to that tween's completion callback, which
		// checks _dying.
		if (_activeTween != null && _activeTween.IsPlaying())
        {
			_dying = true;
		}
        else
        {
			PlayDeathAnimation();
		}
	}
	
	public void GotHit()
	{
		_animator.Play(PlayerAnimFactory.HIT);
	}

	public void Show()
	{		
		Utils.SetLocalX(_tf, 0);
		_tf.renderer.enabled = true;
	}

	public void Hide()
	{
		// Parks the sprite far to the side as well as hiding it. Show puts it back at x 0.
		Utils.SetLocalX(_tf, -2000);
		_tf.renderer.enabled = false;
	}	
		
	void PlayDeathAnimation()
	{
		_dying = false;
		AbilityCooldown = true;
		_animator.Play(PlayerAnimFactory.DEATH);
		// The height at death is kept in EndY before the sprite drops 200 units over 0.5 s after a
		// 0.1 s delay.
		_endY = _tf.localPosition.y;
        _activeTween = _tf.DOLocalMoveY(_tf.localPosition.y - 200f, 0.5f).SetDelay(0.1f).SetEase(Ease.InOutExpo).OnComplete(OnDeathAnimationCompleted);
	}
	
	
	public float MoveY(float val)
	{
		_vec = _tf.localPosition;
		_vec.y += val;
		_tf.localPosition = _vec;
		return _vec.y;
	}
	
	public void JumpToEnemy_Y(float val)
	{
		// Stops short of the enemy by the settings' yJumpMargin.
		MoveTo_Y(val - _settings.yJumpMargin);
	}
	
	public void MoveTo_Y(float val)
	{
		_vec = _tf.localPosition;
		_vec.y = val;
		_tf.localPosition = _vec;
	}
	
	public void JumpToEnemy_X(float val)
	{
		MoveTo_X(val);
	}
	
	public void MoveTo_X(float val)
	{
		_vec = _tf.localPosition;
		_vec.x = val;
		_tf.localPosition = _vec;
	}

	public void SetTrailActive(bool val)
	{
		_trailController.enabled = val;
	}

	public void PowerModeReady(bool value)
	{
	}
    /// <summary>
    /// Set PowerMode value
    /// </summary>
    /// <param name="value">bool</param>
    public void SetPowerMode(bool value)
    {
        SetTrailActive(value);
        PowerModeReady(false);
        // PlayAttack reads this to choose instant snaps over tweens for swipes.
        _powerMode = value;
        if (value)
        {
            _animator.Play(PlayerAnimFactory.POWER);
            if (_activeTween != null && _activeTween.IsPlaying())
            {
                _activeTween.Kill();
            }
            // Moves to powerXpos, -78 by default; turning power mode off slides back to the start
            // x.
            _activeTween = _tf.DOLocalMoveX(powerXpos, jumpAnimSpeed).SetEase(Ease.InOutQuint).OnComplete(OnPowerMoveComplete);
        }
        else
        {
            _animator.Play(PlayerAnimFactory.WALK);
            if (_activeTween != null && _activeTween.IsPlaying())
            {
                _activeTween.Kill();
            }
            _activeTween = _tf.DOLocalMoveX(_startX, jumpAnimSpeed).SetEase(Ease.InOutQuint).OnComplete(OnPowerMoveComplete);
        }
    }
    #endregion Methods

    #region Properties
    public bool MultiLife
    {
        get
        {
            return _multLife;
        }
        set
        {
            // Multi life fixes the count at 2. Otherwise the count comes from the player settings,
            // so Awake must have loaded _settings first.
            _multLife = value;
            if (_multLife)
                _nLives = 2;
            else
                _nLives = _settings.nLives;
        }
    }
    private bool _multLife;

    #region UPGRADES
    public bool SuperDash
    {
        get
        {
            return _useSuperDashing;
        }
        set
        {
            _useSuperDashing = value;
            if (value)
            {
                _jumpDist = _settings.yJumpDist;
                dashParticleSystem.Stop();
                _dashBar = GameManager.Instance.uiGame.dashBar;
                // Reaching a dot on the dash bar makes a dash available, and reaching its minimum
                // starts cooldown. Turning the upgrade off removes both listeners.
                _dashBar.onDotReached.AddListener += OnSuperDashMax;
                _dashBar.onMinReached.AddListener += OnSuperDashMin;
                AbilityCooldown = false;
            }
            else
            {
                _jumpDist = _settings.yJumpDist;
                AbilityCooldown = true;
                dashParticleSystem.Stop();
                dashParticleSystem.Clear();
                
                _dashBar = GameManager.Instance.uiGame.dashBar;
                _dashBar.onDotReached.AddListener -= OnSuperDashMax;
                _dashBar.onMinReached.AddListener -= OnSuperDashMin;
            }
        }
    }


    public void ExecutePowerPush()
    {
        // Starts cooldown and runs the push bar, whose max event ends the cooldown again through
        // OnPowerPushMax. It also plays PUSH, which OnAnimationCompleted follows with WALK or FLY.
        AbilityCooldown = true;
        _pushBar.Run();
        _animator.Play(PlayerAnimFactory.PUSH);
        powerWave.Show();
    }
    #endregion UPGRADES
    public bool AbilityCooldown{
        get{
            return _abilityCooldownActive;
        }
        set{
            _abilityCooldownActive = value;
            // Readiness is shown by one particle system: the ability glow for power push, which
            // wins if both upgrades are on, or the dash glow for super dash. Off cooldown the
            // system plays; on cooldown it stops and clears.
            if (_usePowerPush)
            {
                if (value)
                {
                    abilityParticleSystem.Stop();
                    abilityParticleSystem.Clear();
                }
                else
                {
                    abilityParticleSystem.Play();
                }
            }
            else if (_useSuperDashing)
            {
                if (value)
                {
                    dashGlowParticleSystem.Stop();
                    dashGlowParticleSystem.Clear();
                }
                else
                {
                    dashGlowParticleSystem.Play();
                }
            }
            else
            {
                if (abilityParticleSystem.IsAlive())
			    {
				    abilityParticleSystem.Stop();
				    abilityParticleSystem.Clear();
			    }
            }
        }
    }

    public bool PowerPush
    {
        get
        {
            return _usePowerPush;
        }
        set
        {
            _usePowerPush = value;
            if (value)
            {
                // The wave object is enabled but stays hidden until ExecutePowerPush shows it.
                powerWave.gameObject.SetActive(true);
                powerWave.Hide();
                
                _pushBar = GameManager.Instance.uiGame.pushBar;
                _pushBar.onMaxReached.AddListener += OnPowerPushMax;
                AbilityCooldown = false;
            }
            else
            {
                powerWave.gameObject.SetActive(false);

                _pushBar = GameManager.Instance.uiGame.pushBar;
                _pushBar.onMaxReached.AddListener -= OnPowerPushMax;
                AbilityCooldown = true;
            }
        }
    }
    
    public bool WiderAttack
    {
        get{return _wAttack;}
        set{
            _wAttack = value;
            if (_wAttack)
            {
                // The power particles keep playing for as long as wider attack is enabled.
                powerParticleSystem.Play();
            }else{
                powerParticleSystem.Stop();
                powerParticleSystem.Clear();
            }  
        }
    }

    private bool _wAttack;

    public void ExplodeAttack()
    {
        explosionParticleSystem.Play();
    }

    

    #endregion Properties
}
