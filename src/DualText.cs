/*
 * Draws the same text in two meshes, front and back. Show sets both texts, turns their renderers
 * on and plays a tween that moves the object up by YEnd over animTime. Start builds that tween
 * paused, from the y the object has at that moment. So Show needs Start to have run, and it always
 * aims at that same end point.
 */
using UnityEngine;
using DG.Tweening;

public class DualText : MonoBehaviour { 
	public 	tk2dTextMesh textFront;
	public 	tk2dTextMesh textBack;

	public 	float YEnd 		= 1.0f;
	public 	float animTime 	= 1.0f;
	public 	float textScale = 1.2f;

	private Transform _transform;
	private Tweener   _tween;

	void Start(){ 
		_transform = transform;
		
		textFront.scale =textBack.scale = new Vector3(textScale,textScale,1);

		_tween = _transform.DOLocalMoveY( _transform.localPosition.y+YEnd, animTime).OnComplete(OnComplete).Pause();
	}

	public void Show(string text){ 
		SetText(text);
		ShowText();
		_tween.Play();
	}

	private void OnComplete(){ 
		
	}
	
	/// <summary>
	/// Each mesh is null-checked, so either one may be left unassigned.
	/// </summary>
	public void Hide(){ 
		if (textFront != null) { 
			textFront.renderer.enabled = false;
		}
		
		if (textBack != null) { 
			textBack.renderer.enabled = false;
		}
	}
	
	private void ShowText(){ 
		if (textFront != null) { 
			textFront.renderer.enabled = true;
		}
		
		if (textBack != null) { 
			textBack.renderer.enabled = true;
		}
	}
	private void SetText(string text){ 
		if (textFront != null) { 
			textFront.text = text;
		}
		
		if (textBack != null) { 
			textBack.text = text;
		}
	}
}
