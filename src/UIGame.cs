/*
 * In-game HUD screen that drives power mode, point popups, the central message box, the death and
 * hit overlays, and the life, dash and push meters. The power bar fills through AddPowerValue.
 * When it reaches its max, OnBarMaxReached stops it and shows the power button. A click sets
 * powerMode, which dispatches powerModeChanged. When the bar drains to its min, OnBarMinReached
 * clears powerMode again. SetPowerMode only restarts the bar and swaps its speed. The
 * _powerModeReady flag ties the three steps together and blocks repeated max events. Scene objects
 * are looked up by name in Awake, so those objects must exist when the screen wakes.
 */
using UnityEngine;
using DG.Tweening;

public class UIGame : UIScreen, ISetPowerMode
{
	public tk2dUIItem powerButton;
	public RadialBlast powerBlast;
	public Transform pointsBobbleContainer;
	public Color powerOnColor;
	public Color powerOffColor;
	public UIGamePauseScreen pauseScreen;	
	public VariationBar powerBar;
	public GameObject DashBarContainer;
	public DashBarController dashBar;
	public VariationBar pushBar;
	public DotsMeter lifeMeter;
	public UIReviveContainer reviveScreen;
	public Renderer[] spritesToHide;
		
	public float powerUpSpeedDecrease = 1f;
	public EventDispatcher powerModeChanged = new EventDispatcher();
	
	/// <summary>
	/// Full-screen sprite used for both the death fade and the short hit flash; its alpha is zeroed
	/// whenever the screen hides or the death overlay is cleared.
	/// </summary>
	private tk2dSprite _death_background;	
	private DualText _death_text;
	private ObjectPool _pool;
	private bool _powerMode;
	private float _originalBarDecSpeed;
	private tk2dTextMesh _centralMessageBox;
	private GameObject _bossWarning;
	private Transform _pointsTf;
	private tk2dTextMesh _pointsText;
	/// <summary>
	/// True between the bar reaching its max and power mode starting; it is cleared by the
	/// powerMode setter and by ResetPowerBar.
	/// </summary>
	private bool _powerModeReady;
	private float _scaleTime = 0.8f;
	private Vector3 _zoomPoints = new Vector3(2,2,1);
	/// <summary>
	/// Set at the end of Start so OnEnable does not touch the bar before Start has cached its speed
	/// and settings.
	/// </summary>
	private bool _loaded;
	private PowerModeSettings _powerModeData;
	private bool _superDash;
	private bool _multLife;
	private bool _powerPush;
	
	protected override void Awake()
	{
		base.Awake();
		// GameObject.Find only sees active objects, so each of these named objects must be active
		// when Awake runs.
		_pointsText = GameObject.Find("PointsText").GetComponent<tk2dTextMesh>();
		_death_background = GameObject.Find("Background_death").GetComponent<tk2dSprite>();
		_death_text = GameObject.Find("Text_death").GetComponent<DualText>();		
		_centralMessageBox = GameObject.Find("TextBoxGameUI").GetComponent<tk2dTextMesh>();
		_bossWarning = GameObject.Find("BossWarning");
		powerBar.onMaxReached.AddListener += OnBarMaxReached;		
		_death_text.Hide();
		_pointsTf = _pointsText.transform;
		// Setting the properties rather than the fields also hides the dash and push bars at
		// startup.
		SuperDash = false;
		PowerPush = false;
	}

	private void Start()
	{
		lifeMeter.renderer.enabled = false;
		_pool = GetComponent<ObjectPool>();
		pushBar.gameObject.SetActive(false);
		
		powerBar.onMinReached.AddListener += OnBarMinReached;
		_originalBarDecSpeed = powerBar.variableSpeed;
		_powerModeData = GameSettings.Instance.powerModeData;
		// The decrease speed comes from game settings, overriding the value set on the bar itself,
		// and becomes the speed restored after power mode.
		powerBar.variableSpeed = _powerModeData.decSpeed;
		_originalBarDecSpeed = powerBar.variableSpeed;
		// SetPowerMode(false) restarts the bar, hides the power button and applies the normal
		// speed.
		SetPowerMode(false);
		HideMessage();
		_loaded = true;
		_bossWarning.SetActive(false);
				
		MultiLife = false;
		pauseScreen.Hide();
	}
	public bool SuperDash
	{
		get { return _superDash;}
		set	{_superDash = value;
			dashBar.gameObject.SetActive(value);
			DashBarContainer.SetActive(value);}
	}
	public override void Hide(bool anim)
	{
		// Zeroing the overlay alpha first means a half-finished death or hit fade never slides out
		// with the screen.
		Color c = _death_background.color;
		c.a = 0;
		_death_background.color = c;
		base.Hide(anim);

		// These renderers turn off at once on hide and only come back in OnShowComplete, after any
		// show tween has finished.
		for (int i = 0; i < spritesToHide.Length; i++)
			spritesToHide[i].enabled = false;
	}

	protected override void OnShowComplete()
	{
		base.OnShowComplete();
		for (int i = 0; i < spritesToHide.Length; i++)
			spritesToHide[i].enabled = true;
	}

	private void OnEnable()
	{
		// The first enable happens before Start, so the reset is left to Start on that pass.
		if (_loaded)
		{
			SetPowerMode(false);
			HideMessage();
		}
	}

	private void OnDashMax(params object[] args)
	{
		
	}

	private void OnBarMinReached(params object[] args)
	{
		// Ends power mode through the property so powerModeChanged is dispatched; outside power
		// mode an empty bar does nothing.
		if (powerMode)
		{
			powerBar.SetColor(powerOffColor);
			powerMode = false;
		}
	}
	
	private void OnBarMaxReached(params object[] args)
	{
		// The ready flag stops the button, blast and sound from firing again while the bar sits at
		// max waiting for a click.
		if (_powerModeReady || GameManager.Instance.endingGame)
			return;
			
		GameManager.Instance.tipsController.ShowTip(eTipType.POWER_UP, 0f, eTouchType.POWER_MODE_CLICK);
		
		powerButton.gameObject.SetActive(true);				
		powerBlast.Show();
		MasterAudio.PlaySoundAndForget("powerupButton");
		// The bar stays frozen at max until SetPowerMode restarts it.
		powerBar.running = false;
		_powerModeReady = true;	
		GameManager.Instance.player.PowerModeReady(true);
		
	}
	
	private void OnReturnObject(params object[] args)
	{
		OnReturnObject((Transform) args[0]);
	}
	
	private void OnReturnObject(Transform tf)
	{
		BobbleObject obj = tf.GetComponent<BobbleObject>();
		// ShowPoints adds this listener every time a bobble is taken from the pool, so it must be
		// removed here or a reused bobble would call it several times.
		obj.onReturnToPool.AddListener -= OnReturnObject;
		_pool.ReturnObjectToPool(tf.gameObject);
	}
	public void AddPowerValue(float val)
	{
		// During power mode the bar only drains; gains are dropped.
		if (!powerMode)
			powerBar.AddValue(val);
	}
	public void SetPowerMode(bool value)
	{
		powerBar.running = true;
		powerButton.gameObject.SetActive(false);
		if (value)
		{
			// Saves the normal speed so the false branch can restore it, and drains at
			// powerUpSpeedDecrease during power mode.
			_originalBarDecSpeed = powerBar.variableSpeed;
			powerBar.variableSpeed = powerUpSpeedDecrease;
		} else
			
		{
			
			powerBar.variableSpeed = _originalBarDecSpeed;
		}
	}
	
	public void ShowPoints(int val, string message, Vector3? startPos = null)
	{	
		// Bobbles always come from pool slot 0.
		GameObject obj = _pool.GetObjectByIndex(0, false);
		
		BobbleObject b = obj.GetComponent<BobbleObject>();
		
		Vector3 startPosition, endPosition;
		// Default popups sit under pointsBobbleContainer. Random.Range(-1, 2) on ints gives -1, 0
		// or 1, so x is -10 shifted by up to one bouble_x; with a bouble_x of 3 and a roll of 1, x
		// is -7. Start y is between -42 and -40, and the bobble rises to -17.
		if (startPos == null)
		{
			b.SetParent(pointsBobbleContainer);
			startPosition = new Vector3(-10f + Random.Range(-1, 2) * b.bouble_x, -40f -Random.Range(0f,2f), b.tf.localPosition.z);
			endPosition = new Vector3(startPosition.x, -17f, b.OriginalZ);
		} else { //custom pos
			// With a custom position the bobble is unparented, moved 10 units left, and drifts 5
			// units down from its start.
			b.SetParent(null);
			startPosition = startPos.HasValue ? startPos.Value : Vector3.zero;
			startPosition.x -= 10f;
			endPosition = new Vector3(startPosition.x,  startPosition.y - 5f,  b.OriginalZ);
		}
		
		// An empty message falls back to the value with a plus sign, so 50 shows as "+50".
		b.ShowBobble(message != string.Empty ? message : "+"+val, startPosition, endPosition, Utils.PointsToBobbleFormat(val) );
		b.onReturnToPool.AddListener += OnReturnObject;
	}
	public void OnPowerButtonClicked()
	{
		// Clicks count when input is active, or while the power-up tip itself is on screen, since
		// the tip asks for exactly this click.
		if (GameManager.Instance.activeInput || (GameManager.Instance.tipsController.ShowTips && GameManager.Instance.tipsController.CurrentTipType == eTipType.POWER_UP))
		{
			if (!GameManager.Instance.endingGame && _powerModeReady)
				powerMode = true;
		}
	}
	
	public void ShowMessage(string message)
	{
		// The box is activated before the scale animation so the animation is visible.
		_centralMessageBox.text = message;
		_centralMessageBox.gameObject.SetActive(true);
		Utils.ScaleAnim(_centralMessageBox.transform, _scaleTime, 1.2f, 1f);
	}
	
	public void ShowBossStartSequence()
	{
		_centralMessageBox.text = tk2dLocalization.Localize("memorize_sequence");
		_centralMessageBox.gameObject.SetActive(true);
		Utils.ScaleAnim(_centralMessageBox.transform, _scaleTime, 1.2f, 1f);
	}
	
	public void ShowBossReady()
	{
		_centralMessageBox.text = tk2dLocalization.Localize("ready");
		_centralMessageBox.gameObject.SetActive(true);
		Utils.ScaleAnim(_centralMessageBox.transform, _scaleTime, 1.2f, 1f);
	}
	
	public void HideMessage()
	{
		_centralMessageBox.gameObject.SetActive(false);
		// The closing animation runs for half the opening time.
		Utils.ScaleAnim(_centralMessageBox.transform, _scaleTime/2f, 1f, 0);
	}
	
	public void UpdatePlayerLives(int nlives)
	{
		lifeMeter.SetNumPoints(nlives);
	}	
	
	public void OnPointsChanged(params object[] args)
	{
		// The first argument must be a boxed int; any other type makes this cast throw.
		_pointsText.text = ((int)args[0]).ToString();
		
		// Killing a running tween lets a quick run of score changes restart the pop each time
		// instead of piling tweens on the same transform.
		if (DOTween.IsTweening(_pointsTf))
		{
			DOTween.Kill(_pointsTf);
		}
		
		// Scale jumps to (2,2,1) and bounces back to one over 0.4 seconds.
		_pointsTf.localScale = _zoomPoints;
		_pointsTf.DOScale(Vector3.one, 0.4f).SetEase(Ease.InBounce);
	}
	
	public void ShowDeathScreen()
	{
		_death_text.Show(tk2dLocalization.Localize("game_over"));
		Utils.FadeInSprite(_death_background, 0.55f, 0f, true, 0.9f, Ease.InCirc)
		     .OnComplete(FadeOutDeath);
		// Invoke finds the method by name at runtime, so renaming ShowRevive would make this call
		// do nothing without any compile error.
		this.Invoke("ShowRevive", 0.45f);
	}
	
	public void HideDeathBackground()
	{
		// A running fade would keep raising the alpha after it is zeroed, so the tween is killed
		// first.
		if (DOTween.IsTweening(_death_background))
		{
			DOTween.Kill(_death_background);
		}
		Color c = _death_background.color;
		c.a = 0;
		_death_background.color = c;
	}
	
	public void ShowHitScreen()
	{
		// Hit flash: a quick fade-in, then FadeOutHit fades the same overlay back out over 0.15
		// seconds.
		Utils.FadeInSprite(_death_background, 0.15f, 0.001f, true, 0.8f, Ease.InCirc)
		     .OnComplete(FadeOutHit);
	}
	
	private void FadeOutHit()
	{
		Utils.FadeOutSprite(_death_background, 0.15f, 0f, false)
		     .SetEase(Ease.InOutExpo);
	}
	private void ShowRevive()
	{
		GameManager.Instance.ReviveScreen();
	}
	private void FadeOutDeath()
	{}
	
	public void ShowRevive(bool val)
	{
		if (val)
			reviveScreen.Show();
		else
			reviveScreen.Hide();
	}
	
	
	public void ResetPowerBar()
	{
		// The fields are written directly, so unlike the powerMode setter this raises no
		// powerModeChanged event.
		_powerMode = false;
		_powerModeReady = false;
		powerBar.variableSpeed = _originalBarDecSpeed;
		powerButton.gameObject.SetActive(false);
		powerBar.Reset();
	}
	
	public bool powerMode
	{
		get { return _powerMode;}
		set
		{
			// Only real changes dispatch, so setting the same value twice notifies listeners once.
			if (_powerMode != value)
			{
				_powerMode = value;
				_powerModeReady = false;
				powerModeChanged.Dispatch(_powerMode);
			}
		}
	}
	
	public GameObject bossWarning
	{
		get { return _bossWarning;}
		set { _bossWarning = value;}
	}
	
	public bool MultiLife
	{
		get {return _multLife;}
		set
		{
			_multLife = value;
			// With multi-life on, the meter shows two points and is visible; turning it off
			// restores the configured life count and hides the meter.
			if (value)
			{
				UpdatePlayerLives(2);
				lifeMeter.renderer.enabled = true;
			} else
			{
				UpdatePlayerLives(GameSettings.Instance.playerSettings.nLives);
				lifeMeter.renderer.enabled = false;
			}
		}
	}
	
	public bool PowerPush
	{
		get	{return _powerPush;}
		set
		{
			_powerPush = value;
			if (_powerPush)
				pushBar.gameObject.SetActive(true);
			else
				pushBar.gameObject.SetActive(false);
		}
	}
}
