/// <summary>
/// Named constants for input, tips, player, boss and game states, unlocks, sound, skin abilities,
/// animation events, screens, input results, zoom, shake and lock direction. Some members are
/// aliases that share a value with another member, so only one name of each such group can label a
/// case in a switch.
/// </summary>
public enum eTouchType
{
	NONE = 0,
	/// <summary>
	/// NONE, USER_CLICK and USER_TAP all equal 0, so a tap and no input have the same value.
	/// </summary>
	USER_CLICK = 0,
	USER_TAP = 0,
	USER_SWIPE_UP = 1,
	USER_SWIPE_RIGHT = 2,
	USER_SWIPE_DOWN = 3,
	USER_SWIPE_LEFT = 4,
	USER_DOUBLE_CLICK = 5,
	USER_INVALID = 6,
	POWER_MODE_CLICK = 7
}

public enum eTipType
{
	/// <summary>
	/// INVALID is -1, so default(eTipType) is TAP_FOR_POINTS, not INVALID.
	/// </summary>
	INVALID = -1,
	TAP_FOR_POINTS = 0,
	BASIC_ENEMY = 1,
	ROTATE_ENEMY = 2,
	SPECIAL_ENEMY = 3,
	POWER_UP = 4,
	BOSS_ENEMY = 5
}

public enum ePlayerPosState
{
	GROUNDED,
	AERIAL,
	AIRBORN = AERIAL
}

public enum eUnlockMode
{
	DEFAULT = 0,
	NULL = DEFAULT,
	NO_CONDITION = DEFAULT,
	SCORE_VALUE,
	KILL_BOSS_ID,
	TOTAL_BOSS_KILL,
	TOTAL_KILLS_VALUE,
	TOTAL_POWER_USES
}

public enum eBossState
{
	INACTIVE,
	ACTIVATING,
	ACTIVE,
	DEACTIVATING,
	ENTERING = ACTIVATING
}

public enum eGameState
{
	/// <summary>
	/// The values start at 1, so default(eGameState) is 0, which is not any member.
	/// </summary>
	MENU = 1,
	IN_GAME,
	END_SCREEN
}

public enum eSoundMode
{
	ALL = 0,
	NO_SOUND,
	FX_ONLY
}

public enum eSkinAbility
{
	NONE = 0,
	DASH_EXTRA_POINTS,
	FASTER_POWER_MODE,
	WIDE_ATTACK_RANGE,
	SUPER_DASH,
	LIFE_2X,
	EASY_BOSSES,
	SLOWMO_RED,
	SLOWMO_ROTATE,
	DOUBLE_KILL,
	TRIPLE_KILL,
	POWER_PUSH
}

public enum eAnimEventType
{
	NONE = 0,
	POWER_MODE,
	BOSS_ATTACK
}

public enum eUIScreenType
{
	MAIN,
	IN_GAME,
	PAUSE,
	ENDGAME,
	STORE
}

public enum eInputResult
{
	NONE,
	CORRECT,
	WRONG,
	INVALID
}

public enum eZoomState
{
	ZOOM_IN,
	ZOOM_OUT
}

public enum eShakeAxis
{
	NULL,
	X_AXIS,
	Y_AXIS
}

public enum eLockType
{
	UP,
	DOWN
}
