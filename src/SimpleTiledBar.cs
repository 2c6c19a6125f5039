/*
 * Uses a tiled sprite's width as a fill bar: the width read in Start is the 100% width, and
 * SetPercent takes a fraction such as 0.5 for half.
 */
using UnityEngine;

public class SimpleTiledBar : MonoBehaviour
{
	tk2dTiledSprite _sprite;
	float _maxScale;
	Vector2 _dimTemp;

	void Start()
	{
		_sprite = GetComponent<tk2dTiledSprite>();
		_maxScale = GetScale();
	}

	public virtual void SetPercent(float percent)
	{
		_dimTemp = _sprite.dimensions;
		// Example with a start width of 200: 0.5 gives 100, and 1.3 is capped at 200.
		_dimTemp.x = Mathf.Min(percent * _maxScale, _maxScale);
		_sprite.dimensions = _dimTemp;
	}

	public virtual float GetScale()
	{
		return _sprite.dimensions.x;
	}
}
