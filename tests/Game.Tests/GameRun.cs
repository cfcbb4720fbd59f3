using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

// Runs the start as a player does: a fresh process on its own data folder, the commands on standard input.
public static class GameRun
{
	public static string NewDataDir()
	{
		// A fresh folder per call keeps one run from seeing another's saves.
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// Returns what the start printed (standard output and error).
	public static string Play(string dataDir, params string[] commands)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Start.dll") + "\"")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
		};
		// The start's saves land under this folder, so runs on different folders stay apart.
		info.Environment["GAME_DATA_DIR"] = dataDir;
		using (Process p = Process.Start(info))
		{
			// Both streams are drained before any input is written; reading them only after exit
			// could stall the child on a full pipe.
			var output = p.StandardOutput.ReadToEndAsync();
			var error = p.StandardError.ReadToEndAsync();
			foreach (string c in commands) p.StandardInput.WriteLine(c);
			// Closing input ends the commands; without it the start could wait for more and
			// WaitForExit would not return.
			p.StandardInput.Close();
			p.WaitForExit();
			return output.Result + error.Result;
		}
	}

	// The value of a Text on the screen that `show` printed last, by its object's name.
	public static string Screen(string output, string name)
	{
		MatchCollection all = Regex.Matches(output, "^" + Regex.Escape(name) + ": (.*)$", RegexOptions.Multiline);
		// show can print many times, so the last match wins; a trailing carriage return from
		// Windows line ends is trimmed.
		return all.Count == 0 ? null : all[all.Count - 1].Groups[1].Value.TrimEnd('\r');
	}

	// A value of the game's saves: the int_z at the given line of a save file.
	public static int SavedInt(string dataDir, string file, int line)
	{
		string[] lines = File.ReadAllLines(Path.Combine(dataDir, file));
		MemoryStream ms = new MemoryStream();
		StreamWriter w = new StreamWriter(ms);
		// An int_z is read from 8 consecutive lines starting at line.
		for (int i = 0; i < 8; i++) w.WriteLine(lines[line + i]);
		w.Flush();
		ms.Position = 0;
		int_z z = new int_z(0);
		z.Load(new StreamReader(ms));
		return z.Get();
	}
}
