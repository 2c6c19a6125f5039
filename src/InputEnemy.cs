/*
 * Provides the pooled enemy base. Awake caches components once, and OnEnable clears the dying
 * flag, marks the enemy active and restarts the idle clip each time the object is reused. A kill
 * goes through Die, which either plays the death clip and waits for OnAnimationCompleted, or calls
 * OnDie at once. OnDie dispatches onReturnToPool with the transform, which is how pool owners
 * learn the enemy is done. onTypeChanged carries the id and new type to listeners.
 */
using UnityEngine;  
using DarkTonic.MasterAudio;

public class InputEnemy : MonoBehaviour, IPoolReturnable 
{	
	public string unique_ID;
	public eTouchType type;
	public float onNextSpawnSameTypeProb;
	public float pointsMultiplier = 1f;
	public float speedMultiplier = 0.5f;

	protected int _id;
	protected Transform _transform;
	protected GameObject _gameObject;
	protected Vector3 _vec;
	protected bool _listening;
	protected tk2dSpriteAnimator _animator;
	protected bool _dying;
	protected bool _active;

	protected EventDispatcher _onReturnToPool = new EventDispatcher();
	protected EventDispatcher _onTypeChanged = new EventDispatcher();

	protected string _idle_anim_name;
	protected string _attack_anim_name;
	protected string _death_anim_name;
	
	protected virtual void Awake ()
	{
		_transform = transform;
		_id = _transform.GetInstanceID ();
		_gameObject = gameObject;
		_animator = _transform.GetComponentInChildren<tk2dSpriteAnimator> ();
		_animator.AnimationCompleted = OnAnimationCompleted;
		// unique_ID comes from the component's instance id, while _id comes from the transform's,
		// so the two values differ.
		unique_ID = GetInstanceID().ToString();
	}

	protected virtual void OnEnable ()
	{
		_dying = false;
		_active = true;
		_animator.Play ( _idle_anim_name );
	}

	protected virtual void Start ()
	{
		_animator.Play ( _idle_anim_name );
	}

	protected virtual void Update ()
	{

	}

	/// <summary>
	/// The clip name decides the path: the death clip ends the enemy, and a finished attack clip
	/// falls back to idle.
	/// </summary>
	protected void OnAnimationCompleted ( tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if ( clip.name == _death_anim_name )
		{
			OnDie();
		}
		else if ( clip.name == _attack_anim_name )
		{
			_animator.Play ( _idle_anim_name );
		}
	}

	public virtual void Die ( bool anim = false )
	{
		// Stays set until the next OnEnable, so a second Die before reuse does nothing.
		if ( _dying ) return;
		_dying = true;
		if ( anim )
		{
			_animator.Play ( _death_anim_name );
			MasterAudio.PlaySoundAndForget("enemy_death");
		}
		else
		{
			OnDie();
		}
	}

	/// <summary>
	/// Leaving the camera view kills without animation, so the enemy goes straight back to the
	/// pool.
	/// </summary>
	void OnBecameInvisible()
	{
		Die ();
	}


	public virtual void SetPosition ( float xx, float yy )
	{
		_vec = _transform.localPosition;
		_transform.localPosition = new Vector3( xx, yy, _vec.z );
	}

	protected virtual void OnDie ()
	{
		_onReturnToPool.Dispatch ( _transform );
	}

	public int ID
	{
		get {return _id;}
	}

	public Transform tf
	{
		get {return _transform;}
	}

	public EventDispatcher onReturnToPool
	{
		get {return _onReturnToPool;}
	}

	public EventDispatcher onTypeChanged
	{
		get {return _onTypeChanged;}
	}

	public bool isActive
	{
		get { return _active; }
		set { _active = value; }
	}

	public bool isListening
	{
		get { return _listening; }
	}
}
