/*
 * Rotates an enemy's touch type through values 1 to 4, one step every swapTime seconds of
 * TimeManager time. Swapping pauses while the enemy is listening and resumes once detection is
 * turned off. Its SetTouchType does not dispatch onTypeChanged.
 */
using UnityEngine;

public class RotatorEnemy : OneInputEnemy {

	public float swapTime = 1f;

	private float _currentTime;
	private bool _maintainListening;
	private bool _swapping;

	protected override void Awake ()
	{
		_idle_anim_name = Const.ANIM_ROTATOR_ENEMY_IDLE;
		_attack_anim_name = Const.ANIM_ROTATOR_ENEMY_ATTACK;
		_death_anim_name = Const.ANIM_ROTATOR_ENEMY_DEATH;
		base.Awake ();
	}

	protected override void Start ()
	{
		base.Start ();
	}

	protected override void Update ()
	{
		base.Update ();
		if ( _swapping )
		{
			_currentTime += TimeManager.deltaTime;
			if ( _currentTime >= swapTime )
			{
				_currentTime = 0f;
				NextTouchType();
			}
		}
	}

	protected override void OnEnable ()
	{
		// Set before base.OnEnable, so a reused rotator starts cycling from a zero timer.
		_swapping = true;
		_currentTime = 0f;
		base.OnEnable ();
	}

	public void NextTouchType ()
	{
		int ttype = (int) type;
		ttype++;
		// Wraps after 4: type 4 becomes 1, and type 0 steps to 1.
		if ( ttype > 4 ) ttype = 1;
		// Makes SetTouchType keep the current listening state during automatic swaps, while calls
		// from elsewhere still reset it to not listening.
		_maintainListening = true;
		SetTouchType( (eTouchType) ttype );
		_maintainListening = false;
	}

	public override void ShowDetectionView (bool val)
	{
		base.ShowDetectionView (val);
		// Runs after base, so swapping stops while listening, even if the base returned early
		// because the enemy is dying.
		_swapping = !val;
	}

	public override void SetTouchType (eTouchType ttype)
	{
		type = ttype;
		_inputIndicator.SetTouchType ( ttype, false );
		ShowDetectionView ( _maintainListening ? _listening : false );
	}
}
