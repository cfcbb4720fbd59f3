/*
 * Drives the game from the start, either as a scripted run (GameRun.Play with clicks, typed
 * values, frame waits and "show" dumps) or, in two tests, in-process after
 * QuestTests.BootToTheMap, running one command at a time through Commands.Run and then checking
 * live objects. Scripted output is split on the "> show" marker, so piece 0 is the text before the
 * first show and each later piece is one show's dump, in order. GameRun.Screen reads one labelled
 * value from a dump and gives null when the label is absent. One test edits nw_save0.save between
 * two runs to set the piastres and the hull.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Officers, skills, repair, faction office, shop: run from the start as a player clicks them (the first start is the tutorial).
public class ServicesTests
{
	/// <summary>
	/// Gets the delta of the Speed stat from a dump.
	/// </summary>
	static string Speed(string output)
	{
		// A dump can list more than one Speed block, so the last one is taken; with no match,
		// all.Count - 1 is -1 and the index throws, which fails the test.
		MatchCollection all = Regex.Matches(output, @"titleText: Speed\r?\nvalueText: \d+\r?\ndeltaText: (\S+)");
		return all[all.Count - 1].Groups[1].Value;
	}

	// An officer comes as a quest's reward: the wreck's chest (as QuestTests, its guard sunk) holds the bosun, whom the crew
	// window's sail deck assigns (the deck works better) and removes.
	[Fact]
	public void TheBosunChosenAsTheWrecksRewardIsAssignedToTheSailDeckAndRemoved()
	{
		QuestTests.BootToTheMap();
		QuestTests.ToTheWreck().DamageShip(1000, 0, 0, 0, true, true);
		// Each command runs in-process and only non-empty results are kept, which are the three
		// show dumps; [^3], [^2] and [^1] are then the officer before assigning, after assigning
		// and after removing.
		string[] shows = new[] { "frames 100", "click Journal.Choose_Btn_Act 2", "click M_Event_ResultWin.BgOnPointerDown", "frames 60", "click ConfigPanel.Call_TeamWindow",
			"click DeckStatsMobile.OfficerSlotOnClick 0", "show", "click OfficersWindowMobile.ActionButtonOnClick", "show", "click OfficersWindowMobile.ActionButtonOnClick", "show" }
			.Select(Commands.Run).Where(shown => shown.Length > 0).ToArray();
		Assert.Equal("Sail officers", GameRun.Screen(shows[^3], "windowTitleText"));
		Assert.Equal("Bosun", GameRun.Screen(shows[^3], "officerTitleText"));
		Assert.Matches(@"titleText: Experience\r?\nvalueText: \+5", shows[^3]);
		Assert.Equal("Assign", GameRun.Screen(shows[^3], "actionButtonText"));
		// The deck's efficiency goes from 100% to 120% with the bosun assigned and back to 100%
		// once removed, so the bonus is added and taken off in full.
		Assert.Equal("100%", GameRun.Screen(shows[^3], "efficiency0.value"));
		Assert.Equal("Unequip", GameRun.Screen(shows[^2], "actionButtonText"));
		Assert.Equal("120%", GameRun.Screen(shows[^2], "efficiency0.value"));
		Assert.Equal("Assign", GameRun.Screen(shows[^1], "actionButtonText"));
		Assert.Equal("100%", GameRun.Screen(shows[^1], "efficiency0.value"));
	}

	[Fact]
	public void SkillsLearnedCostXpAndRaiseTheShipAndAResetRefundsAllButTwo()
	{
		string output = GameRun.Play(GameRun.NewDataDir(), QuestTests.InPortAfterTheTutorial.Concat(new[] { "click Monetiz.Act_Monetiz_BTN 1", "click ConfigPanel.CallHeroXP",
			"click Skills.SelectSkill 9", "show", "click Skills.Learn", "click Skills.Learn", "click Skills.Learn", "show",
			"click Skills.ResetAct", "click H_Message.Act_Btn_1", "show" }).ToArray());
		// Skip(7) drops the pieces produced while reaching the port, so shows[1] to shows[3] are
		// the three shows appended here.
		string[] shows = Regex.Split(output, "^> show", RegexOptions.Multiline).Skip(7).ToArray();
		Assert.Equal("The ship sails faster.", GameRun.Screen(shows[1], "Desription"));
		Assert.Equal("-50", GameRun.Screen(shows[1], "SkillLevelPrices0"));
		// The selected skill already shows +3 before any Learn; after three Learn clicks it shows
		// +6 with 20 XP left, and after the confirmed reset it shows +3 with 70 XP, so the reset
		// gave back 70 - 20 = 50.
		Assert.Equal("+3", Speed(shows[1]));
		Assert.Equal("20", GameRun.Screen(shows[2], "XpPointsCount"));
		Assert.Equal("+6", Speed(shows[2]));
		Assert.Equal("70", GameRun.Screen(shows[3], "XpPointsCount"));
		Assert.Equal("+3", Speed(shows[3]));
	}

	[Fact]
	public void AShopOfferBoughtWithGoldGivesItsRewardAndTooLittleGoldIsRefused()
	{
		string output = GameRun.Play(GameRun.NewDataDir(), "click Monetiz.Act_Monetiz_BTN 0", "show",
			"click Monetiz.Act_Monetiz_BTN 4", "click Monetiz.Act_Monetiz_BTN 4", "show");
		// shows[1] follows offer 0 and shows[2] follows the two clicks on offer 4.
		string[] shows = Regex.Split(output, "^> show", RegexOptions.Multiline);
		Assert.Equal("45", GameRun.Screen(shows[1], "GoldOutput"));
		Assert.Equal("2500", GameRun.Screen(shows[1], "PiastrOutput"));
		Assert.Equal("+500", GameRun.Screen(shows[1], "Child0"));
		// Offer 4, clicked twice, leaves 15 of the 45 gold shown after offer 0, and the refusal
		// message is on screen.
		Assert.Equal("15", GameRun.Screen(shows[2], "GoldOutput"));
		Assert.Equal("Not enough gold", GameRun.Screen(shows[2], "MessageText"));
	}

	[Fact]
	public void OnceOnlineTheWebOffersAreReadAndOneBoughtGivesItsReward()
	{
		// The 300 frames after the tutorial starts give the game time to go online before offer 9
		// is bought; the 5 frames let the reward reach the screen.
		string output = GameRun.Play(GameRun.NewDataDir(), "click H_Menu.MM_PlayTutorial", "frames 300", "click Monetiz.Act_Monetiz_BTN 9", "frames 5", "show");
		Assert.Equal("42", GameRun.Screen(output, "GoldOutput"));
		Assert.Equal("+30", GameRun.Screen(output, "Child0"));
		Assert.DoesNotContain("Exception", output);
	}

	// A first start's save given 300 piastres and a hull of 100 HP (nw_save0 lines 159, 167); the second start leaves
	// the tutorial and sails to Louisa (as MapTests), where the repair slider prices and repairs the hull.
	[Fact]
	public void TheRepairIsPricedByTheSlidersPercentageRaisesTheHullForPiastresOrGoldAndIsRefusedWithoutThem()
	{
		string data = GameRun.NewDataDir();
		GameRun.Play(data, "frames 50");
		string[] lines = File.ReadAllLines(Path.Combine(data, "nw_save0.save"));
		new int_z(300).Zerg.Select(z => z.ToString()).ToArray().CopyTo(lines, 159);
		new int_z(100).Zerg.Select(z => z.ToString()).ToArray().CopyTo(lines, 167);
		File.WriteAllLines(Path.Combine(data, "nw_save0.save"), lines);
		string[] shows = Regex.Split(GameRun.Play(data, "frames 50", "click H_Menu.MM_PlayTutorial", "frames 20", "key Mouse0", "frames 200",
			"type Services_Repair.RepairVal 100", "click Services_Repair.Repair_Act_Btn", "show", "click H_Message.Act_Btn_1",
			"type Services_Repair.RepairVal 20", "show", "click Services_Repair.Repair_Act_Btn", "show",
			"type Services_Repair.RepairVal 100", "click Services_Repair.Repair_PREM_Act_Btn", "show"), "^> show", RegexOptions.Multiline);
		// 100% prices 770 piastres, more than the 300 held, so nothing is paid and the piastres
		// stay at 300. 20% prices 154, a fifth of 770, and paying it leaves 300 - 154 = 146 with
		// the hull shown at 68%. The premium button then repairs to 100% for gold instead.
		Assert.Equal("770", GameRun.Screen(shows[1], "Pricing_Piastr"));
		Assert.Equal("Not enough gold", GameRun.Screen(shows[1], "MessageText"));
		Assert.Equal("300", GameRun.Screen(shows[1], "PiastrOutput"));
		Assert.Equal("20%", GameRun.Screen(shows[2], "Pricing_Perc"));
		Assert.Equal("154", GameRun.Screen(shows[2], "Pricing_Piastr"));
		Assert.Equal("146", GameRun.Screen(shows[3], "PiastrOutput"));
		Assert.Equal("68%", GameRun.Screen(shows[3], "___info_SHIP_HP"));
		Assert.Equal("42", GameRun.Screen(shows[4], "GoldOutput"));
		Assert.Equal("100%", GameRun.Screen(shows[4], "___info_SHIP_HP"));
	}

	[Fact]
	public void TheFactionOfficeShowsTheReputationGivesQuestsSellsServicesAndKeepsTheBank()
	{
		string output = GameRun.Play(GameRun.NewDataDir(), "frames 10", "click TownDetector.Enter_TOWN", "click QWEST_window.CallWindow", "show",
			"click QWEST_window.Run_QWEST 0", "click QWEST_window.CALL_SPEC 5", "show", "click QWEST_window.CALL_SPEC 55",
			"click QWEST_window.CALL_SPEC 7", "click QWEST_window.CallWindow", "click QWEST_window.CallWindow", "show");
		string[] shows = Regex.Split(output, "^> show", RegexOptions.Multiline);
		Assert.Equal("+20", GameRun.Screen(shows[1], "ReputatoionPoints"));
		Assert.Equal("Neutral", GameRun.Screen(shows[1], "ReputatoionText"));
		Assert.Equal("Hunt a patrol", GameRun.Screen(shows[1], "qwests_titles0"));
		Assert.Equal("For friends", GameRun.Screen(shows[1], "qwests_available4"));
		Assert.Equal("Taken", GameRun.Screen(shows[2], "qwests_available0"));
		Assert.Equal("Hunt a patrol", GameRun.Screen(shows[2], "EventTitle"));
		Assert.Equal("1000", GameRun.Screen(shows[2], "Bank_output"));
		Assert.Equal("1000", GameRun.Screen(shows[2], "PiastrOutput"));
		// CALL_SPEC 55 takes the 1000 out of the bank (0 left), and CALL_SPEC 7, shown as -500 in
		// the message test, costs its price, so the piastres come to 1000 + 1000 - 500 = 1500.
		Assert.Equal("0", GameRun.Screen(shows[3], "Bank_output"));
		Assert.Equal("1500", GameRun.Screen(shows[3], "PiastrOutput"));
		Assert.Equal("-5", GameRun.Screen(shows[3], "Status_StatePoints8"));
	}

	[Fact]
	public void AFactionFlagBoughtInThePortIsHoistedAndStaysWithTheSails()
	{
		string output = GameRun.Play(GameRun.NewDataDir(), QuestTests.InPortAfterTheTutorial.Concat(new[] { "click ConfigPanel.Call_Trum_Store_Storage",
			"click NEW_UI_aditional.onHoldPointUP 1", "click UI_Hold.SelectCategory 1", "click Hold_Item.SelectItem true", "click UI_Hold.SellOne",
			"click ConfigPanel.Call_BACK", "click ConfigPanel.Call_BACK", "click ConfigPanel.CallFactionChange", "type CustomizeItemMobile.toggle true",
			"click ConfigPanel.Call_BACK", "click ConfigPanel.CallFactionChange", "show", "click ConfigPanel.Call_BACK", "click ConfigPanel.CallEquipment",
			"click EquipSlot_new.ClickME", "show" }).ToArray());
		// As in the skills test, the first seven pieces come from reaching the port, so shows[1]
		// is the flag window and shows[2] is the equipment slot.
		string[] shows = Regex.Split(output, "^> show", RegexOptions.Multiline).Skip(7).ToArray();
		Assert.Equal("500", GameRun.Screen(shows[1], "PiastrOutput"));
		Assert.Equal("Pirate flag", GameRun.Screen(shows[1], "factionTitleText"));
		Assert.Equal("Linen sails", GameRun.Screen(shows[2], "DescName"));
	}

	// The flag chosen is the faction the ship sails under. The Pirate flag in the hold (as bought above) is chosen in the
	// flag window: the ship and its marker on the map hoist it, and the ship sails under it at sea.
	[Fact]
	public void TheFlagChosenIsTheFactionTheShipAndItsMapMarkerSailUnder()
	{
		QuestTests.BootToTheMap();
		// One Frac_Pirates item is put straight into the hold through its catalogue index, taking
		// the place of buying it.
		ConfigPanel.AddTovarUNIVERSAL(TownTests.Item("Frac_Pirates")._SysIndex, 1, 0);
		foreach (string command in new[] { "click ConfigPanel.CallFactionChange", "type CustomizeItemMobile.toggle true", "click ConfigPanel.Call_BACK" })
			Commands.Run(command);
		// The chosen flag must give the same index (0 here) to both ConfigPanel and the player's
		// ship.
		Assert.Equal((0, 0), (ConfigPanel.FracIndex, T_Core.MyShip.FracIndex));
		// Children 3 and 4 of the map marker's first child carry the marker's two H_Flag
		// components, and both must show the chosen index.
		Assert.Equal((0, 0), (NewGlobalMap.singletone.ShipPoint.GetChild(0).GetChild(3).GetComponent<H_Flag>().FlagIndex, NewGlobalMap.singletone.ShipPoint.GetChild(0).GetChild(4).GetComponent<H_Flag>().FlagIndex));
		foreach (string command in new[] { "click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat", "frames 10" })
			Commands.Run(command);
		// Leaving the map (MapShowed false) must keep the ship's faction index.
		Assert.False(NewGlobalMap.MapShowed);
		Assert.Equal(0, T_Core.MyShip.FracIndex);
	}

	[Fact]
	public void TheFactionOfficeOpensOnlyInAPort()
	{
		string output = GameRun.Play(GameRun.NewDataDir(), "click QWEST_window.CallWindow", "show");
		Assert.Equal("Only in a port", GameRun.Screen(output, "MessageText"));
		// A null label means the office's reputation panel was never shown.
		Assert.Null(GameRun.Screen(output, "ReputatoionPoints"));
	}
}
