/*
 * Runs text commands against the live game by reflection: Find resolves a target written
 * Type.member or Type#N.member to a component, then Click calls a method on it or Type sets the
 * InputField, Slider or Toggle held in one of its fields, and each of these then steps one frame.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// A player's input: the commands the start reads (and the tests send).
public static class Commands
{
	// Runs one command line; returns what it prints, or null for quit.
	public static string Run(string line)
	{
		// Splitting stops at three words so the third keeps its spaces: "type Chat.field hello
		// there" sets the text "hello there".
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Trim().Length > words[0].Length ? line.Trim().Substring(words[0].Length).Trim() : "";
		switch (words[0])
		{
			case "click": return Click(words[1], words.Length > 2 ? words[2] : null);
			case "type": return Type(words[1], words.Length > 2 ? words[2] : "");
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
				// The key is held for one frame and released in the next, so polling scripts see
				// both the press and the release.
				Input.SetKey(key, true); Player.Frame(); Input.SetKey(key, false); Player.Frame();
				return "";
			case "frames": Player.Frames(int.Parse(words[1])); return "";
			case "show": return Show();
			case "quit": return null;
		}
		throw new ArgumentException("unknown command: " + words[0]);
	}

	// What a button's onClick does: Component.Method with at most one argument.
	public static string Click(string target, string arg)
	{
		Component c = Find(target, out string member);
		// The first method of that name that takes no parameter, or exactly one when an argument
		// is given, is the one used.
		MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
			.Where(x => x.Name == member && x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault()
			?? throw new ArgumentException("no method " + target);
		// Conversion uses invariant culture, so "1.5" gives 1.5f for a float parameter whatever
		// the machine's locale.
		object[] values = arg == null ? new object[0] : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
		m.Invoke(m.IsStatic ? null : c, values);
		Player.Frame();
		return "";
	}

	// Typing into an InputField, or setting a Slider's value or a Toggle.
	public static string Type(string target, string text)
	{
		Component c = Find(target, out string member);
		// The field's value, not the component itself, must be the control.
		object field = c.GetType().GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(c)
			?? throw new ArgumentException("no field " + target);
		if (field is InputField input) input.text = text;
		else if (field is Slider slider) slider.value = float.Parse(text, CultureInfo.InvariantCulture);
		else if (field is Toggle toggle) toggle.isOn = bool.Parse(text);
		else throw new ArgumentException(target + " is not an input");
		Player.Frame();
		return "";
	}

	// The screen: each active Text's object name and text.
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
			if (t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.text)) sb.AppendLine(t.gameObject.name + ": " + t.text);
		return sb.ToString().TrimEnd();
	}

	static Component Find(string target, out string member)
	{
		// "Shop#2.Buy" gives member "Buy" and name parts "Shop" and "2"; a target with no dot
		// throws here.
		int dot = target.LastIndexOf('.');
		member = target.Substring(dot + 1);
		string[] name = target.Substring(0, dot).Split('#'); // Component#N: the N-th active instance, in the order the game made them
		Type type = typeof(H_Core).Assembly.GetType(name[0]) ?? throw new ArgumentException("no component " + target);
		UnityEngine.Object[] all = Resources.FindObjectsOfTypeAll(type);
		// N counts from 1; 0 or a non-number gives index -1, hence null and the exception.
		if (name.Length > 1)
			return all.Cast<Component>().Where(x => x.gameObject.activeInHierarchy).ElementAtOrDefault(int.TryParse(name[1], out int n) ? n - 1 : -1)
				?? throw new ArgumentException("no active " + name[0] + " #" + name[1] + " in the scene");
		// Without #N the first active instance is used, or else the first one found even if
		// inactive.
		Component active = all.Cast<Component>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
		return active ?? all.Cast<Component>().FirstOrDefault() ?? throw new ArgumentException("no " + target + " in the scene");
	}
}
