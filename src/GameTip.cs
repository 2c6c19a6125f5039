/*
 * A tip popup built on MessageBox that is shown at most once per TipData: ShowTip refuses when
 * data.Shown is already set. Show and Hide run scale tweens on unscaled time, so they play while
 * the game is paused. Showing stays true through the hide animation and becomes false only when
 * that animation completes or when the tip is hidden instantly.
 */
using UnityEngine;
using DG.Tweening;

public class GameTip : MessageBox
{
	public TipData data;
	
	override protected void Awake()
	{
		base.Awake();
		_animDuration = 0.4f;
		_clickToClose = false;
		// Cleared here; TipsController.Load later replaces data with the saved entry.
		data.Shown = false;
	}
	
	public eTipType ShowTip()
	{
		if(data.Shown)
			return eTipType.INVALID;
		
		Show();
		data.Shown = Showing = true;
		return data.type;
	}
	
	public override void Show(string text = "", float delay = 0.0f)
	{
		if(_shown)
			return;
		
		// Kills any running scale tween on the same transform so a pending hide cannot finish
		// after this show and shrink the tip again.
		if(DOTween.IsTweening(_tf))
			DOTween.Kill(_tf);
		
		_text.renderer.enabled = _background.renderer.enabled = true;
		
		if(text != string.Empty)
			_text.text = text;
		
		_tf.localScale = _zoomZero;
		// SetUpdate(true) makes the tween ignore Time.timeScale, so the pop-in plays while the
		// game is paused.
		if(delay == 0.0f)
			_tf.DOScale(Vector3.one, _animDuration).SetEase(Ease.OutCirc).SetUpdate(true).OnComplete(OnTweenShowComplete);
		else
			_tf.DOScale(Vector3.one, _animDuration).SetDelay(delay).SetEase(Ease.OutCirc).SetUpdate(true).OnComplete(OnTweenShowComplete);
		
		_shown = true;
	}
	
	public override void Hide(bool anim)
	{
		_clickActive = _shown = false;
		if(anim)
		{
			if(DOTween.IsTweening(_tf))
				DOTween.Kill(_tf);
			
			_tf.DOScale(_zoomZero, _animDuration).SetEase(Ease.OutCirc).SetUpdate(true).OnComplete(OnTweenComplete);
		}
		else 
			_text.renderer.enabled = _background.renderer.enabled = false;
		
		if(!anim)
			Showing = false;
	}
	
	override protected void OnTweenComplete()
	{
		Showing = false;
		base.OnTweenComplete();
	}
	
	public bool Showing
	{
		get;
		set;
	}
}
