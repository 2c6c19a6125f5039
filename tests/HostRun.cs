using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>Plays the game the way a player does: the host program, fed typed commands, read back through `show`.</summary>
public sealed class HostRun : IDisposable
{
	private const string Marker = "zz-sync";
	private readonly Process _process;
	public readonly string Prefs;
	public readonly StringBuilder Log = new StringBuilder();

	/// <summary>What the host wrote to stderr: the engine's log and the analytics stand-in's events.</summary>
	public readonly StringBuilder Errors = new StringBuilder();

	public HostRun(string prefs = null, int seed = 7)
	{
		Prefs = prefs ?? NewPrefs();
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\" --prefs \"" + Prefs + "\" --seed " + seed)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false
		};
		_process = Process.Start(info);
		_process.ErrorDataReceived += (s, e) => { lock (Errors) Errors.AppendLine(e.Data); };
		_process.BeginErrorReadLine();
	}

	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
	}

	/// <summary>Runs the commands; returns what they printed.</summary>
	public string Do(params string[] commands)
	{
		StringBuilder output = new StringBuilder();
		foreach (string c in commands)
		{
			Log.AppendLine("> " + c);
			_process.StandardInput.WriteLine(c);
			_process.StandardInput.WriteLine(Marker);
			string line;
			while ((line = _process.StandardOutput.ReadLine()) != null && !line.Contains(Marker))
				output.AppendLine(line);
			if (line == null) throw new Exception("host ended:\n" + Log + output);
		}
		Log.Append(output);
		FailOnException();
		return output.ToString();
	}

	/// <summary>The engine stand-in logs an exception in the game's code and goes on, as Unity does: a test fails on it.</summary>
	private void FailOnException()
	{
		if (ErrorText.Contains("Exception")) throw new Exception("the game logged an exception:\n" + ErrorText + "\n" + Log);
	}

	public string Show() { return Do("show"); }

	public string ErrorText { get { lock (Errors) return Errors.ToString(); } }

	public static int Number(string show, string label)
	{
		return int.Parse(Regex.Match(show, label + @": (-?\d+)").Groups[1].Value);
	}

	/// <summary>The enemies `show` lists: kind, the swipe asked for, distance above the player, and whether the game
	/// listens to it yet (those come first, in the order the game checks swipes against them).</summary>
	public static List<Tuple<string, string, int, bool>> Enemies(string show)
	{
		List<Tuple<string, string, int, bool>> list = new List<Tuple<string, string, int, bool>>();
		foreach (Match m in Regex.Matches(show, @"enemy (\w+): swipe (\S+), (-?\d+) above( \(in reach\))?"))
			list.Add(Tuple.Create(m.Groups[1].Value, m.Groups[2].Value, int.Parse(m.Groups[3].Value), m.Groups[4].Success));
		return list;
	}

	/// <summary>The enemy the next swipe is checked against, or null.</summary>
	public static Tuple<string, string, int, bool> Next(string show)
	{
		return Enemies(show).Find(e => e.Item4);
	}

	/// <summary>Waits until an enemy is in reach; returns the show then, or null.</summary>
	public string WaitForEnemy(float maxSeconds = 30)
	{
		for (float t = 0; t < maxSeconds; t += 0.1f)
		{
			string s = Show();
			if (Next(s) != null) return s;
			Do("wait 0.1");
		}
		return null;
	}

	private static readonly Dictionary<string, string> Opposite = new Dictionary<string, string>
	{
		{ "up", "down" }, { "down", "up" }, { "left", "right" }, { "right", "left" }
	};

	/// <summary>Waits for the next enemy in reach and swipes it: the way it asks, or the opposite way. Returns the show
	/// before the swipe.</summary>
	public string SwipeNext(bool right)
	{
		string s = WaitForEnemy();
		if (s == null) throw new Exception("no enemy came in reach:\n" + Log);
		string way = Next(s).Item2;
		Do("swipe " + (right ? way : Opposite[way]), "wait 0.7");
		return s;
	}

	/// <summary>The save the game wrote into PlayerPrefs.</summary>
	public static string SavedData(string prefs)
	{
		using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(prefs)))
			return doc.RootElement.GetProperty("ScoreData").GetString();
	}

	public static int Saved(string prefs, string field)
	{
		return int.Parse(Regex.Match(SavedData(prefs), "<" + field + @">(\d+)<").Groups[1].Value);
	}

	/// <summary>Swipes every enemy in reach the way it asks (a boss's hidden bullets in the order of the sequence it
	/// showed), dismisses tips and presses the power button while no boss is out, until the run ends, stop says so
	/// or the time is up.</summary>
	public string Fight(float seconds, bool pressPower = true, Func<string, bool> stop = null)
	{
		string s = Show();
		string[] sequence = new string[0];
		int next = 0;
		for (float t = 0; t < seconds; )
		{
			s = Show();
			if (!s.Contains("state: IN_GAME") || (stop != null && stop(s))) return s;
			Match seq = Regex.Match(s, @"sequence: (.*)");
			if (seq.Success)
			{
				sequence = seq.Groups[1].Value.Trim().Split(' ');
				next = 0;
			}
			if (pressPower && Regex.IsMatch(s, @"buttons:.* PowerButton") && !Regex.IsMatch(s, @"(Boss|Nemesis): "))
			{
				Do("press PowerButton", "wait 0.2");
				t += 0.2f;
				continue;
			}
			var nearest = Next(s);
			if (nearest != null)
			{
				string way = nearest.Item2 != "?" ? nearest.Item2 : (next < sequence.Length ? sequence[next++] : "up");
				float w = s.Contains("(paused)") ? 0.6f : 0.1f;
				Do("swipe " + way, "wait " + w.ToString(System.Globalization.CultureInfo.InvariantCulture));
				t += w;
			}
			else
			{
				if (s.Contains("(paused)")) Do("tap", "wait 0.6");
				else Do("wait 0.1");
				t += 0.1f;
			}
		}
		return Show();
	}

	/// <summary>A save as the game writes it, with no tips left to show: these stats (enough to unlock every skin
	/// by default), this skin equipped, and the basic skin's XP.</summary>
	public static string SaveFile(int skin, int highScore = 10000, int kills = 100, int bossKills = 1, int powerUses = 3, int basicXp = 0)
	{
		string skins = "<achievementsData><SkinAchievementSaveData><ID>TS_basicSkin</ID><Progress>0</Progress><Hidden>false</Hidden><level>"
			+ LevelHelper.GetLevelByXP(basicXp) + "</level><xp>" + basicXp + "</xp></SkinAchievementSaveData></achievementsData>";
		string xml = "<?xml version=\"1.0\" encoding=\"utf-16\"?><SaveData><highScore>" + highScore + "</highScore><numKills>" + kills
			+ "</numKills><numBossKills>" + bossKills + "</numBossKills><powerModeUsed>" + powerUses + "</powerModeUsed><currentSkin>" + skin
			+ "</currentSkin><showAds>true</showAds>" + skins + "<bossIDsKilled><int>0</int></bossIDsKilled></SaveData>";
		string path = NewPrefs();
		File.WriteAllText(path, System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string> { { "ScoreData", xml } }));
		return path;
	}

	/// <summary>Types quit and waits for the host to save and end.</summary>
	public void Quit()
	{
		if (_process.HasExited) return;
		_process.StandardInput.WriteLine("quit");
		_process.StandardInput.Close();
		if (!_process.WaitForExit(20000)) _process.Kill();
		_process.WaitForExit();
		FailOnException();
	}

	public void Dispose()
	{
		try { Quit(); }
		catch (IOException) { }
		_process.Dispose();
	}
}
