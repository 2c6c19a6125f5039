/*
 * Describes one player skin: its unlock rule and progress, tier, level, xp, ability text, service
 * and product IDs, and animation names. The constructor turns a 0–100 percent into a 0–1 fraction
 * and looks up the ability description. It then builds every animation name by prefixing the
 * private skin id. For example, skin id "skin2" gives WALK as "skin2_Player_walk".
 */
using UnityEngine;

[System.Serializable]
public class SkinData
{

	public int Tier;
	public string Name;
	public eUnlockMode unlockMode;
	public float unlockVal;
	public float currentVal;

	public int level;
	public int xp;
	
	/****** CALCULATED  ******/
	public float PercentComplete;

	public eSkinAbility ability;

	/// <summary>
	/// These are auto-properties, so Unity's serializer does not store them.
	/// </summary>
	public string GameServiceID { get; set; }
	public string ProductID { get; set; }
	/****** ANIMATION  ******/
	public void LoadAnimationsNames()
	{
		// Unlike the other names, this follows the "_attack0000" pattern. The skin id is set only
		// in the constructor, so calling this method again yields the same names.
		IDLE_SPRITE =  _SkinID + "_attack0000";
		GROUND_ATTACK_1 = _SkinID + "_Player_ground_attack_1";
		GROUND_ATTACK_2 = _SkinID + "_Player_ground_attack_2";
		GROUND_ATTACK_3 = _SkinID + "_Player_ground_attack_3";
		GROUND_ATTACK_4 = _SkinID + "_Player_ground_attack_4";
		
		AIR_ATTACK_1 = _SkinID + "_Player_air_attack_1";
		AIR_ATTACK_2 = _SkinID + "_Player_air_attack_2";
		AIR_ATTACK_3 = _SkinID + "_Player_air_attack_3";
		AIR_ATTACK_4 = _SkinID + "_Player_air_attack_4";
		
		ATTACK_COMBO = _SkinID + "_Player_attack_combo";
		
		WALK = _SkinID + "_Player_walk";
		FLY = _SkinID + "_Player_fly";
		DASH = _SkinID + "_Player_dash";
		JUMP = _SkinID + "_Player_jump";
		LAND = _SkinID + "_Player_land";
		IDLE = _SkinID + "_Player_idle";
		DEATH = _SkinID + "_Player_death";
		POWER = _SkinID + "_Player_power";
	}
	public string AbilityDesc { get; set; }
	public string GROUND_ATTACK_1 { get; set; }
	public string GROUND_ATTACK_2 { get; set; }
	public string GROUND_ATTACK_3 { get; set; }
	public string GROUND_ATTACK_4 { get; set; }
	
	public string AIR_ATTACK_1 { get; set; }
	public string AIR_ATTACK_2 { get; set; }
	public string AIR_ATTACK_3 { get; set; }
	public string AIR_ATTACK_4 { get; set; }
	
	public string ATTACK_COMBO { get; set; }
	
	public string WALK { get; set; }
	public string FLY { get; set; }
	public string DASH { get; set; }
	public string JUMP { get; set; }
	public string LAND { get; set; }
	public string IDLE { get; set; }
	public string DEATH { get; set; }
	public string POWER { get; set; }
	public string IDLE_SPRITE { get; set; }
	/***********************/

	string _SkinID = string.Empty;
	/// <summary>
	/// id becomes GameServiceID, while skin_id only prefixes the animation names.
	/// </summary>
	public SkinData(string skin_id, string id,string product_id,string name, double percent, eUnlockMode unlock, float currentval,  float unlockval,  int tier,  eSkinAbility ab, int level, int xp)
	{
		_SkinID = skin_id;
		GameServiceID = id;
		Name = name;
		// Example: a percent of 45 gives 0.45, while the NULL unlock mode always gives 1.
		PercentComplete = (unlock == eUnlockMode.NULL) ? 1f : (float)percent * 0.01f;
		unlockMode = unlock;
		currentVal = currentval;
		unlockVal = unlockval;
		Tier = tier;
		ability = ab;
		ProductID = product_id;
		this.level = level;
		this.xp = xp;

		AbilityDesc = Utils.GetAbilityDescription (ability);

		LoadAnimationsNames ();
	}
}
