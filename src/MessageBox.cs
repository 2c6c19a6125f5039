/*
 * A pop-up box that is hidden by moving it far off to the left and shown by scaling it up at x 0.
 * Show tweens it in. Once that tween ends, a swipe hides the box again if _clickToClose is set,
 * using a shrink that raises onHidecomplete when it finishes. Its tweens use SetUpdate(true), so
 * they run independently of Unity's time scale.
 */
using UnityEngine;
using DG.Tweening;

public class MessageBox: MonoBehaviour { 
	protected 	tk2dBaseSprite 				_background;
	protected 	tk2dTextMesh 				_text;
	
	protected   Transform 					_tf;
	protected  	bool 						_shown;
	public  	EventDispatcher 			onHidecomplete = new EventDispatcher();
	protected 	Vector3 					_zoomZero = new Vector3(.2f, .2f, 1);
	protected   bool 						_clickToClose = true;
	protected   bool 						_clickActive = false;
	protected   float						_animDuration = .4f;

	protected virtual void Awake () {
		_tf 		= transform;
		_text 		= GetComponentInChildren<tk2dTextMesh>();
		_background = GetComponentInChildren<tk2dBaseSprite>();
		
		// Hides without animation, so onHidecomplete is not raised at startup.
		Hide(false);
	}
	
	protected virtual void Start(){ 
		// Subclasses can clear _clickToClose in their Awake to skip the swipe listener; otherwise
		// GameManager.Instance must exist by this point.
		if( _clickToClose ){ 
			GameManager.Instance.touchController.OnSwipe.AddListener += OnSwipe;
		}
	}
	
	protected void OnSwipe(object[] args){ 
		if (_shown && _clickActive) {
			Hide(true);
		}
	}
	
	public virtual void Show ( string text = "",float delay=0 ) { 
		// _shown is set straight away, so a second Show during a delayed start is ignored.
		if( _shown ) return;
		
		if( DOTween.IsTweening(_tf) ){ 
			DOTween.Kill(_tf);
		}
		
		// An empty text keeps the previous message.
		if(text!=""){
			_text.text = text;
		}
		
		if ( delay == 0) {
			_tf.DOScale(Vector3.one, _animDuration)
				.SetEase(Ease.InCirc)
				.SetUpdate(true)
				.OnPlay(OnTweenStart)
				.OnComplete(OnTweenShowComplete);
		} else {
			_tf.DOScale(Vector3.one, _animDuration)
				.SetDelay(delay)
				.SetEase(Ease.InCirc)
				.SetUpdate(true)
				.OnPlay(OnTweenStart)
				.OnComplete(OnTweenShowComplete);
		}
		
		_shown = true;
	}
	
	/// <summary>
	/// Runs when the show tween starts playing, placing the box on screen at a small scale so it
	/// grows from there.
	/// </summary>
	protected void OnTweenStart () {
		Utils.SetLocalX (_tf, 0);
		_tf.localScale = _zoomZero;
	}
	
	protected void OnTweenShowComplete () {
		if( _clickToClose ){ 
			_clickActive = true;
		}
	}
	public tk2dTextMesh text{ 
		get{ return _text;}
		set{ _text = value;}
	}
	
	public virtual void Hide(bool anim) { 
		_shown = _clickActive = false;
		if (anim) {
			if (DOTween.IsTweening(_tf)) {
				DOTween.Kill(_tf);	
			}
			// Shrinks over half the show time: 0.2 s with the default 0.4 s.
			_tf.DOScale(_zoomZero, _animDuration/2f)
				.SetUpdate(true)
				.OnComplete(OnTweenComplete);
		} else {
			// This instant path does not raise onHidecomplete.
			Utils.SetLocalX (_tf, -10000);
		}
	}
	
	protected virtual void OnTweenComplete () {
		Utils.SetLocalX (_tf, -10000);
		onHidecomplete.Dispatch();
	}
}
