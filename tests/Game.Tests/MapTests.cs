using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// J8 world map, J9 calendar, J10 open world, J11 port. The start has no pointer position: the map's click
// (key Mouse0) lands where the pointer rests, the map's centre, which marks the town Louisa beside it.
public class MapTests : IClassFixture<MapTests.Voyage>
{
	// nw_save0 lines: respawn point, last town, day, deposit, hour, piastres, hull HP, faction 0, crew wages
	const int Respawn = 0, LastTown = 100, Day = 133, Deposit = 141, Hour = 149, Piastres = 159, HullHP = 167, Faction0 = 711;
	static readonly string[] ToLouisa = { "frames 50", "click H_Menu.MM_PlayTutorial", "frames 20", "show", "key Mouse0", "frames 200", "show" };

	// A first start: the tutorial left from the menu, a course sailed to Louisa, its chest picked up, the map
	// opened again, then back to sea in the same harbour; a second start continues on the map.
	public class Voyage
	{
		public readonly string Data = GameRun.NewDataDir();
		public readonly string[] Screens, Second;
		public Voyage()
		{
			Screens = GameRun.Play(Data, ToLouisa.Concat(new[] { "click NewControlling.PickUP", "click ConfigPanel.Call_Exit", "frames 100", "show",
				"click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat", "frames 100", "click NewControlling.PickUP", "click ConfigPanel.Call_Exit", "frames 100" }).ToArray()).Split("> show");
			Second = GameRun.Play(Data, "frames 100", "show").Split("> show");
		}
	}

	readonly Voyage voyage;
	public MapTests(Voyage voyage) { this.voyage = voyage; }

	static float Saved(string data, string file, int line) => float.Parse(File.ReadAllLines(Path.Combine(data, file))[line], CultureInfo.InvariantCulture);

	static void Save(string data, params (int line, int value)[] values)
	{
		string path = Path.Combine(data, "nw_save0.save");
		string[] lines = File.ReadAllLines(path);
		foreach (var (line, value) in values)
		{
			using StringWriter text = new StringWriter();
			if (line < 0) text.WriteLine(value);
			else
			{
				MemoryStream ms = new MemoryStream();
				StreamWriter w = new StreamWriter(ms);
				new int_z(value).Save(w);
				w.Flush();
				text.Write(System.Text.Encoding.UTF8.GetString(ms.ToArray()));
			}
			string[] part = text.ToString().TrimEnd().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
			int at = line < 0 ? lines.Length + line : line;
			part.CopyTo(lines, at);
		}
		File.WriteAllLines(path, lines);
	}

	// A player with saves made by a first start, changed as the test needs, sails to Louisa again.
	static string[] ToLouisaWith(params (int line, int value)[] values)
	{
		string data = GameRun.NewDataDir();
		GameRun.Play(data, "frames 50");
		Save(data, values);
		return GameRun.Play(data, ToLouisa.Concat(new[] { "click H_Message.Act_Btn_1", "frames 60", "show", "click H_Message.Act_Btn_1", "frames 60", "show" }).ToArray()).Split("> show");
	}

	// Screens[i]: what the i-th show printed, then what the commands after it printed
	[Fact]
	public void J8_TheMapOpensACourseIsSailedToTheMarkedTownAndTheMapClosesAndOpensWithASave()
	{
		string[] s = voyage.Screens;
		Assert.Equal("1 January 1700", GameRun.Screen(s[1], "DateOutput"));
		Assert.Contains("SPOUN_WORK", s[1]);
		Assert.Null(GameRun.Screen(s[2], "DateOutput"));
		Assert.NotNull(GameRun.Screen(s[3], "DateOutput"));
		Assert.InRange(Saved(voyage.Data, "nw_save10.save", 0), 0f, 0.05f);
		Assert.InRange(Saved(voyage.Data, "nw_save10.save", 1), 0f, 0.05f);
		Assert.DoesNotContain("Leave tutorial", voyage.Second[1]);
		Assert.Equal("2 January 1700", GameRun.Screen(voyage.Second[1], "DateOutput"));
	}

	[Fact]
	public void J9_HoursAndADayPassWhileTheShipSailsTheMapAndTheCrewEarnsItsWage()
	{
		string[] s = voyage.Screens;
		Assert.Equal("8:00", GameRun.Screen(s[1], "Timer"));
		Assert.Equal("0", GameRun.Screen(s[1], "TeamPayment"));
		Assert.Equal("2 January 1700", GameRun.Screen(s[3], "DateOutput"));
		Assert.NotEqual("8:00", GameRun.Screen(s[3], "Timer"));
		Assert.Equal("8", GameRun.Screen(s[3], "TeamPayment"));
		Assert.Equal(2, GameRun.SavedInt(voyage.Data, "nw_save0.save", Day));
		Assert.InRange(Saved(voyage.Data, "nw_save0.save", Hour), 9f, 24f);
	}

	[Fact]
	public void J10_TheHarbourLoadsAroundTheShipWithItsLootAndLoadsAnewAfterTheShipLeft()
	{
		Assert.Contains("SPOUN_WORK", voyage.Screens[3]);
		Assert.Equal(1000 + 120 + 120, GameRun.SavedInt(voyage.Data, "nw_save0.save", Piastres));
	}

	[Fact]
	public void J11_ThePortLetsTheShipInSetsTheRespawnPointAndRemembersTheVisitAfterLeaving()
	{
		Assert.Contains("Enter town WoRK\nWasHereCount=0\nADDED VISIT TOWN!", voyage.Screens[1]);
		Assert.Contains("Enter town WoRK\nWasHereCount=1", voyage.Screens[3]);
		Assert.InRange(Saved(voyage.Data, "nw_save0.save", Respawn), 0f, 0.05f);
		Assert.Equal(0f, Saved(voyage.Data, "nw_save0.save", Respawn + 2));
		Assert.Equal("Louisa_Island", File.ReadAllLines(Path.Combine(voyage.Data, "nw_save0.save"))[LastTown]);
	}
}
