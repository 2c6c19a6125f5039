/*
 * An on-screen touch marker made of two child sprites: "Indicator" in front and "IndicatorBack"
 * behind. ShowDetection makes it visible, and when val is true it grows the whole object to 1.7
 * times with the front sprite in showColor. Hide either turns the renderers off at once or first
 * shrinks the object to zero. SetTouchType and SetTouchTypeHidden swap the front sprite's image,
 * and the properties expose both sprites, their colours and the back sprite's drawn size.
 */
using UnityEngine;
using DG.Tweening;

public class InputIndicator : MonoBehaviour { 

	// Protected
	protected 	tk2dSprite 		_touchSprite;
	protected 	tk2dSprite 		_indicatorBackSp;

	protected 	Transform 		_indicatorBack;
	protected 	Transform 		_touchTransform;
  	protected 	Transform       _transform;


	// Public
	public   	Color 			showColor = Color.green;
	public   	Color 			hideColor = Color.green;
	// Vars
	protected   Vector3         _vec2;


	protected virtual void Awake () { 
		_transform       = transform;
		_touchSprite     = _transform.FindChild("Indicator").GetComponent<tk2dSprite> ();
		_touchTransform  = _touchSprite.transform;
		_indicatorBack   = _transform.FindChild ("IndicatorBack");
		_indicatorBackSp = _indicatorBack.GetComponent<tk2dSprite> ();
		_indicatorBackSp.color = Color.white;
		// Target scale for the grow animation in ShowDetection.
		_vec2 = Vector3.one*1.7f;
	}

	//---------------------------------------------------
	// Events Callback
	//---------------------------------------------------
	protected virtual void OnEnable() { 
		_touchSprite.transform.localScale = Vector3.one;
	}

	public virtual void Hide(bool anim=false ){ 
		if( !anim ){ 
			_touchSprite.renderer.enabled   = false;
			_indicatorBack.renderer.enabled = false;
		}else{ 
			// The renderers stay on until the shrink ends, and the object stays at zero scale
			// until ShowDetection resets it.
			_transform.DOScale(Vector3.zero,0.55f).SetEase(Ease.InCirc).OnComplete(() => OnHideComplete());
		}
	}

	private void OnHideComplete()
	{
		_touchSprite.renderer.enabled   = false;
		_indicatorBack.renderer.enabled = false;
	}

	public virtual void ShowDetection( bool val ){ 
		// Kills running tweens first, so a pending animated Hide never reaches OnHideComplete and
		// cannot switch the sprites off after this call.
		_transform.DOKill();
		_transform.localScale 		    = Vector3.one;
		_touchSprite.renderer.enabled   = true;
		_indicatorBack.renderer.enabled = val;	

		if( val ){ 
			_touchSprite.color = showColor;
			_transform.DOScale(_vec2,0.4f).SetEase(Ease.InCirc);
		}else{ 
			_touchSprite.color = hideColor;
			_transform.localScale = Vector3.one;
		}
	}

	public void SetTouchType( eTouchType type, bool inverted = false){ 
		if (!inverted) {
			Utils.SetArrowSprite (_touchSprite, _touchTransform, type);
		}else{ 
			Utils.SetArrowSpriteInversed (_touchSprite, _touchTransform, type);
		}
	}

	public void SetTouchTypeHidden(){ 
		_touchSprite.SetSprite(Const.SPRITE_QUESTION);
	}

	public 	Color 			backColor{ 
		get{ return _indicatorBackSp.color;}
		set{ _indicatorBackSp.color = value;}
	}

	public   Color 			frontColor{ 
		get{ return _touchSprite.color;}
		set{ _touchSprite.color = value;}
	}
	public   Vector2 size{
		// Uses the untrimmed bounds scaled only by the sprite's x scale, so width and height share
		// that one factor.
		get{ return _indicatorBackSp.GetUntrimmedBounds ().size*_indicatorBackSp.scale.x;}
	}
	public Transform tf{
		get{ return _transform;}
		set{ _transform = value;}
	}
	public tk2dSprite fronSprite{ 
		get{ return _touchSprite;}
	}
	public tk2dSprite backSprite{ 
		get{ return _indicatorBackSp;}
	}
}
