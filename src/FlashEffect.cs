/*
 * Flashes a sprite and then fades it out. A single paused fade tween, kept alive with
 * SetAutoKill(false), is built in Awake and rewound and replayed on each Show. Its completion
 * hides the sprite and restores the original colour, so the next Show starts opaque.
 */
using UnityEngine;
using DG.Tweening;

public class FlashEffect : Effect 
{
	#region MEMBERS

	private Tween _fadeout;
	
	private tk2dBaseSprite _sprite;
	private Color _color;

	#endregion

	#region UNITY_CBS

	protected override void Awake ()
	{
		base.Awake ();

		_sprite = GetComponent<tk2dBaseSprite>();
		_color = _sprite.color;

		_fadeout = Utils.FadeOutSprite (_sprite, duration: 0.3f, delay: 0.001f).SetEase(Ease.InOutExpo).SetAutoKill(false).OnComplete(()=>OnComplete()).Pause();
	}

	private void OnComplete()
	{
		Hide ();
	}

	#endregion

	#region CACHE

	public override void Show ()
	{
		_sprite.renderer.enabled = true;
		_sprite.color = _color;

		_fadeout.Rewind (includeDelay:true);
		_fadeout.Play ();
	}

	public override void Hide ()
	{
		_sprite.color = _color;
		_sprite.renderer.enabled = false;
	}

	#endregion
}
