/*
 * Runs a flying enemy whose child SimpleBullet loops across the screen while the enemy is
 * listening. Each finished bullet run plays a fire sound and restarts the run, and the loop stops
 * when detection turns off or the enemy dies.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class FlyingEnemy : OneInputEnemy {

	private SimpleBullet _bullet;
	private tk2dSpriteAnimator  _bAnimator;

	protected override void Awake ()
	{
		// Attack and idle use the same clip, so ShowDetectionView plays the same animation whether
		// listening or not.
		_idle_anim_name = _attack_anim_name = Const.ANIM_FLYER_IDLE;
		_death_anim_name = Const.ANIM_FLYER_DEATH;
		base.Awake ();
		_bullet = _transform.GetComponentInChildren<SimpleBullet>();
	}

	protected override void Start ()
	{
		base.Start ();
		// Hooked in Start, after every Awake has run, so the child bullet has already cached its
		// transform.
		_bullet.onComplete.AddListener += OnBulletAnimComplete;
		_bullet.tf.renderer.enabled = false;
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
	}

	/// <summary>
	/// Only y is changed, so the flyer keeps its current x.
	/// </summary>
	public override void SetPosition (float xx, float yy)
	{
		_vec = _transform.localPosition;
		_vec.y = yy;
		_transform.localPosition = _vec;
	}

	public override void ShowDetectionView (bool val)
	{
		// A dying flyer ignores detection changes, so the bullet cannot restart during the death
		// clip.
		if ( _dying ) return;
		_listening = val;
		if ( val )
		{
			_bullet.StartAnim();
		}
		else
		{
			_bullet.StopAnim();
		}
		_inputIndicator.ShowDetection ( val );
	}

	protected override void OnDie ()
	{
		// The bullet is stopped first so it is hidden and no longer looping when the flyer goes
		// back to the pool.
		_bullet.StopAnim ();
		base.OnDie ();
	}

	private void OnBulletAnimComplete( params object[] args )
	{
		MasterAudio.PlaySoundAndForget("fire");
		_bullet.StartAnim();
	}
}
