/*
 * Runs the simplest one-input enemy. Its Awake skips the base chain and only caches the transform,
 * id, object and animator, so the indicator, trigger proxy and rise tween from OneInputEnemy stay
 * unset and unique_ID is not assigned. Its overrides of ShowDetectionView, SetTouchType and Die
 * don't touch the indicator.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class BulletEnemy : OneInputEnemy {

	protected override void Awake ()
	{
		_idle_anim_name = Const.ANIM_BULLET_IDLE;
		_death_anim_name = Const.ANIM_BULLET_DEATH;

		_transform = transform;
		_id = _transform.GetInstanceID ();
		_gameObject = gameObject;

		_animator = _transform.GetComponentInChildren<tk2dSpriteAnimator> ();
		// Needed so that finishing the death clip calls OnDie and returns the bullet to the pool.
		_animator.AnimationCompleted = OnAnimationCompleted;
	}

	public override void ShowDetectionView (bool val)
	{
		_listening = val;
	}

	public override void SetTouchType (eTouchType ttype)
	{
		type = ttype;
		_onTypeChanged.Dispatch ( _id, type );
		ShowDetectionView ( false );
	}

	public override void Die (bool anim = false)
	{
		if ( _dying ) return;
		_dying = true;
		if ( anim )
		{
			MasterAudio.PlaySoundAndForget("enemy_death");
			_animator.Play ( _death_anim_name );
		}
		else
		{
			OnDie();
		}
	}

	public override void SetPosition (float xx, float yy)
	{
		_vec = _transform.localPosition;
		_transform.localPosition = new Vector3( xx, yy, _vec.z );
	}
}
