/*
 * Clamps the inherited bar between 0 and its max. It raises onMaxReached with no argument on every
 * check at or past the max, but raises onMinReached only when the value was not already 0.
 */
using UnityEngine;


public class SegmentBar : VariationBar {	
	void Start () {
	}

	protected override void Checklimits(){ 
		if( _bar.scale.x >= _maxScale ){ 
			SetScale(_maxScale);
			_onMaxReached.Dispatch();
		}else if( _bar.scale.x < 0 ){ 
			SetScale(0);
			if( _delta != 0 )
				_onMinReached.Dispatch();
		}
		_delta = _bar.scale.x;
	}
}
