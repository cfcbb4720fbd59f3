using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The start: does the Unity player's part for this game. It builds the scenes (SceneSetup), runs frames and
// reads a player's commands from standard input, one a line (see README).
public static class Program
{
	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		SceneSetup.Boot();
		bool any = false;
		string line;
		while (!Player.QuitRequested && (line = Console.In.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			any = true;
			if (!Run(line)) break;
		}
		if (!any) Console.WriteLine(Commands.Show());
		return 0;
	}

	static bool Run(string line)
	{
		Console.WriteLine("> " + line);
		try
		{
			string output = Commands.Run(line);
			if (output == null) return false;
			if (output.Length > 0) Console.WriteLine(output);
		}
		catch (Exception e)
		{
			Console.WriteLine("! " + (e.InnerException ?? e).Message);
		}
		return true;
	}
}
