/*
 * Raises spawnEvent at random intervals. Update adds TimeManager.deltaTime, and once the limit is
 * reached it draws a new interval between minInterval and maxInterval before dispatching.
 */
using UnityEngine;

public class SItemGroupFactory : MonoBehaviour {
	// Private 
	private EventDispatcher _spawnEvent = new EventDispatcher(); 
	private float _currTime;
	private float _nextTimeLimit;

	private void Awake(){ 
	}
	
	private void Update () {
		_currTime +=TimeManager.deltaTime;
		// The limit starts at 0; while both intervals are 0, every Update fires.
		if (_currTime>=_nextTimeLimit) {
			Reset();
			_spawnEvent.Dispatch();
		}
	}

	public void Reset() { 
		_currTime = 0;
		_nextTimeLimit = Random.Range (minInterval, maxInterval);
	}

	public float minInterval{ get; set;}
	public float maxInterval{ get; set;}
	public EventDispatcher spawnEvent { get {return _spawnEvent;}}
}
