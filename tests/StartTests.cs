/*
 * Starts the game host, checks that it opens at the main menu and that Play leads to the game with
 * a tip, then restarts it on the same prefs file.
 */
using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void OpensAtMainMenuAndKeepsSaveAcrossRestart()
	{
		string prefs;
		using (HostRun game = new HostRun())
		{
			prefs = game.Prefs;
			string menu = game.Show();
			Assert.Contains("state: MENU  screen: MAIN", menu);
			Assert.Contains("buttons: Play", menu);
			string play = game.Do("press Play", "wait 1", "show");
			Assert.Contains("state: IN_GAME  screen: IN_GAME", play);
			Assert.Contains("TipText0: Tap to dash up", play);
		}
		// The file is read only after the first host is disposed, so the check covers what that
		// run left in the file.
		Assert.Contains("ScoreData", File.ReadAllText(prefs));
		using (HostRun again = new HostRun(prefs))
			Assert.Contains("state: MENU  screen: MAIN", again.Show());
	}
}
