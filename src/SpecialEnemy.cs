/*
 * Runs a special enemy that, on an animated death, shows a child named Explosion, plays its clip
 * and may start slow motion. The explosion is hidden on Start and on each enable, so reused
 * instances begin without it.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class SpecialEnemy : OneInputEnemy {

	private tk2dSpriteAnimator _animExp;
	private Transform _expTf;

	protected override void Awake ()
	{
		_idle_anim_name = Const.ANIM_SPECIAL_ENEMY_IDLE;
		_attack_anim_name = Const.ANIM_SPECIAL_ENEMY_ATTACK;
		_death_anim_name = Const.ANIM_ENEMY_DEATH;
		base.Awake ();
		// Expects a direct child named Explosion with a sprite animator.
		_expTf = _transform.FindChild ( "Explosion" );
		_animExp = _expTf.GetComponent<tk2dSpriteAnimator> ();
	}

	protected override void Start ()
	{
		base.Start ();
		_expTf.gameObject.SetActive ( false );
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		_expTf.gameObject.SetActive ( false );
	}

	public override void SetTouchType (eTouchType ttype)
	{
		type = ttype;
		// Unlike the base, this passes true to the indicator and does not dispatch onTypeChanged.
		_inputIndicator.SetTouchType (ttype, true);
		ShowDetectionView ( false );
	}

	public override void Die (bool anim =false)
	{
		base.Die (anim);
		if ( anim )
		{
			_expTf.gameObject.SetActive ( true );
			_animExp.Play ();
			// Slow motion starts only outside power mode and only when useSlowMo is on.
			if ( !GameManager.Instance.powerMode && GameManager.Instance.useSlowMo )
			{
				TimeManager.StartSlowMoAnim ();
			}
		}
	}
}
