/*
 * Nine SkinAchievement subclasses. Each one only overrides identifier properties with Const
 * strings: ID, GameServiceID, LevelID and, in every class except BasicSkin, ProductID. Except in
 * BasicSkin, ID returns an ACH_IOS_ constant and GameServiceID returns the matching ACH_ANDROID_
 * constant. The classes hold no state and no logic.
 */
using UnityEngine;

/// <summary>
/// BasicSkin has no ProductID override, so it keeps whatever SkinAchievement's ProductID returns.
/// </summary>
public class BasicSkin : SkinAchievement
{
	public override string ID {
		get {
			// ID and GameServiceID both return ACH_BASIC, so this skin uses one key where the
			// other skins use separate iOS and Android constants.
			return Const.ACH_BASIC;
		}
	}
	public override string GameServiceID {
		get {
			return Const.ACH_BASIC;
		}
	}
	public override string LevelID {
		get {
			// Every skin's LevelID is an ACH_ANDROID_ constant, including those whose ID is an iOS
			// constant.
			return Const.ACH_ANDROID_HANZO_LEVEL;
		}
	}
}

public class NeoHanzoSkin : SkinAchievement
{
	public override string ID {
		get {
			return Const.ACH_IOS_NEO_HANZO;
		}
	}
	public override string GameServiceID {
		get {
			return Const.ACH_ANDROID_NEO_HANZO;
		}
	}
	/// <summary>
	/// Each skin below also returns its own PROD_ constant; no two classes here use the same PROD_
	/// constant.
	/// </summary>
	public override string ProductID {
		get {
			return Const.PROD_NEO_HANZO;
		}
	}
	public override string LevelID {
		get {
			return Const.ACH_ANDROID_NEO_HANZO_LEVEL;
		}
	}
}

public class KutterKittySkin : SkinAchievement
{
	public override string ID {
		get {
			return Const.ACH_IOS_KUTTER_KITTY;
		}
	}
	public override string GameServiceID {
		get {
			return Const.ACH_ANDROID_KUTTER_KITTY;
		}
	}
	public override string ProductID {
		get {
			return Const.PROD_KUTTER_KITTY;
		}
	}
	public override string LevelID {
		get {
			return Const.ACH_ANDROID_KUTTER_KITTY_LEVEL;
		}
	}
}

public class EvilPumpkinSkin : SkinAchievement
{
	public override string ID {
		get {
			return Const.ACH_IOS_EVIL_PUMPKIN;
		}
	}
	public override string GameServiceID {
		get {
			return Const.ACH_ANDROID_EVIL_PUMPKIN;
		}
	}
	public override string ProductID {
		get {
			return Const.PROD_EVIL_PUMPKIN;
		}
	}
	public override string LevelID {
		get {
			return Const.ACH_ANDROID_EVIL_PUMPKIN_LEVEL;
		}
	}
}

public class NanotronSkin : SkinAchievement
{
	public override string ID {
		get {
			return Const.ACH_IOS_NANOTRON;
		}
	}
	public override string GameServiceID {
		get {
			return Const.ACH_ANDROID_NANOTRON;
		}
	}
	public override string ProductID {
		get {
			return Const.PROD_NANOTRON;
		}
	}
	public override string LevelID {
		get {
			return Const.ACH_ANDROID_NANOTRON_LEVEL;
		}
	}
}

public class JackSkin : SkinAchievement
{
	public override string ID {
		get {
			return Const.ACH_IOS_JACK;
		}
	}
	public override string GameServiceID {
		get {
			return Const.ACH_ANDROID_JACK;
		}
	}
	public override string ProductID {
		get {
			return Const.PROD_JACK;
		}
	}
	public override string LevelID {
		get {
			return Const.ACH_ANDROID_JACK_LEVEL;
		}
	}
}

public class LoneWolfSkin : SkinAchievement
{
	public override string ID {
		get {
			return Const.ACH_IOS_LONE_WOLF;
		}
	}
	public override string GameServiceID {
		get {
			return Const.ACH_ANDROID_LONE_WOLF;
		}
	}
	public override string ProductID {
		get {
			return Const.PROD_LONE_WOLF;
		}
	}
	public override string LevelID {
		get {
			return Const.ACH_ANDROID_LONE_WOLF_LEVEL;
		}
	}
}

public class TowerwalkerSkin : SkinAchievement
{
	public override string ID {
		get {
			return Const.ACH_IOS_TOWERWALKER;
		}
	}
	public override string GameServiceID {
		get {
			return Const.ACH_ANDROID_TOWERWALKER;
		}
	}
	public override string ProductID {
		get {
			return Const.PROD_TOWERWALKER;
		}
	}
	public override string LevelID {
		get {
			return Const.ACH_ANDROID_TOWERWALKER_LEVEL;
		}
	}
}

/// <summary>
/// GirlSkin follows the same four-override pattern as the skins above.
/// </summary>
public class GirlSkin : SkinAchievement
{
	public override string ID {
		get {
			return Const.ACH_IOS_GIRL;
		}
	}
	public override string GameServiceID {
		get {
			return Const.ACH_ANDROID_GIRL;
		}
	}
	public override string ProductID {
		get {
			return Const.PROD_GIRL;
		}
	}
	public override string LevelID {
		get {
			return Const.ACH_ANDROID_GIRL_LEVEL;
		}
	}
}
