/*
 * A bar that grows or shrinks by moving the y of a clipped sprite's clip rect instead of scaling
 * the sprite. Its range runs from -1 up to the y found at Awake. Run starts a frame-by-frame
 * change in the direction variationType asks for, and Checklimits clamps the value and raises the
 * max or min event the first time a limit is hit.
 */
using UnityEngine;


public class ClipSpriteBar : SimpleBar { 
	public 		eVariationType 	variationType = eVariationType.DECREASE;
	public   	float 			variableSpeed =1;
	// Private 
	private 	tk2dClippedSprite 		_clippedSp;

	private bool 			_running;
	private int 			signal;
	private Rect 			_rect; 
	
	/// <summary>
	/// Replaces the base Awake, so the max comes from ClipRect.y rather than from the sprite's x
	/// scale.
	/// </summary>
	protected override void Awake () {
		_bar 		= transform.FindChild("Bar").GetComponent<tk2dBaseSprite> ();
		_clippedSp  = _bar  as tk2dClippedSprite;
		_maxScale = GetScale ();
		Reset ();
	}
	
	private void Update () {	
		if( !_running ) return;
		_rect = _clippedSp.ClipRect;
		// For example, variableSpeed 0.5 and a 0.02 s frame move y by 0.01 per frame while
		// running.
		AddValue( signal*variableSpeed*TimeManager.deltaTime );
	}	
	
	/// <summary>
	/// Unlike the base bar, addVal is added as it is, not multiplied by the max.
	/// </summary>
	public override void AddValue( float addVal ){ 
		_rect    = _clippedSp.ClipRect;
		_rect.y += addVal;
		_clippedSp.ClipRect = _rect;
		Checklimits();
	}
	public void Run(){ 
		_running = true;
		if (variationType == eVariationType.DECREASE) {
			signal = 1;
			SetScale(-1);
		}else{ 
			signal = -1;
			SetScale(_maxScale);
		}
	}
	protected override void SetScale(float val){ 
		_rect  	  = _clippedSp.ClipRect;
		_rect.y   = val;
		_clippedSp.ClipRect = _rect;

	}
	public override float GetScale(){ 
		return _clippedSp.ClipRect.y;
	}
	
	public override void Reset(){ 
		_running 		= false; 
		
		if( variationType == eVariationType.DECREASE ){ 
			signal = 1;
			SetScale(0);
		}else{ 
			signal = -1;
			SetScale(-1);
		}	
		
		base.Reset();
	}
	
	/// <summary>
	/// Left empty, so colour requests leave this bar unchanged.
	/// </summary>
	public override void SetColor( Color color ){ 
	}

	protected override void Checklimits(){ 
		
		if( _clippedSp.ClipRect.y > _maxScale ){ 
			SetScale(_maxScale);
			if( _delta != _maxScale ){ 
				_onMaxReached.Dispatch(this);
			}
		}else if( _clippedSp.ClipRect.y < -1 ){ 
			SetScale(-1);
			if( _delta != -1 ){ 
				_onMinReached.Dispatch(this);
			}
		}
		
		_delta = _clippedSp.ClipRect.y;
	}

	public bool running{ 
		get{ return _running;}
		set{ _running = value;}
	}
}
