/*
 * Oscillates the object's position along one axis with a cosine wave once StartShaking is called,
 * then returns it to the starting point. Each Update sets the shaken coordinate to the original
 * value plus amplitude·cos(π/2 + frequency·elapsed), which starts at zero offset. The other
 * coordinate follows whatever the transform already has, so other movement on that axis is kept.
 * After totalTime, forcePosOnFinish snaps it back at once; otherwise it keeps going until the
 * offset falls under 4% of the amplitude, so it stops near the rest point.
 */
using UnityEngine;

public class ShakeIt : MonoBehaviour
{
	public float totalTime;

	public float amplitude;

	public float frequency;

	public bool forcePosOnFinish;

	public eShakeAxis shakeAxis = eShakeAxis.Y_AXIS;

	private Vector3 _originalPos;

	private float _elapsedTime;

	private Vector3 _currentPos;

	private bool _active;

	private float _stopThreshold = 0.04f;

	private Transform _transform;

	private float _frequencyBias = Mathf.PI / 2f;

	private void Start()
	{
		_transform = transform;
	}

	/// <summary>
	/// Unity calls this when the component is added or reset in the editor, and it sets the
	/// inspector defaults.
	/// </summary>
	private void Reset()
	{
		_elapsedTime = 0f;
		totalTime = 5f;
		amplitude = 0.1f;
		frequency = 50f;
		_active = false;
		_stopThreshold = 0.04f;
		forcePosOnFinish = false;
		_frequencyBias = Mathf.PI / 2f;
	}

	/// <summary>
	/// Zero or negative arguments keep the current values. If the resulting amplitude is below
	/// 0.01, no shake starts, although any amplitude, frequency and axis passed in are still
	/// stored.
	/// </summary>
	public void StartShaking(float animTime = -1f, float freq = -1f, float ampl = -1f, eShakeAxis axis = eShakeAxis.NULL)
	{
		amplitude = ((ampl > 0f) ? ampl : amplitude);
		frequency = ((freq > 0f) ? freq : frequency);
		if (axis != eShakeAxis.NULL)
		{
			shakeAxis = axis;
		}
		if (!(amplitude < 0.01f))
		{
			_originalPos = _transform.position;
			_currentPos = _transform.position;
			if (animTime > 0f)
			{
				totalTime = animTime;
			}
			_active = true;
			_elapsedTime = 0f;
		}
	}

	/// <summary>
	/// All three coordinates return to where the shake began, including the axis that was not being
	/// shaken.
	/// </summary>
	public void StopShaking()
	{
		_currentPos.x = _originalPos.x;
		_currentPos.y = _originalPos.y;
		_currentPos.z = _originalPos.z;
		_active = false;
		_transform.position = _currentPos;
	}

	private void Update()
	{
		if (!_active)
		{
			return;
		}
		switch (shakeAxis)
		{
		case eShakeAxis.X_AXIS:
		{
			_currentPos.y = _transform.position.y;
			float offset = amplitude * Mathf.Cos(_frequencyBias + frequency * _elapsedTime);
			_currentPos.x = _originalPos.x + offset;
			_elapsedTime += Time.deltaTime;
			if (!(_elapsedTime > totalTime))
			{
                break;
			}
			if (forcePosOnFinish)
			{
				_currentPos.x = _originalPos.x;
				_active = false;
                break;
			}
			float absOffset = ((offset > 0f) ? offset : -offset);
			if (absOffset / amplitude < _stopThreshold)
			{
				_currentPos.x = _originalPos.x;
				_active = false;
			}
			break;
		}
		case eShakeAxis.Y_AXIS:
		{
			_currentPos.x = _transform.position.x;
			float offset = amplitude * Mathf.Cos(_frequencyBias + frequency * _elapsedTime);
			_currentPos.y = _originalPos.y + offset;
			_elapsedTime += Time.deltaTime;
			if (!(_elapsedTime > totalTime))
			{
                break;
			}
			if (forcePosOnFinish)
			{
				_currentPos.y = _originalPos.y;
				_active = false;
                break;
			}
			float absOffset = ((offset > 0f) ? offset : -offset);
			if (absOffset / amplitude < _stopThreshold)
			{
				_currentPos.y = _originalPos.y;
				_active = false;
			}
			break;
		}
		}
		_transform.position = _currentPos;
	}
}
