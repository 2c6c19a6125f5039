/// <summary>
/// Handles the Power mode attack from the player on the enemy
/// Requires : PlayerController , TouchController, UIGame
/// </summary>

using UnityEngine;
using DG.Tweening;

/// <summary>
/// Runs the power-mode flow and the boss and nemesis attack scene by reacting to events from the
/// UI, player, minions and camera. _animType records which flow owns the current camera zoom, so a
/// finished zoom only moves power mode forward when power mode started that zoom. SetDependencies
/// must run before any of these events fire. Start must have found the PowerModeEffect before any
/// power change or attack.
/// </summary>
public class AnimEventsController : MonoBehaviour, ISetPowerMode
{
	#region MEMBERS
	
	/***** PUBLIC  *****/
	public bool isAnimating { get; set;}
	/***** PRIVATE  *****/
	private UIGame _uiGame;
	private MinionsController _minionsController;
	private PlayerController _playerController;
	private CameraController _camController;
	
	private eAnimEventType _animType;
	
	private PowerModeEffect _powerModeEffect;
	
	/// <summary>
	/// Scratch vector that is reused to build each attack destination.
	/// </summary>
	private Vector3 _vec3;
	/// <summary>
	/// The enemy being attacked. It is set by StartAttackOnBoss or StartAttackOnNemesis and cleared
	/// by StopAttackOnTarget, and OnAnimSequenceStep expects it to be set.
	/// </summary>
	private BigEnemy _currentTarget;
	#endregion

	#region UNITY_CALLBACKS
	
	void Start()
	{
		_powerModeEffect = FindObjectOfType<PowerModeEffect>();
	}
	
	#endregion

	#region INIT
	
	public void SetDependencies(UIGame uiGame, TouchController touchController, MinionsController minionsController, PlayerController playerController, CameraController camController)
	{
		_uiGame = uiGame;
		_minionsController = minionsController;
		_playerController = playerController;
		_camController = camController;
		
		// The zoom listener drives the second half of power mode: a finished ZOOM_IN leads to
		// SetPowerMode(true) and a finished ZOOM_OUT leads to SetPowerMode(false).
		_camController.onZoomAnimCompleted.AddListener += OnZoomComplete;
		/***** EVENTS  *****/
		_uiGame.powerModeChanged.AddListener += OnPowerModeChanged;
		_playerController.animSequenceStep.AddListener += OnAnimSequenceStep;
		_playerController.animSequenceEnded.AddListener += StopAttackOnTarget;
		_minionsController.boss.onStateChanged.AddListener += OnBossStateChanged;
		_minionsController.nemesis.onStateChanged.AddListener += OnNemesisStateChanged;
	}
	#endregion
	#region POWERMODE


	public void SetPowerMode(bool value)
	{
		// Sets Time.timeScale back to 1 in both directions, which undoes any slow motion still
		// active when the zoom finished.
		Time.timeScale = 1;
		_uiGame.SetPowerMode(value);

		if (value) {
			isAnimating = true;
			_camController.PowerShake();		
		}
		else 
		{
			isAnimating = false;
			_camController.StopShake ();
			_animType = eAnimEventType.NONE;
			GameManager.Instance.activeInput = true;
			// Invoke looks up ShowBossTip by its name string, so renaming that method silently
			// stops the tip. The 3 seconds run on the timeScale-scaled clock.
			if(GameManager.Instance.tipsController.ShowTips)
				Invoke("ShowBossTip", 3f);
		}
	}
	private void OnPowerModeChanged(params object[] args)
	{
		PowerModeChanged ((bool)args [0]);
	}
	private void PowerModeChanged(bool val)
	{
		if (val) 
		{
			GameManager.Instance.pointsController.AddPowerModeUse();
			// If the boss is active but not ENTERING, the nemesis is never checked and normal
			// power mode starts below.
			if (_minionsController.bossActive)
			{
                if (_minionsController.boss.state == eBossState.ENTERING)
                {
                    _uiGame.ResetPowerBar();
                    _minionsController.ResetSequence();
                    _minionsController.boss.ResetSequence();
                    // This branch leaves _animType unchanged and skips the zoom. Unless _animType
                    // is already POWER_MODE, StartAttack does not switch power mode off.
                    _powerModeEffect.ShowPower();
                    _playerController.PowerModeReady (false);
                    StartAttackOnBoss();
                    return;   //because the below functions will call again _playerController.SetPowerMode
                }
			}
			else if(_minionsController.nemesisActive)
			{
                if (_minionsController.nemesis.state == eBossState.ENTERING)
                {
                    _uiGame.ResetPowerBar();
                    _minionsController.ResetSequence();
                    _minionsController.nemesis.ResetSequence();
                    _powerModeEffect.ShowPower();
                    _playerController.PowerModeReady (false); 	
                    StartAttackOnNemesis(); 	
                    return;
                }
			}
		}
		
		// Makes power mode the owner of the zoom, so OnZoomComplete calls SetPowerMode when this
		// zoom ends.
		_animType = eAnimEventType.POWER_MODE;
		
		_playerController.SetPowerMode (val);
		_minionsController.SetPowerMode (val);
		
		if (val) 
		{
			GameManager.Instance.activeInput = false;
			_powerModeEffect.ShowBackground();
			_powerModeEffect.ShowPower();
			GameManager.Instance.SlowMotion (false);
			// Input stays off until the zoom in finishes. The rest of the switch-on happens in
			// OnZoomComplete.
			_camController.ZoomInPlayer();		
		}
		else 
		{
			// Input is also off during the zoom out. OnZoomComplete turns it back on when ZOOM_OUT
			// finishes.
			GameManager.Instance.activeInput = false;
			GameManager.Instance.SlowMotion (false);
			_camController.ZoomOutPlayer();
			
			_powerModeEffect.HideAll();
		}
	}

	private void OnCameraSlideComplete()
	{
		_camController.camFollow.Reset ();
		isAnimating = false;
		_playerController.paused = false;
		GameManager.Instance.activeInput = true;
	}
	
	private void OnZoomComplete(params object[] args)
	{
		// phase is true only when a zoom in has finished.
		bool phase = ((eZoomState)args [0] == eZoomState.ZOOM_IN);

		// Every zoom out re-enables input, including the one started by StopAttackOnTarget.
		if (!phase) 
		{
			GameManager.Instance.activeInput = true;
			isAnimating = false;
		}
		
		if (_animType == eAnimEventType.POWER_MODE)
		{
			SetPowerMode(phase);
		}
	}
	#endregion
	
	#region TIP
	
	private void ShowBossTip()
	{
		GameManager.Instance.minionsController.ShowBoss ();
	}
	#endregion
	
	#region BOSS_ATTACK
	
	
	private void StopAttackOnTarget(params object[] args)
	{
		_animType = eAnimEventType.NONE;
		// The zoom-out duration scales with the jump animation speed. For example, a jumpAnimSpeed
		// of 0.5 gives 1.6 seconds.
		_camController.ZoomOutPlayer(3.2f * _playerController.jumpAnimSpeed);
		
		
		_currentTarget.underAttack = false;
		// Slides the camera to the player's y plus the follow offset over 1 second. Only when the
		// slide ends does OnCameraSlideComplete reset the follow, unpause the player and restore
		// input.
		_camController.transform.DOMoveY (_playerController.transform.localPosition.y + _camController.camFollow.offset.y, 1f).OnComplete(()=> OnCameraSlideComplete());
		
		_powerModeEffect.HideAll();

		_playerController.JumpDown (3.2f);
		
		// After this, another sequence step needs a new StartAttackOnBoss or StartAttackOnNemesis
		// first.
		_currentTarget = null;
	}
	
	
	private void OnPlayerDashToTargetComplete ()
	{
		_camController.ZoomInPlayer ();

		// A reference comparison picks the sequence argument: the boss gets 4 and any other target
		// gets 6.
		if (_currentTarget == _minionsController.boss)
		{
			_playerController.PlayPlayerAttackSequence (4);
		} 
		else  
		{
			_playerController.PlayPlayerAttackSequence (6);
		}
	}
	
	private void StartAttack(Vector3 attackTarget, ePlayerPosState state = ePlayerPosState.AIRBORN)
	{
		// Kills camera tweens, such as the slide from an earlier StopAttackOnTarget, so they
		// cannot move the camera during the dash.
		if (DOTween.IsTweening (_camController.transform))
		{
			_camController.transform.DOKill ();
		}
		// This must be read before _animType is overwritten. Once it is BOSS_ATTACK, the zoom in
		// at the end of the dash no longer toggles power mode.
		bool endPowerMode = _animType == eAnimEventType.POWER_MODE;
		_animType = eAnimEventType.BOSS_ATTACK;
		if (endPowerMode)
		{
			// A sequence finished in power mode: it ends first, as when a boss enters during it.
			_playerController.SetPowerMode (false);
			_minionsController.SetPowerMode (false);
			_uiGame.ResetPowerBar();
		}
		isAnimating = true;
		GameManager.Instance.activeInput = false;
		
		SimpleCameraFollow c = _camController.camFollow;
		// This chained assignment flags the target as under attack and pauses both the player and
		// the camera follow.
		_currentTarget.underAttack = _playerController.paused =  c.Paused = true;
		
		_playerController.PlayAnim (PlayerAnimFactory.FLY);
		_playerController.posState = state;
		
		_powerModeEffect.ShowBackground();
		
		// A running player tween is killed so it cannot fight the 0.7 second InCubic dash. When
		// the dash completes, the camera zooms in and the attack sequence starts.
		if (_playerController.activeTween != null && _playerController.activeTween.IsPlaying())
		{
			_playerController.activeTween.Kill();
		}
		_playerController.activeTween = _playerController.tf.DOLocalMove (attackTarget, 0.7f, false).SetEase(Ease.InCubic).OnComplete(()=> OnPlayerDashToTargetComplete ());
	}
	
	public void StartAttackOnBoss()
	{
		_currentTarget = _minionsController.boss;
		
		_vec3 = _currentTarget.tf.localPosition;
		// Example: the boss at (100, 200) with getBounds (40, 60) and a player getBounds.x of 10
		// gives x = 100 - (20 - 5) = 85 and y = 200 - 30 = 170.
		_vec3.x -= _currentTarget.getBounds.x / 2 - _playerController.getBounds.x / 2;
		_vec3.y -= _currentTarget.getBounds.y / 2;
		_vec3.z = _playerController.tf.localPosition.z;
		
		StartAttack (_vec3, ePlayerPosState.AIRBORN);
	}
	
	private void OnBossStateChanged(params object[] args)
	{
		// Only a boss ENTERING while power mode owns the flow interrupts it. In any other
		// _animType the state change is ignored.
		if (_animType == eAnimEventType.POWER_MODE)
		{
			eBossState newState = (eBossState)args [0];
			if(newState == eBossState.ENTERING)
			{
				_playerController.SetPowerMode (false);
				_minionsController.SetPowerMode (false);

                _uiGame.ResetPowerBar();
				_minionsController.ResetSequence();
				_minionsController.boss.ResetSequence();
				StartAttackOnBoss();	
			}
		}
	}
	
	
	#endregion
	
	#region ANIM_EVENTS
	
	private void OnAnimSequenceStep(params object[] args)
	{
		_camController.SingleShake();
		// Each step of the sequence shakes the camera once and hits the current target.
		_currentTarget.Hit();
	}
	
	#endregion
	
	#region NEMESIS_ATTACK
	
	public void StartAttackOnNemesis()
	{
		_currentTarget = _minionsController.nemesis;
		
		_vec3 = _currentTarget.tf.localPosition;
		// Keeps the nemesis height but uses the player's x and z, so the dash moves only
		// vertically and ends GROUNDED.
		_vec3.x = _playerController.tf.localPosition.x;
		_vec3.z = _playerController.tf.localPosition.z;
		
		
		StartAttack (_vec3, ePlayerPosState.GROUNDED);
	}
	
	private void OnNemesisStateChanged(params object[] args)
	{
		// Follows the same rule as OnBossStateChanged, but for the nemesis.
		if (_animType == eAnimEventType.POWER_MODE)
		{
			eBossState newState = (eBossState)args [0];
			if(newState == eBossState.ENTERING)
			{
				_playerController.SetPowerMode (false);
				_minionsController.SetPowerMode (false);
				_uiGame.ResetPowerBar();
				_minionsController.ResetSequence();
				_minionsController.nemesis.ResetSequence();
				StartAttackOnNemesis();	
			}
		}
	}
	
	#endregion
}
