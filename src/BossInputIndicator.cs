/*
 * Adds a Fireball child sprite to the input indicator; it is hidden on wake and on Hide and shown
 * with the detection back sprite.
 */
using UnityEngine;
using DG.Tweening;

public class BossInputIndicator : InputIndicator
{
	private tk2dSprite _fireSp;
	
	protected override void Awake ()
	{
		base.Awake ();
		_fireSp = _transform.FindChild("Fireball").GetComponent<tk2dSprite>();
		_fireSp.renderer.enabled = false;
	}
	
	public override void ShowDetection (bool val)
	{
		// The touch sprite stays visible either way; only its tint switches between showColor and
		// hideColor.
		_touchSprite.renderer.enabled = true;
		_indicatorBack.renderer.enabled = val;
		
		if(val)
		{
			_touchSprite.color = showColor;
		}
		else
		{
			_touchSprite.color = hideColor;
		}
		
		_fireSp.renderer.enabled = val;
	}
	
	public override void Hide (bool anim)
	{
		base.Hide (anim);
		
		_fireSp.renderer.enabled = false;
	}
	
	public tk2dSprite fireSp { get{ return _fireSp; } }
}
