using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Jobs 2-9: a run played through the host as a new player plays it.</summary>
public class PlayTests
{
	private static readonly System.Collections.Generic.Dictionary<string, string> Opposite = new System.Collections.Generic.Dictionary<string, string>
	{
		{ "up", "down" }, { "down", "up" }, { "left", "right" }, { "right", "left" }
	};

	/// <summary>Play, then the tap the first tip asks for.</summary>
	private static void StartRun(HostRun game)
	{
		game.Do("press Play", "wait 1", "tap", "wait 0.6");
	}

	/// <summary>Waits for the nearest enemy and swipes it: the way it asks, or the wrong way.</summary>
	private static string SwipeNextEnemy(HostRun game, bool right)
	{
		string s = game.WaitForEnemy();
		Assert.NotNull(s);
		var enemy = HostRun.Next(s);
		string way = right ? enemy.Item2 : Opposite[enemy.Item2];
		game.Do("swipe " + way, "wait 0.7");
		return s;
	}

	private static string SaveData(string prefs)
	{
		using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(prefs)))
			return doc.RootElement.GetProperty("ScoreData").GetString();
	}

	private static int Saved(string prefs, string field)
	{
		return int.Parse(Regex.Match(SaveData(prefs), "<" + field + @">(\d+)<").Groups[1].Value);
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
			Assert.Contains("(paused)", tip);
			Assert.Contains("TipText0", tip);
			string held = game.Do("wait 2", "swipe up", "wait 1", "show");
			Assert.Equal(HostRun.Number(tip, "height"), HostRun.Number(held, "height"));
			Assert.Contains("TipText0", held);
			Assert.DoesNotContain("(paused)", game.Do("tap", "wait 0.6", "show"));

			string enemyTip = game.WaitForEnemy();
			Assert.Contains("TipText1: Swipe the way", enemyTip);
			Assert.Contains("(paused)", enemyTip);
			var enemy = HostRun.Next(enemyTip);
			Assert.Contains("(paused)", game.Do("swipe " + Opposite[enemy.Item2], "wait 1", "show"));
			string after = game.Do("swipe " + enemy.Item2, "wait 0.7", "show");
			Assert.DoesNotContain("(paused)", after);
			Assert.Contains("lives: 1", after);
		}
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
			string before = SwipeNextEnemy(game, true);
			string after = game.Show();
			Assert.Contains("Bobble: +50", after);
			Assert.True(HostRun.Number(after, "points") >= HostRun.Number(before, "points") + 50);
			game.Fight(25);
			Assert.Contains("Bobble: Fast!", game.Log.ToString());
			game.Quit();
			Assert.True(Saved(game.Prefs, "numKills") >= 5);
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
			Assert.Contains("Bobble: +2", after);
			Assert.True(HostRun.Number(after, "height") >= HostRun.Number(before, "height") + 80);
			game.Quit();
			Assert.Equal(2, Saved(game.Prefs, "numDashs"));
		}
	}

	[Fact]
	public void AWrongSwipeCostsTheLastLifeAndASwipeAtNothingCostsNothing()
	{
		using (HostRun game = new HostRun())
		{
			StartRun(game);
			string before = game.Show();
			Assert.Null(HostRun.Next(before));
			string nothing = game.Do("swipe left", "wait 0.5", "show");
			Assert.Contains("lives: 1", nothing);
			Assert.DoesNotContain("Bobble: +50", nothing);
			SwipeNextEnemy(game, true);
			SwipeNextEnemy(game, false);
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
			SwipeNextEnemy(game, true);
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
			SwipeNextEnemy(game, true);
			SwipeNextEnemy(game, false);
			string over = game.Show();
			string revived = game.Do("press ReviveButton", "wait 0.3", "show");
			Assert.Contains("state: IN_GAME", revived);
			Assert.Contains("TextBoxGameUI: Last chance!", revived);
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
			SwipeNextEnemy(game, true);
			SwipeNextEnemy(game, false);
			string over = game.Show();
			string end = game.Do("press EndGame", "wait 4", "show");
			Assert.Contains("state: END_SCREEN  screen: ENDGAME", end);
			Assert.Contains("ScoreValue: " + HostRun.Number(over, "points"), end);
			Assert.Contains("HighscoreValue: " + HostRun.Number(over, "points"), end);
			int reached = int.Parse(Regex.Match(end, @"HeightText: Height reached: (\d+)m").Groups[1].Value);
			Assert.InRange(reached, HostRun.Number(over, "height") / 10 - 30, HostRun.Number(over, "height") / 10 + 30);
			Assert.Contains("Description: Swipe the way the arrow points", end);
			Assert.Contains("buttons: Replay Menu", end);
			Assert.Contains("state: IN_GAME", game.Do("press Replay", "wait 1", "show"));
			SwipeNextEnemy(game, true);
			SwipeNextEnemy(game, false);
			string menu = game.Do("press EndGame", "wait 4", "press Menu", "wait 1", "show");
			Assert.Contains("state: MENU  screen: MAIN", menu);
		}
	}

	[Fact]
	public void TheRunsStatsAreSavedAndSurviveARestart()
	{
		string prefs;
		using (HostRun game = new HostRun())
		{
			prefs = game.Prefs;
			StartRun(game);
			SwipeNextEnemy(game, true);
			SwipeNextEnemy(game, false);
			game.Do("press EndGame", "wait 2");
		}
		Assert.Equal(1, Saved(prefs, "numKills"));
		Assert.Equal(1, Saved(prefs, "numDeaths"));
		Assert.Equal(1, Saved(prefs, "numOfPlays"));
		Assert.Equal(1, Saved(prefs, "numDashs"));
		int high = Saved(prefs, "highScore");
		Assert.True(high > 1000);
		Assert.True(Saved(prefs, "totalDistance") > 1000);
		using (HostRun again = new HostRun(prefs))
		{
			again.Do("press Play", "wait 1");
			SwipeNextEnemy(again, true);
			SwipeNextEnemy(again, false);
			again.Do("press EndGame", "wait 1");
		}
		Assert.Equal(2, Saved(prefs, "numOfPlays"));
		Assert.Equal(high, Saved(prefs, "highScore"));
	}
}
