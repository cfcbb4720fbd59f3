/*
 * Mobile settings window that shows the current language, water quality, difficulty and resolution
 * in dropdowns and passes the player's changes on to H_Settings and the linker. Start registers
 * the singleton, gives H_Settings references to the sliders and toggles, and fills the resolution
 * list with the saved choice selected. While the window body is active, Update pulls the global
 * values back into the dropdowns so changes made elsewhere show here. Open refreshes the Google
 * Play and achievements buttons.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Settings_mobile : BaseWindow
{
	public static Settings_mobile singletone;
	public UnityEngine.UI.Dropdown Language;
	public UnityEngine.UI.Dropdown Resolution;
	public GameObject ResolutionTXT;
	public UnityEngine.UI.Dropdown WaterQ;
	public UnityEngine.UI.Dropdown Difficulty;
	public UnityEngine.UI.Slider Snd;
	public UnityEngine.UI.Toggle SndToggle;
	public UnityEngine.UI.Slider Mus;
	public UnityEngine.UI.Toggle MusToggle;
	public UnityEngine.UI.Toggle Wheel;
	public UnityEngine.UI.Toggle Autoshoot;
	public UnityEngine.UI.Toggle ClickToSwim;
	public UnityEngine.UI.Toggle CamFallow;
	public UnityEngine.UI.Slider CamSens;
	public UnityEngine.UI.Slider CamCinemat;
	public GameObject ResetSaves_btn;
	public GameObject Close_btn;

	//---------------------------------------------------------------------------------------------
	//Выбор языка
	public void SetLanguage(){
		
		// Calls SetLang only when the chosen index differs from the active language, so the same
		// language is not applied twice.
		if (Language.value != H_Localization.LANG) {
			H_Core.Singletoon.linker.SetLang (Language.value);
		}
		Language.captionText.text = Language.options[Language.value].text;
		// Option texts are translated in place, and the caption is set again afterwards because it
		// does not pick up edits to option text by itself.
		WaterQ.options[0].text = H_Localization.GetTextLang ("low", WaterQ.options[0].text);
		WaterQ.options[1].text = H_Localization.GetTextLang ("mid", WaterQ.options[1].text);
		WaterQ.options[2].text = H_Localization.GetTextLang ("high", WaterQ.options[2].text);
		WaterQ.captionText.text = WaterQ.options[WaterQ.value].text;

		Difficulty.options[0].text = H_Localization.GetTextLang ("low", Difficulty.options[0].text);
		Difficulty.options[1].text = H_Localization.GetTextLang ("mid", Difficulty.options[1].text);
		Difficulty.options[2].text = H_Localization.GetTextLang ("high", Difficulty.options[2].text);
		Difficulty.captionText.text = Difficulty.options[Difficulty.value].text;

		NewGlobalMap.singletone.RefreshDate ();
	}
	//---------------------------------------------------------------------------------------------
	//Выбор разрешения
	public void SetResolution(){
		// Tells H_Settings whether a player's pointer press caused this change, then clears the
		// flag so later changes made in code count as not manual.
		H_Settings.singletone.SetResolution (Resolution.value, wasManualSetResolution);
		wasManualSetResolution = false;
	}
	//---------------------------------------------------------------------------------------------
	//Выбор разрешения
	private bool wasManualSetResolution = false;
	/// <summary>
	/// Raises the flag that the next SetResolution call reads and then clears.
	/// </summary>
	public void ResolutionItemOnPointerDown()
	{
		wasManualSetResolution = true;
	}
	//---------------------------------------------------------------------------------------------
	//Выбор качества воды
	public void SetWaterQ(){
		H_Settings.singletone.SetWaterQ (WaterQ.value);
	}
	//---------------------------------------------------------------------------------------------
	//Выбор сложности 
	float[] difficultyParam = {0.6f, 1.0f, 1.4f};
	public void SetDifficulty(){
		// For example, dropdown index 2 sends 1.4f.
		H_Settings.singletone.SetDifficulty (difficultyParam[Difficulty.value]);
	}
	//---------------------------------------------------------------------------------------------
	//Закрытие окна
	public override void Close(){
		base.Close();
	}
	//---------------------------------------------------------------------------------------------

	[SerializeField] private GameObject googlePlayButton;
	[SerializeField] private GameObject iosAchievesButton;
	[SerializeField] private GameObject androidAchievesButton;
	[SerializeField] private GameObject iosAchievesSpacer;
	[SerializeField] private H_Achieves achievementsWindow;
	[SerializeField] private BaseWindow creditsWindow;

	public override void Open()
	{
		base.Open();
		// Button states are refreshed each time the window opens.
		googlePlayButton.GetComponentInChildren<GPGSButton>().UpdateState();
		androidAchievesButton.GetComponentInChildren<AchievementsButton>().UpdateButton();
	} 

	public void onGPGSButtonClicked()
	{
		googlePlayButton.GetComponentInChildren<GPGSButton>().OnClick();
	}

	public void onAchievementsButtonClicked()
	{
		// If the local user is not authenticated, the click does nothing.
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
	}

	public void OnCredirtsButtonClicked()
	{
		// The credits window is pushed onto the window stack before it is opened.
		GUIWindowsController.Instance.Push(creditsWindow, true);
		creditsWindow.Open();
	}
	//---------------------------------------------------------------------------------------------
	void Start(){
		// Uses the Android layout, showing the Google Play and Android achievement buttons and
		// hiding the iOS ones.
		googlePlayButton.SetActive(true);
		androidAchievesButton.SetActive(true);
		iosAchievesButton.SetActive(false);
		iosAchievesSpacer.SetActive(false);

		singletone = this;
		Language.value = H_Localization.LANG;
		WaterQ.value = H_input.WaterQuality;
		// If no entry equals H_input.Difficulty, the dropdown keeps its current index.
		for (int i = 0; i < difficultyParam.Length; i++) {
			if (difficultyParam [i] == H_input.Difficulty) {
				Difficulty.value = i;
			}
				
		}

		H_Settings hs = H_Settings.singletone;
		// H_Settings keeps these control references and works on the controls directly.
		hs.Snd = Snd;
		hs.Mus = Mus;
		hs.Wheel = Wheel;
		hs.Autoshoot = Autoshoot;
		hs.ClickToSwim = ClickToSwim;
		hs.CamFallow = CamFallow;
		hs.Cam = CamSens;
		hs.CamCinemat = CamCinemat;
		hs.ResetSaves_btn = ResetSaves_btn;

		//Init resolution list
		for (int i = 0; i < 4; i++) {
			Resolution.options.Add (new UnityEngine.UI.Dropdown.OptionData {
				text = 
					H_Settings.Resolution_List_W [i].ToString () + "x" +
				H_Settings.Resolution_List_H [i].ToString ()
			});
		}
		// The saved index defaults to 0. It indexes both lists directly, so it must be between 0
		// and 3.
		int id = PlayerPrefs.GetInt ("resolSelected", 0);
		Resolution.value = id;
		Resolution.captionText.text =
			H_Settings.Resolution_List_W [id].ToString () + "x" +
		H_Settings.Resolution_List_H [id].ToString ();
	}
	//---------------------------------------------------------------------------------------------
	//----------------------------------------------
	void Update(){
		// Syncs only while the window is visible.
		if (windowBody.activeSelf) {
			//обновление языка
			if (Language.value != H_Localization.LANG) {
				Language.value = H_Localization.LANG;
			}
			if (!Language.captionText.text.Equals (Language.options [Language.value].text)) {
				Language.captionText.text = Language.options [Language.value].text;
			}

			if (WaterQ.value != H_input.WaterQuality) {
				WaterQ.value = H_input.WaterQuality;
			}
			// For example, if H_input.Difficulty is 1.4 while the dropdown shows index 0 (0.6),
			// the loop finds 1.4 at index 2 and selects that.
			if (difficultyParam [Difficulty.value] != H_input.Difficulty) {
				for (int i = 0; i < difficultyParam.Length; i++) {
					if (difficultyParam [i] == H_input.Difficulty)
						Difficulty.value = i;
				}
			}
		}
	}
	//----------------------------------------------

}
