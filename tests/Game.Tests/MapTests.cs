using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The world map, the calendar, the open world, the port. The start sets no pointer position: the map's click (key Mouse0)
// lands where the pointer rests, which the scene's map camera leaves at the map's centre, marking the town Louisa beside it.
public class MapTests : IClassFixture<MapTests.Voyage>
{
	// nw_save0 lines: respawn point, last town, day, deposit, hour, piastres, hull HP, faction 0, crew wages (from the end)
	const int Respawn = 0, LastTown = 100, Day = 133, Deposit = 141, Hour = 149, Piastres = 159, HullHP = 167, Faction0 = 711, Wages = -2;
	/// <summary>
	/// Splitting on "&gt; show" leaves the output before the first show at index 0, so ToLouisa's
	/// two shows are screens 1 and 2.
	/// </summary>
	static readonly string[] ToLouisa = { "frames 50", "click H_Menu.MM_PlayTutorial", "frames 20", "show", "key Mouse0", "frames 200", "show" };

	// A first start: the tutorial left from the menu, a course sailed to Louisa, its chest picked up, the map
	// opened again, then back to sea in the same harbour; a second start continues on the map.
	// Screens[i]: what the i-th show printed, then what the commands after it printed.
	public class Voyage
	{
		public readonly string Data = GameRun.NewDataDir();
		public readonly string[] Screens, Second;
		public Voyage()
		{
			// Screen 3 follows the pickup and exit in the harbour; the commands after it leave for
			// sea and pick up the chest a second time, which the piastres test counts.
			Screens = GameRun.Play(Data, ToLouisa.Concat(new[] { "click NewControlling.PickUP", "click ConfigPanel.Call_Exit", "frames 100", "show",
				"click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat", "frames 100", "click NewControlling.PickUP", "click ConfigPanel.Call_Exit", "frames 100" }).ToArray()).Split("> show");
			// The second start reuses Data, so it resumes from the saves the first one left.
			Second = GameRun.Play(Data, "frames 100", "show").Split("> show");
		}
	}

	readonly Voyage voyage;
	public MapTests(Voyage voyage) => this.voyage = voyage;

	/// <summary>
	/// Plain save lines are floats parsed with the invariant culture, so the host locale cannot
	/// change the decimal point.
	/// </summary>
	static float Saved(string data, string file, int line) => float.Parse(File.ReadAllLines(Path.Combine(data, file))[line], CultureInfo.InvariantCulture);

	// A player whose saves, made by a first start, hold the given values (an int_z's 8 lines, or a plain number
	// counted from the end) sails to Louisa and answers the messages there with their first button.
	static (string data, string[] screens) ToLouisaWith(params (int line, int value)[] values)
	{
		string data = GameRun.NewDataDir();
		// A first start creates the saves, giving lines to overwrite.
		GameRun.Play(data, "frames 50");
		string path = Path.Combine(data, "nw_save0.save");
		string[] lines = File.ReadAllLines(path);
		foreach (var (line, value) in values)
		{
			// A negative line counts from the end: Wages = -2 writes lines[Length - 2].
			if (line < 0) lines[lines.Length + line] = value.ToString();
			else new int_z(value).Zerg.Select(z => z.ToString()).ToArray().CopyTo(lines, line);
		}
		File.WriteAllLines(path, lines);
		// Screens 1 and 2 come from ToLouisa, 3 and 4 follow each first-button answer, and 5 shows
		// the equipment panel.
		return (data, GameRun.Play(data, ToLouisa.Concat(new[] { "click H_Message.Act_Btn_1", "frames 60", "show",
			"click H_Message.Act_Btn_1", "frames 60", "show", "click ConfigPanel.CallEquipment", "show" }).ToArray()).Split("> show"));
	}

	[Fact]
	public void TheMapOpensACourseIsSailedToTheMarkedTownAndTheMapClosesAndOpensWithASave()
	{
		string[] s = voyage.Screens;
		Assert.Equal("1 January 1700", GameRun.Screen(s[1], "DateOutput"));
		Assert.Contains("SPOUN_WORK", s[1]);
		// Screen 2 is after arrival with the map closed, so no date is on screen.
		Assert.Null(GameRun.Screen(s[2], "DateOutput"));
		Assert.NotNull(GameRun.Screen(s[3], "DateOutput"));
		Assert.All(new[] { 0, 1 }, line => Assert.InRange(Saved(voyage.Data, "nw_save10.save", line), 0f, 0.05f)); // from 0.13, 0.13
		Assert.DoesNotContain("Leave tutorial", voyage.Second[1]);
		Assert.Equal("2 January 1700", GameRun.Screen(voyage.Second[1], "DateOutput"));
	}

	[Fact]
	public void TheCourseGoesAroundLandAndAWaterCellWalledInByLandHasNone()
	{
		// grid is static; it is copied here and restored in finally so later tests see the real
		// map.
		int[,] was = (int[,])NewGlobalMap.grid.Clone();
		try
		{
			// Made without running a constructor; only the static grid is set up for FindWave.
			NewGlobalMap map = (NewGlobalMap)RuntimeHelpers.GetUninitializedObject(typeof(NewGlobalMap));
			NewGlobalMap.grid = new int[140, 70];
			// Land fills x 60..70, y 20..40 except the water cell (65, 30), walled in on every
			// side; start (55, 30) and goal (75, 30) lie either side, so the course must pass
			// round the block.
			for (int x = 60; x <= 70; x++) for (int y = 20; y <= 40; y++) NewGlobalMap.grid[x, y] = x == 65 && y == 30 ? 0 : 1;
			Vector2[] way = map.FindWave(55, 30, 75, 30);
			Assert.Equal(new Vector2(75, 30), way[way.Length - 1]);
			Assert.All(way, p => Assert.Equal(0, NewGlobalMap.grid[(int)p.x, (int)p.y]));
			// The walled-in water cell cannot be reached, so no course is returned.
			Assert.Empty(map.FindWave(55, 30, 65, 30));
		}
		finally { NewGlobalMap.grid = was; }
	}

	[Fact]
	public void HoursAndADayPassWhileTheShipSailsTheMapAndTheCrewEarnsItsWage()
	{
		string[] s = voyage.Screens;
		Assert.Equal("8:00", GameRun.Screen(s[1], "Timer"));
		Assert.Equal("2 January 1700", GameRun.Screen(s[3], "DateOutput"));
		Assert.Equal("8", GameRun.Screen(s[3], "TeamPayment"));
		Assert.Equal(2, GameRun.SavedInt(voyage.Data, "nw_save0.save", Day));
		Assert.InRange(Saved(voyage.Data, "nw_save0.save", Hour), 9f, 24f);
	}

	[Fact]
	public void TheDepositEarnsInterestOnTheEighthAndTheHullIsMendedHourByHour()
	{
		// Arriving a day after day 7 lands on the 8th: a deposit of 1000 becomes 1020, 2 percent;
		// the hull starts at 100 HP.
		string data = ToLouisaWith((Day, 7), (Deposit, 1000), (HullHP, 100)).data;
		Assert.Equal(8, GameRun.SavedInt(data, "nw_save0.save", Day));
		Assert.Equal(1020, GameRun.SavedInt(data, "nw_save0.save", Deposit));
		Assert.InRange(GameRun.SavedInt(data, "nw_save0.save", HullHP), 241, 1200);
	}

	[Fact]
	public void TheHarbourLoadsAroundTheShipWithItsLootAndLoadsAnewAfterTheShipLeft()
	{
		Assert.Contains("SPOUN_WORK", voyage.Screens[3]);
		// 1000 piastres plus 120 for each of the two chest pickups, the second after the harbour
		// loaded anew.
		Assert.Equal(1000 + 120 + 120, GameRun.SavedInt(voyage.Data, "nw_save0.save", Piastres));
	}

	[Fact]
	public void ThePortLetsTheShipInSetsTheRespawnPointAndRemembersTheVisitAfterLeaving()
	{
		// The first entry has no earlier visit and adds one; screen 3 then sees the count at 1.
		Assert.Contains("Enter town WoRK\nWasHereCount=0\nADDED VISIT TOWN!", voyage.Screens[1]);
		Assert.Contains("Enter town WoRK\nWasHereCount=1", voyage.Screens[3]);
		Assert.All(new[] { 0, 1 }, line => Assert.InRange(Saved(voyage.Data, "nw_save0.save", Respawn + line), 0f, 0.05f));
		Assert.Equal("Louisa_Island", File.ReadAllLines(Path.Combine(voyage.Data, "nw_save0.save"))[LastTown]);
	}

	[Fact]
	public void AHostilePortAsksItsFeeAndRefusesTheShipWithoutThePiastres()
	{
		// Faction 0 at -600 closes the port; 50 piastres do not meet the 100 fee, while 500 do.
		string[] poor = ToLouisaWith((Faction0, -600), (Piastres, 50)).screens;
		Assert.Equal("This port is closed to you", GameRun.Screen(poor[2], "MessageText"));
		Assert.Equal("Entry to this port costs 100 piastres", GameRun.Screen(poor[3], "MessageText"));
		Assert.Equal("Not enough gold", GameRun.Screen(poor[4], "MessageText"));
		Assert.DoesNotContain("Enter town WoRK", poor[4]);
		Assert.Contains("Enter town WoRK", ToLouisaWith((Faction0, -600), (Piastres, 500)).screens[3]);
	}

	[Fact]
	public void ThePortAsksTheCrewsWagesAndTheCrewDesertsWhenThePiastresDoNotCoverThem()
	{
		string[] paid = ToLouisaWith((Wages, 200), (Piastres, 1000)).screens;
		// 208 is the 200 written to the save plus the 8 that TeamPayment shows after the day at
		// sea.
		Assert.Equal("The crew wants 208 piastres in wages.", GameRun.Screen(paid[2], "MessageText"));
		Assert.Equal("0", GameRun.Screen(paid[3], "TeamPayment"));
		string[] poor = ToLouisaWith((Wages, 200), (Piastres, 50)).screens;
		Assert.Equal("Not enough piastres for the wages", GameRun.Screen(poor[3], "MessageText"));
		// Without the piastres TeamPayment shows 104, half of 208, and half the crew remain:
		// 12/24.
		Assert.Equal("104", GameRun.Screen(poor[3], "TeamPayment"));
		Assert.Equal("12/24", GameRun.Screen(poor[5], "___info_team_all_count"));
	}
}
