/*
 * Central singleton for game state. Awake finds or adds the other controllers; Start feeds
 * settings and saved data into them, wires their events, then runs or stops the game depending on
 * the static state. Swipes go through OnInput and HandleTouchEvent to
 * MinionsController.CheckInput, and the result adds points or power, or removes a life; minion
 * collisions also remove a life. Losing the last life runs PlayerDeath, which stores a snapshot
 * that RunGame restores as a second chance, while ReviveScreen and EndGameScreen choose between
 * revive and the end screen. With PowerPush on, a press starts slow motion and a timer whose tick
 * fires the player's power push.
 */
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine ;
using UnityEngine.Cloud.Analytics;
using ChartboostSDK;

[ RequireComponent(typeof(TouchController))] 
public class GameManager : MonoBehaviour, ILoadGameData
{
	/// <summary>
	/// Static, so it persists across scene reloads; Start reads it to choose between RunGame and
	/// StopGame.
	/// </summary>
	public static eGameState state = eGameState.MENU;	
	private const int POINTS_PER_DASH = 2;
	/// <summary>
	/// Multiplies the power gained per correct input while the fast power mode ability is on, e.g.
	/// an inputVal of 10 gives 13.5.
	/// </summary>
	private const float FAST_POWER_MODE_MULT = 1.35f;
	
	private static GameManager _instance;
	
	private UIController _guiController;	
	private TouchController _touchController;
	private MinionsController _minionsController;
	private PlayerController _playerController;
	private PointsController _pointsController;
	private TipsController _tipsController;
	
	private PowerModeSettings 		_powerModeData;
	private PointsSettings 			_pointsSettings;

	private AnimEventsController	_animEventsController;
	private CameraController 		_camController;
	private FlashEffect 			_flashEffect;
	
	private eInputResult 			_result;
	private Vector3					_tempVec3;
	
	private GameObject	_floor;
	private GameObject	_floorBackground;
	/// <summary>
	/// Last value passed to SlowMotion, so repeated calls with the same value do nothing.
	/// </summary>
	private bool		_slowmo;
	private bool 		_powerPush;
	private bool		_fastPowerModeActive;
	private bool 		_dashExtraPoints;
	
	private MinionInputResult _mresult;
	/// <summary>
	/// Set when a press starts slow motion, so OnInput drops the next swipe once.
	/// </summary>
	private bool 				_pressPause;
	private string 				_lastEnemyType = string.Empty;
	
	private TileGenerator[] 	_tileGenerators;
	/// <summary>
	/// Timer with a 0.1-second interval; Update ticks it only while PowerPush is on and the game
	/// isn't paused.
	/// </summary>
	private Timer 				_timerPower;
	/// <summary>
	/// A correct input whose LastInputTime is at or below this earns speed bonus points.
	/// </summary>
	private float 				_boostTimeOut;
	
	// ------------- Props -------------
	
	public bool useSlowMo { get; set; }
	public bool godMode { get; set; }
	public bool demoMode { get; set; }
	public bool endingGame { get; set; }
	public bool activeInput { get; set; }
	public bool DashExtraPointsActive 
	{ 
		get { return _dashExtraPoints; }
		set { _dashExtraPoints = value; }
	}
	
	public bool FastPowerModeActive 
	{ 
		get { return _fastPowerModeActive; }
		set { _fastPowerModeActive = value; }
	}
	
	public bool PowerPush 
	{
		get { return _powerPush; }
		// Subscribes OnPress to touch presses when true and unsubscribes it when false, so press
		// handling only runs while the ability is on.
		set
		{
			_powerPush = value;
			if ( value )
				_touchController.OnPress.AddListener += OnPress;
			else
				_touchController.OnPress.AddListener -= OnPress;
		}
	}
	
	public bool pausedGame { get; set; }
	public int finalY { get; set; }
	
	//---------- Getters --------------
	
	public TouchController touchController{ get { return _touchController; } }
	public MinionsController minionsController { get { return _minionsController; } }	
	public UIGame uiGame { get { return _guiController.uiGame; } }
	public UIController uiController {get { return _guiController; } }
	public PlayerController player { get { return _playerController; } }
	public Vector3 playerPosition { get { return _playerController.tf.localPosition; } }
	public AnimEventsController animEventsController {get { return _animEventsController; }}
	public PointsController pointsController { get { return _pointsController; } }
	public CameraController cameraController { get { return _camController; } }
	public TipsController tipsController { get { return _tipsController; } }
	public static GameManager Instance { get { return _instance; } }
	
	/// <summary>
	/// Power mode state lives in the game UI and is read through it.
	/// </summary>
	public bool powerMode { get { return _guiController.uiGame.powerMode; } }
	
	public string lastEnemyType
	{
		get { return _lastEnemyType; }
		set { _lastEnemyType = value; }
	}
	
	// ------------- Methods -------------

	private void Awake()
	{
		// Level settings are loaded first, since Start copies several of their flags.
		GameSettings.Instance.level.Load();
		
		// A new manager takes over: any earlier instance's object is destroyed.
		if ( _instance != null )
			Destroy( _instance.gameObject );
		
		_instance = this;
		
		_floor = GameObject.Find("Floor");
		_floorBackground = GameObject.Find ("FloorBackground");
		
		// The floor starts shifted to x 30; RunGame puts it at 0 and StopGame slides it back to
		// 30.
		Utils.SetLocalX( _floor.transform, 30f );
		
		_camController 		= FindObjectOfType<CameraController>();
		_tipsController		= FindObjectOfType<TipsController>();
		_touchController     = GetComponent<TouchController>();
		_tileGenerators		= FindObjectsOfType<TileGenerator>();
		
		_guiController		= FindObjectOfType<UIController>();
		
		if ( _touchController == null )
			_touchController = gameObject.AddComponent<TouchController>();
		
		_animEventsController 	= GetComponent<AnimEventsController>();
		
		if ( _animEventsController == null )
			_animEventsController	= gameObject.AddComponent<AnimEventsController>();
		
		_playerController		= FindObjectOfType <PlayerController>();
		_pointsController		= FindObjectOfType<PointsController>();
		
		_touchController.OnSwipe.AddListener += OnInput;
		_minionsController	    = FindObjectOfType<MinionsController>();
		_pressPause 			= false;
		activeInput				= false;
		// Goes through the property setter, so it must come after _touchController is assigned.
		PowerPush				= false;
		
	}

	private void Start ()
	{
		_pointsController.Reset();
		
		// Created and stopped; only OnPress starts it, with Restart.
		_timerPower		= new Timer( 0.1f, false );
		_timerPower.Stop();
		_timerPower.tickEvent.AddListener	+= OnPowerTick;
		
		godMode = GameSettings.Instance.level.godMode;
		demoMode = GameSettings.Instance.level.demoMode;
		
		useSlowMo = GameSettings.Instance.level.useSlowMo;
		
		// Demo builds quit once today is past a fixed cutoff day.
		if(demoMode)
		{
			int result = System.DateTime.Today.CompareTo(new System.DateTime(2015, 03, 09));
			
			if (result > 0)
			{
				Application.Quit();
			}
		}

		_pointsSettings		= GameSettings.Instance.pointsSettings;
		_powerModeData		= GameSettings.Instance.powerModeData;
		
		_camController.zoomAnimDuration = _powerModeData.zoomInAnimTime;
		
		_tipsController.Load();
		_minionsController.Load();
		_pointsController.LoadData( DataManager.Data );
		
		_minionsController.powerModeSpeedPerc	= _powerModeData.powerSpeedBoostPerc;
		_boostTimeOut = GameSettings.Instance.level.boostSpeed;
	
		uiGame.powerUpSpeedDecrease = _powerModeData.powerDecSpeed;

		// Points and collision events are wired here, after every controller has loaded its data.
		_pointsController.OnScoreDataUpdated.AddListener	+= _guiController.OnScoreUpdated;
		_pointsController.OnPointsChanged.AddListener 		+= uiGame.OnPointsChanged;
		_minionsController.collisionEvent.AddListener		+= OnCollision;

		_animEventsController.SetDependencies( uiGame, _touchController, _minionsController, _playerController, _camController );
		
		_flashEffect = FindObjectOfType<FlashEffect>();
		_flashEffect.Hide();
		PlayerAnimFactory.Instance.LoadSkins();
		
		if ( state == eGameState.IN_GAME )
		{
			RunGame();
		} 
		else 
		{
			StopGame();
		}
	}

	private void Update()
	{
		if ( PowerPush && !pausedGame )
		{
			_timerPower.Tick();
		}
	}
	
	// ------------- Methods -------------
	
	public void RunGame()
	{
		// Restores a second-chance run if PlayerDeath stored a snapshot. Clearing it afterwards
		// means the next RunGame starts fresh unless another death stores a new one.
		LoadGameData( DataManager.GameSaveData );
		DataManager.GameSaveData = null;
		
		state = eGameState.IN_GAME;
		
		Utils.SetLocalX( _floor.transform, 0f );
		_floor.SetActive(true);
		_tipsController.Paused = false;
		
		_floorBackground.SetActive( true );

		_guiController.SetState( state, false );
		
		activeInput = true;
		_minionsController.paused = false;
		_playerController.Show();
		_playerController.paused = false;
		_playerController.PlayAnim(PlayerAnimFactory.WALK);
		
		// CanRevive is false on a revived run, so the last-chance message shows and hides after
		// one second.
		if ( !DataManager.CanRevive )
		{
			uiGame.ShowMessage( tk2dLocalization.Localize("last_chance") );
			Invoke ("HideGameMessage", 1f);
		}

		_tipsController.ShowTip( eTipType.TAP_FOR_POINTS, 0.25f, eTouchType.USER_CLICK );
	}
	
	public void StopGame()
	{
		TimeManager.Reset();
		// Cancels pending Invoke calls such as HideGameMessage.
		CancelInvoke();
		
		activeInput = false;
		_tipsController.Paused = true;
		_floorBackground.SetActive( false );
		
		Utils.SlideX( _floor.transform, 0.7f, 30f, false );
		
		_minionsController.paused = true;
		_playerController.paused = true;

		_playerController.Hide();
		_playerController.PlayAnim(PlayerAnimFactory.IDLE);
	}
	
	public void SetPause( bool val )
	{
		// The UI branch runs only when pausedGame is already true, which is why PauseGameButton
		// and OnApplicationPause set it before calling. On unpause, a boss that was showing its
		// sequence gets a fresh one.
		if ( pausedGame && state == eGameState.IN_GAME )
		{
			pausedGame			= val;
			
			if ( val )
			{	
				uiController.Pause();
			} 
			else 
			{
				if ( _minionsController.bossActive && _minionsController.boss.showingSequence )
				{
					_minionsController.boss.ResetSequence();
					_minionsController.boss.CreateSequence();
				}
				uiController.Unpause();
			}
		}
		
		// Time scale follows val whether or not the UI branch ran.
		Time.timeScale 	= val ? 0 : 1 ;
		
		// While AnimEventsController is animating, unpausing leaves activeInput unchanged; pausing
		// always turns input off.
		if ( !_animEventsController.isAnimating || val )
			activeInput		= !val;
	}
	
	public void PauseGameButton()
	{

		if ( state == eGameState.IN_GAME && !endingGame )
		{
			pausedGame	= true;
			SetPause( true );
		}
	}
	
	public void LoadGameData(GameData data)
	{
		// Null data means a normal new run rather than a second chance.
		if ( data == null )
		{
			DataManager.IsSecondChance = false;
			return;
		}

		DataManager.IsSecondChance = true;

		_pointsController.AddPoints( data.points );
		_playerController.LoadGameData( data );
		_minionsController.LoadGameData( data );
	}
	
	public void SaveGameData()
	{
 
	}
	
	// ------------- Listeners --------------
	
	private void HideGameMessage()
	{
		uiGame.HideMessage();
	}

	private void OnApplicationPause( bool pause )
	{
		if ( pause && state == eGameState.IN_GAME && !endingGame )
		{
			pausedGame 			= pause;
			SetPause( pause );
		}
	}
	
	/// <summary>
	/// Fires when the press timer ticks: input comes back on, the player power-pushes and slow
	/// motion ends.
	/// </summary>
	private void OnPowerTick( params object[] args)
	{
		Utils.Log("power active");
		activeInput	= true;
		_playerController.ExecutePowerPush();
		SlowMotion(false);
	}
	
	private void OnInput( params object[] args )
	{
		// args[1] is the touch type as an int, and args[2] marks a hyperspeed input. A hyperspeed
		// input skips the ending, active, power-mode and dropped-swipe checks.
		if ( (bool)args[2] )  
		{
			HandleTouchEvent( (eTouchType) (int)args[1], true );
			return;
		}
		
		if ( endingGame || !activeInput || powerMode )
		    return;

		// Drops the swipe that follows a press that started slow motion.
		if ( _pressPause )
		{
			_pressPause = false;
			return;
		}
		
		HandleTouchEvent( (eTouchType) (int)args[1], false );
	}
	
	private void OnPress( params object[] args )
	{
		if ( endingGame || !activeInput || powerMode )
		    return;

		if ( PowerPush && state == eGameState.IN_GAME )
		{
			// args[0] is true when a press begins; a press during ability cooldown, or a release,
			// ends slow motion and stops the timer.
			if ( (bool)args[0] && !_playerController.AbilityCooldown )
			{
				SlowMotion(true);
				_pressPause		= true;
				_timerPower.Restart();
			}
			else 
			{
				SlowMotion( false );
				_timerPower.Stop();
			}
		}
	}
	
	private void OnCollision ( params object[] args )
	{	
		// Collisions cost no life in power mode or while super dashing; the enemy's class name is
		// kept as lastEnemyType before the life is removed.
		if ( !powerMode && !_playerController.superDashingActive )
		{
			lastEnemyType = minionsController.activesListController.GetActiveByID((int)args[0]).GetType().Name;
			RemovePlayerLife();
		}
	}

	public void ShowLevelUpMessage()
	{
		Instance.uiController.messageBox.Show( tk2dLocalization.Localize("levelup_message"), 1f );
	}
	
	private void OnDestroy()
	{
		_touchController.OnPress.AddListener	-= OnPress;
	}

	//--------------- Helpers ----------------
	
	private void HandleTouchEvent( eTouchType ttype, bool hyperspeed )
	{
		// The next minion position aims the attack animation and also places the speed bonus
		// bubble.
		_tempVec3	= _minionsController.GetNextPos();
		_playerController.PlayAttack( ttype, _tempVec3, hyperspeed );
		_mresult	= _minionsController.CheckInput( ttype, hyperspeed );
		
		if ( _mresult.result == eInputResult.CORRECT )
		{
			// Example: with boostSpeed 0.5, an input 0.3 after the previous one earns
			// pointsPerSpeedBonus.
			if ( _minionsController.LastInputTime <= _boostTimeOut  )
			    AddBonusPoints( _pointsSettings.pointsPerSpeedBonus, new Vector3( _tempVec3.x, _tempVec3.y, 0));

			// Normal inputs shake the camera; hyperspeed inputs instead stop the slow-motion
			// animation when slow motion is enabled.
			if( !hyperspeed )
				_camController.SingleShake();
			else if ( Instance.useSlowMo )		
				TimeManager.StopSlowMoAnim();
			
			uiGame.AddPowerValue( _powerModeData.inputVal * (_fastPowerModeActive ? FAST_POWER_MODE_MULT : 1f ) );
		} 
		else if ( _mresult.result == eInputResult.WRONG )
		{
			RemovePlayerLife();
		}
		else if ( _mresult.result == eInputResult.NONE && (int)ttype == 0 )
		{	
			_pointsController.AddDash();
			AddPoints(POINTS_PER_DASH * ( DashExtraPointsActive ? 3 : 1), true );
		}
	}

	private void RemovePlayerLife()
	{
		if ( godMode )
			return;
		
		// Example: numLives 1 becomes 0, so PlayerDeath runs; from 3 to 2, the hit effects play
		// and a visible power bar is reset.
		_playerController.numLives--;
		uiGame.UpdatePlayerLives( _playerController.numLives );

		if ( _playerController.numLives <= 0 )
		{
			PlayerDeath();
		} 
		else 
		{	
			if ( uiGame.powerButton.gameObject.activeSelf )
			{
				uiGame.ResetPowerBar();
			}

			_camController.SingleShake();
			uiGame.ShowHitScreen();
			_playerController.GotHit();
		}

	}
	
	public void PlayerDeath()
	{
		// endingGame makes this run once per game; god mode and power mode prevent death.
		if ( endingGame || godMode || powerMode )
		 	return;

		_camController.SingleShake();
		endingGame = true;
		Instance.activeInput = false;

		// Snapshot of difficulty, points and position that RunGame later restores as a second
		// chance.
		DataManager.GameSaveData	= new GameData
		{
			minInterval = _minionsController.MinInterval,
			maxInterval = _minionsController.MaxInterval,
			ySpeed = _minionsController.YSpeed,
			bossMinSeqSize = _minionsController.boss.minSeqSize,
			bossMaxSeqSize = _minionsController.boss.maxSeqSize,
			nemesisMinSeqSize = _minionsController.nemesis.minSeqSize,
			nemesisMaxSeqSize = _minionsController.nemesis.maxSeqSize,
			bossFirstTime = _minionsController.BossFirstTime,
			points = _pointsController.Points,
			playerY = _playerController.tf.localPosition.y,
		};

		SlowMotion( false );

		_playerController.paused = true;
		_minionsController.paused = true;
		_camController.camFollow.enabled = false;

		// Final height, truncated to an int, e.g. 1234.8 becomes 1234.
		finalY = (int)_playerController.tf.localPosition.y;

		_playerController.StartToDie();
		uiGame.ShowDeathScreen();

		_pointsController.AddDeath();

		// The play count is saved at once, before the revive or end screen.
		DataManager.Data.numOfPlays ++;
		DataManager.Instance.Save();
		
		//Analytics
		string eventName = Const.PLAYER_DEATH_EVENT;

		// Analytics event with skin name, points, level and seconds since the level loaded.
		var eventData = new Dictionary<string, object>();
		
		eventData.Add ("playerSkin", PlayerAnimFactory.Instance.getSkinData.Name);
		eventData.Add ("points", _pointsController.Points);
		eventData.Add ("level", DataManager.Instance.ActiveSkinAchievement.Level);
		eventData.Add ("time", Time.timeSinceLevelLoad);
		
		UnityAnalytics.CustomEvent(eventName, eventData);
	}
	
	public void ShowFlash()
	{
		_flashEffect.Show();
	}

	public void ShowSkinsMessage()
	{
		MasterAudio.PlaySoundAndForget("highscore" );
		Instance.uiController.messageBox.Show( tk2dLocalization.Localize("skin_new_available_message"), 0.8f );
	}
	
	public void ReviveScreen()
	{
		_minionsController.Reset();
		
		StopGame();
		
		if ( !DataManager.CanRevive )
		{
			EndGameScreen();
			return;
		}
		
		DataManager.CanRevive		= false;
		
		uiGame.ShowRevive(true);
	}
	
	public void EndGameScreen()
	{
		DataManager.GamesWithoutAds ++;
		
		// Once the counter reaches 10 with ads on, it resets to 0 and an interstitial is shown if
		// one is cached, or cached for next time. For example, 9 becomes 10, an ad is shown, and
		// the counter goes back to 0.
		if ( DataManager.Data.showAds && DataManager.GamesWithoutAds >= 10)
		{
			DataManager.GamesWithoutAds = 0;

			if ( Chartboost.hasInterstitial( CBLocation.Default ) )
			{
				Chartboost.showInterstitial(CBLocation.Default);
			}
			else
			{
				Chartboost.cacheInterstitial( CBLocation.Default );
			}
		}

		// Discards the snapshot and allows a revive in the next run.
		DataManager.GameSaveData	= null;
		DataManager.CanRevive		= true;
		
		state			= eGameState.END_SCREEN;
		uiGame.HideDeathBackground();
		_guiController.SetState( state, false );
	}
	
	public void AddBonusPoints( float val, Vector3? pos = null )
	{
		AddPoints( val, true, pos, Const.speed_bonus_text );
	}
	
	public void AddEnemyPoints( float mult, Vector3? pos = null )
	{
		_pointsController.AddKill();
		AddPoints( _pointsSettings.pointsPerEnemy * mult, true, pos );
	}
	
	/// <summary>
	/// The bubble shows val truncated to an int, e.g. 2.7 shows 2, while the full value is added to
	/// the score.
	/// </summary>
	public void AddPoints( float val, bool showBobble, Vector3? pos = null, string message = "" )
	{
		_pointsController.AddPoints ( val );
		
		if ( showBobble )
			uiGame.ShowPoints( (int)val, message, pos );
	}
	
	public void SlowMotion( bool val )
	{
		// Only a change of state reaches TimeManager and the camera zoom.
		if ( _slowmo == val )
		    return;
		
		_slowmo = val;

		TimeManager.SlowMo( val );
		
		if ( val )
		{
			_camController.ZoomInPlayer();
		} 
		else
		{
			_camController.ZoomOutPlayer();
		}
	}
	
	public void ReloadScene()
	{
		// Running tweens are cleared and completed, and this manager is destroyed, before the
		// loaded level reloads through LoadingScreen.
		DOTween.ClearCachedTweens();
		DOTween.Complete();
		Destroy( gameObject );
		LoadingScreen.LoadScene( Application.loadedLevel );
	}
	
	/// <summary>
	/// Turns every ability flag off across the manager, the UI, the player and minion controllers;
	/// PowerPush goes through its setter, which also unsubscribes OnPress.
	/// </summary>
	public void ClearAbilities()
	{
		_minionsController.EasyBoss 				= false;
		_fastPowerModeActive			 		    = false;
		_minionsController.WideAttackRange 			= false;
		uiGame.MultiLife							= false;
		uiGame.PowerPush							= false;
		_playerController.MultiLife					= false;
		_playerController.WiderAttack 				= false;
		PowerPush									= false;
		_playerController.PowerPush					= false;
		_minionsController.RedSlowMo 				= false;
		_minionsController.activesListController.RedSlowMo = false;
		_minionsController.RotateSloMo 				= false;
		_minionsController.activesListController.RotateSlowMo = false;
		_playerController.SuperDash					= false;
		uiGame.SuperDash							= false;
		_minionsController.TwoInARow				= false;
		_minionsController.WideAttackRange			= false;
		DashExtraPointsActive						= false;
	}
	
	private void OnDisable()
	{
		// Disables each tile generator still alive when this manager is disabled.
		for ( int i = 0; i < _tileGenerators.Length; i++ )
		{
			if ( _tileGenerators[i] != null )
				_tileGenerators[i].enabled = false;
		}
	}
}
