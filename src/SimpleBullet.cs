/*
 * Moves a bullet sprite from startX to endX in speed seconds, so a larger speed is slower. When
 * the move ends it plays the death clip, and that clip's completion dispatches onComplete.
 * StopAnim hides it and pauses the move until the next StartAnim.
 */
using UnityEngine;
using DG.Tweening;

public class SimpleBullet : MonoBehaviour 
{
	public float speed = 1f;
	public float startX;
	public float endX;
	public EventDispatcher onComplete = new EventDispatcher ();

	private tk2dSpriteAnimator _animator;
	private Tween _activeTween;

	private void Awake ()
	{
		tf = transform;
		_animator = tf.GetComponent<tk2dSpriteAnimator> ();
		_animator.AnimationCompleted = OnAnimationCompleted;
		// Stopped at once, so the bullet shows nothing until StartAnim.
		_animator.Stop ();
	}

	public Transform tf
	{
		get;
		set;
	}

	public void StartAnim ()
	{
		tf.renderer.enabled = true;
		tf.SetLocalX ( startX );
		// A previous move, even a paused one, is killed so only one tween drives the bullet.
		if ( _activeTween != null )
		{
			if (_activeTween.IsActive() || _activeTween.IsPlaying () )
			{
				_activeTween.Kill ();
			}
		}

		_animator.Play ( Const.ANIM_BULLET_IDLE );
		// SetRecyclable(false) keeps DOTween from reusing this tween object, so the stored
		// reference stays valid after it ends.
		_activeTween = tf.DOLocalMoveX ( endX, speed ).OnComplete( OnTweenComplete ).SetRecyclable ( false );
	}

	public void StopAnim ()
	{
		tf.renderer.enabled = false;
		_animator.Stop ();
		// Only pauses the tween; the next StartAnim kills it.
		_activeTween.Pause ();
	}

	private void OnTweenComplete ()
	{
		_animator.Play ( Const.ANIM_BULLET_DEATH );
	}

	private void OnAnimationCompleted ( tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		// Only the death clip reports completion, so the idle clip ending does not signal.
		if ( clip.name == Const.ANIM_BULLET_DEATH )
		{
			onComplete.Dispatch ();
		}
	}
}
