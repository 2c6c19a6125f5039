/*
 * Each test starts the game as its own host process through HostRun, either with a fresh prefs
 * file or with a save built by HostRun.SaveFile, drives it with typed commands and checks what
 * they print. The checks cover the output of show and of the commands, the save left in the prefs
 * file, and the stderr log of analytics events. Most commands are followed by a wait so that
 * screen changes and timers have run before show is read. Tests that start from all-zero stats
 * make one wrong swipe to end a run and trigger the game's updates after it.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The store, purchases, pause, sound, leaderboards and achievements, Escape, ads and
/// analytics, played through the host.</summary>
public class MenuTests
{
	[Fact]
	public void StoreShowsEachSkinAndEquipsOnlyUnlockedOnes()
	{
		using (HostRun game = new HostRun())
		{
			// The one-second wait lets the store screen finish opening before show reads it.
			string hanzo = game.Do("press Store", "wait 1", "show");
			Assert.Contains("screen: STORE", hanzo);
			Assert.Contains("SkinTitle: Hanzo", hanzo);
			Assert.Contains("ConditionLabel: Default player", hanzo);
			Assert.Contains("EquipText: Equipped", hanzo);
			string neo = game.Do("press Next", "show");
			Assert.Contains("SkinTitle: Neo Hanzo", neo);
			Assert.Contains("ValueLabel: 0 of 300", neo);
			Assert.Contains("AbilityText:  / Generates 3x more points per dash.", neo);
			// Only the text from "buttons:" on is searched, and the spaces around Equip keep
			// EquipText from matching, so this checks that no Equip button is offered for a locked
			// skin.
			Assert.DoesNotContain(" Equip ", neo.Substring(neo.IndexOf("buttons:")));
			// Pressing a button that is not on offer makes the host answer with an error line
			// instead of acting.
			Assert.StartsWith("error:", game.Do("press Equip"));
			Assert.Contains("SkinTitle: Hanzo", game.Do("press Prev", "show"));
		}
		using (HostRun game = new HostRun(HostRun.SaveFile(0)))
		{
			string neo = game.Do("press Store", "wait 1", "press Next", "show");
			// With SaveFile's default stats the condition reads as met, shown as a bare value with
			// no "of 300".
			Assert.Contains("ValueLabel: 300", neo);
			Assert.Contains("LevelText: 1", neo);
			string main = game.Do("press Equip", "wait 1", "show");
			Assert.Contains("screen: MAIN", main);
			game.Do("press Play", "wait 1", "press Pause", "wait 0.5");
			Assert.Contains("AbilityText: Neo Hanzo /  /  / Generates 3x more points per dash.", game.Show());
			game.Quit();
			// Next moved the store from skin 0 to skin 1, so equipping there is saved as skin 1;
			// the save is read only after Quit, which waits for the host to write it and exit.
			Assert.Contains("<currentSkin>1</currentSkin>", HostRun.SavedData(game.Prefs));
		}
	}

	[Fact]
	public void MeetingASkinsConditionUnlocksItWithAMessage()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(0, highScore: 0, kills: 0, bossKills: 0, powerUses: 0)))
		{
			game.Do("press Play", "wait 1");
			// A swipe the wrong way ends the run; from all-zero stats that one run is enough for
			// the unlock message checked next.
			game.SwipeNext(false);
			Assert.Contains("MessageText: New characters unlocked!", game.Do("wait 0.3", "show"));
			// The tap dismisses the message before the end screen and menu are reached.
			string store = game.Do("tap", "press EndGame", "wait 1", "press Menu", "wait 1", "press Store", "wait 1", "press Next", "show");
			Assert.Contains("SkinTitle: Neo Hanzo", store);
			Assert.Matches("buttons:.* Equip", store);
		}
	}

	[Fact]
	public void PurchasesAnswerUnpaidAndUnlockNothing()
	{
		using (HostRun game = new HostRun())
		{
			string failed = game.Do("press Store", "wait 1", "press Next", "press Buy", "wait 1", "show");
			Assert.Contains("MessageText: In-App purchase failed!", failed);
			Assert.Contains("ValueLabel: 0 of 300", failed);
			// Tap and wait dismiss the failure message before going back to the main menu.
			string ads = game.Do("tap", "wait 0.5", "press Back", "wait 1", "press RemoveAds", "wait 1", "show");
			Assert.Contains("MessageText: In-App purchase failed!", ads);
			string restored = game.Do("tap", "wait 0.5", "press Restore", "wait 1", "show");
			// Restore gives no message and leaves RemoveAds on offer, so nothing was unlocked.
			Assert.Matches("buttons:.* RemoveAds", restored);
			Assert.DoesNotContain("MessageText", restored);
			game.Quit();
			// Analytics events go to stderr, so they are checked after Quit, once the host has
			// exited.
			Assert.Contains("Analytics: purchaseFail", game.ErrorText);
			Assert.Contains("<showAds>true</showAds>", HostRun.SavedData(game.Prefs));
		}
	}

	[Fact]
	public void PauseByButtonEscapeOrLeavingTheAppResumesAfterACountdown()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(0)))
		{
			game.Do("press Play", "wait 1");
			// Each way of pausing is tried in turn, and each must resume before the next one
			// starts.
			foreach (string pause in new[] { "press Pause", "key escape", "background" })
			{
				string paused = game.Do(pause, "wait 0.5", "show");
				Assert.Contains("screen: PAUSE  (paused)", paused);
				Assert.Contains("AbilityText: Hanzo /  /  / No special ability.", paused);
				// The height stays the same across a one-second wait, which shows that the game
				// does not advance while paused.
				Assert.Equal(HostRun.Number(paused, "height"), HostRun.Number(game.Do("wait 1", "show"), "height"));
				// Escape also ends the pause it started; the other two pauses are ended with
				// Resume. The countdown starts at 3, so the three-second wait lets it finish.
				string counting = game.Do(pause == "key escape" ? "key escape" : "press Resume", "wait 0.5", "show");
				Assert.Contains("CountText: 3", counting);
				string playing = game.Do("wait 3", "show");
				Assert.Contains("screen: IN_GAME", playing);
				Assert.DoesNotContain("(paused)", playing);
			}
			Assert.Contains("state: MENU  screen: MAIN", game.Do("press Pause", "wait 0.5", "press Quit", "wait 1", "show"));
		}
	}

	[Fact]
	public void SoundButtonsCycleAndTheChoiceIsKept()
	{
		string prefs;
		using (HostRun game = new HostRun())
		{
			prefs = game.Prefs;
			// The trailing newline makes the sound button the last one listed. Each press moves it
			// through SoundOn, MusicOff and SoundOff and back to SoundOn.
			Assert.Matches("buttons:.* SoundOn\n", game.Show());
			Assert.Matches("buttons:.* MusicOff\n", game.Do("press SoundOn", "show"));
			Assert.Matches("buttons:.* SoundOff\n", game.Do("press MusicOff", "show"));
		}
		// A second host on the same prefs file shows that the choice was saved.
		using (HostRun game = new HostRun(prefs))
		{
			Assert.Matches("buttons:.* SoundOff\n", game.Show());
			Assert.Matches("buttons:.* SoundOn\n", game.Do("press SoundOff", "show"));
		}
	}

	[Fact]
	public void ScoresAndAchievementsGoToTheSignInServiceAndResetClearsTheSave()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(0, highScore: 0, kills: 0, bossKills: 0, powerUses: 0)))
		{
			game.Do("press Play", "wait 1");
			game.SwipeNext(false);
			game.Do("tap", "press EndGame", "wait 1", "press Menu", "wait 1");
			// The high score is read from the save so that the leaderboard line can be compared
			// with it.
			int high = int.Parse(Regex.Match(HostRun.SavedData(game.Prefs), @"<highScore>(\d+)<").Groups[1].Value);
			Assert.Contains("YOUR_ANDROID_LEADERBOARD_TOPSCORES_ID: " + high, game.Do("press Leaderboards"));
			Assert.Contains("YOUR_ANDROID_ACHIEVEMENT_NEO_HANZO_ID: 100", game.Do("press Achievements"));
			// ResetAchievements also clears the save, so the high score goes back to 0.
			game.Do("press ResetAchievements", "wait 0.5");
			Assert.Contains("<highScore>0</highScore>", HostRun.SavedData(game.Prefs));
		}
	}

	[Fact]
	public void EscapeGoesBackToTheMenuFromTheStoreAndTheEndScreen()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(0)))
		{
			// Escape in the store reloads the level, so right afterwards no text or buttons from
			// the store or from a run are listed; the main menu appears after the one-second wait.
			string reloaded = game.Do("press Store", "wait 1", "key escape", "show");
			Assert.DoesNotContain("DemoText", reloaded);
			Assert.DoesNotMatch("buttons:.* (Back|Next|Replay|Menu|ReviveButton|Resume|Pause)", reloaded);
			Assert.Contains("state: MENU  screen: MAIN", game.Do("wait 1", "show"));
			game.Do("press Play", "wait 1");
			game.SwipeNext(false);
			Assert.Contains("state: END_SCREEN", game.Do("press EndGame", "wait 1", "show"));
			Assert.Contains("state: MENU  screen: MAIN", game.Do("key escape", "wait 1", "show"));
		}
	}

	[Fact]
	public void EveryTenthGameShowsAnInterstitialAndEveryDeathIsReported()
	{
		using (HostRun game = new HostRun(HostRun.SaveFile(0)))
		{
			string ads = string.Empty;
			game.Do("press Play", "wait 1");
			// Ten runs each end with a wrong swipe. No interstitial may appear in the first nine
			// end screens, and one must appear by the tenth.
			for (int i = 1; i <= 10; i++)
			{
				game.SwipeNext(false);
				ads += game.Do("press EndGame", "wait 1");
				if (i == 9) Assert.DoesNotContain("interstitial", ads);
				// Replay starts the next run, except after the tenth, where the closed ad starts
				// it.
				if (i < 10) game.Do("press Replay", "wait 1");
			}
			Assert.Contains("Chartboost: interstitial shown", ads);
			// The closed ad goes on as a revive ad does (AdsManager.OnVideoEnded): a new run, not an empty end screen.
			string after = game.Do("wait 1", "show");
			Assert.Contains("state: IN_GAME", after);
			Assert.DoesNotContain("NULL", after);
			game.Quit();
			// Each of the ten deaths is reported once, and the session time is reported when the
			// host quits.
			Assert.Equal(10, Regex.Matches(game.ErrorText, "Analytics: playerDeath").Count);
			Assert.Contains("Analytics: sessionTime", game.ErrorText);
		}
	}
}
