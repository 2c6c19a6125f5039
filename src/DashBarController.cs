/*
 * Spends and refills a row of startPoints dots. RemovePoint spends one dot, and each timer tick
 * adds one back until the row is full. At zero the meter goes inactive, shown in offColor, and
 * raises onMinReached; it turns active again only once refilled. Start builds the timer before
 * calling Reset, so Reset and the point methods need Start to have run.
 */
using UnityEngine;

public class DashBarController : DotsMeter {
	public float restartPointTime;
	public int 	 startPoints;
	public Color onColor;
	public Color offColor;

	private bool _isActive;
	private Timer _timer;

	public EventDispatcher onMinReached = new EventDispatcher();
	public EventDispatcher onDotReached = new EventDispatcher();

	private void Start(){ 
		_timer = new Timer(restartPointTime, false);
		_timer.tickEvent.AddListener += OnTimer;
		Reset();
	}

	private void Update(){ 
		_timer.Tick();
	}

	private void OnTimer( params object[] args){ 

		if (nPoints + 1 <=startPoints) { 
			AddPoint();
		}
	}

	/// <summary>
	/// While below full, onDotReached fires only if the meter is active, and the timer restarts for
	/// the next dot. For example, with startPoints 3, the third dot reactivates an inactive meter
	/// and raises onDotReached once.
	/// </summary>
	public void AddPoint(){ 
		SetNumPoints(nPoints+1);
		if (nPoints < startPoints) { 
			if (IsActive) { 
				onDotReached.Dispatch();
			}
			_timer.Restart();
		}else{ 
			if (!IsActive) { 
				IsActive = true;
				onDotReached.Dispatch();
			}
		}
	}

	public void RemovePoint(){ 
		// At zero, SetNumPoints ignores -1, so nPoints stays 0 and onMinReached is raised again.
		SetNumPoints(nPoints-1);
		if (nPoints < startPoints && nPoints > 0) { 
			_timer.Restart();
		}else if( nPoints == 0 ){ 
			IsActive =false;
			onMinReached.Dispatch();
		}
		
	}

	public void Reset(){ 
		SetNumPoints(startPoints);
		IsActive = true;
		_timer.Reset();
	}

	public bool IsActive{ get{ return _isActive; } set{ _isActive = value; _tsprite.color = value?onColor:offColor;}}

}
