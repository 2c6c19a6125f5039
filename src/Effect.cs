/*
 * Base class for reusable effects. It caches the transform in Awake and offers empty Show and Hide
 * methods for subclasses to override.
 */
using UnityEngine;
using DG.Tweening;

public class Effect : MonoBehaviour, ICachable
{
	#region MEMBERS
	protected Transform _tf;

	#endregion

	#region PROPERTIES
	
	public Transform tf
	{
		get{ return _tf; }
	}
	#endregion

	#region UNITY_CBS

	protected virtual void Awake()
	{
		_tf = transform;
	}

	#endregion

	#region CACHE

	public virtual void Show()
	{
		
	}

	public virtual void Hide()
	{

	}
	#endregion
}
