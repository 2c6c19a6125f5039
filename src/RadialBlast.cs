/*
 * Expanding blast. Each Show resets to the initial scale, turns on the renderer and any collider,
 * restores the colour, then scales up to finalScale over lifeTime while fading the sprite. When
 * the scale finishes, it hides itself.
 */
using UnityEngine;
using DG.Tweening;
public class RadialBlast : Effect
{
	#region MEMBERS
	public float finalScale;
	public float lifeTime;

	private float _initScale;
	
	private tk2dBaseSprite _sprite;
	private Vector3 _outScale;
	private Vector3 _inScale;
	private Tweener _cacheTween;
	private Collider2D _collider;
	private Color _initColor;
	#endregion

	#region UNITY_CBS
	protected override void Awake ()
	{
		base.Awake ();
		
		_sprite = GetComponent<tk2dBaseSprite>();
		_collider = GetComponent<Collider2D>();
		
		// Only the x scale is used, so (0.5, 0.8, 1) gives a starting scale of (0.5, 0.5, 1).
		_initScale = _tf.localScale.x;

		_inScale = new Vector3 (_initScale, _initScale, 1f);
		_outScale = new Vector3 (finalScale, finalScale, 1f);
		
		_cacheTween = _tf.DOScale (_outScale, lifeTime).SetEase (Ease.InExpo).Pause ();

		_initColor = _sprite.color;

		Hide ();
	}
	#endregion
	
	#region CACHE

	public override void Show ()
	{
		// Stops an unfinished blast, so replaying it starts over at the small scale.
		if (DOTween.IsTweening (_tf))
		{
			_cacheTween.Kill();
		}
		_tf.localScale = _inScale;
		
		_tf.renderer.enabled = true;

		if (_collider != null)
		{
			_collider.enabled = true;
		}

		_sprite.color = _initColor;

		_cacheTween = _tf.DOScale (_outScale, lifeTime).SetEase (Ease.InExpo).OnComplete (() => OnScaleComplete ());	

		Utils.FadeOutSprite (_sprite, lifeTime, 0.0001f);
	}

	void OnScaleComplete()
	{
		Hide ();
	}
	
	/// <summary>
	/// Resets the scale and disables any collider, so a hidden blast is small again and cannot
	/// collide.
	/// </summary>
	public override void Hide ()
	{
		if (DOTween.IsTweening (_tf))
		{
			_cacheTween.Kill();
		}
		_tf.localScale = _inScale;

		_tf.renderer.enabled = false;

		if (_collider != null)
		{
			_collider.enabled = false;
		}
	}
	#endregion

}
