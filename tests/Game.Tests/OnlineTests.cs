/*
 * Tests multiplayer and sign-in in two ways. Three tests launch the start as a separate process
 * through GameRun.Play and read the screens it printed. The ship-state and achievement tests drive
 * the game inside this process, where static state such as H_Achieves.AchValue and the ally toggle
 * is shared between tests. Process runs take their commands in order, and each show marks where
 * one screen begins.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Multiplayer (H_Network on the Photon stand-in) and Google Play sign-in and achievements.
public class OnlineTests
{
	/// <summary>
	/// Piece 0 is the output before the first show, and piece i holds what the i-th show printed
	/// plus everything up to the next show; GameRun.Screen then takes the last match inside that
	/// piece.
	/// </summary>
	static string[] Screens(string output) => output.Split("> show");

	[Fact]
	public void LeavesTheTutorialThenConnectsToARegionJoinsChatsAndHostsARoom()
	{
		string data = GameRun.NewDataDir();
		string[] screens = Screens(GameRun.Play(data, "frames 50", "show",
			"type H_profile.PlayName Hell_Boy", "click H_Menu.MM_PlayTutorial", "frames 20", "click H_Network.Toggle_AutoFind",
			"click H_Network.ToggleRegionList", "click H_Network.ChangeRegion 1", "frames 5", "click H_Network.BTN_JoinRandomGme", "frames 30", "show",
			"key Return", "type H_Network.NewChatInput Ahoy there", "key Return", "click H_Network.Say 1", "show",
			"click H_Network.LeaveRoom", "click H_Network.ShowJoinMenu", "type H_Network.RoomName Tortuga", "click H_Network.JoinOrCreate", "frames 30",
			"click H_Network.Toggle_openToPublic", "click H_Network.Toggle_allay", "frames 60", "click H_Menu.MM_CallMenu", "show"));
		Assert.Equal("Disconnected", GameRun.Screen(screens[1], "StatusText"));
		Assert.Equal("Connected", GameRun.Screen(screens[2], "StatusText"));
		// ChangeRegion 1 must end with EU printed as the region.
		Assert.Equal("EU", GameRun.Screen(screens[2], "RegionText"));
		Assert.Equal("Joined: a random game", GameRun.Screen(screens[2], "JoinedTo"));
		Assert.Contains("No open game found\njoined the game", screens[2]);
		Assert.Contains("Ahoy there\n<color=#00BFFFFF>[flower boy]</color> Follow me!", screens[3]);
		Assert.Equal("Joined: Tortuga", GameRun.Screen(screens[4], "JoinedTo"));
		Assert.Contains("left the game\njoined the game", screens[4]);
		string[] settings = File.ReadAllLines(Path.Combine(data, "nw_settings.save"));
		Assert.Equal(new[] { "False", "False", "True", "1" }, settings.Skip(settings.Length - 14).Take(4));
	}

	[Fact]
	public void StaysOfflineInTheTutorialAndRefusesTheNamePromptOrAShortName()
	{
		// JoinOrCreate is clicked twice, once before any room name is typed and once with the
		// three-letter Abc. Neither click may join a room, so JoinedTo is never printed and Screen
		// returns null.
		string[] screens = Screens(GameRun.Play(GameRun.NewDataDir(), "frames 500", "show",
			"click H_Menu.MM_PlayTutorial", "frames 20", "click H_Network.Toggle_AutoFind", "click H_Network.ShowJoinMenu", "click H_Network.JoinOrCreate",
			"type H_Network.RoomName Abc", "click H_Network.JoinOrCreate", "frames 30", "show"));
		Assert.Equal("Disconnected", GameRun.Screen(screens[1], "StatusText"));
		Assert.Equal("Connected", GameRun.Screen(screens[2], "StatusText"));
		Assert.Null(GameRun.Screen(screens[2], "JoinedTo"));
	}

	[Fact]
	public void AnotherPlayersShipStateReachesTheHandlerAsAnEnemyOrUnderTheAlliedToggleAnAlly()
	{
		// This runs in-process, so BootToTheMap first resets the statics that earlier in-process
		// runs left behind.
		QuestTests.BootToTheMap();
		foreach (string command in new[] { "click H_Network.Toggle_AutoFind", "click H_Network.BTN_JoinRandomGme", "frames 10" })
			Commands.Run(command);
		for (int i = 0; i < 100 && !PhotonNetwork.inRoom; i++) Player.Frame(); // the random join fails and a room is made over the next frames
		H_Network network = H_Network.singletone;
		Assert.True(PhotonNetwork.inRoom, $"not in a room: {PhotonNetwork.connectionStateDetailed}, tutorial {TUT.TUT_enabled}, autofind {H_Network.MUL_AUTOFIND}, reconnect probes {H_Network.Reconnect_Probes}");
		// Another player is announced before their ship state arrives.
		network.OnPhotonPlayerConnected(new PhotonPlayer());
		// The faction is chosen so it differs from the player's own: 3, or 4 when the own ship is
		// 3.
		int faction = T_Core.MyShip.FracIndex == 3 ? 4 : 3;
		// 777 at index 1 is the id the ship is later found by, and "Anna" at index 25 is the name
		// shown.
		object[] state = { 0, 777, new Vector3(100, 0, 100), 90f, true, NewGlobalMap.CurrentMapNumber, 0f, false, 0f, false,
			faction, faction, 0, 0, 1000, 1000, 100, 0, 0, 0, 0, 0, 0, 0, 0, "Anna", false };
		// The RPC is sent to all, so the handler also runs in this process and creates the map
		// ship.
		PhotonView.Get(network).RPC("Shp", PhotonTargets.All, state);
		MapShip anna = Ship.MapShipsArray.Select(s => s.GetComponent<MapShip>()).Single(s => s.UniquieID == 777);
		Assert.Equal("Anna", network.player2_name.text);
		Assert.Equal("\n\n\nAnna", anna.PlayerName.text);
		// As an enemy, the fraction is shifted by 100: faction 4 becomes 104.
		Assert.Equal(faction + 100, anna.Fraction);
		Commands.Run("click H_Network.Toggle_allay");
		PhotonView.Get(network).RPC("Shp", PhotonTargets.All, state);
		Assert.Equal(faction, anna.Fraction);
		// The second click undoes the first, so the toggle is left as it was found.
		Commands.Run("click H_Network.Toggle_allay");
	}

	[Fact]
	public void SignInIsAnsweredNotSignedInAndAchievementProgressIsSavedAndLoaded()
	{
		string data = GameRun.NewDataDir();
		string first = GameRun.Play(data, new[] { "frames 50", "show", "click Settings_mobile.onGPGSButtonClicked", "click Settings_mobile.onAchievementsButtonClicked",
			"click H_Menu.MM_PlayTutorial", "frames 20" }.Concat(Enumerable.Repeat("click WeatherController.RunCheat 1", 5))
			.Concat(new[] { "frames 60", "click H_Menu.MM_CallMenu" }).ToArray());
		// The stub's local user always answers Authenticate with false, so the label reads Not
		// signed in and two failed logins are logged.
		Assert.Equal("Not signed in", GameRun.Screen(first, "SignInLabel"));
		Assert.Equal(2, Regex.Matches(first, "Social login success False").Count);
		const int factionsAchieve = 471 + 5 * 8; // the line of H_Achieves.AchValue[5] in nw_save0
		Assert.Equal(1, GameRun.SavedInt(data, "nw_save0.save", factionsAchieve));
		// A second start logs no sign-in attempt and keeps the loaded value of 1.
		string second = GameRun.Play(data, "frames 50", "click H_Menu.MM_PlayTutorial", "frames 60", "click H_Menu.MM_CallMenu");
		Assert.DoesNotContain("Social login", second);
		Assert.Equal(1, GameRun.SavedInt(data, "nw_save0.save", factionsAchieve));
	}

	[Fact]
	public void UnlockAchieveCountsUpToTheRequestMarksTheAchievementAndLeavesTheButtonOff()
	{
		// AchValue is static and shared, so it is zeroed first.
		for (int i = 0; i < H_Achieves.AchValue.Length; i++) H_Achieves.AchValue[i] = new int_z(0);
		GameObject go = new GameObject("Achieves");
		H_Achieves achieves = go.AddComponent<H_Achieves>();
		achieves.AchievesAsBtn = new GameObject[11];
		achieves.AchievesAsBtn[10] = Player.Placeholder(null, "Colossus");
		// Child 1 is hidden first, so its later activation shows that UnlockAchieve turned it on.
		achieves.AchievesAsBtn[10].transform.GetChild(1).gameObject.SetActive(false);
		for (int i = 0; i < 5; i++) H_Achieves.UnlockAchieve(10);
		// 64 lies past the 11 button slots set up here, and the test passes only if this call
		// returns without throwing.
		H_Achieves.UnlockAchieve(64);
		// Five unlocks of index 10 leave 3, so the count stops there instead of reaching 5.
		Assert.Equal(3, H_Achieves.AchValue[10].Get());
		Assert.True(achieves.AchievesAsBtn[10].transform.GetChild(1).gameObject.activeSelf);
		H_Achieves.UnlockAchieve(11, false, false);
		Assert.Equal(0, H_Achieves.AchValue[11].Get());
		AchievementsButton button = go.AddComponent<AchievementsButton>();
		button.UpdateButton();
		// The private button field is read by reflection, and it must end up not interactable.
		Assert.False(((UnityEngine.UI.Button)typeof(AchievementsButton).GetField("button", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(button)).interactable);
	}
}
