/*
 * Starts the game from fresh data directories and checks its screen dumps and the files it saves.
 * Several tests run more than once on the same directory, so a later start reads what an earlier
 * one saved. nw_settings.save holds one plain value per line and is read directly, while
 * nw_save0.save values are int_z and are read through GameRun.SavedInt. LaterStart prepares a
 * directory that counts as past the tutorial.
 */
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The menu, the profile, the settings, the language, save and load, messages - run from the start.
public class StartMenuTests
{
	// Lines of nw_settings.save (H_Core.GLOBAL_SAVE) and nw_save0.save (int_z values) the tests read.
	const int NameLine = 0, LangLine = 1, CamLine = 2, SndLine = 7, DifficultyLine = 11, InvYLine = 13, WaterLine = 17, AskDifficultyLine = 21, TutShootingLine = 60;
	const int DepositLine = 141, GoldLine = 151, PiastrLine = 159;

	/// <summary>
	/// Reads the whole file on each call, so the value is the one last saved.
	/// </summary>
	static string Setting(string data, int line) => File.ReadAllLines(Path.Combine(data, "nw_settings.save"))[line];
	static (int, int) PiastresAndDeposit(string data) => (GameRun.SavedInt(data, "nw_save0.save", PiastrLine), GameRun.SavedInt(data, "nw_save0.save", DepositLine));

	// A start after the tutorial was passed: the first start's saves, with TUT_shooting saved true.
	static string LaterStart()
	{
		string data = GameRun.NewDataDir();
		// One frame is enough for the first start to write its save files, which are edited next.
		GameRun.Play(data, "frames 1");
		string[] lines = File.ReadAllLines(Path.Combine(data, "nw_settings.save"));
		lines[TutShootingLine] = "True";
		File.WriteAllLines(Path.Combine(data, "nw_settings.save"), lines);
		return data;
	}

	[Fact]
	public void PlayStartsTheTutorialFirstThenTheGamePausesWithASaveAndQuits()
	{
		// Split pieces: [1] is the fresh start's menu and [2] is the menu reopened after the
		// tutorial begins.
		string[] first = GameRun.Play(GameRun.NewDataDir(), "show", "click H_Menu.MM_PlayTutorial", "frames 20", "click H_Menu.MM_CallMenu", "show").Split("> show");
		Assert.Equal("Leave tutorial", GameRun.Screen(first[1], "MenuTutorBtnTitle"));
		Assert.Equal("Tutorial", GameRun.Screen(first[2], "MenuTutorBtnTitle")); // the tutorial left, the menu's button offers it again

		string data = LaterStart();
		string output = GameRun.Play(data, "frames 50", "show", "click H_Menu.MM_CallMenu", "frames 1000",
			"click H_Menu.MM_ResumeOrPause false", "frames 300", "click H_Menu.MM_CallMenu", "click H_Menu.MM_Exit", "show");
		Assert.Equal("1 January 1700", GameRun.Screen(output, "DateOutput"));
		// The start saves both that the difficulty was asked (True) and the default difficulty 1.
		Assert.Equal(("True", "1"), (Setting(data, AskDifficultyLine), Setting(data, DifficultyLine)));
		// The last line of nw_save0.save is the play time in seconds, parsed with the invariant
		// culture so the decimal point reads the same everywhere.
		float played = float.Parse(File.ReadAllLines(Path.Combine(data, "nw_save0.save"))[^1], CultureInfo.InvariantCulture);
		Assert.InRange(played, 6f, 15f); // the 300 frames after resuming count, the 1000 paused ones (20 s) do not
		Assert.Single(Regex.Matches(output, "> show")); // MM_Exit ended the start: the last show never ran
		Assert.Null(GameRun.Screen(GameRun.Play(data, "click NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat", "frames 50", "show"), "DateOutput")); // at sea at the first click

		// Starting the tutorial on a later start turns the button back into "Leave tutorial".
		Assert.Equal("Leave tutorial", GameRun.Screen(GameRun.Play(data, "click H_Menu.MM_PlayTutorial", "frames 100", "show"), "MenuTutorBtnTitle"));
	}

	[Fact]
	public void TheProfileNameIsSavedWithTheSettings()
	{
		string data = GameRun.NewDataDir();
		GameRun.Play(data, "type H_profile.PlayName Jack", "click H_profile.CheckCanClose", "click H_Settings.CloseSettings");
		Assert.Equal("Jack", Setting(data, NameLine));
	}

	[Fact]
	public void ANameUnderThreeLettersCannotCloseTheProfile()
	{
		// The component is built on a bare GameObject with no game run; CheckCanClose sets
		// Close.interactable, which is false for "" and a two-letter name and true for four
		// letters.
		H_profile profile = new GameObject("Profile").AddComponent<H_profile>();
		foreach ((string name, bool canClose) in new[] { ("", false), ("Jo", false), ("Jack", true) })
		{
			profile.PlayName.text = name;
			profile.CheckCanClose();
			Assert.Equal(canClose, profile.Close.interactable);
		}
	}

	[Fact]
	public void SettingsAreSavedAndReadBackOnTheNextStartAndResetSavesWipesProgress()
	{
		string data = LaterStart();
		// CALL_SPEC 5 banks the piastres and the menu call saves them before ResetSaves is
		// confirmed, so the check after the reset shows the reset undid the deposit.
		GameRun.Play(data, "click H_Settings.SetDifficulty 1.4", "click H_Settings.SetWaterQ 0",
			"click H_Settings.SetResolution 2", "click H_Message.Act_Btn_1",
			"type Settings_mobile.SndToggle false", "click H_Settings.SetGlobalVolumeGame", "type H_Settings.InvY true",
			"type H_Settings.Cam 0.8", "click H_Settings.CloseSettings",
			"click QWEST_window.CALL_SPEC 5", "frames 60", "click H_Menu.MM_CallMenu", "frames 60",
			"click H_Settings.ResetSaves", "click H_Message.Act_Btn_1", "frames 100");
		Assert.Equal((1000, 0), PiastresAndDeposit(data)); // the deposit saved, then undone by the reset

		// Resolution option 2 is stored in the player prefs as resolSelected and is named 832x468
		// in the menu of the next start.
		Assert.Contains("Label: 832x468", GameRun.Play(data, "click H_Menu.MM_CallMenu", "show"));
		Assert.Contains("resolSelected\t2", File.ReadAllText(Path.Combine(data, "playerprefs.txt")));
		// Every changed setting survives ResetSaves, which wipes progress only.
		Assert.Equal(new[] { "1.4", "0", "0", "True", "0.8" },
			new[] { Setting(data, DifficultyLine), Setting(data, WaterLine), Setting(data, SndLine), Setting(data, InvYLine), Setting(data, CamLine) });
	}

	[Fact]
	public void SetLangTranslatesTheScreenAndIsKeptForTheNextStart()
	{
		string data = GameRun.NewDataDir();
		// The second button answers the reset question without wiping, and the settings are then
		// closed so the language line is saved.
		string output = GameRun.Play(data, "click Settings_mobile.SetLanguage", "click H_Localization.SetLang 1", "click Settings_mobile.SetLanguage", "show", "click H_Settings.ResetSaves", "show",
			"click H_Message.Act_Btn_2", "click H_Settings.CloseSettings");
		Assert.Equal("Выйти из обучения", GameRun.Screen(output, "MenuTutorBtnTitle"));
		Assert.Matches("Label: Русский\\s+Label: Средний\\s+Label: Средний\\s", output); // the water quality and difficulty options named by their keys
		Assert.Equal("Стереть весь прогресс?", GameRun.Screen(output, "MessageText"));
		Assert.DoesNotMatch("(?m)^! ", output);
		Assert.Equal("1", Setting(data, LangLine));

		// A second start reads language 1 before any click, then switches to 3 and back to 0.
		string[] shows = GameRun.Play(data, "show", "click H_Localization.SetLang 3", "show", "click H_Localization.SetLang 0", "show").Split("> show");
		Assert.Equal("Выйти из обучения", GameRun.Screen(shows[1], "MenuTutorBtnTitle"));
		Assert.Equal("Quitter le tutoriel", GameRun.Screen(shows[2], "MenuTutorBtnTitle"));
		Assert.Equal("Leave tutorial", GameRun.Screen(shows[3], "MenuTutorBtnTitle"));
	}

	[Fact]
	public void TheWordFilterCleansOnlyTextWithBadWords()
	{
		// A name containing a listed word has only that part replaced; text without one is
		// returned unchanged.
		Assert.Equal(("flowerraiser", "Jack Sparrow"), (H_Localization.AntiBlackword("Hellraiser"), H_Localization.AntiBlackword("Jack Sparrow")));
	}

	[Fact]
	public void ASecondStartContinuesWhereTheFirstStopped()
	{
		string data = LaterStart();
		// Opening the menu saves, so the file holds 0 piastres and a 1000 deposit; the next start
		// reads that save, and CALL_SPEC 55 takes the deposit back.
		GameRun.Play(data, "click QWEST_window.CALL_SPEC 5", "click H_Menu.MM_CallMenu");
		Assert.Equal((0, 1000), PiastresAndDeposit(data));
		Assert.Equal(50, GameRun.SavedInt(data, "nw_save0.save", GoldLine));

		GameRun.Play(data, "click QWEST_window.CALL_SPEC 55", "click H_Menu.MM_CallMenu");
		Assert.Equal((1000, 0), PiastresAndDeposit(data));
	}

	[Fact]
	public void TheOldSaveFilesAreCopiedToTheNewNames()
	{
		string old = GameRun.NewDataDir(), data = GameRun.NewDataDir();
		GameRun.Play(old, "frames 1");
		foreach (string file in Directory.GetFiles(old, "nw_*.save"))
			File.Copy(file, Path.Combine(data, Path.GetFileName(file).Substring(3)));
		Assert.Contains("COPY FILES", GameRun.Play(data, "frames 1"));
		Assert.True(File.Exists(Path.Combine(data, "nw_save0.save")));
	}

	[Fact]
	public void MessageBoxesAreShownAndAnsweredAndToastsShown()
	{
		string output = GameRun.Play(GameRun.NewDataDir(), "click H_Settings.SetResolution 1", "show", "click H_Message.Act_Btn_2", "show",
			"click QWEST_window.CALL_SPEC 1", "show", "click H_Message.LockerMobileOnClick", "show",
			"click QWEST_window.CALL_SPEC 7", "frames 5", "show");
		// Pieces: [1] resolution question, [2] after the No button, [3] CALL_SPEC 1 refused, [4]
		// after the locker click, [5] the toast of CALL_SPEC 7 five frames later.
		string[] shows = output.Split("> show");
		Assert.Equal("Keep this resolution?", GameRun.Screen(shows[1], "MessageText"));
		Assert.Matches("Child0: Yes\\s+Child0: No", shows[1]);
		Assert.Null(GameRun.Screen(shows[2], "MessageText"));
		Assert.Equal("Not enough experience", GameRun.Screen(shows[3], "MessageText"));
		Assert.Null(GameRun.Screen(shows[4], "MessageText"));
		Assert.Contains("Child4: -500", shows[5]);
	}
}
