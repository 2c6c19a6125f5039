/*
 * Shows a short floating text label. ShowBobble picks a colour and scale style from states, sets
 * the text, and places the object at a start point. It then tweens the label to an end point while
 * shrinking it to half size. When the move finishes, the object raises onReturnToPool with its
 * transform so a pool owner can take it back. Awake must have run first, because it caches the
 * transform, the text mesh and the child sprite that every call uses.
 */
using UnityEngine;
using DG.Tweening;

public class BobbleObject : MonoBehaviour,IPoolReturnable {
	public		BobbleState[] states;
	
	public	 	float 			OriginalZ 	{get;set;}
	public	 	float 			OriginalX	{get;set;}
	public	 	float 			OriginalY	{get;set;}

	
	public float 					bouble_x = -100;
	public float 					bouble_y = 50;
	public float 					bouble_time =2.0f;
	
	
	private tk2dTextMesh 			_tMesh;
	private tk2dBaseSprite 			_sprite;
	
	private Transform 				_transform;
	private Vector3 				_vec;
	private BobbleState 			_currentState;
	
	private EventDispatcher 		_onReturnToPool = new EventDispatcher(); 
	
	private static Vector2 			_scale0 = Vector2.one;
	
	private float 					_perc;
	
	private float 					_yend;
	private float 					_xend;
	private float 					_zend;

	private void Awake(){
		_transform  = transform;
		
		OriginalZ   = _transform.localPosition.z;
		OriginalX   = _transform.localPosition.x;
		OriginalY   = _transform.localPosition.y;
		
		_tMesh   = GetComponent<tk2dTextMesh>();
		_sprite  = GetComponentInChildren<tk2dBaseSprite>();
	}
	
	/// <summary>
	/// Only indexes at or past the end of states fall back to entry 0; for example, with three
	/// states, index 5 uses states[0].
	/// </summary>
	private void SetState(int index){ 
		if( index < states.Length ){ 
			_currentState = states[index];
		}else{ 
			_currentState = states[0];
		}			
		
		_sprite.color = _currentState.color;
		_sprite.scale = new Vector3(_currentState.scale,_currentState.scale,1);
	}
	
	public void SetParent(Transform tf){ 
		_transform.parent = tf;
	}
	
	

	public void ShowBobble(string message, Vector3 startPos, Vector3 endPos, int stateIndex=2){ 
		SetState(stateIndex);
		
		_tMesh.text = message;
		
		_transform.localScale = _scale0;
		SetPosition( startPos );
		_transform.DOScale(new Vector3(0.5f,0.5f,0.5f), bouble_time ).SetEase(Ease.InBounce );
		// The move and the scale share bouble_time, so both finish together, but only the move's
		// completion triggers the return to the pool.
		_transform.DOLocalMove(new Vector3(endPos.x,endPos.y,endPos.z), bouble_time,false).OnComplete(()=>OnComplete());
	}
	
	/// <summary>
	/// Keeps the current local z, so only x and y change.
	/// </summary>
	public void SetPosition(float xx, float yy){ 
		_vec   		= _transform.localPosition;
		SetPosition( new Vector3(xx,yy,_vec.z));
	}
	
	public void SetPosition( Vector3 vec ){ 
		_transform.localPosition = vec;
	}

	private void OnComplete(){ 
		_onReturnToPool.Dispatch(_transform);
	}

	public EventDispatcher onReturnToPool{ 
		get{ return _onReturnToPool;}
	}
	public Transform tf{ 
		get{ return _transform;}
	}
}
