using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// J22-J26 at sea: after the tutorial is left, the first sea entry meets a pirate ambush (event Ev_Ambush).
public class SeaTests
{
	// nw_save0 lines (H_Core.GLOBAL_SAVE): int_z values are 8 lines each
	const int Piastr = 159, HullHP = 167, SailHP = 175, Canonballs = 399, Kills = 415, Items = 1335;

	static readonly string[] ToSea = { "click H_Menu.MM_PlayTutorial", "frames 150", "click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat", "frames 10" };
	// full sails, the helm hard over and the fight sped up: the ship circles the pirate, firing as it bears
	static readonly string[] Circle = { "click NewControlling.SetParusSpeed 1", "click NewControlling.setLeft_touch true", "click ButtonSpeedUpDown.SetSlowMo_nonstatc 3" };

	static string[] Play(params IEnumerable<string>[] parts) => parts.SelectMany(p => p).ToArray();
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

	[Fact]
	public void J22_BroadsidesHitThePirateAfterItsDefenceAndItFiresBack()
	{
		string data = GameRun.NewDataDir();
		string output = GameRun.Play(data, Play(ToSea, Circle, Repeat(120, "click NewControlling.Manual_Shoot", "show", "frames 9"), new[] { "click ConfigPanel.Call_Exit", "frames 100" }));
		int[] damage = Regex.Matches(output, "^MyText: (\\d+)", RegexOptions.Multiline).Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		Assert.NotEmpty(damage);
		Assert.All(damage, d => Assert.InRange(d, 1, 3 * 10 - 3));
		Assert.True(Hold(data, 16) < 200, "cannonballs were fired");
		Assert.True(Saved(data, Canonballs) > 0);
		Assert.True(Saved(data, SailHP) < 1000, "the pirate's shots hit the ship (its damage is recorded; 10000 stands for undamaged)");
	}

	[Fact]
	public void J23_ThePirateSunkDropsLootThatComesAboardAndGivesXpAndReputation()
	{
		string data = GameRun.NewDataDir();
		GameRun.Play(data, Play(ToSea, Circle, Repeat(500, "click NewControlling.Manual_Shoot", "click NewControlling.PickUP", "frames 8"), new[] { "click ConfigPanel.Call_Exit", "frames 100" }));
		Assert.Equal(1, Saved(data, Kills));
		Assert.Equal(10 + 15, Hold(data, 0));
		Assert.Equal(20 - 69, Saved(data, 711));
		Assert.True(Hold(data, 3) + Hold(data, 18) + Hold(data, 7) > 5 + 0 + 3 || Saved(data, 151) > 50, "the loot came aboard");
	}

	[Fact]
	public void J26_WeatherSeaSeagullsLighthouseAndFlagsRunThousandsOfFramesWithoutFault()
	{
		string output = GameRun.Play(GameRun.NewDataDir(), Play(ToSea, new[] { "frames 4000" }));
		foreach (string effect in new[] { "WeatherController", "SeaWaterAnim", "H_Seagulls", "LightHouse", "H_Flag", "WindPalms", "lampada", "LightOnlyNight", "FoamAligning", "SkyBoxAlign", "Sea_reflector" })
			Assert.DoesNotContain("at " + effect + ".", output);
	}
}
