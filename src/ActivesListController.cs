/*
 * Keeps the list of live enemies, moves each one along y on every UpdateActives call, and decides
 * when each is detected, collides or leaves the play area. An enemy passes two distance thresholds
 * measured as its y minus the player's y. Within maxDistanceFromPlayer, an active enemy that isn't
 * listening yet shows its detection view and is registered with sequenceListController. Within
 * minDistanceFromPlayer, a listening enemy is deactivated, unregistered and reported through
 * collisionEvent. Start must have run and sequenceListController must be set before UpdateActives,
 * which uses both.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ActivesListController : MonoBehaviour
{
	/// <summary>
	/// Random roll in CheckNextSpawnTypeProb, kept as a field but only read inside that call.
	/// </summary>
	private float					_sameTypeRoll;
	private Transform				_playerTf;
	/// <summary>
	/// Scratch copy of an enemy's local position, changed and written back in UpdateActives.
	/// </summary>
	private Vector3					_vec;
	
	/// <summary>
	/// Enemies in play, in the order they were added; exposed through list, so other code can add
	/// or remove entries.
	/// </summary>
	private List<OneInputEnemy> 	_activeItemsList 		= new List<OneInputEnemy>();
	
	/// <summary>
	/// Dispatched with the enemy's ID, points multiplier and local position when a listening enemy
	/// reaches minDistanceFromPlayer.
	/// </summary>
	public EventDispatcher 			collisionEvent 			= new EventDispatcher();
	/// <summary>
	/// Dispatched with the enemy object itself once it is more than 200 units below the player.
	/// </summary>
	public EventDispatcher 			outOfBoundsEvent 		= new EventDispatcher();
	/// <summary>
	/// When set, a SpecialEnemy entering detection range triggers slow motion, but only outside
	/// power mode and while minion tips are off.
	/// </summary>
	public bool						RedSlowMo;
	/// <summary>
	/// Same as RedSlowMo, but for RotatorEnemy.
	/// </summary>
	public bool						RotateSlowMo;
	
	public List<OneInputEnemy> list { get { return _activeItemsList; } }
	public SequenceListController sequenceListController { get; set; }
	
	/// <summary>
	/// Gap (enemy y minus player y) at or below which an active, not yet listening enemy is
	/// detected.
	/// </summary>
	public float maxDistanceFromPlayer { get; set; }
	/// <summary>
	/// Gap at or below which a listening enemy collides with the player.
	/// </summary>
	public float minDistanceFromPlayer { get; set; }
	
	private void Awake()
	{
		_activeItemsList = new List<OneInputEnemy>();
		RedSlowMo = false;
		RotateSlowMo = false;
	}
	
	private void Start()
	{
		// Cached player transform; UpdateActives reads it every call, so it must not run before
		// Start.
		_playerTf	= GameManager.Instance.player.tf;	
	}
	
	/// <summary>
	/// Linear search that returns the first enemy with this ID, or null when none matches.
	/// </summary>
	public OneInputEnemy GetActiveByID( int id )
	{		
		for (int i = 0; i < _activeItemsList.Count; i++)
		{
			int itemId = _activeItemsList[i].ID;
			if ( itemId == id )
				return _activeItemsList[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// With the most recent enemy's onNextSpawnSameTypeProb, returns that enemy's name instead of
	/// str. For example, with a probability of 0.3, a roll of 0.25 returns the name and a roll of
	/// 0.4 returns str unchanged. An empty list also returns str.
	/// </summary>
	public string CheckNextSpawnTypeProb( string str)
	{
		if (_activeItemsList.Count > 0 )
		{
			_sameTypeRoll	= UnityEngine.Random.Range(0.00f, 1.00f);
			
			if ( _sameTypeRoll <= _activeItemsList[_activeItemsList.Count - 1].onNextSpawnSameTypeProb )
			{
				str = _activeItemsList[_activeItemsList.Count - 1].name;
			}
		}
		
		return str;
	}
	
	public void UpdateActives()
	{		
		if (_activeItemsList.Count > 0 )
		{
			for (int i = _activeItemsList.Count - 1; i >= 0; i--)
			{
				_vec = _activeItemsList[i].tf.localPosition;
				
				// Example: player at y 1000, enemy at 790; 790 < 800, so the event fires and the
				// enemy is not moved this call.
				if( _vec.y < _playerTf.localPosition.y - 200 )
				{
					outOfBoundsEvent.Dispatch( _activeItemsList[i]);
				}
				else
				{
					// Step is deltaTime × level ySpeed × the enemy's speedMultiplier, e.g. 0.02 ×
					// 300 × 1.5 = 9 units.
					_vec.y += TimeManager.deltaTime 
						* GameSettings.Instance.level.ySpeed 
						* _activeItemsList[i].speedMultiplier;
					
					_activeItemsList[i].tf.localPosition = _vec;
					
					if(_activeItemsList[i].isActive)
					{
						if(!_activeItemsList[i].isListening)
						{
							// Example: a gap of 150 with maxDistanceFromPlayer 200 detects the
							// enemy.
							if(_vec.y - _playerTf.localPosition.y <= maxDistanceFromPlayer)
							{
								// Tips and slow motion are skipped in power mode; there, input of
								// the enemy's type is simulated after registration instead.
								if(!GameManager.Instance.powerMode)
								{
									if(_activeItemsList[i] is BasicEnemy)
									{
										if(GameManager.Instance.tipsController.ShowMinionTips)
											GameManager.Instance.tipsController.ShowTip( eTipType.BASIC_ENEMY, 0, _activeItemsList[i].type);
									}
									
									else if(_activeItemsList[i] is RotatorEnemy)
									{
										if(GameManager.Instance.tipsController.ShowMinionTips)
											GameManager.Instance.tipsController.ShowTip( eTipType.ROTATE_ENEMY, 0, _activeItemsList[i].type);
										else if( RotateSlowMo )
											GameManager.Instance.SlowMotion( true );
									}
									
									else if (_activeItemsList[i] is SpecialEnemy)
									{
										if(GameManager.Instance.tipsController.ShowMinionTips)
											GameManager.Instance.tipsController.ShowTip( eTipType.SPECIAL_ENEMY, 0, _activeItemsList[i].type );
										else if( RedSlowMo )
											GameManager.Instance.SlowMotion( true );
									}
								}
								
								_activeItemsList[i].ShowDetectionView( true );
								sequenceListController.RegisterItemDetection( _activeItemsList[i].ID, _activeItemsList[i].type );
								if(GameManager.Instance.powerMode)
								{
									GameManager.Instance.touchController.SimulateInput( _activeItemsList[i].type );
								}
								// Skips the collision check for this enemy in the call that
								// detects it.
								continue;
							}
						}
						
						// Example: a gap of 40 with minDistanceFromPlayer 50 collides; isActive
						// false keeps it from colliding again.
						if( _activeItemsList[i].isListening && _vec.y - _playerTf.localPosition.y <= minDistanceFromPlayer)
						{
							_activeItemsList[i].isActive = false;
							sequenceListController.UnregisterItemDetection( _activeItemsList[i].ID );
							_activeItemsList[i].HideDetectionIndicator();
							collisionEvent.Dispatch ( _activeItemsList[i].ID, _activeItemsList[i].pointsMultiplier,_activeItemsList[i].tf.localPosition );
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Kills each enemy, with animation if anim is set, hides its detection view, then empties the
	/// list. It loops over an array copy so that changes to the list during Die don't disturb the
	/// loop.
	/// </summary>
	public void Clear( bool anim = false )
	{
		foreach (OneInputEnemy item in _activeItemsList.ToArray())
		{
			item.Die( anim );
			item.ShowDetectionView( false );
		}
		
		_activeItemsList.Clear();
	}
	
}
