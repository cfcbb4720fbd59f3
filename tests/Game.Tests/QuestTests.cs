using System;
using System.IO;
using Xunit;

// J19 events and quests, J20 the journal, J21 the tutorial.
public class QuestTests
{
	static string[] Screens(string output) => output.Split("> show");

	// the tutorial's shooting lesson as a player answers it: each note tapped away, the cannon fired when asked
	static readonly string[] Tutorial = {
		"frames 200", "show", "click M_Event_ResultWin.BgOnPointerDown", "click NewControlling.Manual_Shoot", "frames 200", "show",
		"click M_Event_ResultWin.BgOnPointerDown", "frames 20", "click NewControlling.Manual_Shoot", "frames 20", "show",
		"click M_Event_ResultWin.BgOnPointerDown", "frames 300", "show", "click M_Event_ResultWin.BgOnPointerDown", "frames 800", "show",
		"click M_Event_ResultWin.BgOnPointerDown", "frames 300", "show" };

	[Fact]
	public void TheTutorialRunsByItselfThroughItsStepsToTheSaveAndTheReloadIntoTheRealGame()
	{
		string data = GameRun.NewDataDir();
		string[] screens = Screens(GameRun.Play(data, Tutorial));
		Assert.Equal("Tap the cannon button to fire", GameRun.Screen(screens[1], "Child1"));
		Assert.Equal("Three kinds of shot:", GameRun.Screen(screens[2], "mainText"));
		Assert.Contains("Child1: The wheel turns the ship", screens[3]);
		Assert.Equal("You have learned the basics.", GameRun.Screen(screens[4], "mainText"));
		Assert.Equal("The sea is yours, captain. ", GameRun.Screen(screens[5], "mainText"));
		Assert.Equal("Leave tutorial", GameRun.Screen(screens[5], "MenuTutorBtnTitle"));
		Assert.Equal("Tutorial", GameRun.Screen(screens[6], "MenuTutorBtnTitle"));
		Assert.Equal("1 January 1700", GameRun.Screen(screens[6], "DateOutput"));
		string[] settings = File.ReadAllLines(Path.Combine(data, "nw_settings.save"));
		Assert.Equal("True", settings[settings.Length - 10]);
		string second = GameRun.Play(data, "frames 100", "show");
		Assert.Equal("1 January 1700", GameRun.Screen(second, "DateOutput"));
		Assert.DoesNotContain("Leave tutorial", second);
	}
}
