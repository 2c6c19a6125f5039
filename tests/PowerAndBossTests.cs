/*
 * Plays runs through HostRun to check power mode, boss fights and what each skin's ability
 * changes. HostRun.SaveFile builds saved data with a chosen skin index and optional stats. Fight
 * takes a limit and an optional check on the shown text, and returns the text where it stopped.
 * Enemies and Next parse the shown enemies into tuples of name, direction, a position number and a
 * flag. A direction not yet shown reads as "?".
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Power mode, bosses, the skins' abilities and levels, played through the host.</summary>
public class PowerAndBossTests
{
	/// <summary>
	/// True once the shown buttons include PowerButton.
	/// </summary>
	private static bool PowerButtonShown(string s) { return Regex.IsMatch(s, @"buttons:.* PowerButton"); }

	[Fact]
	public void PowerModeClearsEnemiesOnItsOwnAndSpeedsUpUntilTheBarDrains()
	{
		using (HostRun game = new HostRun())
		{
			game.Do("press Play", "wait 1", "tap", "wait 0.6");
			// Kills fill the power bar, and the button appears at 100% together with the ready
			// tip.
			string ready = game.Fight(90, false, PowerButtonShown);
			Assert.Contains("power bar: 100%", ready);
			Assert.Contains("TipText4: Power up ready!", ready);
			string power = game.Do("press PowerButton", "wait 0.6", "show");
			Assert.Contains("POWER MODE", power);
			string later = game.Do("wait 1", "show");
			// In power mode the climb passes 700 height in one second, enemies are cleared without
			// swipes so none is next, and the bar drains.
			Assert.True(HostRun.Number(later, "height") - HostRun.Number(power, "height") > 700);
			Assert.True(HostRun.Number(later, "points") > HostRun.Number(power, "points"));
			Assert.Null(HostRun.Next(later));
			Assert.True(HostRun.Number(later, "power bar") < HostRun.Number(power, "power bar"));
			// Once the bar has drained the mode ends and the run goes on.
			string over = game.Do("wait 4", "show");
			Assert.DoesNotContain("POWER MODE", over);
			Assert.Contains("state: IN_GAME", over);
			game.Quit();
			Assert.Equal(1, HostRun.Saved(game.Prefs, "powerModeUsed"));
		}
	}

	[Fact]
	public void SwipingTheBossSequenceRightLetsThePlayerStrikeItDead()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(0)))
		{
			game.Do("press Play", "wait 1");
			// A boss or nemesis shows a sequence of arrows, and swiping it right leads to a strike
			// and a praise message.
			string end = game.Fight(120, true, s => s.Contains("Well done!") || s.Contains("Excellent!"));
			Assert.Matches("(Boss|Nemesis): ACTIVE  sequence: (up|down|left|right)", game.Log.ToString());
			Assert.Matches("TextBoxGameUI: (Well done!|Excellent!)", end);
			game.Quit();
			Assert.Equal(2, HostRun.Saved(game.Prefs, "numBossKills"));
		}
	}

	[Fact]
	public void PowerModeDuringABossSequenceClearsItsBulletsAndTheStrikeFollows()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(0), 4))
		{
			game.Do("press Play", "wait 1");
			// The fight stops only when a boss sequence is up and the power button is ready at the
			// same time.
			Assert.Contains("Boss: ACTIVE  sequence:", game.Fight(150, false, s => s.Contains("sequence:") && PowerButtonShown(s)));
			Assert.Contains("POWER MODE", game.Do("press PowerButton", "wait 0.3", "show"));
			// Power mode clears the sequence's bullets, and the strike still follows.
			Assert.Contains("TextBoxGameUI: Well done!", game.Fight(30, false, s => s.Contains("Well done!")));
		}
	}

	[Fact]
	public void QuittingFromPauseInPowerModeLeavesTheNextRunsSpeedAsItWas()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(0)))
		{
			game.Do("press Play", "wait 1");
			int before = HostRun.Number(game.Show(), "height");
			int normal = HostRun.Number(game.Do("wait 1", "show"), "height") - before;
			game.Fight(90, false, PowerButtonShown);
			Assert.Contains("POWER MODE", game.Do("press PowerButton", "wait 1", "show"));
			// Quitting from pause while power mode is on, then playing again, must leave the climb
			// no faster than twice what the first second showed.
			game.Do("press Pause", "wait 0.5", "press Quit", "wait 1", "press Play", "wait 1");
			int start = HostRun.Number(game.Show(), "height");
			Assert.InRange(HostRun.Number(game.Do("wait 1", "show"), "height") - start, 0, normal * 2);
		}
	}

	[Fact]
	public void DashAbilityTriplesDashPoints()
	{
		// Skin 1's dash is worth +6, three times the usual +2.
		using (HostRun game = new HostRun(HostRun.SaveFile(1)))
			Assert.Contains("Bobble: +6", game.Do("press Play", "wait 1", "tap", "wait 0.3", "show"));
	}

	[Fact]
	public void ExtraLifeAbilitySurvivesTheFirstHit()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(6)))
		{
			// Skin 6 starts with two lives, so the first wrong swipe leaves one and the run goes
			// on.
			Assert.Contains("lives: 2", game.Do("press Play", "wait 1", "show"));
			game.SwipeNext(false);
			string hit = game.Show();
			Assert.Contains("lives: 1", hit);
			Assert.DoesNotContain("Game Over", hit);
		}
	}

	[Fact]
	public void FasterPowerModeAbilityFillsTheBarQuicker()
	{
		foreach (int skin in new[] { 0, 2 })
			using (HostRun game = new HostRun(HostRun.SaveFile(skin)))
			{
				game.Do("press Play", "wait 1");
				string s = game.WaitForEnemy();
				string after = game.Do("swipe " + HostRun.Next(s).Item2, "show");
				// One kill fills 9% of the power bar for skin 0 and 12% for skin 2.
				Assert.Equal(skin == 0 ? 9 : 12, HostRun.Number(after, "power bar"));
			}
	}

	[Fact]
	public void WideAttackAbilityReachesFartherEnemies()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(7)))
		{
			game.Do("press Play", "wait 1");
			var far = HostRun.Next(game.WaitForEnemy());
			// Skin 7 can strike an enemy whose position number is above 400.
			Assert.True(far.Item3 > 400);
			Assert.Contains("Bobble: +", game.Do("swipe " + far.Item2, "show"));
		}
	}

	[Fact]
	public void PowerPushHeldDownSendsAWaveThatDestroysNearEnemies()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(4)))
		{
			game.Do("press Play", "wait 1");
			Assert.NotNull(game.WaitForEnemy());
			// With skin 4, holding for a second removes every enemy at 400 or closer without
			// costing a life.
			string after = game.Do("hold 1", "wait 0.3", "show");
			Assert.Empty(HostRun.Enemies(after).FindAll(e => e.Item3 <= 400));
			Assert.Contains("lives: 1", after);
		}
	}

	[Fact]
	public void DoubleKillAbilityTakesTheNextEnemyTooWhenItAsksTheSameWay()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(8)))
		{
			game.Do("press Play", "wait 1");
			// The fight stops when the next enemy's direction is known and the nearest enemy
			// beyond it asks the same way.
			string pair = game.Fight(60, true, x =>
			{
				var next = HostRun.Next(x);
				if (next == null || next.Item2 == "?") return false;
				var above = HostRun.Enemies(x).FindAll(e => e.Item3 > next.Item3);
				above.Sort((a, b) => a.Item3.CompareTo(b.Item3));
				return above.Count > 0 && above[0].Item2 == next.Item2;
			});
			var first = HostRun.Next(pair);
			// This is the second enemy's position. After the single swipe, nothing up to it may
			// remain.
			int second = HostRun.Enemies(pair).FindAll(e => e.Item3 > first.Item3).ConvertAll(e => e.Item3).Min();
			string after = game.Do("swipe " + first.Item2, "show");
			Assert.Empty(HostRun.Enemies(after).FindAll(e => e.Item3 <= second));
			// A tap at once still dashes: the second enemy left no entry behind.
			Assert.Contains("Bobble: +2", game.Do("tap", "show"));
		}
	}

	[Fact]
	public void SuperDashAbilitySpendsADotADashAndStopsWhenTheyRunOut()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(5)))
		{
			game.Do("press Play", "wait 1");
			int height = HostRun.Number(game.Show(), "height");
			// With skin 5, each of the first three taps climbs more than 95. After that, a tap
			// climbs less than 85.
			for (int i = 0; i < 4; i++)
			{
				int now = HostRun.Number(game.Do("tap", "wait 0.3", "show"), "height");
				Assert.True(i < 3 ? now - height > 95 : now - height < 85);
				height = now;
			}
		}
	}

	[Fact]
	public void EasyBossAbilityShowsOneArrowSequences()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(3)))
		{
			game.Do("press Play", "wait 1");
			// Skin 3 shows boss sequences of one arrow, so the line ends right after the first
			// direction.
			string s = game.Fight(60, true, x => x.Contains("sequence:"));
			Assert.Matches(@"sequence: (up|down|left|right)\n", s);
		}
	}

	[Fact]
	public void RedSlowMotionAbilitySlowsTimeNearRedEnemies()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(9), 8))
		{
			game.Do("press Play", "wait 1");
			// With skin 9, once a SpecialEnemy with its flag set is on screen, time runs in slow
			// motion until the next kill.
			string s = game.Fight(60, true, x => HostRun.Enemies(x).Exists(e => e.Item1 == "SpecialEnemy" && e.Item4));
			Assert.Contains("(slow motion)", s);
			// The camera zooms in: an enemy that leaves the smaller view is pooled, and the slow motion holds.
			string later = game.Do("wait 0.5", "show");
			Assert.True(HostRun.Enemies(later).Count < HostRun.Enemies(s).Count);
			Assert.Contains("(slow motion)", later);
			Assert.DoesNotContain("(slow motion)", game.Do("swipe " + HostRun.Next(later).Item2, "wait 0.1", "show"));
		}
	}

	[Fact]
	public void KillsLevelTheSkinUpAtTheEndOfTheRunAndTheLevelAddsABonus()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(0, highScore: 0, kills: 0, bossKills: 0, powerUses: 0, basicXp: 28)))
		{
			game.Do("press Play", "wait 1");
			// Starting from 28 basic XP, the kills from this fight are expected to level the skin
			// up, but the level-up is only shown once the run ends.
			game.Fight(12);
			game.SwipeNext(false);
			// The unlock message waits for a touch: pressing EndGame is one, so the level up is shown next.
			Assert.Contains("MessageText: New characters unlocked!", game.Do("wait 1", "show"));
			game.Do("press EndGame");
			string end = string.Empty;
			// The messages come one after another, so the text of eight shows is joined and
			// searched together.
			for (int i = 0; i < 8; i++) end += game.Do("wait 0.4", "show");
			Assert.Contains("MessageText: Character Level Up!", end);
			Assert.Matches(@"LevelValue: Level bonus \+[1-9]", end);
		}
	}
}
