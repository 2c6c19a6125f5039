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
		_process.ErrorDataReceived += (s, e) => { };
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
		return output.ToString();
	}

	public string Show() { return Do("show"); }

	public static int Number(string show, string label)
	{
		return int.Parse(Regex.Match(show, label + @": (-?\d+)").Groups[1].Value);
	}

	public static List<Tuple<string, string, int>> Enemies(string show)
	{
		List<Tuple<string, string, int>> list = new List<Tuple<string, string, int>>();
		foreach (Match m in Regex.Matches(show, @"enemy (\w+): swipe (\S+), (-?\d+) above"))
			list.Add(Tuple.Create(m.Groups[1].Value, m.Groups[2].Value, int.Parse(m.Groups[3].Value)));
		return list;
	}

	/// <summary>Waits until an enemy of that kind (any, when null) is within reach; returns the show then, or null.</summary>
	public string WaitForEnemy(string kind = null, int within = 300, float maxSeconds = 30)
	{
		for (float t = 0; t < maxSeconds; t += 0.1f)
		{
			string s = Show();
			foreach (var e in Enemies(s))
				if ((kind == null || e.Item1 == kind) && e.Item3 <= within) return s;
			Do("wait 0.1");
		}
		return null;
	}

	/// <summary>Swipes every enemy in reach the way it asks, and dismisses tips, for that long.</summary>
	public string Fight(float seconds, bool pressPower = true)
	{
		string s = Show();
		for (float t = 0; t < seconds; )
		{
			s = Show();
			if (!s.Contains("state: IN_GAME")) return s;
			if (pressPower && Regex.IsMatch(s, @"buttons:.* PowerButton"))
			{
				Do("press PowerButton", "wait 0.2");
				t += 0.2f;
				continue;
			}
			Tuple<string, string, int> nearest = null;
			foreach (var e in Enemies(s))
				if (e.Item3 <= 300 && e.Item2 != "?" && (nearest == null || e.Item3 < nearest.Item3)) nearest = e;
			if (nearest != null)
			{
				float w = s.Contains("(paused)") ? 0.6f : 0.1f;
				Do("swipe " + nearest.Item2, "wait " + w.ToString(System.Globalization.CultureInfo.InvariantCulture));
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

	/// <summary>Types quit and waits for the host to save and end.</summary>
	public void Quit()
	{
		if (_process.HasExited) return;
		_process.StandardInput.WriteLine("quit");
		_process.StandardInput.Close();
		if (!_process.WaitForExit(20000)) _process.Kill();
	}

	public void Dispose()
	{
		try { Quit(); }
		catch (IOException) { }
		_process.Dispose();
	}
}
