/*
 * Extends InputEnemy with child HitEffect splashes, all hidden on wake, shows one per Hit, and
 * declares virtual hooks for subclasses to override.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class BigEnemy : InputEnemy
{
	private HitEffect[] _bloods;
	private int _prevBlood;
	
	protected override void Awake ()
	{	
		_bloods = transform.GetComponentsInChildren<HitEffect>();
		for (int i = 0; i < _bloods.Length; i++) 
		{
			_bloods[i].Hide();
		}
		
		base.Awake ();
	}
	
	public virtual bool underAttack {get;set;}
	
	public virtual Vector2 getBounds {get;set;}
	
	public virtual bool EasyMode {get;set;}
	
	public virtual void MinionKilled(bool correct)
	{
	}
	
	public void Hit ()
	{
		// A roll equal to the last splash moves to the next index, wrapping to 0 past the end;
		// with 3 splashes and previous 2, a roll of 2 gives 3, then 0.
		int randomIndex = UnityEngine.Random.Range(0, _bloods.Length);
		
		if(randomIndex == _prevBlood)
		{
			randomIndex++;
		}
		
		_prevBlood = randomIndex < _bloods.Length ? randomIndex : 0;
		
		_bloods [_prevBlood].Show ();
	}
}
