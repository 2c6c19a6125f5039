using System;
using System.Diagnostics;
using System.IO;

/// <summary>Plays the game the way a player does: the host program, fed typed commands.</summary>
public static class HostRun
{
	public static string NewPrefs()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
	}

	public static string Play(string prefs, params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\" --prefs \"" + prefs + "\" --seed 7")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false
		};
		using (Process p = Process.Start(info))
		{
			p.ErrorDataReceived += (s, e) => { };
			p.BeginErrorReadLine();
			foreach (string c in commands) p.StandardInput.WriteLine(c);
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			if (p.ExitCode != 0) throw new Exception("host exited with " + p.ExitCode + ":\n" + output);
			return output;
		}
	}
}
