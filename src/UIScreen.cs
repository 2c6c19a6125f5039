/*
 * Base for sliding UI screens. Awake records an on-screen position and shifts outPos relative to
 * the start position. Show and Hide then tween between the two with DOTween, or snap when anim is
 * false. Either way the shown flag is updated in OnShowComplete or OnHideComplete, which
 * subclasses override for extra work.
 */
using UnityEngine;
using DG.Tweening;

public class UIScreen : MonoBehaviour {

	public eUIScreenType screenType;
	
	protected Transform _tf;
	/// <summary>
	/// Off-screen target set in the Inspector; Awake adds the starting y to it, while x stays as
	/// entered and z is used unchanged.
	/// </summary>
	public Vector3 outPos;
	protected Vector3 _inPos;
	
	private Tween _myTween;
	
	public bool shown;
	protected float _tweenDuration = 0.6f;
	
	protected virtual void Awake()
	{
		_tf = transform;
		// The on-screen position always has x at 0 and keeps the start y and z.
		_inPos = new Vector3(0, _tf.localPosition.y, _tf.localPosition.z);
		Utils.SetLocalX(_tf, 0);
		// x was already set to 0 above, so this adds nothing. With a start y of 5 and outPos
		// (20,0,0), the result is (20,5,0).
		outPos.x += _tf.localPosition.x;
		outPos.y += _tf.localPosition.y;
		shown = true;
	}
	
	public virtual void Show(bool anim)
	{
		// Kills an in-flight slide so a Show cannot be undone by a Hide tween still finishing, and
		// the reverse.
		if (_myTween != null && _myTween.IsPlaying())
			_myTween.Kill();
		
		if (anim)
		{
			_myTween = _tf.DOLocalMove(_inPos, _tweenDuration)
						  .SetEase(Ease.OutCirc)
						  .OnComplete(OnShowComplete);
		} else
		{
			Utils.SetLocalX(_tf, _inPos.x);
			Utils.SetLocalY(_tf, _inPos.y);
			OnShowComplete();
		}
	}
	
	public virtual void Hide(bool anim)
	{
		if (_myTween != null && _myTween.IsPlaying())
			_myTween.Kill();
		
		if (anim)
		{
			_myTween = _tf.DOLocalMove(outPos, _tweenDuration)
						  .SetEase(Ease.OutCirc)
						  .OnComplete(OnHideComplete);
		} else
		{
			Utils.SetLocalX(_tf, outPos.x);
			Utils.SetLocalY(_tf, outPos.y);
			OnHideComplete();
		}
	}
	
	protected virtual void OnHideComplete()
	{
		shown = false;
	}
	protected virtual void OnShowComplete()
	{
		shown = true;
	}
}
