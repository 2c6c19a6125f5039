using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
internal class FPSCounter : MonoBehaviour
{
	private int _frameCount;

	private double _nextUpdate;

	private float _fps;

	private tk2dTextMesh _label;

	private float _updateRate = 4f;

	private void Start()
	{
		_label = GetComponent<tk2dTextMesh>();
	}

	private void Update()
	{
		_frameCount++;
		// Refreshes four times per real second, whatever the time scale. Frames counted in that quarter are multiplied by
		// 4, e.g. 15 frames → 60 FPS.
		if (Time.realtimeSinceStartup > _nextUpdate)
		{
			_nextUpdate = Time.realtimeSinceStartup + 1.0 / _updateRate;
			_fps = _frameCount * _updateRate;
			_frameCount = 0;
		}
		_label.text = "FPS: " + _fps;
	}
}
