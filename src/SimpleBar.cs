/*
 * A bar drawn as the x scale of a child sprite named "Bar", whose x scale at Awake becomes the
 * max. Values are added as fractions of the max or set as a percent. Checklimits clamps the scale
 * to the range 0 to max and raises onMaxReached or onMinReached the first time a limit is hit.
 */
using UnityEngine;

public class SimpleBar : MonoBehaviour {
	// Public
	public int 					barIndex;
	// Protected 
	protected 		tk2dBaseSprite 			_bar;
	protected 		Vector3 				_vec;

	protected 		float 					_maxScale;
	protected 		float 					_delta;


	//------------------------------------------------------
	// Events
	//------------------------------------------------------
	protected 		EventDispatcher 		_onMaxReached = new EventDispatcher();
	protected 		EventDispatcher 		_onMinReached = new EventDispatcher();
	

	protected virtual void Awake () {
		_bar 		= transform.FindChild("Bar").GetComponent<tk2dBaseSprite> ();
		_maxScale = GetScale ();
	}	
	protected virtual void SetScale( float val ){ 
		_vec   	   = _bar.scale;
		_vec.x     = val;
		_bar.scale = _vec;
	}

	public virtual void AddValue( float addVal ){ 
		_vec   	 	= _bar.scale;
		// addVal is a fraction of the max; with a max of 2, adding 0.25 grows the scale by 0.5.
		_vec.x 	   += addVal*_maxScale;
		_bar.scale   = _vec;
		Checklimits();
	}

	public void SetValuePercent(double val){ 
		// For example, 0.5 with a max of 2 sets the scale to 1; this path skips Checklimits.
		SetScale( (float)val * _maxScale );
	}
	
	protected virtual void Checklimits(){ 
		if( _bar.scale.x > _maxScale ){ 
			SetScale(_maxScale);
			// _delta holds the scale after the last check, so staying at a limit dispatches
			// nothing more. It starts at 0, so the first clamp to 0 is also silent.
			if( _delta != _maxScale ){ 
				_onMaxReached.Dispatch(this);
			}
		}else if( _bar.scale.x < 0 ){ 
			SetScale(0);
			if( _delta != 0 ){ 
				_onMinReached.Dispatch(this);
			}
		}
		_delta = _bar.scale.x;
	}
	
	public virtual void Reset(){ 
	}
	public virtual void SetColor(Color color){ 
		_bar.color = color;
	}
	
	public virtual float GetScale(){ 
		return _bar.scale.x;
	}
	
	public EventDispatcher onMaxReached{ 
		get{ return _onMaxReached;}
	}
	
	public EventDispatcher onMinReached{ 
		get{ return _onMinReached;}
	}
	
	public tk2dBaseSprite bar{ 
		get{ return _bar;}
	}
}
