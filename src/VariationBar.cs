/*
 * Bar that moves on its own each frame while running, by signal times variableSpeed times
 * TimeManager.deltaTime, through AddValue. The fill logic and the min and max events live in
 * SimpleBar. The direction and start fill depend on variationType and on which of Run,
 * PlayFromStart or Reset was called.
 */
using UnityEngine;

public enum eVariationType
{
	DECREASE =0,
	INCREASE =1
}
public class VariationBar : SimpleBar {
	
	public eVariationType variationType = eVariationType.DECREASE;
	public float variableSpeed = 1f;
	
	private Transform _glow;
	/// <summary>
	/// Sign applied to the per-frame change: 1 for DECREASE bars, -1 for INCREASE bars.
	/// </summary>
	private int signal;
	private bool _running;

	protected override void Awake()
	{
		base.Awake();
		_glow = transform.FindChild("BarGlow");
		// Reset runs here, so every bar starts out running.
		Reset();
	}
	
	private void Update()
	{
		if (!_running)
			return;
		
		_vec = _bar.scale;

		// With a variableSpeed of 2 and a 0.5-second step, a DECREASE bar passes 1 to AddValue.
		AddValue(signal * variableSpeed * TimeManager.deltaTime);
	}
	
	public void Run()
	{
		_running = true;
		// Run and PlayFromStart start a DECREASE bar at 0 and an INCREASE bar at _maxScale;
		// PlayFromStart also hides the glow.
		if (variationType == eVariationType.DECREASE)
		{
			signal = 1;
			SetScale(0f);
		} else
		{
			signal = -1;
			SetScale(_maxScale);
		}			
	}
	
	public void PlayFromStart()
	{
		_running = true;
		
		if (_glow != null)
			_glow.renderer.enabled = false;
		
		if (variationType == eVariationType.DECREASE)
		{
			signal = 1;
			SetScale(0f);
		} else
		{
			signal = -1;
			SetScale(_maxScale);
		}			
	}
	
	public override void Reset()
	{
		_running = true;
		
		if (_glow != null)
			_glow.renderer.enabled = false;
		
		// Unlike Run, Reset starts a DECREASE bar at _maxScale and an INCREASE bar at 0, then runs
		// the base reset.
		if (variationType == eVariationType.DECREASE)
		{
			signal = 1;
			SetScale(_maxScale);
		} else
		{
			signal = -1;
			SetScale(0f);
		}
		base.Reset();
	}
	public bool running
	{
		get { return _running;}
		set { _running = value;}
	}
	public float maxScale
	{
		get { return _maxScale;}
	}
	public Transform glow
	{
		get {return _glow;}
	}
}
