using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// At sea: after the tutorial is left, a pirate lies in ambush 40 units east of the first sea entry (event Ev_Ambush).
public class SeaTests
{
	// nw_save0 lines (H_Core.GLOBAL_SAVE): int_z values are 8 lines each
	const int Trophies = 101, Gold = 151, Piastr = 159, HullHP = 167, SailHP = 175, Canonballs = 399, Kills = 415, Lost = 423, Pirates = 711, Items = 1335;
	// the catalogue (ItemsList): XP, rum, medicine, round shot, chain shot, boarders, their wounded
	const int Xp = 0, Rum = 3, Medicine = 7, RoundShot = 16, ChainShot = 18, Boarders = 41, Wounded = 51;

	/// <summary>
	/// Leaves the tutorial, waits for the map, then starts the ship from the map to sea.
	/// </summary>
	static readonly string[] ToSea = { "click H_Menu.MM_PlayTutorial", "frames 150", "click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat", "frames 10" };
	// half sails and the helm hard over: the ship circles, drifting east into the pirate's sight, and fires as it bears
	static readonly string[] Circle = { "click NewControlling.SetParusSpeed 0.5", "click NewControlling.setLeft_touch true" };
	// guns quiet, full sails and the helm over to the right until the bow points east, then let go: the ship sails straight at the
	// ambush, the pirate appears 38 units ahead and closes, passing just north of the ship's course about 3400 frames later
	static readonly string[] EastToThePirate = { "type Settings_mobile.Autoshoot false", "click NewControlling.SetParusSpeed 1", "click NewControlling.setRight_touch true", "frames 235", "click NewControlling.setRight_touch false" };

	static string[] Play(params IEnumerable<string>[] parts) => parts.SelectMany(p => p).ToArray();
	/// <summary>
	/// Repeats the whole sequence in order: Repeat(2, "a", "b") gives a, b, a, b.
	/// </summary>
	static IEnumerable<string> Repeat(int n, params string[] commands) => Enumerable.Repeat(commands, n).SelectMany(c => c);
	static int Saved(string data, int line) => GameRun.SavedInt(data, "nw_save0.save", line);

	// the hold's count of an item of the catalogue (TowarListLoad index)
	static int Hold(string data, int towar)
	{
		int count = 0;
		for (int i = 0; i < 40; i++)
			if (Saved(data, Items + 24 * i + 8) == towar && Saved(data, Items + 24 * i + 16) == 0) count += Saved(data, Items + 24 * i);
		return count;
	}

	// a first start's save with the ship on the map at (x, y), as a player's earlier game would leave it
	static string SavedOnTheMapAt(string x, string y)
	{
		string data = GameRun.NewDataDir();
		GameRun.Play(data, "frames 50");
		string path = Path.Combine(data, "nw_save10.save");
		string[] lines = File.ReadAllLines(path);
		(lines[0], lines[1]) = (x, y);
		File.WriteAllLines(path, lines);
		return data;
	}

	[Fact]
	public void BroadsidesHitThePirateAfterItsDefenceAndItFiresBack()
	{
		string data = GameRun.NewDataDir();
		// the guns held (no autoshoot) while the ship sails at the pirate; as it comes within 6 units the ship circles and fires its
		// broadsides as they bear, and the pirate fires back
		string output = GameRun.Play(data, Play(ToSea, EastToThePirate, new[] { "frames 3000" }, Circle,
			Repeat(120, "click NewControlling.Manual_Shoot", "show", "frames 9"), new[] { "click ConfigPanel.Call_Exit", "frames 100" }));
		// Every damage popup's number, one per line of output.
		int[] damage = Regex.Matches(output, "^MyText: (\\d+)", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		Assert.NotEmpty(damage);
		// a broadside's popup: its hits (3 guns at most) times a round shot's 10 hull damage less the pirate's hull defence (rolled at its spawn, 5 at most here)
		Assert.Contains(Enumerable.Range(0, 6), def => damage.All(d => d % (10 - def) == 0 && d / (10 - def) is >= 1 and <= 3));
		Assert.True(Hold(data, RoundShot) < 200, "cannonballs were fired");
		Assert.True(Saved(data, Canonballs) > 0);
		Assert.True(Saved(data, SailHP) < 1000, "the pirate's shots hit the ship (its damage is recorded; 10000 stands for undamaged)");
	}

	[Fact]
	public void ThePirateLaysMinesAndOneStrikesTheCirclingShip()
	{
		string data = GameRun.NewDataDir();
		// the pirate (its artefact a mine) lays a mine every ten seconds as it closes, in the ship's way; the ship, passing the pirate,
		// circles and strikes one, and the map opens before a second mine or the pirate's guns find it
		GameRun.Play(data, Play(ToSea, EastToThePirate, new[] { "frames 3800" }, Circle, new[] { "frames 240", "click ConfigPanel.Call_Exit", "frames 100" }));
		// the hull (1200) lost one mine's blow: 150 less its armour 5
		Assert.Equal(1200 - (150 - 5), Saved(data, HullHP));
	}

	[Fact]
	public void ThePirateBeatenDropsLootThatComesAboardAndGivesXpAndReputation()
	{
		string data = GameRun.NewDataDir();
		// full sails, the helm over to starboard until the bow points east, toward the pirate; then the circle in its reach: the broadsides sink it beside the circle, whose loot comes aboard as it passes
		GameRun.Play(data, Play(ToSea, new[] { "click NewControlling.SetParusSpeed 1", "click NewControlling.setRight_touch true", "frames 228", "click NewControlling.setRight_touch false", "frames 2500" }, Circle, Repeat(700, "click NewControlling.Manual_Shoot", "click NewControlling.PickUP", "frames 8"),
			new[] { "click ConfigPanel.Call_Exit", "frames 100" }));
		Assert.Equal(1, Saved(data, Kills));
		// The same 10 the crab test starts from, plus 15 for the pirate.
		Assert.Equal(10 + 15, Hold(data, Xp));
		// 20 less 69 leaves -49.
		Assert.Equal(20 - 69, Saved(data, Pirates));
		// The ship starts with 5 rum, 60 chain shot and 3 medicine. Any rise, or gold above 50,
		// shows the loot came aboard.
		Assert.True(Hold(data, Rum) + Hold(data, ChainShot) + Hold(data, Medicine) > 5 + 60 + 3 || Saved(data, Gold) > 50, "the loot came aboard");
	}

	[Fact]
	public void BeyondTheMapsEdgeTheLeviathanSinksTheShipWhichLosesAThirdOfItsPiastresAndPerishablesAndRespawnsAtTheLastPort()
	{
		// a first start's save with the ship on the map near its north edge (it goes to sea at z 377.6): guns quiet, full sails
		// turned due north out past the map's edge (381), then the ship lies still for the leviathan
		string data = SavedOnTheMapAt("0.13", "1.18");
		GameRun.Play(data, Play(ToSea, new[] { "type Settings_mobile.Autoshoot false", "click NewControlling.SetParusSpeed 1", "click NewControlling.setRight_touch true", "frames 106",
			"click NewControlling.setRight_touch false", "frames 400", "click NewControlling.SetParusSpeed 0", "frames 4000" }));
		Assert.Equal(1, Saved(data, Lost));
		Assert.Equal(1000 - 330, Saved(data, Piastr));
		// Integer division: 5 / 3 is 1, so 4 rum are left.
		Assert.Equal(5 - 5 / 3, Hold(data, Rum));
		// Medicine is not lost with the ship.
		Assert.Equal(3, Hold(data, Medicine));
		string[] respawn = File.ReadAllLines(Path.Combine(data, "nw_save0.save")), map = File.ReadAllLines(Path.Combine(data, "nw_save10.save"));
		// The saved respawn point and the map position are the same two lines.
		Assert.Equal(respawn.Take(2), map.Take(2));
	}

	[Fact]
	public void ChainShotBreaksTheSailsAndTheCrewsFightTheBoardingToAResult()
	{
		string data = GameRun.NewDataDir();
		// full sails east at the pirate with chain shot loaded, firing as it bears; beside it the ship circles, and as the pirate's
		// sails break the ship lies in its boarding area
		GameRun.Play(data, Play(ToSea, new[] { "click NewControlling.SetParusSpeed 1", "click NewControlling.setRight_touch true", "frames 235", "click NewControlling.setRight_touch false",
			"click NewControlling.NextAmunition" }, Repeat(340, "click NewControlling.Manual_Shoot", "frames 9"), Circle, Repeat(300, "click NewControlling.Manual_Shoot", "frames 9"),
			new[] { "click NewControlling.CloseBoardingResult", "frames 20", "click ConfigPanel.Call_Exit", "frames 100" }));
		// won: a trophy and the pirate taken; lost: the ship is beaten; or, the pirate lying still, its own mine sinks it first
		Assert.True(Saved(data, Trophies) == 1 && Saved(data, Kills) == 1 || Saved(data, Trophies) == 0 && (Saved(data, Lost) == 1 || Saved(data, Kills) == 1));
		// Round shot stays at its starting 200, since the ammunition was switched before firing.
		Assert.True(Hold(data, ChainShot) < 60 && Hold(data, RoundShot) == 200, "chain shot was fired");
		Assert.True(Hold(data, Boarders) < 4, "boarders fell");
		Assert.True(Hold(data, Wounded) > 0, "the wounded are in the hold");
	}

	// The pirate comes from the ship list with its micro-event location (ShipSpoun; the broadsides test fights it) as the ship, full sails
	// turned east, comes within its reach (about 38.7 units) and goes when the map opens (the open world cleared, every ship
	// but the player's and the towers removed). Back at sea the location loads anew, but the spawn answered its event: no
	// pirate comes back, so no broadside finds a target as the ship sails on past its place (without the map, one fires there).
	[Fact]
	public void TheAmbushPirateGoesWithItsLocationWhenTheMapOpensAndDoesNotComeBack()
	{
		string data = GameRun.NewDataDir();
		GameRun.Play(data, Play(ToSea, new[] { "click NewControlling.SetParusSpeed 1", "click NewControlling.setRight_touch true", "frames 210", "click NewControlling.setRight_touch false", "frames 250",
			"click ConfigPanel.Call_Exit", "frames 100", "click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat", "frames 10", "click NewControlling.SetParusSpeed 1" },
			Repeat(400, "click NewControlling.Manual_Shoot", "frames 9"), new[] { "click ConfigPanel.Call_Exit", "frames 100" }));
		// Nothing was fired at all, so neither the spent count nor the round shot moved.
		Assert.Equal(0, Saved(data, Canonballs));
		Assert.Equal(200, Hold(data, RoundShot));
	}

	// A ship whose save lies on the map beside Fort_Rock (0.615, -0.29; far from the other jobs' waters) goes to sea with its
	// sails down: the fort's tower loads with the location and fires; the ship drifts by the tower, which is never boarded. The map opening clears the open world: a run that
	// keeps the map open 1000 frames longer, the ship lying in the tower's reach, saves the same hull and sails.
	[Fact]
	public void AFortsTowerLoadsWithItsLocationHitsTheShipThroughItsArmourAndGoesWhenTheMapOpens()
	{
		(int hull, int sail) AtTheFort(int mapFrames)
		{
			string data = SavedOnTheMapAt("0.615", "-0.29");
			string output = GameRun.Play(data, "click H_Menu.MM_PlayTutorial", "frames 150", "click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat", "click NewControlling.SetParusSpeed 0",
				"frames 1500", "click ConfigPanel.Call_Exit", "frames " + mapFrames, "click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat", "frames 10");
			// online (Photon connected) the tower is sent with the ships and never boarded: no exception is printed
			Assert.DoesNotContain("   at ", output);
			return (Saved(data, HullHP), Saved(data, SailHP));
		}
		var (hull, sail) = AtTheFort(100);
		// The ship is damaged but not sunk.
		Assert.InRange(hull, 1, 1199);
		// each hit: the tower's shot (hull 10, sails 5) less the ship's armour (hull 5, sails 1)
		Assert.Equal(0, (1200 - hull) % 5);
		// Each hit takes 5 hull and 4 sail, so the two losses count the same hits. Three hits
		// leave hull 1185 and sails 688.
		Assert.Equal((1200 - hull) / 5, (700 - sail) / 4);
		// An extra 1000 frames on the map change nothing, so the tower did not keep firing while
		// the map was open.
		Assert.Equal((hull, sail), AtTheFort(1100));
	}

	// Monsters: a ship saved beside the crab's lair (event Ev_Crab at map -0.4, 0.2; far from the other jobs' waters) goes
	// to sea with its guns quiet and its sails down: the crab (Crab_AI, SYS_crab) walks up and its claws strike the hull (15
	// less the armour 5 a blow). Then the helm goes over, the broadsides sweep around and fire as they bear: the crab sinks
	// and gives its experience.
	[Fact]
	public void TheCrabWalksUpToTheShipStrikesItsHullAndIsSunk()
	{
		string data = SavedOnTheMapAt("-0.379", "0.1875");
		GameRun.Play(data, Play(new[] { "type Settings_mobile.Autoshoot false", "click H_Menu.MM_PlayTutorial", "frames 150", "click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat",
			"click NewControlling.SetParusSpeed 0", "frames 1500", "click NewControlling.setLeft_touch true" }, Repeat(350, "click NewControlling.Manual_Shoot", "frames 9"),
			new[] { "click ConfigPanel.Call_Exit", "frames 100" }));
		int hull = Saved(data, HullHP);
		Assert.InRange(hull, 1, 1199);
		// Each claw blow takes 10, that is 15 less the armour 5.
		Assert.Equal(0, (1200 - hull) % 10);
		Assert.Equal(10 + 30, Hold(data, Xp)); // sunk: SYS_crab's experience
	}

	[Fact]
	public void TheSpyglassHeldRevealsThePiratesParametersWhileItLiesAheadOfTheZoomAndWithoutItOnlyItsName()
	{
		// the starter spyglass sits in the ship's zoom slot; sailing at the pirate, the zoom is taken as it closes and it comes to lie
		// just right of ahead (north) as it passes north of the ship's course
		string[] zoom = Play(ToSea, EastToThePirate, new[] { "frames 3050", "click NewControlling.SetZoom true" }, Repeat(30, "frames 20", "show"));
		string output = GameRun.Play(GameRun.NewDataDir(), zoom);
		// Only the last InfoText shown is checked.
		string info = output.Substring(output.LastIndexOf("InfoText: "));
		Assert.StartsWith("InfoText: Pirate cutter", info);
		// its strengths as ShipList gives them, its armour (rolled at its spawn) and its guns
		foreach (string param in new[] { "\nSail strength 60\n", "\nCrew strength 30\n", "\nHull strength 60\n", "\nShots 2\n" })
			Assert.Contains(param, info);
		// The armour is rolled at the spawn, so any number is accepted.
		Assert.Matches("\nHull armour \\d+\nSail armour \\d+\nCrew armour \\d+\n", info);
		// a first start's save with the zoom slot (nw_save0 line 861) emptied: the same zoom names the pirate and no more
		string data = GameRun.NewDataDir();
		GameRun.Play(data, "frames 50");
		string[] lines = File.ReadAllLines(Path.Combine(data, "nw_save0.save"));
		// The 8 saved lines of an int_z holding -1 overwrite the zoom slot.
		new int_z(-1).Zerg.Select(z => z.ToString()).ToArray().CopyTo(lines, 861);
		File.WriteAllLines(Path.Combine(data, "nw_save0.save"), lines);
		output = GameRun.Play(data, zoom);
		Assert.Equal("Pirate cutter", GameRun.Screen(output, "InfoText"));
		Assert.DoesNotContain("\nSail strength 60\n", output);
	}

	// After the tutorial, in Janetta's market, the artefacts tab lists the catalogue's artefacts; the second, the repair
	// (catalogue 59), bought goes into the ship's empty artefact slot (line 991), and the faction office's service fills its energy
	// (line 99) to 50. The next start, its hull at 600 as a battle left it, at sea the button casts it once (again while it cools
	// down does nothing): the energy cost spent, the cooldown shown, and the hull repaired while it works.
	[Fact]
	public void TheArtefactButtonCastsTheEquippedRepairSpendingItsEnergyAndStartingItsCooldown()
	{
		string data = GameRun.NewDataDir();
		GameRun.Play(data, Play(QuestTests.InPortAfterTheTutorial, new[] { "click ConfigPanel.Call_Trum_Store_Storage", "click NEW_UI_aditional.onHoldPointUP 1",
			"click UI_Hold.SelectCategory 4", "click Hold_Item#2.SelectItem true", "click UI_Hold.SelectAmount 0", "click UI_Hold.SellOne", "click ConfigPanel.Call_BACK",
			"click QWEST_window.CallWindow", "click QWEST_window.CALL_SPEC 2", "click QWEST_window.CallWindow", "click ConfigPanel.Call_Exit", "frames 100" }));
		Assert.Equal(59, Saved(data, Items + 24 * Saved(data, 991) + 8));
		string[] lines = File.ReadAllLines(Path.Combine(data, "nw_save0.save"));
		// The 8 lines of an int_z holding 600 replace the saved hull.
		new int_z(600).Zerg.Select(z => z.ToString()).ToArray().CopyTo(lines, HullHP);
		File.WriteAllLines(Path.Combine(data, "nw_save0.save"), lines);
		string output = GameRun.Play(data, "frames 50", "click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat", "frames 10", "click NewControlling.UseArtefact 0", "click NewControlling.UseArtefact 0", "show",
			"frames 200", "click ConfigPanel.Call_Exit", "frames 100");
		Assert.Equal("10", GameRun.Screen(output, "Artefact_reload_culldown0"));
		// One cast spends 20 of the 50 energy, leaving 30. The second click, made during the
		// cooldown, costs nothing.
		Assert.Equal("30", File.ReadAllLines(Path.Combine(data, "nw_save0.save"))[99]);
		// The hull rose from 600 by at least 100.
		Assert.InRange(Saved(data, HullHP), 700, 1200);
	}

	[Fact]
	public void WeatherSeaSeagullsLighthouseAndFlagsRunThousandsOfFramesWithoutFault()
	{
		string output = GameRun.Play(GameRun.NewDataDir(), Play(ToSea, new[] { "frames 4000" }));
		foreach (string effect in new[] { "WeatherController", "SeaWaterAnim", "H_Seagulls", "LightHouse", "H_Flag", "WindPalms", "lampada", "LightOnlyNight", "FoamAligning", "SkyBoxAlign", "Sea_reflector", "ColossusAttack" })
			Assert.DoesNotContain("at " + effect + ".", output);
	}
}
