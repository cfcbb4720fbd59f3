using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Events and quests, the journal, the tutorial.
public class QuestTests
{
	static string[] Screens(string output) => output.Split("> show");

	// the tutorial's shooting lesson as a player answers it: each note tapped away, the cannon fired when asked
	internal static readonly string[] Tutorial = {
		"frames 200", "show", "click M_Event_ResultWin.BgOnPointerDown", "click NewControlling.Manual_Shoot", "frames 200", "show",
		"click M_Event_ResultWin.BgOnPointerDown", "frames 20", "click NewControlling.Manual_Shoot", "frames 20", "show",
		"click M_Event_ResultWin.BgOnPointerDown", "frames 300", "show", "click M_Event_ResultWin.BgOnPointerDown", "frames 800", "show",
		"click M_Event_ResultWin.BgOnPointerDown", "frames 300", "show" };

	// after the tutorial the ship comes to Janetta: its note tapped away, the team lesson left with Back, the quests there are offered
	internal static readonly string[] InJanetta = { "click M_Event_ResultWin.BgOnPointerDown", "frames 10", "click ConfigPanel.Call_BACK", "frames 20", "show" };
	// then its three quest offers tapped away: the player in the port, its windows open to him
	internal static readonly string[] InPortAfterTheTutorial = Tutorial.Concat(InJanetta).Concat(new[] { "click M_Event_ResultWin.BgOnPointerDown", "frames 60",
		"click M_Event_ResultWin.BgOnPointerDown", "frames 60", "click M_Event_ResultWin.BgOnPointerDown", "frames 100" }).ToArray();

	/// <summary>
	/// Tutorial has six shows and InJanetta one, making eight parts. Skipping seven leaves
	/// Janetta's screen at index 0 and the caller's n-th show at index n.
	/// </summary>
	static string[] Run(string data, params string[] commands) => Screens(GameRun.Play(data, Tutorial.Concat(InJanetta).Concat(commands).ToArray())).Skip(7).ToArray();

	[Fact]
	public void QuestDialogsAcceptedGiveTheirRewardsAdvanceTheEventsAndSaveAndADeclinedOneIsDisabled()
	{
		string data = GameRun.NewDataDir();
		string[] screens = Run(data, "click M_Event_ResultWin.BgOnPointerDown", "frames 60", "show", "click M_Event_ResultWin.BgOnPointerDown", "frames 60",
			"show", "click M_Event_ResultWin.BgOnPointerDown", "frames 100", "show", "click QWEST_window.CallWindow", "click QWEST_window.Run_QWEST 0", "frames 10",
			"show", "click M_Event_ResultWin.DeclineBtnAct", "frames 60", "show");
		Assert.Equal("Rum for Amelia", GameRun.Screen(screens[0], "EventTitle"));
		Assert.Equal("+5", GameRun.Screen(screens[0], "Child0"));
		Assert.Equal("The old wreck", GameRun.Screen(screens[1], "EventTitle"));
		Assert.Equal("Legend of the Kraken", GameRun.Screen(screens[2], "EventTitle"));
		// All three offers have been tapped away, so no event window is open.
		Assert.Null(GameRun.Screen(screens[3], "EventTitle"));
		Assert.Equal("1,000", GameRun.Screen(screens[3], "PiastrOutputMobile"));
		Assert.Equal("Hunt a patrol", GameRun.Screen(screens[4], "EventTitle"));
		// The quest reads Taken while its dialog is open; declining it below returns it to
		// Available.
		Assert.Equal("Taken", GameRun.Screen(screens[4], "qwests_available0"));
		Assert.Null(GameRun.Screen(screens[5], "EventTitle"));
		Assert.Equal("Available", GameRun.Screen(screens[5], "qwests_available0"));
		Assert.Equal(1000, GameRun.SavedInt(data, "nw_save0.save", 159));
		Assert.Equal(4, GameRun.SavedInt(data, "nw_save2.save", 197));
		Assert.Equal(3, GameRun.SavedInt(data, "nw_save2.save", 240)); // the wreck waits at its circle at sea (EventRules test)
	}

	[Fact]
	public void TheJournalShowsTasksLegendsGoodsWhereToBuyThemFactionsAndStatisticsAndClosingSaves()
	{
		string data = GameRun.NewDataDir();
		string[] screens = Run(data, "click M_Event_ResultWin.BgOnPointerDown", "frames 60", "click M_Event_ResultWin.BgOnPointerDown", "frames 60",
			"click M_Event_ResultWin.BgOnPointerDown", "frames 100", "click NEW_UI_aditional.Call_Journal", "click Journal.Task_refresh", "click Journal.Task_List_Click 0",
			"show", "click Journal.Legend_refresh", "show",
			"click Journal.Goods_category 0", "show", "click Journal.Goods_category 2", "click Journal.Goods_Show_Descr 0", "show",
			"click Journal.Status_Refresh", "click Journal.Statistic_Refresh", "show",
			"click Journal.Task_refresh", "click Journal.Task_List_Click 0", "type Journal.Task_show_on_map false", "click Journal.Close_Journal", "frames 60", "show");
		Assert.Equal("Rum for Amelia", GameRun.Screen(screens[1], "Task_List0"));
		Assert.Equal("The old wreck", GameRun.Screen(screens[1], "Task_List1"));
		Assert.Equal("Legend of the Kraken", GameRun.Screen(screens[1], "Task_List2"));
		Assert.Equal("Bring 5 rum to {Amelia}", GameRun.Screen(screens[1], "Task_ev_desc"));
		Assert.Contains("Legend_Describe: 1 January 1700:\nAn old sailor tells of a beast that drags ships under.", screens[2]);
		Assert.Contains("Child0: 10\n", screens[3]);
		Assert.Equal("1,000", GameRun.Screen(screens[3], "PiastrOutputMobile"));
		Assert.Equal("Pirate flag", GameRun.Screen(screens[4], "DescName"));
		Assert.Contains("You can buy it in:\n\nJanetta", screens[4]);
		Assert.Equal("Neutral", GameRun.Screen(screens[5], "Status_StateName0"));
		Assert.Equal("0", GameRun.Screen(screens[5], "Statistic_Text2")); // no quest done yet
		Assert.Null(GameRun.Screen(screens[6], "Task_List0"));
		// The event ids are read from the text before "END_". The part before the first "NEW_EVNT
		// " is dropped, so each entry starts with its id.
		string[] events = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Events_NEW.txt")).Split("END_")[0].Split("NEW_EVNT ").Skip(1).ToArray();
		string[] quests = File.ReadAllLines(Path.Combine(data, "nw_save2.save"));
		Assert.Equal("False", quests[quests.Length - events.Length + Array.FindIndex(events, e => e.StartsWith("Q_RumRun"))]);
	}

	// A good sold in two visited ports (rum, in Janetta and Louisa): the journal's goods to buy name both
	[Fact]
	public void TheJournalsGoodsToBuyNameEveryVisitedPortThatSellsThem()
	{
		BootToTheMap();
		foreach (string port in new[] { "Town_Janetta", "Louisa_Island" })
			ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.I_was_Here._SysIndex, 1, Event(port).SaveIndex);
		Commands.Run("click NEW_UI_aditional.Call_Journal");
		Commands.Run("click Journal.Goods_category 2");
		// The description index is looked up in the private static FullList, so it follows the
		// list's order rather than a fixed number.
		Tovar[] goods = (Tovar[])typeof(Journal).GetField("FullList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Commands.Run("click Journal.Goods_Show_Descr " + Array.FindIndex(goods, t => t._ID == "Rum"));
		// Ports are listed in this order, each followed by a newline.
		Assert.EndsWith("in:\n\nJanetta\nLouisa Island\n", ConfigPanel.Singleton.Describe.text);
	}

	/// <summary>
	/// Single fails if the id is missing or appears twice.
	/// </summary>
	internal static NewEvent Event(string id) => Events.Singletone.NewEventsList.Single(e => e.ID == id);

	// In this process: the game booted from the start on a first start's data (the tutorial).
	internal static void Boot()
	{
		// Numbers are parsed and formatted the same on every machine.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// Each boot gets a fresh data directory. Tests read it back from GAME_DATA_DIR to check
		// the saves.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", GameRun.NewDataDir());
		PhotonNetwork.Disconnect(); // what another in-process run left: a room joined, its reconnect probes spent, another player's ship on the map, a tutorial's step, texts localized, a black screen half shown
		H_Network.Reconnect_Probes = 3;
		Ship.MapShipsArray = new GameObject[0];
		TUT.step = 0f;
		H_Localization.FirstInit = true;
		// WasShown is private and static, so it is reset by reflection.
		typeof(H_blackScreen).GetField("WasShown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Player.Reset();
		// The scene boots only after all the static state above is reset, so it starts from a
		// first start's state.
		SceneSetup.Boot();
	}

	// In this process: the game booted from the start, the tutorial left, the ship on the map.
	internal static void BootToTheMap()
	{
		Boot();
		// First-start data has the tutorial on; leaving it is what brings the ship to the map.
		if (TUT.TUT_enabled) Commands.Run("click H_Menu.MM_PlayTutorial");
		// The wait is bounded at 300 frames. If the map never shows, the loop ends and the test's
		// own asserts fail.
		for (int i = 0; i < 300 && !NewGlobalMap.MapShowed; i++) Player.Frame();
	}

	// The wreck's quest taken (as in Janetta), the ship goes from the map to sea at the wreck (east of Janetta) and lies to
	// in its circle for 100 frames; its location holds the guard (Location_Load.Prefabs[59]), returned.
	internal static Ship ToTheWreck()
	{
		NewEvent wreck = Event("Q_Wreck");
		// Stage 3 is the stage whose script SCR[3] holds the wreck's map coordinates and
		// micro-location.
		wreck.EXE.Set(3);
		// Both the shown and the virtual position are set, scaled down from the script's sea
		// coordinates.
		NewGlobalMap.singletone.ShipPoint.position = NewGlobalMap.singletone.ShipPointVirtual = new Vector3(wreck.SCR[3].param_flo[0], 0f, wreck.SCR[3].param_flo[1]) / NewGlobalMap.SCALE_COORD;
		Commands.Run("click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat");
		// Waits, at most 300 frames, for the map to close as the ship goes to sea.
		for (int i = 0; i < 300 && NewGlobalMap.MapShowed; i++) Player.Frame();
		Commands.Run("click NewControlling.SetParusSpeed 0");
		// The speed is zeroed as well as the sails, so the ship stays in the circle instead of
		// coasting out.
		T_Core.MyShip.Ship_CurrentSpeed = 0f;
		Commands.Run("frames 100");
		// Single fails unless the location holds exactly one ship to kill.
		return wreck.SCR[3].microLocation.GetComponent<MicroEvent>().ReqToKill.Single();
	}

	[Fact]
	public void EventRulesHoursEnableAnEventKillsAreCountedAGuardSunkAdvancesAndARewardNotChosenIsNotGiven()
	{
		BootToTheMap();
		Assert.Equal(0, Event("Q_Bounty").ENABLE.Get());
		for (int hour = 0; hour < 3; hour++) NewGlobalMap.DayProcAdd(1f, true);
		// Three hours enable Q_Bounty but not yet Ev_Rumors.
		Assert.Equal((1, 0), (Event("Q_Bounty").ENABLE.Get(), Event("Ev_Rumors").ENABLE.Get()));

		NewEvent bounty = Event("Q_Bounty");
		bounty.EXE.Set(3);
		foreach (int kills in new[] { 1, 2 })
		{
			// The kill count is written straight into the stage's saved counter; only 2 kills
			// bring up the event.
			bounty.SCR[3].param_int_save.Set(kills);
			Events.Singletone.NEW_DisablingEnablingEventsPoint(bounty, false, false);
			Assert.Equal(kills == 2 ? bounty : null, Events.ShowText_Event);
		}
		int piastres = ConfigPanel.Piastr.Get();
		M_Event_ResultWin.singletone.AcceptBtnAct();
		// The bounty's reward is 600 piastres.
		Assert.Equal(piastres + 600, ConfigPanel.Piastr.Get());

		// at the wreck the ship lies in its circle, but the visit waits until the guard is sunk
		NewEvent wreck = Event("Q_Wreck");
		Ship guard = ToTheWreck();
		Assert.Equal(3, wreck.EXE.Get());
		// 1000 damage sinks the guard in one call.
		guard.DamageShip(1000, 0, 0, 0, true, true);
		Commands.Run("frames 100");
		Assert.True(wreck == Events.ShowText_Event && M_Event_ResultWin.RequireChoose);
		(piastres, int pearls) = (ConfigPanel.Piastr.Get(), ConfigPanel.GetTowarCountUNIVERSAL(8, 0));
		M_Event_ResultWin.singletone.AcceptBtnAct();
		// With a choice required and none made, accepting gives neither piastres nor pearls (item
		// 8) and disables the wreck.
		Assert.Equal((piastres, pearls, 0), (ConfigPanel.Piastr.Get(), ConfigPanel.GetTowarCountUNIVERSAL(8, 0), wreck.ENABLE.Get()));
		Assert.Equal(0, GameRun.SavedInt(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), "nw_save2.save", 248)); // the wreck's ENABLE, saved
	}

	// The tutorial played to its end in this start destroys its kraken (TUT.cs:461) with the kraken's telegraphs and
	// boarding; the wreck's guard met after it still gets its own, sinks and its reward is offered
	[Fact]
	public void AfterTheTutorialsKrakenTheWrecksGuardHoldsItsTelegraphsSinksAndItsRewardIsOffered()
	{
		// Only Boot, because this test plays the tutorial through instead of leaving it.
		Boot();
		foreach (string command in InPortAfterTheTutorial) Commands.Run(command);
		Commands.Run("click ConfigPanel.Call_Exit");
		for (int i = 0; i < 300 && !NewGlobalMap.MapShowed; i++) Player.Frame();
		Ship guard = ToTheWreck();
		// Both are checked because the tutorial's kraken destroys its own telegraphs and boarding.
		Assert.True(guard.Telegraph_LEFT != null && guard.BoardingMAIN != null);
		guard.DamageShip(1000, 0, 0, 0, true, true);
		Commands.Run("frames 100");
		Assert.True(Event("Q_Wreck") == Events.ShowText_Event && M_Event_ResultWin.RequireChoose);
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
		// Counted from the end of the settings file; this line reads True once the tutorial is
		// done.
		Assert.Equal("True", settings[settings.Length - 10]);
		string second = GameRun.Play(data, "frames 100", "show");
		Assert.Equal("The market buys and sells goods", GameRun.Screen(second, "mainText")); // the town lesson goes on: the ship sails into Janetta
		Assert.DoesNotContain("Leave tutorial", second);
	}
}
