// Stand-in for the Unity engine: Application, Debug, PlayerPrefs, Screen, Cursor, QualitySettings, GUIUtility and the script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English, French, German, Russian, Spanish, Ukrainian }
	public enum CursorLockMode { None, Locked, Confined }

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		/// <summary>
		/// Always English, unlike Unity, which reports the system's language; reachability is
		/// always NotReachable, unlike Unity, which checks the network.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
		public static AsyncOperation LoadLevelAsync(int index)
		{
			var op = new AsyncOperation();
			Player.LoadSceneAsync(index, op);
			return op;
		}
		public static void Quit() => Player.QuitRequested = true;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string s = message?.ToString() ?? "Null";
			Console.Out.WriteLine(s);
			Player.Log.Add(s);
		}
		public static void LogError(object message)
		{
			string s = message?.ToString() ?? "Null";
			Console.Error.WriteLine(s);
			Player.Log.Add(s);
			Player.ErrorCount++;
		}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints;
		static string File => Path.Combine(Application.persistentDataPath, "playerprefs.txt");
		static Dictionary<string, int> Ints
		{
			get
			{
				if (ints != null) return ints;
				ints = new Dictionary<string, int>();
				if (System.IO.File.Exists(File))
					foreach (var line in System.IO.File.ReadAllLines(File))
					{
						int tab = line.LastIndexOf('\t');
						if (tab > 0 && int.TryParse(line.Substring(tab + 1), out int v)) ints[line.Substring(0, tab)] = v;
					}
				return ints;
			}
		}
		public static int GetInt(string key, int defaultValue = 0) => Ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value)
		{
			Ints[key] = value;
			// The whole file is written on every SetInt, unlike Unity, which writes on
			// PlayerPrefs.Save or on quit.
			System.IO.File.WriteAllLines(File, ints.Select(p => p.Key + "\t" + p.Value));
		}
		internal static void Drop() => ints = null;
	}

	public static class Screen
	{
		public static int width { get; private set; } = Display.main.systemWidth;
		public static int height { get; private set; } = Display.main.systemHeight;
		public static bool fullScreen { get; set; }
		public static int sleepTimeout { get; set; }
		/// <summary>
		/// Takes effect at once, unlike Unity, which applies a new resolution on the next frame.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
	}

	// the one monitor: its own size, which Screen.SetResolution leaves as it is
	public class Display
	{
		public static Display main { get; } = new Display();
		/// <summary>
		/// Fixed at 1280 by 720, unlike Unity, which reports the monitor's native resolution.
		/// </summary>
		public int systemWidth => 1280;
		public int systemHeight => 720;
	}

	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Cursor { public static CursorLockMode lockState { get; set; } }

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; }
	}

	public static class GUIUtility { public static string systemCopyBuffer { get; set; } = ""; }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
}
