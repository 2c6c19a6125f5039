/*
 * Holds the game's fixed strings: event names, animation clip names, sprite and prefab names,
 * on-screen messages, ability and unlock descriptions, and leaderboard, achievement and store
 * product identifiers. It also holds one sentinel position vector. Every public field is static
 * readonly, so each value is set once before the class is first used and cannot be reassigned. The
 * only mutable field is the private vector behind VEC3_NULL. Nothing here holds logic, so a change
 * only matters where these strings are compared with or used as names.
 */
using UnityEngine;

public static class Const
{
	/// <summary>
	/// Event keys are compared by their string values, not by the field names. END_SESSION's value,
	/// for example, is sessionTime, so renaming the field alone changes nothing.
	/// </summary>
	public static readonly string ERROR_PURCHASE_FAIL = "purchaseFail";

	public static readonly string PURCHASE_SUCCEED = "purchaseSucceed";

	public static readonly string PLAYER_DEATH_EVENT = "playerDeath";

	public static readonly string END_SESSION = "sessionTime";

	/// <summary>
	/// Clip names must match exactly, including case, and a typo in a string is not caught at
	/// compile time.
	/// </summary>
	public static readonly string ANIM_ENEMY_IDLE = "Enemy_idle";

	public static readonly string ANIM_ENEMY_ATTACK = "Enemy_attack";

	public static readonly string ANIM_ENEMY_DEATH = "Enemy_death";
	
	public static readonly string ANIM_BULLET_IDLE = "Bullet_idle";

	public static readonly string ANIM_BULLET_DEATH = "Bullet_death";

	public static readonly string ANIM_BOSS_BULLET_IDLE = "Boss_Bullet_idle";

	public static readonly string ANIM_BOSS_BULLET_DEATH = "Boss_Bullet_death";

	public static readonly string ANIM_NEMESIS_BULLET_IDLE = "nemesis_Bullet_idle";

	/// <summary>
	/// This has the same value as ANIM_BOSS_BULLET_DEATH. The two fields are separate, so editing
	/// one leaves the other unchanged.
	/// </summary>
	public static readonly string ANIM_NEMESIS_BULLET_DEATH = "Boss_Bullet_death";

	public static readonly string ANIM_FLYER_IDLE = "Flyer_idle";

	/// <summary>
	/// Several entries reuse another clip name: the flyer attack uses the flyer idle clip, and the
	/// flyer and rotator deaths use the basic enemy death clip.
	/// </summary>
	public static readonly string ANIM_FLYER_ATTACK = "Flyer_idle";

	public static readonly string ANIM_FLYER_DEATH = "Enemy_death";

	public static readonly string ANIM_SPECIAL_ENEMY_IDLE = "Super_idle";

	public static readonly string ANIM_SPECIAL_ENEMY_ATTACK = "Super_attack";

	public static readonly string ANIM_SPECIAL_ENEMY_DEATH = "Super_death";

	public static readonly string ANIM_ROTATOR_ENEMY_IDLE = "Rotator_idle";

	public static readonly string ANIM_ROTATOR_ENEMY_ATTACK = "Rotator_attack";

	public static readonly string ANIM_ROTATOR_ENEMY_DEATH = "Enemy_death";

	public static readonly string ANIM_NEMESIS_IDLE = "nemesis_run";

	public static readonly string ANIM_NEMESIS_DEATH = "nemesis_death";

	public static readonly string ANIM_NEMESIS_ATACK_1 = "nemesis_attack1";

	public static readonly string ANIM_BOSS_ENEMY_IDLE_DEFAULT = "boss_skin0_idle";

	public static readonly string ANIM_BOSS_ENEMY_DEATH_DEFAULT = "boss_skin0_death";

	/// <summary>
	/// These player clips carry a skin number inside the string itself, so they always name that
	/// one skin's clip.
	/// </summary>
	public static readonly string SKIN_HIT_ANIM = "skin6_Player_hit";

	public static readonly string SKIN_PUSH_ANIM = "skin4_Player_push";

	public static readonly string ANIM_PUFF = "PuffAnim";

	public static readonly string SPRITE_CLICK = "click";

	public static readonly string SPRITE_ARROW_RIGHT = "arrowRight";

	public static readonly string SPRITE_ARROW_LEFT = "arrowLeft";

	public static readonly string SPRITE_ARROW_UP = "arrowUp";

	public static readonly string SPRITE_ARROW_DOWN = "arrowDown";

	public static readonly string SPRITE_QUESTION = "question";

	/// <summary>
	/// The power icon has an off sprite and an on sprite, which differ only by the _on suffix.
	/// </summary>
	public static readonly string POWER_ICON_OFF = "powerIcon";

	public static readonly string POWER_ICON_ON = "powerIcon_on";

	/// <summary>
	/// Prefab names are plain strings, so renaming a prefab asset is not followed automatically and
	/// the value here must be changed with it.
	/// </summary>
	public static readonly string PREFAB_NAME_BOSS_MINION = "BossMinionEnemy";

	public static readonly string PREFAB_NAME_NEMESIS_MINION = "BossMinionEnemy2";

	public static readonly string PREFAB_NAME_BASIC_MINION = "Enemy";

	public static readonly string PREFAB_NAME_ROTATOR_MINION = "RotatorEnemy";

	public static readonly string PREFAB_NAME_SPECIAL_MINION = "SuperEnemy";

	/// <summary>
	/// Short texts shown to the player; each \n in a value starts a new line in the rendered text.
	/// </summary>
	public static readonly string nemesis_kill_text = "Excellent!";

	public static readonly string boss_kill_text = "Well done!";

	public static readonly string last_chance = "Last chance!";

	public static readonly string demo_end_text = "Thanks for playing\nthis Demo";

	/// <summary>
	/// The first four ability descriptions begin with \n, which leaves an empty first line. The
	/// rest start on the first line, and some break inside with \n.
	/// </summary>
	public static readonly string ab_desc_default = "\nNo special ability.";

	public static readonly string ab_desc_dash_extra_points = "\nGenerates 3x more points per dash.";

	public static readonly string ab_desc_faster_power_mode = "\nPower mode bar recharges more quickly.";

	public static readonly string ab_desc_wide_attack = "\nIncreased range of attack.";

	public static readonly string ab_desc_super_dash = "Invulnerable while dashing through enemies.\nDashing costs energy.";

	/// <summary>
	/// The \n sequences split this value into four lines, one of them empty, so the text needs room
	/// for four lines.
	/// </summary>
	public static readonly string ab_desc_life_2x = "Nine extra lifes\n(just kidding)\n\nONE extra life.";

	public static readonly string ab_desc_easy_bosses = "Bosses are easier,with smaller sequence sizes.";

	public static readonly string ab_desc_slowmo_red = "Activates slow motion mode when in range of RED ARROW Enemies.";

	public static readonly string ab_desc_slowmo_rotate = "Activates slow motion mode when in range of ROTATING ARROW Enemies.";

	public static readonly string ab_desc_double_kill = "Destroys TWO enemies in a row that share the same direction.";

	public static readonly string ab_desc_triple_kill = "Destroys THREE enemies in a row that share the same direction.";

	public static readonly string ab_desc_power_push = "Uses POWER PUSH to destroy enemies.Press and hold to activate.\nHas cooldown.";

	public static readonly string skin_new_available_message = "New characters unlocked!\nCheck them at the store";

	public static readonly string levelup_message = "Character Level Up!";

	/// <summary>
	/// The connection prompts differ by platform: the iOS text names Game Center and the Android
	/// one Google Play.
	/// </summary>
	public static readonly string connect_message_ios = "Please connect to Game center!";

	public static readonly string connect_internet_message = "No internet connection!\nPlease connect and restart";

	public static readonly string no_video_message = "No video available.\nCheck network connection.";

	public static readonly string iap_failed_message = "In-App purchase failed!\nPlease try again later.";

	public static readonly string connect_message_android = "Please connect to Google play!";

	/// <summary>
	/// These are tk2d inline colour codes, written as ^C followed by eight hex digits for red,
	/// green, blue and alpha. A text mesh applies them only when inline styling is turned on.
	/// </summary>
	public static readonly string skin_ability_label_inline_color = "^C14a4dfff";

	public static readonly string skin_ability_desc_inline_color = "^Cffffffff";

	/// <summary>
	/// Unlock requirement labels; they hold only the label text, with no count or target inside the
	/// string.
	/// </summary>
	public static readonly string skin_req_default = "Default player";

	public static readonly string skin_req_n_bosses = "Total Bosses destroyed";

	public static readonly string skin_req_n_minions = "Total minions destroyed";

	public static readonly string skin_req_boss = "Defeat creature";

	public static readonly string skin_req_score = "Highscore";

	public static readonly string skin_req_powers = "Dragon powers used";

	public static readonly string speed_bonus_text = "Fast!";

	/// <summary>
	/// Backing value for VEC3_NULL. Compare positions against VEC3_NULL rather than retyping these
	/// numbers, so both sides stay in step.
	/// </summary>
	private static Vector3 _vecNull = new Vector3(-100000f, -1E+06f, 0f);

	public static readonly string LEAD_ANDROID_TOPSCORES = "YOUR_ANDROID_LEADERBOARD_TOPSCORES_ID";

	public static readonly string LEAD_ANDROID_KILLS = "YOUR_ANDROID_LEADERBOARD_KILLS_ID";

	/// <summary>
	/// ACH_BASIC has no platform prefix in its name, and its value uses the same TS_ form as the
	/// iOS ids.
	/// </summary>
	public static readonly string ACH_BASIC = "TS_basicSkin";

	/// <summary>
	/// Android achievements: each unlockable skin has one unlock id and one _LEVEL id. The level
	/// list also includes HANZO, which has no unlock id.
	/// </summary>
	public static readonly string ACH_ANDROID_NEO_HANZO = "YOUR_ANDROID_ACHIEVEMENT_NEO_HANZO_ID";

	public static readonly string ACH_ANDROID_KUTTER_KITTY = "YOUR_ANDROID_ACHIEVEMENT_KUTTER_KITTY_ID";

	public static readonly string ACH_ANDROID_EVIL_PUMPKIN = "YOUR_ANDROID_ACHIEVEMENT_EVIL_PUMPKIN_ID";

	public static readonly string ACH_ANDROID_NANOTRON = "YOUR_ANDROID_ACHIEVEMENT_NANOTRON_ID";

	public static readonly string ACH_ANDROID_JACK = "YOUR_ANDROID_ACHIEVEMENT_JACK_ID";

	public static readonly string ACH_ANDROID_LONE_WOLF = "YOUR_ANDROID_ACHIEVEMENT_LONE_WOLF_ID";

	public static readonly string ACH_ANDROID_THE_SLASHER = "YOUR_ANDROID_ACHIEVEMENT_THE_SLASHER_ID";

	public static readonly string ACH_ANDROID_TOWERWALKER = "YOUR_ANDROID_ACHIEVEMENT_TOWERWALKER_ID";

	public static readonly string ACH_ANDROID_GIRL = "YOUR_ANDROID_ACHIEVEMENT_GIRL_ID";

	public static readonly string ACH_ANDROID_HANZO_LEVEL = "YOUR_ANDROID_ACHIEVEMENT_HANZO_LEVEL_ID";

	public static readonly string ACH_ANDROID_KUTTER_KITTY_LEVEL = "YOUR_ANDROID_ACHIEVEMENT_KUTTER_KITTY_LEVEL_ID";

	public static readonly string ACH_ANDROID_EVIL_PUMPKIN_LEVEL = "YOUR_ANDROID_ACHIEVEMENT_EVIL_PUMPKIN_LEVEL_ID";

	public static readonly string ACH_ANDROID_NANOTRON_LEVEL = "YOUR_ANDROID_ACHIEVEMENT_NANOTRON_LEVEL_ID";

	public static readonly string ACH_ANDROID_JACK_LEVEL = "YOUR_ANDROID_ACHIEVEMENT_JACK_LEVEL_ID";

	public static readonly string ACH_ANDROID_LONE_WOLF_LEVEL = "YOUR_ANDROID_ACHIEVEMENT_LONE_WOLF_LEVEL_ID";

	public static readonly string ACH_ANDROID_THE_SLASHER_LEVEL = "YOUR_ANDROID_ACHIEVEMENT_THE_SLASHER_LEVEL_ID";

	public static readonly string ACH_ANDROID_TOWERWALKER_LEVEL = "YOUR_ANDROID_ACHIEVEMENT_TOWERWALKER_LEVEL_ID";

	public static readonly string ACH_ANDROID_GIRL_LEVEL = "YOUR_ANDROID_ACHIEVEMENT_GIRL_LEVEL_ID";

	public static readonly string ACH_ANDROID_NEO_HANZO_LEVEL = "YOUR_ANDROID_ACHIEVEMENT_NEO_HANZO_LEVEL_ID";



	//IOS
	public static readonly string ACH_IOS_NEO_HANZO = "TS_NeoHanzo";

	/// <summary>
	/// The iOS ids mirror the Android set field for field, but their values do not always echo the
	/// field name: TOWERWALKER is TS_PowerPaladin and GIRL is TS_GirlSkin.
	/// </summary>
	public static readonly string ACH_IOS_KUTTER_KITTY = "TS_KutterKitty";

	public static readonly string ACH_IOS_EVIL_PUMPKIN = "TS_EvilPumpkin";

	public static readonly string ACH_IOS_NANOTRON = "TS_NanotronSkin";

	public static readonly string ACH_IOS_JACK = "TS_Jack";

	public static readonly string ACH_IOS_LONE_WOLF = "TS_LoneWolf";

	public static readonly string ACH_IOS_THE_SLASHER = "TS_SlasherSkin";

	public static readonly string ACH_IOS_TOWERWALKER = "TS_PowerPaladin";

	public static readonly string ACH_IOS_GIRL = "TS_GirlSkin";

	public static readonly string ACH_IOS_HANZO_LEVEL = "TS_Hanzo_Level";

	public static readonly string ACH_IOS_NEO_HANZO_LEVEL = "TS_NeoHanzo_Level";

	public static readonly string ACH_IOS_KUTTER_KITTY_LEVEL = "TS_KutterKitty_Level";

	public static readonly string ACH_IOS_EVIL_PUMPKIN_LEVEL = "TS_EvilPumpkin_Level";

	public static readonly string ACH_IOS_NANOTRON_LEVEL = "TS_NanotronSkin_Level";

	public static readonly string ACH_IOS_JACK_LEVEL = "TS_Jack_Level";

	public static readonly string ACH_IOS_LONE_WOLF_LEVEL = "TS_LoneWolf_Level";

	public static readonly string ACH_IOS_THE_SLASHER_LEVEL = "TS_SlasherSkin_Level";

	public static readonly string ACH_IOS_TOWERWALKER_LEVEL = "TS_PowerPaladin_Level";

	public static readonly string ACH_IOS_GIRL_LEVEL = "TS_GirlSkin_Level";





	/// <summary>
	/// The skin product ids have no per-platform split. Only remove-ads has separate Android and
	/// iOS ids, which differ only by an underscore (removeads vs remove_ads).
	/// </summary>
	public static readonly string PROD_NEO_HANZO = "com.weldaro.towerslash.skinneo";

	public static readonly string PROD_KUTTER_KITTY = "com.weldaro.towerslash.kitty";

	public static readonly string PROD_EVIL_PUMPKIN = "com.weldaro.towerslash.pumpkin";

	public static readonly string PROD_NANOTRON = "com.weldaro.towerslash.nanotron";

	public static readonly string PROD_JACK = "com.weldaro.towerslash.jack";

	public static readonly string PROD_LONE_WOLF = "com.weldaro.towerslash.wolf";

	public static readonly string PROD_THE_SLASHER = "com.weldaro.towerslash.slasher";

	public static readonly string PROD_TOWERWALKER = "com.weldaro.towerslash.towerwalker";

	public static readonly string PROD_GIRL = "com.weldaro.towerslash.dixie";

	public static readonly string PROD_ANDROID_REMOVEADS = "com.weldaro.towerslash.removeads";

	public static readonly string PROD_IOS_REMOVEADS = "com.weldaro.towerslash.remove_ads";

	/// <summary>
	/// Vector3 is a struct, so this returns a copy and callers cannot change the stored value
	/// through it.
	/// </summary>
	public static Vector3 VEC3_NULL
	{
		get
		{
			return _vecNull;
		}
	}
}
