using System;
using System.IO;
using System.Linq;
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

	// after the tutorial the ship comes to Janetta: its note tapped away, the team lesson left with Back, the quests there are offered
	static readonly string[] InJanetta = { "click M_Event_ResultWin.BgOnPointerDown", "frames 10", "click ConfigPanel.Call_BACK", "frames 20", "show" };

	static string[] Run(string data, params string[] commands) => Screens(GameRun.Play(data, Tutorial.Concat(InJanetta).Concat(commands).ToArray())).Skip(7).ToArray();

	[Fact]
	public void QuestDialogsAcceptedGiveTheirRewardsAdvanceTheEventsAndSaveAVisitAdvancesOneAndADeclinedOneIsDisabled()
	{
		string data = GameRun.NewDataDir();
		string[] screens = Run(data, "click M_Event_ResultWin.BgOnPointerDown", "frames 60", "show", "click M_Event_ResultWin.BgOnPointerDown", "frames 60",
			"show", "click M_Event_ResultWin.BgOnPointerDown", "frames 100", "show", "click Journal.Choose_Btn_Act 0", "click M_Event_ResultWin.BgOnPointerDown",
			"frames 60", "show", "click QWEST_window.CallWindow", "click QWEST_window.Run_QWEST 0", "frames 10", "show", "click M_Event_ResultWin.DeclineBtnAct", "frames 60", "show");
		Assert.Equal("Rum for Amelia", GameRun.Screen(screens[0], "EventTitle"));
		Assert.Equal("+5", GameRun.Screen(screens[0], "Child0"));
		Assert.Equal("The old wreck", GameRun.Screen(screens[1], "EventTitle"));
		Assert.Equal("Legend of the Kraken", GameRun.Screen(screens[2], "EventTitle"));
		Assert.Equal("Choose your reward", GameRun.Screen(screens[3], "TrophyToChoose"));
		Assert.Equal("1,400", GameRun.Screen(screens[4], "PiastrOutputMobile"));
		Assert.Equal("Hunt a patrol", GameRun.Screen(screens[5], "EventTitle"));
		Assert.Equal("Taken", GameRun.Screen(screens[5], "qwests_available0"));
		Assert.Null(GameRun.Screen(screens[6], "EventTitle"));
		Assert.Equal("Available", GameRun.Screen(screens[6], "qwests_available0"));
		Assert.Equal(1400, GameRun.SavedInt(data, "nw_save0.save", 159));
		Assert.Equal(4, GameRun.SavedInt(data, "nw_save2.save", 197));
		Assert.Equal(0, GameRun.SavedInt(data, "nw_save2.save", 248));
	}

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
		Assert.Equal("The market buys and sells goods", GameRun.Screen(screens[6], "mainText"));
		string[] settings = File.ReadAllLines(Path.Combine(data, "nw_settings.save"));
		Assert.Equal("True", settings[settings.Length - 10]);
		string second = GameRun.Play(data, "frames 100", "show");
		Assert.Equal("1 January 1700", GameRun.Screen(second, "DateOutput"));
		Assert.DoesNotContain("Leave tutorial", second);
	}
}
