using System.IO;
using Xunit;

public class StartTests
{
	[Fact]
	public void OpensAtMainMenuAndKeepsSaveAcrossRestart()
	{
		string prefs = HostRun.NewPrefs();
		string first = HostRun.Play(prefs, "show", "press Play", "wait 1", "show", "quit");
		Assert.Contains("state: MENU  screen: MAIN", first);
		Assert.Contains("buttons: Play", first);
		Assert.Contains("state: IN_GAME  screen: IN_GAME", first);
		Assert.Contains("TipText0: Tap to dash up", first);
		Assert.Contains("ScoreData", File.ReadAllText(prefs));

		string second = HostRun.Play(prefs, "show", "quit");
		Assert.Contains("state: MENU  screen: MAIN", second);
	}
}
