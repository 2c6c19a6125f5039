/*
 * Moves its object along a looping sine/cosine path by adding an offset to its local position
 * every frame. The direction is picked at random in Awake. Movement stops while IsActive is false
 * or while the time scale is zero.
 */
using UnityEngine;

public class HoverBehavior : MonoBehaviour
{
	private Vector3 _newPos;

	private float _counter;

	private float _twoPI = Mathf.PI * 2f;

	public float hoverRadius = 1f;

	public float hoverSpeed = 0.1f;

	private bool _isActive = true;

	private int _signal;

	private Transform _transform;

	protected static int[] signs = new int[] { -1, 1 };

	private void Awake()
	{
		// _signal is either -1 or 1 and mirrors the whole path, so instances differ in direction
		// of travel.
		_signal = signs[Random.Range(0, signs.Length)];
		_transform = transform;
	}

	private void Update()
	{
		if (!_isActive || Time.timeScale == 0f)
		{
			return;
		}
		_counter += hoverSpeed * Time.deltaTime;
		Vector3 localPosition = _transform.localPosition;
		// The offset is added to the current position rather than set from a fixed origin, so the
		// displacement builds up frame by frame.
		localPosition.x += _signal * hoverRadius * Mathf.Sin(_counter);
		localPosition.y += _signal * hoverRadius * Mathf.Cos(_counter);
		_transform.localPosition = localPosition;
		if (_counter >= _twoPI)
		{
			_counter = 0f;
		}
	}

	public bool IsActive
	{
		get
		{
			return _isActive;
		}
		set
		{
			_isActive = value;
		}
	}
}
