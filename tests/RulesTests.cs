/*
 * Checks LevelHelper's XP arithmetic and TouchController's static swipe rules on fixed inputs.
 */
using UnityEngine;
using Xunit;

public class LevelRulesTests
{
	[Fact]
	public void XpForALevelAndTheLevelForXpAgree()
	{
		// 90 XP is exactly level 3. One XP less is still level 2, and 0 XP is level 1.
		Assert.Equal(90, LevelHelper.GetXPForLevel(3));
		Assert.Equal(3, LevelHelper.GetLevelByXP(90));
		Assert.Equal(2, LevelHelper.GetLevelByXP(89));
		Assert.Equal(1, LevelHelper.GetLevelByXP(0));
	}

	[Fact]
	public void ProgressIsTheShareOfTheWayToTheNextLevelAndNeverNegative()
	{
		// Progress is a share between 0 and 1. XP below the level's own threshold gives 0 instead
		// of a negative share.
		Assert.Equal(0.5f, LevelHelper.GetLevelProgress(2, 60));
		Assert.Equal(0f, LevelHelper.GetLevelProgress(3, 10));
	}
}

[Collection("Engine")]
public class TouchRulesTests
{
	[Fact]
	public void ShortDragsAreClicksLongerOnesTakeTheLargerAxisTiesHorizontal()
	{
		// (300,300) is too short to be a swipe. Equal axes, as in (700,700), go horizontal here,
		// unlike NormalizeSwipe.
		Assert.Equal(eTouchType.USER_CLICK, TouchController.GetTouchType(new Vector2(300, 300)));
		Assert.Equal(eTouchType.USER_SWIPE_LEFT, TouchController.GetTouchType(new Vector2(-900, 500)));
		Assert.Equal(eTouchType.USER_SWIPE_DOWN, TouchController.GetTouchType(new Vector2(100, -900)));
		Assert.Equal(eTouchType.USER_SWIPE_RIGHT, TouchController.GetTouchType(new Vector2(700, 700)));
		Assert.Equal(eTouchType.USER_SWIPE_UP, TouchController.GetTouchType(new Vector2(0, 1e7f)));
	}

	[Fact]
	public void NormalizeKeepsTheDominantAxisTiesVertical()
	{
		// Only the larger axis survives, with its sign. A tie keeps the vertical one, and zero
		// stays zero.
		Assert.Equal(new Vector2(0, -1), TouchController.NormalizeSwipe(new Vector2(3, -5)));
		Assert.Equal(new Vector2(0, 1), TouchController.NormalizeSwipe(new Vector2(3, 3)));
		Assert.Equal(Vector2.zero, TouchController.NormalizeSwipe(Vector2.zero));
	}
}
