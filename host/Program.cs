// The start: `dotnet run --project Game.csproj [--prefs FILE] [--seed N]`, then one command a line on stdin.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Path.Combine(AppContext.BaseDirectory, "prefs.json");
		int? seed = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs") prefs = args[i + 1];
			else if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
			else { Console.Error.WriteLine("usage: [--prefs FILE] [--seed N]"); return 2; }
		}
		GameHost host = new GameHost(prefs, seed);
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null)
		{
			string output = host.Run(line);
			if (output.Length > 0) Console.WriteLine(output.TrimEnd('\n'));
		}
		return 0;
	}
}
