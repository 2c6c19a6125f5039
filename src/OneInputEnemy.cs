/*
 * Adds a single input indicator and a trigger reaction to the base enemy. When the child trigger
 * proxy reports an entry, the enemy starts rising 40 units over 0.7 seconds and is handed to the
 * minions controller with PushDestroy. Detection shows the attack clip and the indicator, and
 * dying also hides the indicator.
 */
using UnityEngine;
using DG.Tweening;

public class OneInputEnemy : InputEnemy 
{
	protected InputIndicator _inputIndicator;
	protected TriggerEnterProxy2D _triggerEnterProxy;
	protected Tweener _activeTween;

	protected override void Awake ()
	{
		base.Awake ();
		_inputIndicator = GetComponentInChildren<InputIndicator> ();
		_triggerEnterProxy = GetComponentInChildren<TriggerEnterProxy2D> ();
		_triggerEnterProxy.onTriggerEnter2D.AddListener += OnTriggerEnterProxy;
		// Created paused so _activeTween is never null; the trigger handler replaces it with a
		// live tween.
		_activeTween = _transform.DOLocalMoveY (_transform.localPosition.y + 40f, 0.7f).SetEase (Ease.InExpo).Pause();
	}

	protected override void OnDie ()
	{
		// Stops the rise so the pooled object is not moved after it is returned.
		if ( _activeTween != null && _activeTween.IsPlaying () ) _activeTween.Kill ();
		base.OnDie ();
	}

	private void OnTriggerEnterProxy ( params object[] args )
	{
		if ( _dying ) return;
		// Any running rise is killed first, and the new one starts from the current y, so a second
		// trigger raises it 40 units from wherever it is.
		if ( _activeTween != null && _activeTween.IsPlaying () ) _activeTween.Kill ();
		_activeTween = _transform.DOLocalMoveY (_transform.localPosition.y + 40f, 0.7f).SetEase (Ease.InExpo);
		GameManager.Instance.minionsController.PushDestroy ( this );
	}

	public virtual void ShowDetectionView ( bool val )
	{
		if ( _dying ) return;
		_listening = val;
		_animator.Play ( val ? _attack_anim_name : _idle_anim_name );
		_inputIndicator.ShowDetection ( val );
	}

	public virtual void HideDetectionIndicator ()
	{
		_inputIndicator.Hide( false );
	}

	public virtual void SetTouchType ( eTouchType ttype )
	{
		type = ttype;
		_onTypeChanged.Dispatch ( _id, type );
		_inputIndicator.SetTouchType ( ttype, false );
		ShowDetectionView ( false );
	}

	public override void Die ( bool anim = false )
	{
		base.Die ( anim );
		// Runs after base.Die, so the indicator is hidden even on a repeat call that base.Die
		// ignored.
		_inputIndicator.Hide( anim );
	}
}
