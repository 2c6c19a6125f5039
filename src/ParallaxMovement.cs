/*
 * Shifts its object by a fraction of the main camera's movement each LateUpdate, which makes it a
 * parallax layer. The fraction is fixed at Start from the object's z distance to the camera
 * divided by the far clip plane. It is then scaled per axis by xStrength and yStrength, and either
 * axis can be locked.
 */
using UnityEngine;

public class ParallaxMovement : MonoBehaviour
{
	public bool lockedXfromCam;

	public bool lockedYfromCam;

	private Transform _cameraTransf;

	private float _cameraXMove;

	private float _lastCameraX;

	private float _cameraYMove;

	private float _lastCameraY;

	private Transform _transform;

	private float _parallaxAmount = 0.2f;

	public float xStrength = 1f;

	public float yStrength = 1f;

	private void Start()
	{
		_transform = transform;
		_cameraTransf = Camera.main.transform;
		float distance = _cameraTransf.position.z - transform.position.z;
		distance = ((distance > 0f) ? distance : -distance);
		// Example: 20 units away with a far plane of 100 gives 0.2, so a 1-unit camera move shifts
		// this object 0.2 units times the strength.
		_parallaxAmount = distance / Camera.main.farClipPlane;
		_lastCameraX = _cameraTransf.position.x;
		_lastCameraY = _cameraTransf.position.y;
	}

	/// <summary>
	/// LateUpdate runs after every Update, so camera moves made in Update this frame are already
	/// part of the delta.
	/// </summary>
	private void LateUpdate()
	{
		_cameraXMove = _cameraTransf.position.x - _lastCameraX;
		_cameraYMove = _cameraTransf.position.y - _lastCameraY;
		float x = (lockedXfromCam ? _transform.position.x : (_transform.position.x + _cameraXMove * _parallaxAmount * xStrength));
		float y = (lockedYfromCam ? _transform.position.y : (_transform.position.y + _cameraYMove * _parallaxAmount * yStrength));
		_transform.position = new Vector3(x, y, _transform.position.z);
		_lastCameraX = _cameraTransf.position.x;
		_lastCameraY = _cameraTransf.position.y;
	}

	public void SetParalaxStr(float xStr, float yStr)
	{
		xStrength = xStr;
		yStrength = yStr;
	}
}
