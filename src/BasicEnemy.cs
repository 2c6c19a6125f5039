/*
 * Sets the basic enemy's idle, attack and death animation names before the base setup runs.
 */
using UnityEngine;

public class BasicEnemy : OneInputEnemy
{
	protected override void Awake ()
	{
		_idle_anim_name = Const.ANIM_ENEMY_IDLE;
		_attack_anim_name = Const.ANIM_ENEMY_ATTACK;
		_death_anim_name = Const.ANIM_ENEMY_DEATH;
		base.Awake ();
	}
}
