/*
 * Moves its object toward a target transform plus an offset each Update, axis by axis, unless
 * paused. With smoothValue above 0, each frame lerps the remembered coordinate by that fraction;
 * at 0 or below, it jumps straight to the target. A locked axis keeps its current position.
 */
using UnityEngine;

public class SimpleCameraFollow : MonoBehaviour
{
	public Transform target;

	public Vector2 offset = Vector2.zero;

	public float smoothValue = 1f;

	public bool lockX;

	public bool lockY;

	protected Camera _camera;

	protected Transform _transform;

	protected tk2dCamera _tk2dCam;

	protected bool _paused;

	private float _targetX;

	private float _targetY;

	private void Awake()
	{
		_transform = transform;
		_camera = GetComponent<Camera>();
		_tk2dCam = _transform.GetComponent<tk2dCamera>();
		// Reset reads target, so target must be assigned before Awake or this throws.
		Reset();
	}

	private void Update()
	{
		if (!_paused)
		{
			// Example: with smoothValue 0.1, each frame closes a tenth of the remaining gap, so
			// the catch-up is counted in frames.
			_targetX = (lockX ? _transform.position.x : ((!(smoothValue > 0f)) ? target.position.x + offset.x : Mathf.Lerp(_targetX, target.position.x + offset.x, smoothValue)));
			_targetY = (lockY ? _transform.position.y : ((!(smoothValue > 0f)) ? target.position.y + offset.y : Mathf.Lerp(_targetY, target.position.y + offset.y, smoothValue)));
			_transform.position = new Vector3(_targetX, _targetY, _transform.position.z);
		}
	}

	public void Reset()
	{
		_paused = false;
		if (!lockX)
		{
			_targetX = target.position.x + offset.x;
		}
		if (!lockY)
		{
			_targetY = target.position.y + offset.y;
		}
	}

	public bool Paused
	{
		get
		{
			return _paused;
		}
		set
		{
			_paused = value;
		}
	}
}
