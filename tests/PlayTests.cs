/*
 * Plays whole runs through HostRun the way a player would. Do sends commands such as press, tap,
 * swipe and wait, and returns the text of any show command. Number and Saved read labelled numbers
 * from that text or from the saved prefs. Tests compare a show taken before a step with one taken
 * after it. Passing one run's Prefs to a new HostRun starts the next run on the same saved data,
 * which is how persistence across restarts is checked.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>A run played through the host as a new player plays it.</summary>
public class PlayTests
{
	/// <summary>Play, then the tap the first tip asks for.</summary>
	private static void StartRun(HostRun game)
	{
		// This tap also dashes, which is why the dash counts below include it.
		game.Do("press Play", "wait 1", "tap", "wait 0.6");
	}

	[Fact]
	public void PlayStartsTheClimbAndDistanceEarnsPoints()
	{
		using (HostRun game = new HostRun())
		{
			StartRun(game);
			string a = game.Show();
			string b = game.Do("wait 2", "show");
			Assert.Contains("state: IN_GAME", b);
			// Two seconds of climbing must add more than 300 to both height and points.
			Assert.True(HostRun.Number(b, "height") > HostRun.Number(a, "height") + 300);
			Assert.True(HostRun.Number(b, "points") > HostRun.Number(a, "points") + 300);
		}
	}

	[Fact]
	public void TipsHoldTheGameUntilDoneAndAreNotShownTwice()
	{
		string prefs;
		using (HostRun game = new HostRun())
		{
			prefs = game.Prefs;
			string tip = game.Do("press Play", "wait 1", "show");
			// The first tip pauses the game: height and points stay put, and a swipe does not
			// dismiss it; only a tap does.
			Assert.Contains("(paused)", tip);
			Assert.Contains("TipText0", tip);
			string held = game.Do("wait 2", "swipe up", "wait 1", "show");
			Assert.Equal(HostRun.Number(tip, "height"), HostRun.Number(held, "height"));
			Assert.Equal(HostRun.Number(tip, "points"), HostRun.Number(held, "points"));
			Assert.Contains("TipText0", held);
			Assert.DoesNotContain("(paused)", game.Do("tap", "wait 0.6", "show"));

			// The first enemy brings its own tip. A swipe the wrong way leaves the game paused,
			// while the way the arrow points kills the enemy without costing the single life.
			string enemyTip = game.WaitForEnemy();
			Assert.Contains("TipText1: Swipe the way", enemyTip);
			Assert.Contains("(paused)", enemyTip);
			string way = HostRun.Next(enemyTip).Item2;
			string wrong = way == "up" ? "down" : "up";
			Assert.Contains("(paused)", game.Do("swipe " + wrong, "wait 1", "show"));
			string after = game.Do("swipe " + way, "wait 0.7", "show");
			Assert.DoesNotContain("(paused)", after);
			Assert.Contains("lives: 1", after);
		}
		// With the same prefs the tips count as already shown, so the next run starts unpaused.
		using (HostRun again = new HostRun(prefs))
		{
			string s = again.Do("press Play", "wait 1", "show");
			Assert.DoesNotContain("TipText0", s);
			Assert.DoesNotContain("(paused)", s);
		}
	}

	[Fact]
	public void SwipingTheWayTheArrowPointsKillsForPointsAndQuickKillsEarnFast()
	{
		using (HostRun game = new HostRun())
		{
			StartRun(game);
			// SwipeNext(true) swipes the way the next enemy asks, and the kill is worth 50.
			string before = game.SwipeNext(true);
			string after = game.Show();
			Assert.Contains("Bobble: +50", after);
			Assert.True(HostRun.Number(after, "points") >= HostRun.Number(before, "points") + 50);
			// Across this fight at least one kill must be quick enough for the Fast! bobble, which
			// is searched for in the whole log.
			game.Fight(25);
			Assert.Contains("Bobble: Fast!", game.Log.ToString());
			game.Quit();
			Assert.True(HostRun.Saved(game.Prefs, "numKills") >= 5);
		}
	}

	[Fact]
	public void TapDashesUpForDashPoints()
	{
		using (HostRun game = new HostRun())
		{
			StartRun(game);
			string before = game.Show();
			string after = game.Do("tap", "wait 0.3", "show");
			// A tap dashes for 2 points and at least 80 height. numDashs is 2 because StartRun's
			// tap dashed too.
			Assert.Contains("Bobble: +2", after);
			Assert.True(HostRun.Number(after, "height") >= HostRun.Number(before, "height") + 80);
			game.Quit();
			Assert.Equal(2, HostRun.Saved(game.Prefs, "numDashs"));
		}
	}

	[Fact]
	public void AWrongSwipeCostsTheLastLifeAndASwipeAtNothingCostsNothing()
	{
		using (HostRun game = new HostRun())
		{
			StartRun(game);
			string before = game.Show();
			// No enemy is in reach yet, so the swipe hits nothing and costs no life.
			Assert.Null(HostRun.Next(before));
			string nothing = game.Do("swipe left", "wait 0.5", "show");
			Assert.Contains("lives: 1", nothing);
			Assert.DoesNotContain("Bobble: +50", nothing);
			game.SwipeNext(true);
			// A wrong swipe at an enemy costs the only life and ends the run with a revive offer.
			game.SwipeNext(false);
			string over = game.Show();
			Assert.Contains("DeathTextFront: Game Over", over);
			Assert.Contains("buttons: ReviveButton EndGame", over);
		}
	}

	[Fact]
	public void AnEnemyReachingThePlayerEndsTheRun()
	{
		using (HostRun game = new HostRun())
		{
			StartRun(game);
			game.SwipeNext(true);
			// After one kill, the next enemy left alone for 4 seconds reaches the player.
			string over = game.Do("wait 4", "show");
			Assert.Contains("DeathTextFront: Game Over", over);
		}
	}

	[Fact]
	public void ReviveAfterAnAdGoesOnFromTheSavedProgress()
	{
		using (HostRun game = new HostRun())
		{
			StartRun(game);
			game.SwipeNext(true);
			game.SwipeNext(false);
			string over = game.Show();
			string revived = game.Do("press ReviveButton", "wait 0.3", "show");
			Assert.Contains("state: IN_GAME", revived);
			Assert.Contains("TextBoxGameUI: Last chance!", revived);
			// Reviving goes on from where the run stopped, never below its points or height.
			Assert.True(HostRun.Number(revived, "points") >= HostRun.Number(over, "points"));
			Assert.True(HostRun.Number(revived, "height") >= HostRun.Number(over, "height"));
		}
	}

	[Fact]
	public void EndScreenShowsTheScoresAndLeadsToReplayOrMenu()
	{
		using (HostRun game = new HostRun())
		{
			StartRun(game);
			game.SwipeNext(true);
			game.SwipeNext(false);
			string over = game.Show();
			string end = game.Do("press EndGame", "wait 4", "show");
			Assert.Contains("state: END_SCREEN  screen: ENDGAME", end);
			// Score and the first high score both equal the run's points. Height is shown in
			// metres, about a tenth of the height units, within 30.
			Assert.Contains("ScoreValue: " + HostRun.Number(over, "points"), end);
			Assert.Contains("HighscoreValue: " + HostRun.Number(over, "points"), end);
			int reached = int.Parse(Regex.Match(end, @"HeightText: Height reached: (\d+)m").Groups[1].Value);
			Assert.InRange(reached, HostRun.Number(over, "height") / 10 - 30, HostRun.Number(over, "height") / 10 + 30);
			Assert.Contains("Description: Swipe the way the arrow points", end);
			Assert.Contains("buttons: Replay Menu", end);
			Assert.Contains("state: IN_GAME", game.Do("press Replay", "wait 1", "show"));
			game.SwipeNext(true);
			game.SwipeNext(false);
			// A second run then leads through EndGame and Menu back to the main menu, and Play
			// starts again from there.
			string menu = game.Do("press EndGame", "wait 4", "press Menu", "wait 1", "show");
			Assert.Contains("state: MENU  screen: MAIN", menu);
			Assert.Contains("state: IN_GAME  screen: IN_GAME", game.Do("press Play", "wait 1", "show"));
		}
	}

	[Fact]
	public void TheRunsStatsAreSavedAndSurviveARestart()
	{
		string prefs;
		int score;
		using (HostRun game = new HostRun())
		{
			prefs = game.Prefs;
			StartRun(game);
			game.SwipeNext(true);
			game.SwipeNext(false);
			game.Do("press EndGame", "wait 2");
		}
		// One kill, one death, one play and one dash (StartRun's tap) were saved when the host
		// closed.
		Assert.Equal(1, HostRun.Saved(prefs, "numKills"));
		Assert.Equal(1, HostRun.Saved(prefs, "numDeaths"));
		Assert.Equal(1, HostRun.Saved(prefs, "numOfPlays"));
		Assert.Equal(1, HostRun.Saved(prefs, "numDashs"));
		int high = HostRun.Saved(prefs, "highScore");
		Assert.True(high > 1000);
		Assert.True(HostRun.Saved(prefs, "totalDistance") > 1000);
		using (HostRun again = new HostRun(prefs))
		{
			again.Do("press Play", "wait 1");
			again.SwipeNext(true);
			again.SwipeNext(false);
			score = HostRun.Number(again.Do("press EndGame", "wait 4", "show"), "ScoreValue");
		}
		Assert.Equal(2, HostRun.Saved(prefs, "numOfPlays"));
		// The second run on the same prefs adds a play and keeps the larger of the two scores as
		// the high score.
		Assert.Equal(System.Math.Max(high, score), HostRun.Saved(prefs, "highScore"));
	}
}
