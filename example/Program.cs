using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part. It lays out the scenes, starts in scene 0 and runs one command a
/// line from standard input, printing what each changed.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int seed = Environment.TickCount;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int n))
			{
				seed = n;
				i++;
			}
			else
			{
				Console.WriteLine("usage: dotnet run --project example [-- --seed N] < commands");
				return 1;
			}
		}

		UnityEngine.Random.InitState(seed);
		Scenes.Register();
		Engine.LoadScene(Scenes.Loading);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			string text = Commands.Run(line);
			if (text.Length > 0)
			{
				Console.WriteLine(text);
			}
		}

		// Unity writes the preferences when the application quits.
		PlayerPrefs.Save();
		return 0;
	}
}
