/*
 * A Timer whose Reset draws its next limit at random between minInterval and maxInterval.
 */
using UnityEngine;

public class RangedTimer : Timer { 
	public RangedTimer():base(1,false){
	}

	public override void Reset(){ 
		_currTime = 0;
		_nextTimeLimit = Random.Range (minInterval, maxInterval);
	}

	public float minInterval{ get; set;}
	public float maxInterval{ get; set;}
}
