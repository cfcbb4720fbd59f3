/*
 * Runs the configuration panel's sub-windows: equipment, artefacts, decor, hero skills, team,
 * trade/storage and faction change, plus the mail buttons, map jumps and item icons. Each opener
 * calls EnterSubWindow first, which runs every stacked back action, then tears down and hides all
 * other windows, so only one sub-window is open at a time. Openers then push Call_BACK onto a
 * stack of back actions and save the back button's interactable state. The back button pops and
 * runs the top action, and falls through to CloseScreens when the stack is empty. CloseScreens
 * restores the main camera, the top title, the help data and the saved interactable state.
 */
using System;

using UnityEngine;
using UnityEngine.UI;


public partial class ConfigPanel : MonoBehaviour
{
    /// <summary>
    /// Reopens the equipment list for the second perk slot, if that slot was selectable when the
    /// panel was last shown. The P2 container, item and index go first as the slot being edited,
    /// and after them come the full set of remembered M/P1/P2/P3 containers, items, indexes,
    /// selectable and visible flags.
    /// </summary>
    public void ClickPerkSlot_2()
    {
        if (ConfigPanel.LAST_selectable_P2)
        {
			// Stock count of the item now in slot P2, read through GetTowarCountUNIVERSAL with its
			// system index and 0. It stays 0 when the slot is empty.
			int cntProst=0;
			if (ConfigPanel.LAST_T_P2!=null)
			{
				cntProst=GetTowarCountUNIVERSAL(ConfigPanel.LAST_T_P2._SysIndex,0);
			}
            Show_Refresh_Equipment_Universal(ConfigPanel.LAST_Con_P2,
                    ConfigPanel.LAST_Con_M, ConfigPanel.LAST_Con_P1, ConfigPanel.LAST_Con_P2, ConfigPanel.LAST_Con_P3, ConfigPanel.LAST_T_P2, ConfigPanel.LAST_T_M, ConfigPanel.LAST_T_P1, ConfigPanel.LAST_T_P2, ConfigPanel.LAST_T_P3, null,
                    ConfigPanel.LAST_Tindx_P2, ConfigPanel.LAST_Tindx_M, ConfigPanel.LAST_Tindx_P1, ConfigPanel.LAST_Tindx_P2, ConfigPanel.LAST_Tindx_P3, -1, false,
                    ConfigPanel.LAST_selectable_M, ConfigPanel.LAST_selectable_P1, ConfigPanel.LAST_selectable_P2, ConfigPanel.LAST_selectable_P3,
                    ConfigPanel.LAST_vis_M, ConfigPanel.LAST_vis_P1, ConfigPanel.LAST_vis_P2, ConfigPanel.LAST_vis_P3, true, true, true, ConfigPanel.LAST_ListFilter, false, true, false,cntProst, null);
        }
    }

    /// <summary>
    /// Same as ClickPerkSlot_2, but the P3 container, item and index are passed as the slot being
    /// edited.
    /// </summary>
    public void ClickPerkSlot_3()
    {
        if (ConfigPanel.LAST_selectable_P3)
        {
			int cntProst=0;
			if (ConfigPanel.LAST_T_P3!=null)
			{
				cntProst=GetTowarCountUNIVERSAL(ConfigPanel.LAST_T_P3._SysIndex,0);
			}
            Show_Refresh_Equipment_Universal(ConfigPanel.LAST_Con_P3,
                    ConfigPanel.LAST_Con_M, ConfigPanel.LAST_Con_P1, ConfigPanel.LAST_Con_P2, ConfigPanel.LAST_Con_P3, ConfigPanel.LAST_T_P3, ConfigPanel.LAST_T_M, ConfigPanel.LAST_T_P1, ConfigPanel.LAST_T_P2, ConfigPanel.LAST_T_P3, null,
                    ConfigPanel.LAST_Tindx_P3, ConfigPanel.LAST_Tindx_M, ConfigPanel.LAST_Tindx_P1, ConfigPanel.LAST_Tindx_P2, ConfigPanel.LAST_Tindx_P3, -1, false,
                    ConfigPanel.LAST_selectable_M, ConfigPanel.LAST_selectable_P1, ConfigPanel.LAST_selectable_P2, ConfigPanel.LAST_selectable_P3,
                    ConfigPanel.LAST_vis_M, ConfigPanel.LAST_vis_P1, ConfigPanel.LAST_vis_P2, ConfigPanel.LAST_vis_P3, true, true, true, ConfigPanel.LAST_ListFilter, false, true, false,cntProst, null);
        }
    }

    /// <summary>
    /// Text colour for normal state; it always returns the mobile colour.
    /// </summary>
    public Color Normal_text
    {
        get
        {
            return Normal_text_mobile;
        }
    }

    /// <summary>
    /// Shifts PushSide by 200 in one direction; Click_Next shifts it back by the same step. Neither
    /// method clamps the value.
    /// </summary>
    public void Click_Prev()
    {
        PushSide += 200;
    }

    public void Click_Next()
    {
        PushSide -= 200;
    }
    /// <summary>
    /// Opens the slot details view together with its background and the proposal panel.
    /// </summary>
    public void Slot_Click(int localF)
    {
        NEW_UI_aditional.singletne.UI_slot_details.SetActive(true);
        NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(true);
        NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(true);
        NEW_UI_aditional.singletne.UI_slot_predlog.SetActive(true);
        // UI_slot_predlog was just activated, so its activeSelf is true and this expression hides
        // Close_In_describe.
        Close_In_describe.SetActive(!NEW_UI_aditional.singletne.UI_slot_predlog.activeSelf && NEW_UI_aditional.singletne.UI_slot_details.activeSelf);
    }

    /// <summary>
    /// Works only when a town-visit mail delegate is assigned; otherwise the click does nothing.
    /// </summary>
    public void Call_MAIL_townVisit()
    {
        if (Twn_Btn_MAIL_TownVisit_delegate != null)
        {
            // Unwinds the back stack and closes other windows before the config panels are hidden
            // one by one.
            EnterSubWindow();
            NEW_UI_aditional.singletne.UI_conf_equip.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_artef.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_decor.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_team.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_qwest.SetActive(false);
            NEW_UI_aditional.singletne.UI_trum_storage_market.SetActive(false);
            HideEquipmentDialog();
            // When a pirate animation exists it is shown and the camera switches to the NPC view
            // for the mail scene.
            if (PirateAnimation.singletone != null)
            {
                PirateAnimation.singletone.gameObject.SetActive(true);
                H_camera.ChangeCamera("CameraNPC");
            }
            // The button is hidden before the delegate runs, so the delegate always starts with a
            // cleared panel.
            Twn_Btn_MAIL_TownVisit.SetActive(false);
            Twn_Btn_MAIL_TownVisit_delegate();
        }
    }

    /// <summary>
    /// Same sequence as Call_MAIL_townVisit, but it uses the plain mail button and delegate and
    /// logs a message when no delegate is set.
    /// </summary>
    public void Call_MAIL()
    {
		if (Twn_Btn_MAIL_delegate!=null)
		{
			EnterSubWindow();
			NEW_UI_aditional.singletne.UI_conf_equip.SetActive(false);
			NEW_UI_aditional.singletne.UI_conf_artef.SetActive(false);
			NEW_UI_aditional.singletne.UI_conf_decor.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_team.SetActive(false);
			NEW_UI_aditional.singletne.UI_conf_qwest.SetActive(false);
			NEW_UI_aditional.singletne.UI_trum_storage_market.SetActive(false);
			HideEquipmentDialog();
			if (PirateAnimation.singletone!=null)
			{
				PirateAnimation.singletone.gameObject.SetActive(true);
				H_camera.ChangeCamera("CameraNPC");
			}
            Twn_Btn_MAIL.SetActive(false);
            Twn_Btn_MAIL_delegate();
        }
		else
		{
			Debug.Log("CallMail==null! fail!");
		}
    }

    /// <summary>
    /// Shows the repair shortcut only when the ship needs repair and the town offers repair.
    /// Example: NeedRepair true but not in town leaves the slot hidden, yet it still refreshes its
    /// red marker and the repair progress bar.
    /// </summary>
    public void ShowRepairOrNot()
    {
        // All three must hold: a town event exists, the ship is in town, and the town has a repair
        // service.
        bool visly = Events.Town_Event != null && Events.InTown && Events.InTown_serv_repair;
        if (NeedRepair)
        {
            AvailableShipAsSlot.gameObject.SetActive(visly);
            AvailableShipAsSlot.RedMarkerMobile();
            Services_Repair.singletone.ProgerssbarChanging();
            
        }
        else
        {
            AvailableShipAsSlot.gameObject.SetActive(false);
        }
    }

    #region Recode

    /// <summary>
    /// Toggles the equipment window. A second click while it is open goes through Call_BACK
    /// instead.
    /// </summary>
    public void CallEquipment()
    {
        // The selector moves to button 5 on both branches, including the closing one.
        SelectorCONFIG.transform.position = buttonsCONFIG[5].transform.position;
        if (!NEW_UI_aditional.singletne.UI_conf_equip.activeSelf)
        {
            EnterSubWindow();
            SelectorCONFIG.SetActive(true);
            // Ship stats are recalculated before the window becomes visible, so it opens with
            // current values.
            CalculateShipParametrs(false, true);
            NEW_UI_aditional.singletne.UI_conf_equip.SetActive(true);
            NEW_UI_aditional.singletne.UI_conf_artef.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_decor.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_team.SetActive(false);
            NEW_UI_aditional.singletne.UI_trum_storage_market.SetActive(false);
            HideEquipmentDialog();
            RefreshAllSlotsIcons();
            NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("conf_title_9", string.Empty));
            // Call_BACK is pushed as the back action. Trace of a second click: Call_BACK pops this
            // entry and runs it, that inner Call_BACK finds the stack empty, and it calls
            // CloseScreens.
            PushBackActionMobile(Call_BACK);
            // Saves the current back-button interactable state. CloseScreens later restores it
            // through RestoreBackBtnInteractableMobile.
            SetBackBtnInteractableMobile(false);
        }
        else
        {
			Call_BACK();
        }
    }

    /// <summary>
    /// Toggles the artefact window. It pushes no back action and sets no title, so a later
    /// Call_BACK with an empty stack goes straight to CloseScreens.
    /// </summary>
    public void CallArtefact()
    {
        SelectorCONFIG.transform.position = buttonsCONFIG[3].transform.position;
        if (!NEW_UI_aditional.singletne.UI_conf_artef.activeSelf)
        {
            EnterSubWindow();
            SelectorCONFIG.SetActive(true);
            CalculateShipParametrs(false, true);
            NEW_UI_aditional.singletne.UI_conf_equip.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_artef.SetActive(true);
            NEW_UI_aditional.singletne.UI_conf_decor.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_team.SetActive(false);
            NEW_UI_aditional.singletne.UI_trum_storage_market.SetActive(false);
            HideEquipmentDialog();
            RefreshAllSlotsIcons();
        }
        else
        {
			Call_BACK();
        }
    }

    /// <summary>
    /// Toggles the decor window. It opens unless both the decor panel and its mobile variant are
    /// already active, and it shows only the mobile variant.
    /// </summary>
    public void CallDecor()
    {
        SelectorCONFIG.transform.position = buttonsCONFIG[0].transform.position;
        if (!NEW_UI_aditional.singletne.UI_conf_decor.activeSelf || !NEW_UI_aditional.singletne.UI_conf_decor_mobile.activeSelf)
        {
            EnterSubWindow();
            SelectorCONFIG.SetActive(true);
            NEW_UI_aditional.singletne.UI_conf_equip.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_artef.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_decor_mobile.SetActive(true);
            // BackBtn is hidden here, and CloseScreens checks BackBtn.activeSelf or the mobile
            // back button's interactable flag before it tears down.
            BackBtn.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_team.SetActive(false);
			NEW_UI_aditional.singletne.UI_trum_storage_market.SetActive(false);
            HideEquipmentDialog();
            RefreshAllSlotsIcons();
            PushBackActionMobile(Call_BACK);
            SetBackBtnInteractableMobile(false);
        }
        else
        {
			Call_BACK();
        }
    }

    /// <summary>
    /// Toggles the hero skills window, switching the ship to view 3 and the camera to the ship NPC
    /// camera.
    /// </summary>
    public void CallHeroXP()
    {
        SelectorCONFIG.transform.position = buttonsCONFIG[1].transform.position;
        if(!NEW_UI_aditional.singletne.UI_conf_skill.activeSelf)
        {
            EnterSubWindow();
            SelectorCONFIG.SetActive(true);
            NEW_UI_aditional.singletne.UI_conf_skill.SetActive(true);
            T_Core.MyShip.SetShipView(3);
            H_camera.ChangeCamera("CameraNPCship");



            NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("conf_skill", string.Empty));

            PushBackActionMobile(Call_BACK);
            SetBackBtnInteractableMobile(false);
            // EnterSubWindow and CloseScreens undo this view when the skills panel is active: they
            // leave first person and recalculate ship parameters.
            Info_ship_mobile.ChangeState(true);
            Info_ship_mobile.gameObject.SetActive(true);

            // Points the mobile help at the skills screen's help content while the window is open.
            CurrentHelpDataMobile = SingletonMonoBehaviour<Skills>.Instance.HelpData;
        }
        else
        {
            Call_BACK();

        }
    }
    /// <summary>
    /// Toggles the team window returned by GetTeamWindowByPlatform. No back action is pushed here.
    /// </summary>
    public void Call_TeamWindow()
    {
        SelectorCONFIG.transform.position = buttonsCONFIG[4].transform.position;
        GameObject teamWindow = GetTeamWindowByPlatform();
        if (!teamWindow.activeSelf)
        {
            EnterSubWindow();
            SelectorCONFIG.SetActive(true);
            NEW_UI_aditional.singletne.UI_conf_equip.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_artef.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_decor.SetActive(false);
            // The tavern and layout setup runs only when the platform window is the same object as
            // UI_conf_team.
            if (teamWindow == NEW_UI_aditional.singletne.UI_conf_team)
            {
                if (Events.InTown_serv_tabern)
                {
                    Team_managment_new.singletone.TabernBG.SetActive(true);
                    Team_managment_new.singletone.TabernBG_2.SetActive(true);
                    Team_managment_new.singletone.TabernBG_3.SetActive(true);
                }
                else
                {
                    // With no tavern service, the team panel's current offset, target offset and
                    // anchored x are all set to 410, and the tavern backgrounds are hidden.
                    Team_managment_new.OffsetX = 410;
                    Team_managment_new.TargOffsetX = 410;
                    Vector3 vt_len = Team_managment_new.singletone.GetComponent<RectTransform>().anchoredPosition;
                    vt_len.x = 410;
                    Team_managment_new.singletone.GetComponent<RectTransform>().anchoredPosition = vt_len;
                    Team_managment_new.singletone.TabernBG.SetActive(false);
                    Team_managment_new.singletone.TabernBG_2.SetActive(false);
                    Team_managment_new.singletone.TabernBG_3.SetActive(false);
                }
            }
            teamWindow.SetActive(true);
            NEW_UI_aditional.singletne.UI_trum_storage_market.SetActive(false);

            if (teamWindow == NEW_UI_aditional.singletne.UI_conf_team)
            {
                Team_managment_new.SetTabern = false;
                Team_managment_new.SetShipOnly = true;
            }

            HideEquipmentDialog();
            // Called through the static Singleton instead of this instance.
            Singleton.RefreshAllSlotsIcons();

            SetBackBtnInteractableMobile(false);
        }
        else
        {
			Call_BACK();
        }
    }

    /// <summary>
    /// Always returns the mobile team window, so every team-window check in this class uses that
    /// object.
    /// </summary>
    GameObject GetTeamWindowByPlatform()
    {
        return NEW_UI_aditional.singletne.UI_conf_team_mobile;
    }

    /// <summary>
    /// Toggles the trade window and lays out its storage and market parts from the town's services.
    /// </summary>
    public void Call_Trum_Store_Storage()
    {
        SelectorCONFIG.transform.position = buttonsCONFIG[6].transform.position;
		if (!NEW_UI_aditional.singletne.UI_trum_storage_market.activeSelf)
		{
			EnterSubWindow();
			NEW_UI_aditional.singletne.UI_conf_equip.SetActive(false);
			NEW_UI_aditional.singletne.UI_conf_artef.SetActive(false);
			NEW_UI_aditional.singletne.UI_conf_decor.SetActive(false);
			NEW_UI_aditional.singletne.UI_conf_team.SetActive(false);
            if (Events.Singletone != null && Events.InTown)
            {
                // Storage and market visibility follow the town's services, while the no-store
                // text is always shown in town.
                Trum_managment_new.singletone.Storage.SetActive(Events.InTown_serv_storage);
                Trum_managment_new.singletone.NoStoreText.SetActive(true);

                Trum_managment_new.singletone.Market.SetActive(Events.InTown_serv_market);

                // The market takes precedence when choosing the horizontal offset. Example:
                // storage without market gives 428, market gives 0 whatever the storage state, and
                // neither gives 295.
                if (Events.InTown_serv_market)
                {
                    Trum_managment_new.OffsetX = 0f;
                    Trum_managment_new.TargOffsetX = 0f;
                }
                else if (Events.InTown_serv_storage)
                {
                    Trum_managment_new.OffsetX = 428;
                    Trum_managment_new.TargOffsetX = 428;
                }
                else
                {
                    Trum_managment_new.OffsetX = 295;
                    Trum_managment_new.TargOffsetX = 295;
                }
                // The panel is placed at the target x at once, so current, target and actual
                // position match.
                Vector3 tempPos = Trum_managment_new.singletone.GetComponent<RectTransform>().anchoredPosition;
                tempPos.x = Trum_managment_new.TargOffsetX;
                Trum_managment_new.singletone.GetComponent<RectTransform>().anchoredPosition = tempPos;
            }
            else
            {
                // Out of town the panel sits at 295 and all three parts are hidden.
                Trum_managment_new.OffsetX = 295;
                Trum_managment_new.TargOffsetX = 295;
                Vector3 tempPos = Trum_managment_new.singletone.GetComponent<RectTransform>().anchoredPosition;
                tempPos.x = 295;
                Trum_managment_new.singletone.GetComponent<RectTransform>().anchoredPosition = tempPos;
                Trum_managment_new.singletone.Storage.SetActive(false);
                Trum_managment_new.singletone.NoStoreText.SetActive(false);
                Trum_managment_new.singletone.Market.SetActive(false);
            }
			NEW_UI_aditional.singletne.UI_trum_storage_market.SetActive(true);
			HideEquipmentDialog();
			RefreshAllSlotsIcons();
			// Turns off the mobile ship info state that CallHeroXP turns on.
			Info_ship_mobile.ChangeState(false);
            PushBackActionMobile(Call_BACK);
            SetBackBtnInteractableMobile(false);
        }
		else
		{
			Call_BACK();
		}
    }

    /// <summary>
    /// Leaves the config screen for the global map. It does nothing while the boarding result panel
    /// is visible.
    /// </summary>
    public void Call_Exit()
    {
        if (!NewControlling.singletone.BoardingResult.activeSelf)
        {
            // refresh TUT param
            if (TUT.TUT_swimming_enabled)
            {
                // Ends the swimming tutorial: time scale back to 1, the flag cleared, every config
                // button with a Button component made interactable again, and the tutorial overlay
                // hidden.
                H_Core.SetSlowMo(1f);
                TUT.TUT_swimming_enabled = false;
                for (int i = 0; i < Singleton.buttonsCONFIG.Length; i++)
                {
                    if (Singleton.buttonsCONFIG[i].GetComponent<Button>() != null)
                    {
                        Singleton.buttonsCONFIG[i].GetComponent<Button>().interactable = true;
                    }
                }
                H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
            }
            if (BackBtn.activeSelf)
            {
                // Only one back step is taken here; the remaining windows are switched off
                // directly below.
                Call_BACK();
            }
            // Frees unused assets and forces a garbage collection before the map opens.
            Resources.UnloadUnusedAssets();
            GC.Collect();
            NEW_UI_aditional.singletne.UI_conf_equip.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_artef.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_qwest.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_decor.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_team.SetActive(false);
            NEW_UI_aditional.singletne.UI_conf_skill.SetActive(false);
			NEW_UI_aditional.singletne.UI_trum_storage_market.SetActive(false);
			NewGlobalMap.singletone.ShowMap(true,null, false);
        }
    }

    /// <summary>
    /// Toggles the faction change window and calls the main menu's MM_ResumeOrPause with true.
    /// </summary>
    public void CallFactionChange()
    {
        if (!NEW_UI_aditional.singletne.UI_faction_change_mobile.activeSelf)
        {
            EnterSubWindow();
            NEW_UI_aditional.singletne.UI_faction_change_mobile.SetActive(true);
            PushBackActionMobile(Call_BACK);
            H_Menu.singletone.MM_ResumeOrPause(true);
        }
        else
        {
			Call_BACK();
        }
    }

    /// <summary>
    /// Shows the rate dialog without touching the back stack or other windows.
    /// </summary>
    public void CallRateMeDialog()
    {
        NEW_UI_aditional.singletne.UI_RateMeDialog.gameObject.SetActive(true);
    }

    #endregion

    /// <summary>
    /// The clickable part of the desktop back button is the Button on BackBtn's first child.
    /// </summary>
    public Button BackBtnSelf
    {
        get
        {
            return BackBtn.transform.GetChild(0).GetComponent<Button>();
        }
    }

    public bool BackBtnInteractable
    {
        get { return BackBtnSelf.interactable; }
        set { BackBtnSelf.interactable = true; }
    }

    /// <summary>
    /// Back actions run last in, first out. The mobile back button is visible exactly while the
    /// stack holds at least one action.
    /// </summary>
    public void PushBackActionMobile(Action backAction)
    {
        backBtnMobileActions.Push(backAction);
        BackBtnMobile.gameObject.SetActive(backBtnMobileActions.Count > 0);
    }

    /// <summary>
    /// Returns null on an empty stack. Callers treat that as the point to fall back to
    /// CloseScreens.
    /// </summary>
    public Action PopBackActionMobile()
    {
        if (backBtnMobileActions.Count == 0)
        {
            return null;
        }
        var backAction = backBtnMobileActions.Pop();
        BackBtnMobile.gameObject.SetActive(backBtnMobileActions.Count > 0);
        return backAction;
    }

    /// <summary>
    /// Only one previous value is kept. Example: starting interactable, Set(false) saves true; a
    /// second Set(false) saves false, and the restore then leaves the button non-interactable.
    /// </summary>
    public void SetBackBtnInteractableMobile(bool interactable)
    {
        backBtnInteractablePrev = BackBtnSelf.interactable;
        BackBtnSelf.interactable = interactable;
    }

    public void RestoreBackBtnInteractableMobile()
    {
        BackBtnSelf.interactable = backBtnInteractablePrev;
    }

    /// <summary>
    /// Puts the panel into a clean state before any sub-window opens. Every stacked back action
    /// runs, and the dialogs and config windows are closed.
    /// </summary>
    public void EnterSubWindow()
    {
        // Call_BACK_All ends in CloseScreens, which can reset the camera and title before the
        // sub-window sets its own.
        Call_BACK_All();
        HideEquipmentDialog();
        RefreshAllSlotsIcons();
        NEW_UI_aditional.singletne.UI_conf_decor.SetActive(false);
        // Closing the skills window has to leave first-person view and recalculate ship stats, or
        // the camera from CallHeroXP stays active.
        if (NEW_UI_aditional.singletne.UI_conf_skill.activeSelf)
        {
            NEW_UI_aditional.singletne.UI_conf_skill.SetActive(false);
            H_camera.CurCamera.Exit_firstPerson();
            CalculateShipParametrs(true, true);
        }
        QWEST_window.singletone.MyWindow.SetActive(false);
        NEW_UI_aditional.singletne.UI_conf_artef.SetActive(false);
        NEW_UI_aditional.singletne.UI_conf_team.SetActive(false); // team window
        NEW_UI_aditional.singletne.UI_conf_equip.SetActive(false);
        NEW_UI_aditional.singletne.UI_trum_storage_market.SetActive(false);
        // Back button image alpha is 0.85 inside sub-windows; CloseScreens sets it back to 0.75.
        Image img = BackBtn.transform.GetChild(0).GetComponent<Image>();
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0.85f);
        BackBtn.transform.GetChild(0).GetComponent<Image>().color = img.color;
        // The extra config UI is hidden while a sub-window is open; CloseScreens shows it again.
        NEW_UI_aditional.singletne.UIConfVisibleExtra = false;
        BackBtn.SetActive(true);
        Twn_Btn_MAIL.SetActive(false);
        Twn_Btn_MAIL_TownVisit.SetActive(false);
		// Refreshes the repair shortcut for the new state.
		ShowRepairOrNot ();
        

        
    }

    /// <summary>
    /// Same as Call_BACK, but it reports through result: true when a stacked action ran, false when
    /// the stack was empty and CloseScreens ran.
    /// </summary>
    public void Call_BACK(ref bool result)
    {
        var action = PopBackActionMobile();
        if (action != null)
        {
            action();
            result = true;
        }
        else
        {
            CloseScreens();
            result = false;
        }
    }
	/// <summary>
	/// One back step: run the top stacked action, or close the screens when none is stacked.
	/// </summary>
	public void Call_BACK()
	{
		var action = PopBackActionMobile();
		if (action!=null)
		{
			action();
		}
		else
		{
			CloseScreens();
		}
	}
	/// <summary>
	/// Runs every stacked action until the stack is empty, then closes the screens. A popped
	/// Call_BACK pops and runs the next entry itself, so CloseScreens can run more than once in one
	/// unwind.
	/// </summary>
	public void Call_BACK_All()
	{
		Action action=PopBackActionMobile();
		while(action!=null)
		{
			action();
			action=PopBackActionMobile();
		}
		CloseScreens();
	}
	/// <summary>
	/// Does nothing while both back buttons are non-interactable, which is the state openers set
	/// through SetBackBtnInteractableMobile(false) unless the mobile button is interactable.
	/// </summary>
	void CloseScreens()
	{
        if (BackBtnSelf.interactable || BackBtnMobile.interactable) {
            SelectorCONFIG.SetActive(false);
            // An open slot proposal is closed first, as one back step, and the windows stay open.
            if (NEW_UI_aditional.singletne.UI_slot_predlog.activeSelf) {
                Singleton.HideEquipmentDialog();
                Singleton.RefreshAllSlotsIcons();
            }
            else {
                if (BackBtn.activeSelf || BackBtnMobile.interactable) {
                    if (PirateAnimation.singletone != null) {
                        PirateAnimation.singletone.gameObject.SetActive(false);
                    }

                    // The main panel is updated before the equipment window is hidden, while that
                    // window still reads as active.
                    if (NEW_UI_aditional.singletne.UI_conf_equip.activeSelf) {
                        NewControlling.singletone.UpdatemainPanel();
                    }

                    BackBtn.SetActive(false);
                    NEW_UI_aditional.singletne.UI_conf_decor.SetActive(false);
                    NEW_UI_aditional.singletne.UI_conf_decor_mobile.SetActive(false);
                    NEW_UI_aditional.singletne.UI_conf_qwest.SetActive(false);
                    QWEST_window.singletone.MyWindow.SetActive(false);
                    NEW_UI_aditional.singletne.UI_conf_artef.SetActive(false);
                    GetTeamWindowByPlatform().SetActive(false);
                    NEW_UI_aditional.singletne.UI_conf_equip.SetActive(false);
                    NEW_UI_aditional.singletne.UI_trum_storage_market.SetActive(false);
                    NEW_UI_aditional.singletne.UI_faction_change_mobile.SetActive(false);

                    // The main camera comes back only when the global map is not showing.
                    if (!NewGlobalMap.MapShowed) {
                        H_camera.ChangeCamera("H_Camera_Main");
                    }

                    T_Core.MyShip.PirateOnShip.SetActive(false);

                    if (NEW_UI_aditional.singletne.UI_conf_skill.activeSelf) {
                        NEW_UI_aditional.singletne.UI_conf_skill.SetActive(false);
                        H_camera.CurCamera.Exit_firstPerson();
                        CalculateShipParametrs(true, true);
                    }

                    Twn_Btn_MAIL.SetActive(false);
                    Twn_Btn_MAIL_TownVisit.SetActive(false);
                    // Sets a small positive value for InTownRefreshQwests.
                    InTownRefreshQwests = 0.01f;
                    Info_ship_mobile.ChangeState(false);
                    Info_ship_mobile.gameObject.SetActive(false);
                    Image img = BackBtn.transform.GetChild(0).GetComponent<Image>();
                    img.color = new Color(img.color.r, img.color.g, img.color.b, 0.75f);
                    BackBtn.transform.GetChild(0).GetComponent<Image>().color = img.color;
                    NEW_UI_aditional.singletne.UIConfVisibleExtra = true;

                    // Title and help follow the context: in town, the town's localized name and
                    // the town help; elsewhere, an empty title with map help or ship-control help.
                    string headText = string.Empty;
                    HelpContentData currentHelp = null;
                    if (Events.InTown && Events.Town_Event) {
                        headText = H_Localization.GetTextLang(Events.Town_Event.NAME, string.Empty);
                        currentHelp = TownButtonsHelpData;
                    }
                    else {
                        if (NewGlobalMap.MapShowed) {
                            currentHelp = NewGlobalMap.singletone.HelpData;
                        }
                        else if (!NewGlobalMap.MapShowed) {
                            currentHelp = ShipControllingHelpData;
                        }
                    }

                    NEW_UI_aditional.singletne.SetTopTitleOnMobile(headText);
                    CurrentHelpDataMobile = currentHelp;

                    // Puts back the interactable state saved by the last
                    // SetBackBtnInteractableMobile call.
                    RestoreBackBtnInteractableMobile();

                }
            }
        }
	}

    /// <summary>
    /// Subscribes to language changes so the town title can be retranslated.
    /// </summary>
    private void OnEnable()
    {
        H_Localization.LanguageChanged += OnLanguageChanged;
    }    

    /// <summary>
    /// Only the town title is refreshed; outside a town the title is left unchanged.
    /// </summary>
    private void OnLanguageChanged()
    {
        if (Events.InTown && Events.Town_Event)
        {
            NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang(Events.Town_Event.NAME, string.Empty));
        }
    }

    /// <summary>
    /// Closes the item details and shows on the global map where the last selected item can be
    /// found, if that place is on the current map.
    /// </summary>
    public void Button_GoTo()
    {
        NEW_UI_aditional.singletne.UI_slot_details.SetActive(false);
        NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(false);
        NEW_UI_aditional.singletne.UI_slot_predlog.SetActive(false);
        NEW_UI_aditional.singletne.FF_PANEL.SetActive(false);
        bool scrFind = false;
        bool visl = false;
        int MyEventSaveCode = 0;

        if (LAST_T_MP123!=null)
        {
            visl=true;
            // The save code of the event linked to the item comes from Unvrs_item_Where at
            // TowIndex.
            MyEventSaveCode=Unvrs_item_Where[TowIndex].Get();
        }

        if (visl)
        {
            // Only the first event with a matching SaveIndex is searched; the loop breaks after it
            // whether or not a point was found.
            foreach (NewEvent NE in Events.Singletone.NewEventsList)
            {
                if (NE.SaveIndex == MyEventSaveCode)
                {
                    Vector2 toP = new Vector2();
                    for (int SRI = 0; SRI < NE.SCR.Length; SRI++)
                    {
                        // Takes the first script entry with command 34 whose first integer
                        // parameter equals the current map number; its two float parameters give
                        // the map point.
                        if (NE.SCR[SRI].cmd == 34)
                        {
                            if (NE.SCR[SRI].param_int[0] == NewGlobalMap.CurrentMapNumber)
                            {
                                scrFind = true;
                                toP = new Vector2(NE.SCR[SRI].param_flo[0], NE.SCR[SRI].param_flo[1]);
                                // Turning child 8 off and then on makes it go through a fresh
                                // disable and enable.
                                NE.SCR[SRI].visualComponent.transform.GetChild(8).gameObject.SetActive(false);
                                NE.SCR[SRI].visualComponent.transform.GetChild(8).gameObject.SetActive(true);
                                break;
                            }
                        }
                    }
                    if (scrFind)
                    {
                        // The map opens if needed, follows the ship, and centres on the found
                        // point; then the journal closes.
                        if (!NewGlobalMap.MapShowed)
                        {
                            NewGlobalMap.singletone.ShowMap(true, null, false);
                        }
                        NewGlobalMap.FallowShip = true;
                        NewGlobalMap.ShowPoint = true;
                        NewGlobalMap.PointToShow = toP;
                        Journal.singletone.Close_Journal();
                    }
                    break;
                }
            }
        }
        // The message also appears when no item was selected or no event or script entry matched.
        if (!scrFind)
        {
            
                H_Message.ShowMessage("NotOnThisMap", "ok", null);
           
        }
    }

    /// <summary>
    /// Sets a sprite renderer to an item's icon. A null item gets the null sprite, and the rotation
    /// is left unchanged.
    /// </summary>
    public static void SetIconTovar(Tovar t, SpriteRenderer where, bool SetRot = true)
    {
        if (t == null)
        {
            where.sprite = Singleton.NullSprite;
            return;
        }
        // Icon precedence: XP items use the notify XP icon. Otherwise the linked icon holder comes
        // first, then the item's own sprite, then the sprite list entry at a non-negative _IconID;
        // if none applies, the previous sprite stays.
        if (t._Type == AWE_global.SlotType.XP_poin)
        {
            where.sprite = H_Notify.singletone.XP_Icon;
        }
        else
        {
            if (t.GetIconHere != null)
            {
                where.sprite = t.GetIconHere.spriteIcon;
            }
            else if (t.spriteIcon != null)
            {
                where.sprite = t.spriteIcon;
            }
            else if (t._IconID >= 0)
            {
                where.sprite = Singleton.TowarsListSprite[t._IconID];
            }
        }
        // Only flag and faction items are turned, to -90 degrees about z.
        int ModAngle = 0;

        if (t._Type == AWE_global.SlotType.Flag || t._Type == AWE_global.SlotType.Fraction)
        {
            ModAngle = -90; // международный флаг - фикс
        }

        // Any other case, including SetRot false, resets to the zero angle, which also clears a
        // rotation left on a reused renderer.
        if (SetRot && ModAngle != 0)
        {
            where.transform.rotation = Quaternion.Euler(0, 0, ModAngle);
        }
        else
        {
            where.transform.rotation = H_math.ZeroAngle;
        }
    }

    /// <summary>
    /// Returns the icon with the same precedence as SetIconTovar, or null for a null item or when
    /// no source applies. It sets no rotation.
    /// </summary>
    public static Sprite GetIconTovar(Tovar t)
    {
        if (t == null)
        {
            return null;
        }
        if (t._Type == AWE_global.SlotType.XP_poin)
        {
            return H_Notify.singletone.XP_Icon;
        }
        else
        {
            if (t.GetIconHere != null)
            {
                return t.GetIconHere.spriteIcon;
            }
            else if (t.spriteIcon != null)
            {
                return t.spriteIcon;
            }
            else if (t._IconID >= 0)
            {
                return Singleton.TowarsListSprite[t._IconID];
            }
        }
        return null;
    }

    /// <summary>
    /// Image variant of SetIconTovar. It also hides the image's GameObject for a null item and
    /// shows it for any other item.
    /// </summary>
    public static void SetIconTovar(Tovar t, Image where, bool SetRot = true)
    {
        if (t == null)
        {
            where.sprite = Singleton.NullSprite;
            where.gameObject.SetActive(false);
            return;
        }
        else
        {
            where.gameObject.SetActive(true);
        }
        // Same icon precedence as the sprite renderer version; when no source applies, the
        // previous sprite stays.
        if (t._Type == AWE_global.SlotType.XP_poin)
        {
            where.sprite = H_Notify.singletone.XP_Icon;
        }
        else
        {
            if (t.GetIconHere != null)
            {
                where.sprite = t.GetIconHere.spriteIcon;
            }
            else if (t.spriteIcon != null)
            {
                where.sprite = t.spriteIcon;
            }
            else if (t._IconID >= 0)
            {
                where.sprite = Singleton.TowarsListSprite[t._IconID];
            }
        }

        // Rotation rules match the sprite renderer version: -90 about z for flags and factions
        // when SetRot is true, otherwise the zero angle.
        int ModAngle = 0;

        if (t._Type == AWE_global.SlotType.Flag || t._Type == AWE_global.SlotType.Fraction)
        {
            ModAngle = -90; // международный флаг - фикс
        }

        if (SetRot && ModAngle != 0)
        {
            where.transform.rotation = Quaternion.Euler(0, 0, ModAngle);
        }
        else
        {
            where.transform.rotation = H_math.ZeroAngle;
        }
    }
}
