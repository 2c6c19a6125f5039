/*
 * Skin achievement whose product, game service, level and other IDs come from constants in Const;
 * all behaviour is inherited.
 */
using UnityEngine;

public class SlashSkin : SkinAchievement
{
	public SlashSkin ()
	{
	}
	#region implemented abstract members of MyAchievement

	public override void Initialize (GameObject owner)
	{

	}
	public override string ID {
		get {
			return Const.ACH_IOS_THE_SLASHER;
		}	
	}
	public override string GameServiceID {
		get {
			return Const.ACH_ANDROID_THE_SLASHER;
		}
	}
	public override string ProductID {
		get {
			return Const.PROD_THE_SLASHER;
		}
	}	
	public override string LevelID {
		get {
			return Const.ACH_ANDROID_THE_SLASHER_LEVEL;
		}
	}	
	#endregion
}
