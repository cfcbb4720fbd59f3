/*
 * Drives the game through scripted command lists and checks the screen text captured at each
 * "show". It covers the market and hold, sail equipment and the shown speed, and crew management.
 * Shows and ShowsAfterTheTutorial start each run from a fresh data directory, put a port-entry
 * prefix before the test's commands, and split the output at every line that starts with "> show",
 * so the tests read their first show from index 1. Assertions pull fields from those pieces
 * through GameRun.Screen or the Line regex helper. The last test does not use the scripted runner:
 * it boots the scene in this process and calls the game's classes directly.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Market and hold, equipment, crew: from the start, in the port the tutorial lies off (Janetta).
public class TownTests
{
	/// <summary>
	/// Ten frames run before the town-entry click, and every Shows run begins with these two
	/// commands.
	/// </summary>
	static readonly string[] InPort = { "frames 10", "click TownDetector.Enter_TOWN" };

	static string[] Shows(params string[] commands)
	{
		// Multiline makes ^ match at the start of each line, so piece 0 is the output before the
		// first show and piece n is the output after the nth show.
		return Regex.Split(GameRun.Play(GameRun.NewDataDir(), InPort.Concat(commands).ToArray()), "^> show", RegexOptions.Multiline);
	}

	// the market's and the equipment's windows close while an enemy is near (the tutorial's pirate): these go after the tutorial
	static string[] ShowsAfterTheTutorial(params string[] commands)
	{
		// Dropping the first seven pieces discards the output from before this test's own
		// commands, so index 1 is again the caller's first show, as in Shows.
		return Regex.Split(GameRun.Play(GameRun.NewDataDir(), QuestTests.InPortAfterTheTutorial.Concat(commands).ToArray()), "^> show", RegexOptions.Multiline).Skip(7).ToArray();
	}

	static string Line(string show, string pattern)
	{
		// When the pattern does not match, Groups[1].Value is an empty string rather than an
		// exception, so a missing line reads as "".
		return Regex.Match(show, pattern).Groups[1].Value;
	}

	[Fact]
	public void TheMarketSellsAndBuysTheHoldSellsStoresAndThrowsAway()
	{
		string[] shows = ShowsAfterTheTutorial("click ConfigPanel.Call_Trum_Store_Storage", "click NEW_UI_aditional.onHoldPointUP 1",
			"click UI_Hold.SelectCategory 6", "click Hold_Item.SelectItem true", "click UI_Hold.SelectAmount 1", "click UI_Hold.SellOne",
			"click UI_Hold.SelectAmount 2", "click UI_Hold.SellOne", "click UI_Hold.SellOne", "show", "click H_Message.Act_Btn_1",
			"click UI_Hold.SelectCategory 2", "click Hold_Item.SelectItem true", "click UI_Hold.SelectAmount 0", "click UI_Hold.SellOne", "show",
			"click H_Message.Act_Btn_1", "click UI_Hold.SelectCategory 3", "click Hold_Item.SelectItem true", "click UI_Hold.SellOne", "show",
			"click ConfigPanel.Call_BACK", "click NEW_UI_aditional.onHoldPointUP 0", "click UI_Hold.SelectCategory 6",
			"click Hold_Item.SelectItem true", "click UI_Hold.SelectAmount 1", "click UI_Hold.SellOne", "click UI_Hold.SelectAmount 0",
			"click UI_Hold.SellOne", "click UI_Hold.SellTen", "show", "click ConfigPanel.Call_BACK", "click NEW_UI_aditional.onHoldPointUP 2",
			"click UI_Hold.SelectCategory 6", "click Hold_Item.SelectItem true", "show", "click UI_Hold.SellTen", "click ConfigPanel.Call_BACK",
			"click ConfigPanel.Call_Exit", "frames 100", "click NEW_UI_aditional.onHoldPointUP 0", "click UI_Hold.SelectCategory 6",
			"click Hold_Item.SelectItem true", "click UI_Hold.SelectAmount 0", "click UI_Hold.SellOne", "show");
		// In the first show, the sells at two amounts have left 20 of the item and 800 piastres,
		// and the message reports the refusal "Not enough gold".
		Assert.Equal("800", GameRun.Screen(shows[1], "PiastrOutput"));
		Assert.Equal("20", GameRun.Screen(shows[1], "ItemAmountParam"));
		Assert.Equal("Not enough gold", GameRun.Screen(shows[1], "MessageText"));
		Assert.Equal("12-pound cannons", GameRun.Screen(shows[2], "ItemName"));
		Assert.Equal("Not enough materials", GameRun.Screen(shows[2], "MessageText"));
		Assert.Equal("800", GameRun.Screen(shows[2], "PiastrOutput"));
		// From show 3 to show 4, piastres rise from 400 to 532, a gain of 132 from the sells at
		// hold point 0, and 8 of the item are left.
		Assert.Equal("Linen sails", GameRun.Screen(shows[3], "ItemName"));
		Assert.Equal("2", GameRun.Screen(shows[3], "ItemAmountParam"));
		Assert.Equal("400", GameRun.Screen(shows[3], "PiastrOutput"));
		Assert.Equal("532", GameRun.Screen(shows[4], "PiastrOutput"));
		Assert.Equal("8", GameRun.Screen(shows[4], "ItemAmountParam"));
		Assert.Equal("1", GameRun.Screen(shows[5], "ItemAmountParam"));
		Assert.Equal("TO SHIP 1", GameRun.Screen(shows[5], "SellTenTitle"));
		// After Call_Exit and 100 frames the same button reads THROW AWAY, and piastres stay at
		// 532 from show 4, so throwing away pays nothing.
		Assert.Equal("THROW AWAY 1", GameRun.Screen(shows[6], "SellOneTitle"));
		Assert.Equal("8", GameRun.Screen(shows[6], "ItemAmountParam"));
		Assert.Equal("532", GameRun.Screen(shows[6], "PiastrOutput"));
	}

	[Fact]
	public void SailsUnequippedAndEquippedChangeTheShownSpeed()
	{
		// Group 1 is the shown speed and group 2 the optional delta; when no deltaText line
		// follows, group 2 is empty.
		string speed = @"titleText: Speed\r?\nvalueText: (\d+)\r?\n(?:deltaText: (\S+))?";
		string[] shows = ShowsAfterTheTutorial("click ConfigPanel.CallEquipment", "click EquipSlot_new.ClickME", "show", "click ConfigPanel.Click_Unequip",
			"click ConfigPanel.CallHeroXP", "show", "click ConfigPanel.CallEquipment", "click EquipSlot_new.ClickME", "click PredlogItem.ClickOnMe",
			"click ConfigPanel.Click_Change_or_Equip", "click ConfigPanel.CallHeroXP", "show");
		Assert.Equal("Linen sails", GameRun.Screen(shows[1], "DescName"));
		// With the sails unequipped, the speed is 6 and no delta is shown.
		Assert.Equal("6", Line(shows[2], speed));
		Assert.Equal("", Regex.Match(shows[2], speed).Groups[2].Value);
		// With the sails equipped again, the value is still 6 but "+3" appears beside it, so the
		// bonus shows as a delta.
		Assert.Equal("6", Line(shows[3], speed));
		Assert.Equal("+3", Regex.Match(shows[3], speed).Groups[2].Value);
	}

	[Fact]
	public void TheCrewIsHiredMovedPromotedSentToTheTavernAndBackAndHealed()
	{
		string[] shows = Shows("click ConfigPanel.Call_TeamWindow", "click ConfigPanel.Click_HIRE_BTN 1", "click Team_managment_new.Click_MOVE_TEAM 1",
			"click Team_managment_new.GradeIt 4", "click Team_managment_new.GradeIt 4", "click Team_managment_new.GradeIt 4",
			"click Team_managment_new.Click_MOVE_TEAM 22", "show", "click Team_managment_new.Click_MOVE_TEAM 24", "click Team_managment_new.HealIt",
			"click ConfigPanel.Click_HIRE_BTN 1", "click ConfigPanel.Click_HIRE_BTN 1", "click ConfigPanel.Click_HIRE_BTN 1",
			"click ConfigPanel.Click_HIRE_BTN 1", "click ConfigPanel.Click_HIRE_BTN 1", "click ConfigPanel.Click_HIRE_BTN 1", "show");
		// This is the state after one hire, two moves and three grades of the same row; the grades
		// spend experience down to 7 points.
		Assert.Equal("1950", GameRun.Screen(shows[1], "PiastrOutput"));
		Assert.Equal("8", GameRun.Screen(shows[1], "count_paru0"));
		Assert.Equal("7", GameRun.Screen(shows[1], "XpPointsCount"));
		Assert.Equal("2", GameRun.Screen(shows[1], "count_abor1"));
		Assert.Equal("1", GameRun.Screen(shows[1], "count_rest0"));
		Assert.Equal("18/24", GameRun.Screen(shows[1], "___info_team_all_count"));
		Assert.Equal("0", GameRun.Screen(shows[2], "count_rest0"));
		Assert.Equal("3", GameRun.Screen(shows[2], "count_abor1"));
		Assert.Equal("1", GameRun.Screen(shows[2], "count_wund0"));
		// The medicine count sits on the line after the "___info_team_medicine:" label, so it is
		// read through Line rather than Screen.
		Assert.Equal("2", Line(shows[2], @"___info_team_medicine: \S+\r?\n(\d+)"));
		// Six more hires take the total from 18/24 to 24/24, and piastres fall from 1950 to 1700
		// across those hires and the heal.
		Assert.Equal("24/24", GameRun.Screen(shows[2], "___info_team_all_count"));
		Assert.Equal("1700", GameRun.Screen(shows[2], "PiastrOutput"));
	}

	[Fact]
	public void SellingOrStoringTenWithFiveInTheHoldPaysAndStoresNothingAndKeepsTheFive()
	{
		string[] shows = Shows("click NEW_UI_aditional.onHoldPointUP 0", "click UI_Hold.SelectCategory 6", "click Hold_Item.SelectItem true",
			"click UI_Hold.SelectAmount 1", "click UI_Hold.SellOne", "click UI_Hold.SellTen", "show", "click ConfigPanel.Call_BACK",
			"click NEW_UI_aditional.onHoldPointUP 2", "click UI_Hold.SelectCategory 6", "show");
		// SelectAmount 1 picks 10, as the SELL 10 title shows; with only 5 in the hold the sale
		// does nothing, so 5 remain and piastres stay at 2000.
		Assert.Equal("SELL 10", GameRun.Screen(shows[1], "SellOneTitle"));
		Assert.Equal("5", GameRun.Screen(shows[1], "ItemAmountParam"));
		Assert.Equal("2000", GameRun.Screen(shows[1], "PiastrOutput"));
		// Screen returns null because storage lists no item after SellTen, so nothing was stored.
		Assert.Null(GameRun.Screen(shows[2], "ItemName"));
	}

	/// <summary>
	/// Does a linear search of TowarsList's children for the Tovar with a matching _ID, and returns
	/// null when none matches.
	/// </summary>
	internal static Tovar Item(string id)
	{
		Transform all = ConfigPanel.Singleton.TowarsList;
		for (int i = 0; i < all.childCount; i++)
			if (all.GetChild(i).GetComponent<Tovar>()._ID == id) return all.GetChild(i).GetComponent<Tovar>();
		return null;
	}

	// The rules under the jobs, in-process: the market's buy with materials (no button calls BUY_TOVAR_MOBILE),
	// a rank upgrade offered only with the experience it costs, a locked slot bought for piastres.
	[Fact]
	public void BuyingTakesMaterialsGradesNeedExperienceALockedSlotIsBought()
	{
		// The data directory and invariant culture are set first; Player.Reset and SceneSetup.Boot
		// must then run before any singleton or item lookup below.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", GameRun.NewDataDir());
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Player.Reset();
		SceneSetup.Boot();
		Tovar cannon = Item("Cannon_12lb"), planks = Item("Planks");
		ConfigPanel.ChangePiastr(2000);
		// This is the baseline for both cost checks, read after ChangePiastr.
		int piastres = ConfigPanel.Piastr.Get();
		Assert.False(ConfigPanel.Singleton.BUY_TOVAR_MOBILE(cannon));
		Assert.Equal("Not enough materials", H_Message.singletone.MessageText.text);
		// Six planks are added and one is left after the buy, so the cannon costs 5 planks and 900
		// piastres.
		ConfigPanel.AddTovarUNIVERSAL(planks._SysIndex, 6, 0);
		Assert.True(ConfigPanel.Singleton.BUY_TOVAR_MOBILE(cannon));
		Assert.Equal(piastres - 900, ConfigPanel.Piastr.Get());
		Assert.Equal(1, ConfigPanel.GetTowarCountUNIVERSAL(planks._SysIndex));
		Assert.Equal(1, ConfigPanel.GetTowarCountUNIVERSAL(cannon._SysIndex));

		// Subtracting the current experience count brings it to 0, so the first grade button must
		// hide; adding one point is enough to show it again.
		ConfigPanel.ChangeXpPoints(-ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex));
		Team_managment_new.singletone.Refresh();
		Assert.False(Team_managment_new.singletone.GradeButtons[0].activeSelf);
		ConfigPanel.ChangeXpPoints(1);
		Team_managment_new.singletone.Refresh();
		Assert.True(Team_managment_new.singletone.GradeButtons[0].activeSelf);

		EquipSlot_new perk = ConfigPanel.Singleton.AllSlots_New[1];
		// Forcing the slot to unbought makes ClickME offer the purchase; confirming it costs 250,
		// since the total drop is 1150 minus the cannon's 900.
		perk.BuyedPerkSlot = false;
		perk.ClickME();
		Assert.Equal("Open this slot?", H_Message.singletone.MessageText.text);
		H_Message.singletone.Act_Btn_1();
		Assert.True(perk.BuyedPerkSlot);
		Assert.Equal(piastres - 1150, ConfigPanel.Piastr.Get());
	}
}
