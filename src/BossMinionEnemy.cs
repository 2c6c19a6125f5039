/*
 * Drives a boss minion that picks its idle and death clips by IsNemesis and, each frame, eases its
 * x toward the player's x. The easing rate comes from Random.Range over the two tracking fields
 * each time the object is enabled, so pooled minions reused later get a new rate. Detection and
 * touch type go through the inherited indicator, but the type itself is set hidden. Die either
 * plays a sound and the death clip, whose completion reaches OnDie through the base animation
 * callback, or returns the minion to the pool at once.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class BossMinionEnemy : OneInputEnemy {

	public bool IsNemesis;
	public float maxTrackingSpeed = 1f;
	public float minTrackingSpeed = 2f;
	private float _trackingSpeed;

	protected override void Awake ()
	{
		base.Awake ();
		if ( !IsNemesis )
		{
			_idle_anim_name = Const.ANIM_BOSS_BULLET_IDLE;
			_death_anim_name = Const.ANIM_BOSS_BULLET_DEATH;
		}
		else
		{
			_idle_anim_name = Const.ANIM_NEMESIS_BULLET_IDLE;
			_death_anim_name = Const.ANIM_NEMESIS_BULLET_DEATH;
		}
	}

	protected override void OnEnable ()
	{
		// Rolled before base.OnEnable, so the rate is already set when the idle clip restarts and
		// Update runs.
		_trackingSpeed = UnityEngine.Random.Range( minTrackingSpeed, maxTrackingSpeed);
		base.OnEnable ();
	}

	protected override void Start ()
	{
		base.Start ();
	}

	protected override void Update ()
	{
		base.Update ();
		_vec = _transform.localPosition;
		// The Lerp factor is rate times frame time, so the minion closes a fixed fraction of the
		// gap each frame: rate 1.5 and a delta of 0.02 give 0.03, i.e. 3% of the remaining
		// distance per frame.
		_vec.x = Mathf.Lerp ( _vec.x, GameManager.Instance.playerPosition.x, _trackingSpeed * TimeManager.deltaTime);
		_transform.localPosition = _vec;
	}

	public override void ShowDetectionView (bool val)
	{
		_listening = val;
		_inputIndicator.ShowDetection ( val );
	}

	public override void SetTouchType (eTouchType ttype)
	{
		type = ttype;
		_onTypeChanged.Dispatch ( _id, type );
		// The touch type is stored and dispatched, but the indicator is told to keep it hidden.
		_inputIndicator.SetTouchTypeHidden ( );
		ShowDetectionView ( false );
	}

	public override void Die (bool anim = false)
	{
		// Repeat calls, such as OnBecameInvisible after a kill, return here, so the sound and the
		// pool return happen only once.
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
