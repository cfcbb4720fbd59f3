/*
 * Drives a modal event result window in Unity UI: each opening method fills the title and body
 * from localization keys, sets the accept and decline buttons, and pushes a back action onto
 * ConfigPanel's mobile back stack. SHOW_TEXT_WIN reads the current script command of
 * Events.ShowText_Event at Events.ShowText_EXE and scans the commands after it for an extra line
 * and for reward entries. AcceptBtnAct and DeclineBtnAct close the window, pop the back action
 * only if backActionInStack says one was pushed, and restore the back button state saved in
 * BackWasVisible. Update highlights the chosen reward while a choice is required.
 */
using System;

using UnityEngine;
using UnityEngine.UI;


public class M_Event_ResultWin : MonoBehaviour
{
	/// <summary>
	/// Set in Start; AcceptBtnAct hides the window through it, so Start must have run before any
	/// accept.
	/// </summary>
	public static M_Event_ResultWin singletone;
	/// <summary>
	/// AcceptBtnAct invokes this once and then clears it; DeclineBtnAct clears it without invoking.
	/// When it is null, accepting in town calls ConfigPanel's Call_BACK instead.
	/// </summary>
	public Action OnAcceptAction { get; set; }

	
	public GameObject MySelf;
	public static Tovar[] ChooseTov = new Tovar[5];
	public Button[] Choose;
	/// <summary>
	/// True only when SHOW_TEXT_WIN finds the choose flag without the receive flag; Update then
	/// tints the reward icons by selection.
	/// </summary>
	public static bool RequireChoose = false;
	/// <summary>
	/// Holds the receive flag (param value 1) of the last command shown by SHOW_TEXT_WIN.
	/// </summary>
	public static bool WillReciveGlobal = false;
	/// <summary>
	/// Tint that Update gives the icons of unselected reward slots.
	/// </summary>
	public Color Disab;
	public Button Accept;
	public Button Decline;
	public Text EventTitle;
	public Text mainText;
	public ScrollRect scroll;

	/// <summary>
	/// -1 means nothing chosen; Update makes Accept interactable as soon as this holds any other
	/// value.
	/// </summary>
	public int SelectedTrophy = -1;
	public Text TrophyToChoose;
	/// <summary>
	/// Set when an opening method pushes a back action, so accept or decline pops it only once.
	/// </summary>
	private bool backActionInStack;

	[SerializeField]
	private RectTransform contentTransform;
	[SerializeField]
	private VerticalLayoutGroup contentLayoutGroup;
	/// <summary>
	/// Layout defaults for event windows; the tutorial window passes centered values instead.
	/// </summary>
	private readonly TextAnchor DefaultMainTextAnchor = TextAnchor.MiddleLeft;
	private readonly Vector2 DefaultContentPivot = new Vector2(0.5f, 1);
	private readonly RectOffset DefaultContentOffset = new RectOffset();
	/// <summary>
	/// Back button visibility captured just before the window hides it, restored when the window
	/// closes.
	/// </summary>
	private bool BackWasVisible;

    /// <summary>
    /// Loads the clip from Resources under Speech/ using the same key as the localized text; when
    /// no clip exists, nothing plays.
    /// </summary>
    public void Play_speech(string LocaName)
    {
        AudioClip clip = Resources.Load("Speech/" + LocaName) as AudioClip;
        if (clip != null)
        {
            H_Sound_Music.PlayClipAt(clip, Vector3.zero, 1f, 100f, 100f);            
        }
    }

	public void SYS_RUN_WIN_as_townVisit(string title, string _mainText, float offsetX = 0f)
	{
        MySelf.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, 0.0f);
        Accept.transform.localPosition  = new Vector3(0.0f, -205.1f, 0.0f);
		// With no current event, AcceptBtnAct outside the tutorial only hides the window and
		// saves, without advancing any event.
		Events.ShowText_Event = null;

		for (int i = 0; i < Choose.Length; i ++)
            Choose[i].gameObject.SetActive(false);

        TrophyToChoose.text = string.Empty;

        Play_speech(_mainText);

        EventTitle.text = H_Localization.GetTextLang(title, string.Empty);

        // '#' in localized strings marks a line break.
        mainText.text =
            H_Localization.GetTextLang(_mainText, string.Empty).Replace('#', '\n'); 

		NEW_UI_aditional.singletne.UI_evnt_revard.SetActive(true);

		Accept.gameObject.SetActive(true);
		Decline.gameObject.SetActive(false);

		Accept.interactable = true;

		ConfigPanel.Singleton.PushBackActionMobile(AcceptBtnAct);
		backActionInStack = true;

		BackWasVisible = ConfigPanel.Singleton.BackBtn.activeSelf;
		ConfigPanel.Singleton.BackBtn.SetActive(false);

		// Accept is the only visible button here, so CheckButtonsMobile hides it and the window is
		// closed through BgOnPointerDown.
		CheckButtonsMobile();
		SetupContent(DefaultMainTextAnchor, DefaultContentPivot, DefaultContentOffset);
	}

	void DisableWindow()
	{
		MySelf.SetActive(false);
	}

	/// <summary>
	/// Tutorial variant. With TUT.newTUT it clones TutorData extraAmount times under the same
	/// parent, each clone taking extraTexts[i] and, if given, extraImages[i]; both arrays need at
	/// least extraAmount entries.
	/// </summary>
	public void TUT_SHOW_TEXT_WIN(string text, int extraAmount = 0, string[] extraTexts = null, Sprite[] extraImages = null, string tutorType = "", bool contentOnCenter = true)
	{
		Accept.gameObject.SetActive(true);
		Decline.gameObject.SetActive(false);
        Accept.transform.localPosition = new Vector3(0.0f, -205.1f, 0.0f);
        MySelf.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);

		TUT.singletone.BackBTN.GetComponent<Button>().interactable = false;
        EventTitle.text = H_Localization.GetTextLang("t_mobile_0", string.Empty);

		if (extraImages == null)
		{
		}

		if (TUT.newTUT == true)
		{
			if (text.Equals("t30"))
			{
				// For key t30, only the text before the first '{' is shown.
				mainText.text = H_Localization.GetTextLang(text, string.Empty).Substring(0, H_Localization.GetTextLang(text, string.Empty).IndexOf('{'));
			}
			else
			{
				if (text.Equals(string.Empty))
                    mainText.text = string.Empty; else
                    mainText.text = H_Localization.GetTextLang(text, string.Empty);

				// The clones stored here are destroyed by AcceptBtnAct, which then clears the
				// array.
				TUT.singletone.TutorDatas = new GameObject[extraAmount];

				int j = 0;
				for (int i = 0; i < extraAmount; i++)
				{
					TUT.singletone.TutorDatas[i] = Instantiate(TUT.singletone.TutorData);
					TUT.singletone.TutorDatas[i].transform.parent = TUT.singletone.TutorData.transform.parent;
					TUT.singletone.TutorDatas[i].SetActive(true);

					// Rows go down 115 units each (j = 0, -115, -230). The base y is 60 for
					// exactly two rows with no text, 100 for more than two rows, otherwise 0 or
					// -5; three rows give y 100, -15, -130.
					if (extraAmount == 2 && string.IsNullOrEmpty(text))
						TUT.singletone.TutorDatas[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(TUT.singletone.TutorDatas[i].GetComponent<RectTransform>().anchoredPosition.x, 50 + j + 10);
					else
					TUT.singletone.TutorDatas[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(TUT.singletone.TutorDatas[i].GetComponent<RectTransform>().anchoredPosition.x, (extraAmount > 2 ? 100 : (text.Equals(string.Empty) ? 0 : -5)) + j);
					
					TUT.singletone.TutorDatas[i].transform.GetChild(1).GetComponent<Text>().text = extraTexts[i];

					if (extraImages != null)
					{
						if (extraImages[i] == null)
						{
							// A null sprite hides the image child for that row.
							TUT.singletone.TutorDatas[i].transform.GetChild(0).GetComponent<Image>().gameObject.SetActive(false);
						}
						else
						{
							if (TUT.TUT_team_enabled == true)
							{
								if (tutorType.Equals("teampos"))
								{
									// Image size presets apply only while the matching tutorial
									// flag is on.
									TUT.singletone.TutorDatas[i].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(325f, 512f);
									TUT.singletone.TutorDatas[i].transform.GetChild(0).transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
								}

								if (tutorType.Equals("upgrade"))
								{
									TUT.singletone.TutorDatas[i].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(111f, 256f);
									TUT.singletone.TutorDatas[i].transform.GetChild(0).transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
								}
							}

							if (TUT.TUT_market_enabled == true)
							{
								if (tutorType.Equals("market"))
								{
									TUT.singletone.TutorDatas[i].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(1043f, 910f);
									TUT.singletone.TutorDatas[i].transform.GetChild(0).transform.localScale = new Vector3(0.18f, 0.18f, 0.18f);
								}
							}

							if (tutorType.Equals("qmarker"))
								TUT.singletone.TutorDatas[i].transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 80f);

							if (tutorType.Equals("battleevent"))
								TUT.singletone.TutorDatas[i].transform.GetChild(0).transform.localScale =  new Vector3(1f, 1f, 1f);

							TUT.singletone.TutorDatas[i].transform.GetChild(0).GetComponent<Image>().sprite = extraImages[i];
						}
					}

					j -= 115;
				}
			}
		}
		else
        {
                mainText.text = H_Localization
                    .GetTextLang(text, string.Empty)
                    .Replace('#', '\n');
		}

        // Text inside braces is turned into orange rich text.
        string mainTextString = mainText.text.Replace("{", "<color=#FF4400FF>");
        mainTextString = mainTextString.Replace("}", "</color>");
        mainText.text = mainTextString;

        TrophyToChoose.gameObject.SetActive(false);

		for (int i = 0; i < Choose.Length; i ++)
			Choose[i].gameObject.SetActive(false);
		
        // Turning the back button on here means BackWasVisible captures it as visible below, so
        // closing restores it.
        if (!NewGlobalMap.MapShowed && Events.InTown && PirateAnimation.singletone != null)
			ConfigPanel.Singleton.BackBtn.SetActive(true);

        NEW_UI_aditional.singletne.UI_evnt_revard.SetActive(true);

		for (int i = 0; i < Choose.Length; i ++)
			Choose[i].GetComponent<Image>().color = Color.white * 0.95f;

        if (!NewGlobalMap.MapShowed)
        {
            // Time is stopped during this tutorial stage, except at step 153; AcceptBtnAct
            // restores speed 1 under the same new tutorial flags when UserSlowMo is below 0.5.
            if (TUT.TUT_enabled == true && TUT.TUT_team_enabled == false &&
			TUT.newTUT == true && TUT.newTUT_visual2 == true && TUT.proc != 153)
			H_Core.SetSlowMo(0f); else
			H_Core.SetSlowMo(1f);
        }

		SelectedTrophy = 0;
		RequireChoose = false; Accept.interactable = true;
		
		NewControlling.singletone.ExitMouseLook();

		ConfigPanel.Singleton.PushBackActionMobile(AcceptBtnAct);
		backActionInStack = true;

		BackWasVisible = ConfigPanel.Singleton.BackBtn.activeSelf;	
		ConfigPanel.Singleton.BackBtn.SetActive(false);

		CheckButtonsMobile();
		// During the team tutorial the back button stays visible, despite the hide above.
		if (TUT.TUT_team_enabled == true)
			ConfigPanel.Singleton.BackBtn.SetActive(true);

		// Centered content, or top-aligned with 30 units of top padding.
		if (contentOnCenter)
		{
			SetupContent(TextAnchor.MiddleCenter, new Vector2(0.5f, 0.5f), new RectOffset());
		}
		else
		{
			SetupContent(TextAnchor.MiddleCenter, new Vector2(0.5f, 1f), new RectOffset(0, 0, 30, 0));
		}
	}
    
	/// <summary>
	/// Needs Events.ShowText_Event to be set, with ShowText_EXE pointing at a command whose
	/// param_str[0] is the text key.
	/// </summary>
	public void SHOW_TEXT_WIN(float offsetX = 0f, bool AllowDecline = false)
    {
		ConfigPanel.Singleton.Call_BACK();
		ConfigPanel.Singleton.SelectorCONFIG.SetActive(false);
		ConfigPanel.Singleton.SelectorCONFIG.transform.position = ConfigPanel.Singleton.buttonsCONFIG[3].transform.position + new Vector3(1f, 1f, 1f);
		Accept.gameObject.SetActive(true);
		Decline.gameObject.SetActive(AllowDecline);
        // With Decline showing, Accept moves right to make room for it.
        if (AllowDecline) Accept.transform.localPosition = new Vector3(134.7f,-205.1f, 0.0f);
        else Accept.transform.localPosition = new Vector3(0.0f, -205.1f, 0.0f);
        MySelf.GetComponent<RectTransform>().anchoredPosition = new Vector2 (offsetX, 0.0f);

        Play_speech(Events.ShowText_Event.SCR[Events.ShowText_EXE].param_str[0]);

        string ext = string.Empty;
        // Looks at most seven commands ahead. A command 38 supplies a key that is appended as a
        // grey paragraph; a command 9 or 301 ends the search with no extra text.
        for (int i = Events.ShowText_EXE + 1; i < Events.ShowText_Event.SCR.Length; i++)
        {
            if (i > Events.ShowText_EXE + 7) break;

            int code = Events.ShowText_Event.SCR[i].cmd;

            if (code == 9)
            { ext = string.Empty; break; }
            else
                if (code == 38)
            { ext = Events.ShowText_Event.SCR[i].param_str[0]; break; }
            else
                if (code == 301)
            { ext = string.Empty; break; }
        }

        EventTitle.text 
            = H_Localization.GetTextLang(Events.ShowText_Event.NAME, string.Empty);

        mainText.text =
            H_Localization.GetTextLang(Events.ShowText_Event.SCR[Events.ShowText_EXE].param_str[0], string.Empty).Replace('#', '\n');

        // Keys of one character or fewer are ignored. Braces are stripped so the extra paragraph
        // is not coloured orange.
        if (ext.Length > 1)
            mainText.text += "\n\n<color=#EAEAECFF>" + H_Localization.GetTextLang(ext, string.Empty).Replace('#', '\n').Replace("{", string.Empty).Replace("}", string.Empty) + "</color>";

        string mainTextString = mainText.text.Replace("{", "<color=#FF4400FF>");
        mainTextString = mainTextString.Replace("}", "</color>");
        mainText.text = mainTextString;

        // The first two param_int values act as flags: 1 sets W1 (receive) and 2 sets W2 (choose);
        // {2, 1} sets both.
        bool W1 = false;
        bool W2 = false;

        if (Events.ShowText_Event.SCR[Events.ShowText_EXE].param_int.Length >= 1)
        { if (Events.ShowText_Event.SCR[Events.ShowText_EXE].param_int[0] == 1)W1 = true; if (Events.ShowText_Event.SCR[Events.ShowText_EXE].param_int[0] == 2) W2 = true; }

        if (Events.ShowText_Event.SCR[Events.ShowText_EXE].param_int.Length >= 2)
            { if (Events.ShowText_Event.SCR[Events.ShowText_EXE].param_int[1] == 1)W1 = true; if (Events.ShowText_Event.SCR[Events.ShowText_EXE].param_int[1] == 2) W2 = true; }
            
        WillReciveGlobal = W1;


        // Counts the command 11 entries directly after the current one and sums their amounts;
        // amounts 50 and -20 give NUM_CODES 2 and TrophyMon 30.
        int NUM_CODES = 0;
        int TrophyMon = 0;

        for (int i = Events.ShowText_EXE + 1; i < Events.ShowText_Event.SCR.Length; i ++)
            if (Events.ShowText_Event.SCR[i].cmd == 11)
            {
                NUM_CODES ++;
                TrophyMon += Events.ShowText_Event.SCR[i].param_int[1];
            } else
                break;

		if (NUM_CODES  == 0)
		{
            TrophyToChoose.gameObject.SetActive(false);
		    for (int i = 0; i < Choose.Length; i ++)
				Choose[i].gameObject.SetActive(false);
		} else
		{
            TrophyToChoose.gameObject.SetActive(true);
			SelectedTrophy = -1;
		    for (int i = 0; i < Choose.Length; i ++)
			{
				// Only the first NUM_CODES slots are shown.
				Choose[i].gameObject.SetActive(i < NUM_CODES);
				Choose[i].GetComponent<Image>().color = Color.white * 0.95f;
			}

			int pp = 0;
			for (int i = Events.ShowText_EXE + 1; i < Events.ShowText_Event.SCR.Length; i ++)
			{
				if (Events.ShowText_Event.SCR[i].cmd == 11)
				{
                    // The label gets a sign and a trailing space: "+50 " or "-20 ".
                    int money = Events.ShowText_Event.SCR[i].param_int[1];
                    if (money < 0)
                        Choose[pp].transform.GetChild(0).GetComponent<Text>().text
                            = Events.ShowText_Event.SCR[i].param_int[1].ToString() + " ";
                    else
                        Choose[pp].transform.GetChild(0).GetComponent<Text>().text
                            = "+" + Events.ShowText_Event.SCR[i].param_int[1].ToString() + " ";

					// param_int[0] selects the icon: -2 for piastres, -1 for gold, otherwise the
					// child at that index of TowarsList.
					int towarIndex = Events.ShowText_Event.SCR[i].param_int[0];
					if (towarIndex == -2)
						Choose[pp].transform.GetChild(1).GetComponent<Image>().sprite = H_Notify.singletone.Piastr_Icon; else
					if (towarIndex == -1)
						Choose[pp].transform.GetChild(1).GetComponent<Image>().sprite = H_Notify.singletone.Gold_Icon; else
					{
						Tovar tov = ConfigPanel.Singleton.TowarsList.transform.GetChild(towarIndex).GetComponent<Tovar>();
						ConfigPanel.SetIconTovar(tov, Choose[pp].transform.GetChild(1).GetComponent<Image>(), true);
					}
					
					pp ++;
				} else
					break;
			}

			pp ++;
		}

		// The caption key depends on the flags: W1 keys use the will_ form, W2 asks for a choice,
		// otherwise the sign of TrophyMon picks gain or lost. A TrophyMon of 0 leaves the previous
		// caption in place.
		if (NUM_CODES != 0)
		{
			if (W1 == true)
			{
				if (W2 == true)
				TrophyToChoose.text = H_Localization.GetTextLang("will_choose_trophy", string.Empty); else
				{
					if (TrophyMon > 0)
						TrophyToChoose.text = H_Localization.GetTextLang("will_you_gain", string.Empty); else
					if (TrophyMon < 0)
						TrophyToChoose.text = H_Localization.GetTextLang("will_you_lost", string.Empty);
				}
			}
			else 
			if (W2 == true)
			TrophyToChoose.text = H_Localization.GetTextLang("choose_trophy", string.Empty); else
			{
				if (TrophyMon > 0)
					TrophyToChoose.text = H_Localization.GetTextLang("you_gain", string.Empty); else
				if (TrophyMon < 0)
					TrophyToChoose.text = H_Localization.GetTextLang("you_lost", string.Empty);
			}
		}
		 
        if (!NewGlobalMap.MapShowed && Events.InTown && PirateAnimation.singletone != null)
			ConfigPanel.Singleton.BackBtn.SetActive(true);

        NEW_UI_aditional.singletne.UI_evnt_revard.SetActive(true);
		for (int i = 0; i < Choose.Length; i ++)
			Choose[i].GetComponent<Image>().color = Color.white * 0.95f;
        if (!NewGlobalMap.MapShowed)
            H_Core.SetSlowMo(1f);
		// When both W1 and W2 are set, neither branch runs, so RequireChoose and
		// Accept.interactable keep their earlier values.
		if (W2 == false)
		{
			SelectedTrophy = 0;
			RequireChoose = false; Accept.interactable = true;
		} else
		if (W1 == false)
		{
			SelectedTrophy = -1;
			RequireChoose = true; Accept.interactable = false;
		}

		NewControlling.singletone.ExitMouseLook();

		// When decline is allowed, the mobile back action declines instead of accepting.
		if (AllowDecline)
		{
			ConfigPanel.Singleton.PushBackActionMobile(DeclineBtnAct);
		}
		else
		{
			ConfigPanel.Singleton.PushBackActionMobile(AcceptBtnAct);
		}
		backActionInStack = true;

		BackWasVisible = ConfigPanel.Singleton.BackBtn.activeSelf;	
		ConfigPanel.Singleton.BackBtn.SetActive(false);

		CheckButtonsMobile();
		SetupContent(DefaultMainTextAnchor, DefaultContentPivot, DefaultContentOffset);
	}

	
	public void AcceptBtnAct()
	{
		TUT.singletone.BackBTN.GetComponent<Button>().interactable = true;

		if (backActionInStack)
		{
			ConfigPanel.Singleton.PopBackActionMobile();
		}
		backActionInStack = false;

		// Tutorial path: destroy the clones, drop the event, hide the window and advance TUT.proc,
		// except at step 1130.
		if (TUT.TUT_enabled == true)
		{
			if (TUT.newTUT == true && TUT.newTUT_visual2 == true && H_Core.UserSlowMo < 0.5f)
                H_Core.SetSlowMo(1f);

			if (TUT.singletone.TutorDatas != null)
			{
				if (TUT.singletone.TutorDatas.Length > 0)
				   for (int i = 0; i < TUT.singletone.TutorDatas.Length; i++)
					   Destroy(TUT.singletone.TutorDatas[i]);
			}
			TUT.singletone.TutorDatas = null;

            Events.ShowText_Event = null; 
			MySelf.SetActive(false);

            if (TUT.proc != 1130) TUT.proc++;
		} else
		{
			if (TUT.newTUT == true && TUT.newTUT_visual2 == true && H_Core.UserSlowMo < 0.5f)
                H_Core.SetSlowMo(1f);

			if (TUT.TUT_team_enabled == true)
				ConfigPanel.Singleton.BackBtn.SetActive(true); else
				ConfigPanel.Singleton.BackBtn.SetActive(BackWasVisible);
			

			if (TUT.singletone != null && 
				TUT.singletone.TutorDatas != null)
			{
				if (TUT.singletone.TutorDatas.Length > 0)
				   for (int i = 0; i < TUT.singletone.TutorDatas.Length; i++)
					   Destroy(TUT.singletone.TutorDatas[i]);
			    TUT.singletone.TutorDatas = null;
			}

	    if (Events.ShowText_Event != null)
	    {
	    if (Events.ShowText_Event.SCR[Events.ShowText_EXE].param_journ_save != null)
	    {
	    // The date is packed as year*10000 + month*100 + day; year 5, month 11, day 2 gives 51102.
	    int dataInt = ((NewGlobalMap.Year.Get() * 10000) + (NewGlobalMap.Month.Get()*100) + (NewGlobalMap.Day.Get()));
	    Events.ShowText_Event.SCR[Events.ShowText_EXE].param_journ_save.Set(dataInt);
	    }

		singletone.MySelf.SetActive(false);
		// The event is marked answered and its point refreshed before ShowText_Event is cleared,
		// because both steps read it.
		Events.ShowText_Event.Answer_FORVARD = true;
	    Events.Singletone.NEW_DisablingEnablingEventsPoint(Events.ShowText_Event, false, false);
		Events.ShowText_Event = null;
		if (Events.InTown) Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false);
	    Events.Singletone.Refresh_small_icons(null);
	    ConfigPanel.RecalcMass();
	    } else
	    MySelf.SetActive(false);
	    // The save runs whether or not an event was active.
	    H_Core.GLOBAL_SAVE(false, true, false, true);
	    }

		if (OnAcceptAction != null)
		{
			OnAcceptAction.Invoke();
			OnAcceptAction = null;
		}
		else
		{
			if (Events.InTown && TUT.TUT_team_enabled == false && TUT.TUT_market_enabled == false) ConfigPanel.Singleton.Call_BACK();
		}
	}

	/// <summary>
	/// Closes the window and resets the event's enable flag, execution position and answer flags,
	/// then opens the quest window. When no event is set, it only pops the back action and restores
	/// the back button.
	/// </summary>
	public void DeclineBtnAct()
	{
		if (backActionInStack)
		{
			ConfigPanel.Singleton.PopBackActionMobile();
		}
		backActionInStack = false;
		ConfigPanel.Singleton.BackBtn.SetActive(BackWasVisible);

		if (OnAcceptAction != null)
		{
			OnAcceptAction = null;
		}

			if (Events.ShowText_Event != null)
		{
			MySelf.SetActive(false);

			Events.ShowText_Event.ENABLE.Set(0);
			Events.ShowText_Event.EXE.Set(0);
			Events.ShowText_Event.debug_EXE = 0;
			Events.ShowText_Event.Answer_BACK = false;
			Events.ShowText_Event.Answer_FORVARD = false;
		
			Events.ShowText_Event.SCR[0].param_bool[0] = false;
			Events.ShowText_Event = null;
			QWEST_window.singletone.CallWindow();
		}
	}

    public QWEST_window callit;

    /// <summary>
    /// Also sets QWEST_window.singletone from the inspector field callit, which DeclineBtnAct
    /// relies on.
    /// </summary>
    void Start()
    {
		singletone = this;
        QWEST_window.singletone = callit;
    }
	
    /// <summary>
    /// While the window is open and a reward is chosen, Accept is enabled. When a choice is
    /// required, the chosen icon turns white and the rest take the Disab tint.
    /// </summary>
    void Update()
    {
        if (MySelf.activeSelf)
        {
            if (SelectedTrophy!= -1)
            {
                Accept.interactable = true;
				if (RequireChoose == true)
                for (int i = 0; i < Choose.Length; i ++)
                    if (SelectedTrophy == i) 
						Choose[i].transform.GetChild(1).GetComponent<Image>().color = Color.white; else
						Choose[i].transform.GetChild(1).GetComponent<Image>().color = Disab;
            }            
        }
    }

	/// <summary>
	/// Hides Accept when it is the only button shown, so the window can only be closed from the
	/// background.
	/// </summary>
	void CheckButtonsMobile()
	{
		
			if (Accept.gameObject.activeSelf && !Decline.gameObject.activeSelf)
			{
				Accept.gameObject.gameObject.SetActive(false);
                
			}
	}

    /// <summary>
    /// Pops the back action unconditionally and clears the flag, so the handler called next does
    /// not pop again. With both buttons hidden it accepts; otherwise it declines.
    /// </summary>
    public void BgOnPointerDown()
    {
        ConfigPanel.Singleton.PopBackActionMobile();
		backActionInStack = false;
        if (!Accept.gameObject.activeSelf && !Decline.gameObject.activeSelf)
			AcceptBtnAct();
		else
			DeclineBtnAct();
    }

    /// <summary>
    /// Also scrolls the content back to the top.
    /// </summary>
    private void SetupContent(TextAnchor mainTextAligment, Vector2 contentPivot, RectOffset contentOffset)
	{
		mainText.alignment = mainTextAligment;
		contentTransform.pivot = contentPivot;
		contentLayoutGroup.padding = contentOffset;
		scroll.verticalNormalizedPosition = 1f;
	}
}
