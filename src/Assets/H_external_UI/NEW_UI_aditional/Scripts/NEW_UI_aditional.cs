/*
 * Holds references to the game's HUD panels and drives which of them are visible. Awake fixes the
 * layout of the artefact buttons and on-screen controls, hides some texts, publishes the static
 * instance and turns a few panels on. LateUpdate then rebuilds every panel's visibility each frame
 * from shared static state (map, fight, journal, tutorial, back button), so a panel it sets cannot
 * stay in a state set elsewhere for longer than one frame. UI events call the remaining methods:
 * tap-to-open on the hold window, the leave-map/time toggle, the journal and the monetization
 * screen. ScrollTime is the state shared by the press handlers and Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class NEW_UI_aditional : MonoBehaviour
{

    /// <summary>
    /// Static instance assigned in Awake; it is null until this component's Awake has run.
    /// </summary>
    public static NEW_UI_aditional singletne;

    public Button UI_user_main_ui_locker;

    /// <summary>
    /// Opened by onHoldPointUP after a short tap; while it is active, LateUpdate hides PauseBt.
    /// </summary>
    public GameObject UI_Hold_Window;
    public GameObject UI_morale;
    public GameObject Map_title;
    public Text Map_title_text;
    public Image Map_title_bg;

    public GameObject UI_journBtn;
    public EquipSlot_new UI_FactionBtnChange;

    public GameObject UI_base_down;
    public GameObject UI_base_MENU_HELP;    
    public GameObject UI_monetization;
    public GameObject UI_monetization_bougth;
    public GameObject UI_fight;
    public GameObject UI_fight_sub;
    public GameObject UI_fight_boarding;
    public GameObject UI_BattleMap;
    public GameObject UI_fight_controll;
    public GameObject UI_fight_CanonsRotation;    
    public GameObject UI_artefact_btns;
    public GameObject UI_fight_victory_speedUP;
    public GameObject UI_fight_pickup;
    public GameObject UI_map;
    public GameObject UI_town;
    public Alert UI_top_alert;
    public GameObject UI_conf;
    public GameObject UI_conf_equip;
    public GameObject UI_conf_qwest;
    public GameObject UI_conf_artef;
    public GameObject UI_conf_decor;
    public GameObject UI_conf_decor_mobile;
    public GameObject UI_conf_team;
    public GameObject UI_conf_team_mobile;
    public GameObject UI_conf_skill;
    public GameObject UI_trum_storage_market;
    public GameObject UI_faction_change_mobile;
    public GameObject UI_evnt_revard;
    public GameObject UI_slot_predlog;
    public GameObject UI_slot_details;
    public GameObject UI_slot_details_BG;
    public GameObject UI_slot_Functions_FF_show_on_map;
    
    public GameObject FF_PANEL;    
    public GameObject FF_BuySimple;
    public GameObject FF_BuyPremium;
    public GameObject FF_Unequip;
    public GameObject FF_Equip;
    public GameObject FF_ToShip;
    public GameObject FF_ToStorage;
    public GameObject FF_ThrowAway;
    public GameObject FF_Sell;
    public GameObject FF_Progressbar;
    public Slider FF_ProgressbarSlider;
    public Text FF_ProgressbarText;
    public GameObject FF_NoReconfig;

    public GameObject UI_RepairServ;
    public GameObject UI_RepairServPiastr;
    public RectTransform UI_RepairSlider;
    public RectTransform Repair_LONG;
    public RectTransform Repair_SHORT;
    public RectTransform Repair_NOGOLD;
    
    public GameObject UI_Journal;
   
    public GameObject UI_SwitchToMap;    

    public GameObject UI_chat_btn;
    public GameObject UI_chat_list;
    public GameObject PauseBt;
    

    /// <summary>
    /// Flips the chat list between shown and hidden on each call.
    /// </summary>
    public void ToggleChatList()
    {
        UI_chat_list.SetActive(!UI_chat_list.activeSelf);
    }

    [SerializeField]    private GameObject ui_InfoBar_PC;
    [SerializeField]    private GameObject ui_InfoBar_Mobile;
    /// <summary>
    /// Always returns the mobile info bar, so LateUpdate's show/hide of UI_InfoBar acts on
    /// ui_InfoBar_Mobile.
    /// </summary>
    public GameObject UI_InfoBar
    {
        get
        {
            return ui_InfoBar_Mobile;
        }
    }
       
    /// <summary>
    /// LateUpdate hides this parent whenever UI_top_title has empty text and moves it vertically
    /// depending on whether the fight controls are shown.
    /// </summary>
    public RectTransform UI_top_title_parent;
    public Text UI_top_title;
    public RectTransform UI_fraction_parent;
    public Text UI_fraction;
    
    public GameObject UI_Zoom;

    public Text ReloadTimeL;
    public Text ReloadTimeR;
    public Image ReloadTimeL_img;
    public Image ReloadTimeR_img;

    public RateMeDialog UI_RateMeDialog;


    public PopupInfoViewMobile PopupInfoViewMobilePrefab;

    /// <summary>
    /// Zero means no press is being timed; once positive, Update adds each frame's deltaTime, so it
    /// holds the seconds since the press began.
    /// </summary>
    private float ScrollTime;

    /// <summary>
    /// Every Text listed here has its component disabled once in Awake.
    /// </summary>
    [SerializeField]
    private Text[] mobileDisableTexts;

    /// <summary>
    /// An extra gate ANDed into UI_conf's visibility in LateUpdate; Awake sets it true, and setting
    /// it false keeps UI_conf hidden except when the in-town tutorial override forces it on.
    /// </summary>
    public bool UIConfVisibleExtra { get; set; }

    /// <summary>
    /// Adds one frame's deltaTime, which makes ScrollTime positive so that Update keeps counting
    /// from then on.
    /// </summary>
    public void onHoldPointDOWN()
    {
        ScrollTime += Time.deltaTime;
    }

    /// <summary>
    /// Treats only a short press as a tap: released after 0.15 s, the window opens with the given
    /// type; released after 0.3 s, for example after dragging a scroll view, nothing opens. Both
    /// cases reset the timer to zero.
    /// </summary>
    public void onHoldPointUP(int window)
    {
        if(ScrollTime < 0.2f)
        {
            // The window type is set before the window is activated, so the window is already
            // configured when it becomes active.
            UI_Hold.WindowType = window;
            UI_Hold_Window.SetActive(true);
        }
        ScrollTime = 0f;
    }

    /// <summary>
    /// With no fight-bar entries counted, toggles the map at once. Otherwise the first call only
    /// acts on a pending fight-bar entry, and the map toggles once none is left.
    /// </summary>
    public void Ship_Map_TimeGoStop_nodelegat()
    {
        if (Events.FightBAR_cnt == 0)
        {
            Ship_Map_TimeGoStop();
        }
        else
        {
            bool bb = false;
            // Checks slots 0 to 2, so each FightBAR array must have at least three entries. The
            // first active slot whose skip colour differs from skipAllay1 is acted on, and the map
            // is not toggled on this call.
            for (int i = 0; i < 3; i++)
            {
                if (Events.Singletone.FightBAR[i].activeSelf && Events.Singletone.FightBAR_skip1[i].color != Events.Singletone.skipAllay1)
                {
                    Events.Singletone.FightBarAct(i);
                    bb = true;
                    break;
                }
            }

            // No slot qualified, so all three slots are reset: the counter goes to zero, the icon
            // buttons become non-interactable, the auto markers are hidden and each appear target
            // is set to -145. After that the map is toggled.
            if (!bb)
            {
                Events.FightBAR_cnt = 0;
                Events.Singletone.FightBAR_icon[0].GetComponent<Button>().interactable = false;
                Events.Singletone.FightBAR_auto[0].SetActive(false);
                Events.Singletone.FightBAR_appearTARG[0] = -145f;
                Events.Singletone.FightBAR_icon[1].GetComponent<Button>().interactable = false;
                Events.Singletone.FightBAR_auto[1].SetActive(false);
                Events.Singletone.FightBAR_appearTARG[1] = -145f;
                Events.Singletone.FightBAR_icon[2].GetComponent<Button>().interactable = false;
                Events.Singletone.FightBAR_auto[2].SetActive(false);
                Events.Singletone.FightBAR_appearTARG[2] = -145f;
                Ship_Map_TimeGoStop();
            }
        }
    }

    /// <summary>
    /// Clears the map track, then calls ShowMap(false) with a cleanup delegate plus, when allowed,
    /// the caller's extra delegate.
    /// </summary>
    public void Ship_Map_TimeGoStop(H_Core.H_delegate addIt = null)
    {
        NewGlobalMap.ClearMapTrack();

        // Delegate passed to ShowMap that turns weather off, clears every in-town service flag,
        // resets the offer factor to 1 and drops the sale list. The body runs only when ShowMap
        // invokes it.
        H_Core.H_delegate del_after_map = delegate
        {
            Events.SetWeather(false);
            Events.InTown = false;
            Events.InTown_serv_repair = false;
            Events.InTown_serv_reconfig = false;
            Events.InTown_serv_storage = false;
            Events.InTown_serv_market =  false;
            Events.InTown_serv_tabern = false;
            Events.InTown_serv_OFFER = 1f;
            Events.InTown_sale_list = null; 
        };
                
        // Set when, in a Photon room, a ship not owned by this player sits where our ship point
        // is. In that case the caller's addIt is dropped.
        bool set_false_map_off_mesh_link = false;
        if (PhotonNetwork.inRoom)
        {
            for (int i = 0; i < Ship.MapShipsArray.Length; i++)
            {
                if (!Ship.MapShipsArray[i].GetComponent<MapShip>().OwnerOnMap)
                {
                    // Squared distance below 0.01 means the two are closer than 0.1 units. For
                    // example, an offset of 0.05 gives 0.0025, which counts as the same spot.
                    if ((NewGlobalMap.singletone.ShipPoint.position - Ship.MapShipsArray[i].GetComponent<MapShip>().OSM_MustBeHere).sqrMagnitude < 0.01f)
                    {
                        set_false_map_off_mesh_link = true;
                        break;
                    }
                }
            }
        }

        if (addIt == null || set_false_map_off_mesh_link)
        {
            NewGlobalMap.singletone.ShowMap(false, del_after_map);
        }
        else
        {
            // A combined delegate runs its parts in the order they were added, so the town-state
            // cleanup runs before addIt.
            NewGlobalMap.singletone.ShowMap(false, del_after_map + addIt);
        }
    }

    /// <summary>
    /// Pauses through the main menu, opens a config-panel sub-window and registers Close_Journal as
    /// the mobile back action with the back button non-interactable. Only after that does it show
    /// the journal and refresh its pages.
    /// </summary>
    public void Call_Journal()
    {
        H_Menu.singletone.MM_ResumeOrPause(true);
        ConfigPanel.Singleton.EnterSubWindow();
        ConfigPanel.Singleton.PushBackActionMobile(Journal.singletone.Close_Journal);
        ConfigPanel.Singleton.SetBackBtnInteractableMobile(false);
        ConfigPanel.Singleton.CurrentHelpDataMobile = Journal.singletone.HelpData;
        UI_Journal.SetActive(true);

        // In the journal tutorial, the Task page is forced: if Task is not already showing, page 0
        // is selected and every other page and the task description are hidden. Task is then
        // refreshed in either case.
        if (TUT.TUT_journal_enabled)
        {
            if (!Journal.singletone.Task.activeSelf)
            {
                Journal.Task_Page = 0;
                Journal.singletone.Task.SetActive(true);
                Journal.singletone.Legend.SetActive(false);
                Journal.singletone.Goods.SetActive(false);
                Journal.singletone.Status.SetActive(false);
                Journal.singletone.Statistic.SetActive(false);
                Journal.singletone.Task_describe.SetActive(false);
            }
            Journal.singletone.Task_refresh();
        }
        else
        {
            // Outside the tutorial, the journal keeps whichever page was open, and each page that
            // is active gets refreshed.
            if (Journal.singletone.Task.activeSelf)
            {
                Journal.singletone.Task_refresh();
            }
            if (Journal.singletone.Legend.activeSelf)
            {
                Journal.singletone.Legend_refresh();
            }
            if (Journal.singletone.Goods.activeSelf)
            {
                Journal.singletone.Goods_refresh();
            }
            if (Journal.singletone.Status.activeSelf)
            {
                Journal.singletone.Status_Refresh();
            }
            if (Journal.singletone.Statistic.activeSelf)
            {
                Journal.singletone.Statistic_Refresh();
            }
        }

    }

    /// <summary>
    /// Does nothing unless gold is enabled. While the panel is open, the current camera's Camera
    /// component is disabled.
    /// </summary>
    public void Call_Monetization()
    {
        if (H_Core.ENABLED_GOLD)
        {
            UI_monetization.SetActive(true);
            H_camera.CurCamera.GetComponent<Camera>().enabled = false;
        }
    }

    /// <summary>
    /// Re-enables the camera without checking whether Call_Monetization disabled it.
    /// </summary>
    public void Close_Monetization()
    {
        UI_monetization.SetActive(false);
        H_camera.CurCamera.GetComponent<Camera>().enabled = true;
    }

    public void RotaionCamera()
    {
        // Only sets the camera's mouse-rotation flag; the camera code does the rotating.
        H_camera.CurCamera.Rot_By_MouseMove = true;
    }

    /// <summary>
    /// Lays out the artefact buttons and the on-screen controls, then publishes the singleton and
    /// activates the team and storage panels.
    /// </summary>
    private void Awake()
    {
        #region IOS_Portation
        if(H_Core.PC_AS_IOS)
        {
            #region Belonging_due_ios

            // This block runs only when PC_AS_IOS is set. The same settings are applied again
            // below on every platform, and those later values stay in place, including the 220
            // y-offset for UI_artefact_btns.
            UI_artefact_btns.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 520f);
            UI_artefact_btns.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-62.4f, 5f);
            UI_artefact_btns.transform.GetChild(0).GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 428.1f);
            UI_artefact_btns.transform.GetChild(0).GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 442.6f);
            UI_artefact_btns.transform.GetChild(0).gameObject.SetActive(false);
            UI_artefact_btns.transform.GetChild(1).GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 107.8f);
            UI_artefact_btns.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-4.6f, 5f);
            UI_artefact_btns.transform.GetChild(1).GetChild(0).GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 433f);
            UI_artefact_btns.transform.GetChild(1).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0.1f, 1f);
            UI_artefact_btns.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(-91.6f, 31.9f);
            UI_artefact_btns.transform.GetChild(3).GetComponent<RectTransform>().anchoredPosition = new Vector2(-35.6f, 32.1f);
            UI_artefact_btns.transform.GetChild(4).GetComponent<RectTransform>().anchoredPosition = new Vector2(-91.6f, -22.5f);
            UI_artefact_btns.transform.GetChild(5).GetComponent<RectTransform>().anchoredPosition = new Vector2(-35.6f, -22.5f);

            UI_artefact_btns.transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(77.7f, 89f);
            UI_artefact_btns.transform.GetChild(2).GetChild(2).GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(73.7f, 89f);
            UI_artefact_btns.transform.GetChild(4).GetChild(2).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(77.7f, 89f);
            UI_artefact_btns.transform.GetChild(4).GetChild(2).GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(73.7f, 89f);
            IOS_Parus.GetComponent<RectTransform>().anchorMin = IOS_Zoom.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            IOS_Parus.GetComponent<RectTransform>().anchorMax = IOS_Zoom.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            IOS_Parus.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100f, 100f);
            IOS_Zoom.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160f, 30f);
            IOS_Shoot.GetComponent<RectTransform>().anchorMin = IOS_Amunition.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0.5f);
            IOS_Shoot.GetComponent<RectTransform>().anchorMax = IOS_Amunition.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0.5f);
            IOS_Shoot.GetComponent<RectTransform>().anchoredPosition = new Vector2(100f, 100f);
            IOS_Amunition.GetComponent<RectTransform>().anchoredPosition = new Vector2(160f, 30f);
            IOS_AmunitionList.GetComponent<RectTransform>().anchoredPosition = new Vector2(181.7f, 153.12f);
            IOS_HPbar.anchoredPosition = new Vector2(110.8f, 3.7f);
            IOS_PickUp.anchoredPosition = new Vector2(100f, 410f);

            #endregion
        }
        #endregion


        // Anchors the artefact button group and IOS_Zoom at the right edge, halfway up. The
        // anchoredPositions that follow are offsets from that point.
        UI_artefact_btns.GetComponent<RectTransform>().anchorMin = IOS_Zoom.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
        UI_artefact_btns.GetComponent<RectTransform>().anchorMax = IOS_Zoom.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
        UI_artefact_btns.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 220f);
        // The layout is found by child index, so reordering the children of UI_artefact_btns in
        // the hierarchy would move or resize the wrong objects. Child 0 is sized and then hidden.
        UI_artefact_btns.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(-62.4f, 5f);
        UI_artefact_btns.transform.GetChild(0).GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 428.1f);
        UI_artefact_btns.transform.GetChild(0).GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 442.6f);
        UI_artefact_btns.transform.GetChild(0).gameObject.SetActive(false);
        UI_artefact_btns.transform.GetChild(1).GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 107.8f);
        UI_artefact_btns.transform.GetChild(1).GetComponent<RectTransform>().anchoredPosition = new Vector2(-4.6f, 5f);
        UI_artefact_btns.transform.GetChild(1).GetChild(0).GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 433f);
        UI_artefact_btns.transform.GetChild(1).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0.1f, 1f);
        // Children 2 to 5 form a 2x2 grid with columns at x -91.6 and -35.6 and rows at about y 32
        // and -22.5.
        UI_artefact_btns.transform.GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(-91.6f, 31.9f);
        UI_artefact_btns.transform.GetChild(3).GetComponent<RectTransform>().anchoredPosition = new Vector2(-35.6f, 32.1f);
        UI_artefact_btns.transform.GetChild(4).GetComponent<RectTransform>().anchoredPosition = new Vector2(-91.6f, -22.5f);
        UI_artefact_btns.transform.GetChild(5).GetComponent<RectTransform>().anchoredPosition = new Vector2(-35.6f, -22.5f);

        // Children 2 and 4 must each have at least three children of their own, and those children
        // are indexed again.
        UI_artefact_btns.transform.GetChild(2).GetChild(2).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(77.7f, 89f);
        UI_artefact_btns.transform.GetChild(2).GetChild(2).GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(73.7f, 89f);
        UI_artefact_btns.transform.GetChild(4).GetChild(2).GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(77.7f, 89f);
        UI_artefact_btns.transform.GetChild(4).GetChild(2).GetChild(2).GetComponent<RectTransform>().anchoredPosition = new Vector2(73.7f, 89f);
        // Each chained assignment writes the same anchor to both objects. Parus and Zoom hang off
        // the right-middle point, and Shoot and Amunition hang off the left-middle point.
        IOS_Parus.GetComponent<RectTransform>().anchorMin = IOS_Zoom.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
        IOS_Parus.GetComponent<RectTransform>().anchorMax = IOS_Zoom.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
        IOS_Parus.GetComponent<RectTransform>().anchoredPosition = new Vector2(-100f, 100f);
        IOS_Zoom.GetComponent<RectTransform>().anchoredPosition = new Vector2(-160f, 30f);
        IOS_Shoot.GetComponent<RectTransform>().anchorMin = IOS_Amunition.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0.5f);
        IOS_Shoot.GetComponent<RectTransform>().anchorMax = IOS_Amunition.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0.5f);
        IOS_Shoot.GetComponent<RectTransform>().anchoredPosition = new Vector2(100f, 100f);
        IOS_Amunition.GetComponent<RectTransform>().anchoredPosition = new Vector2(160f, 30f);
        IOS_AmunitionList.GetComponent<RectTransform>().anchoredPosition = new Vector2(181.7f, 153.12f);
        IOS_HPbar.anchoredPosition = new Vector2(110.8f, 3.7f);
        IOS_PickUp.anchoredPosition = new Vector2(100f, 410f);
        

        // Disables only the Text components; the objects that carry them stay active.
        foreach (Text t in mobileDisableTexts)
        {
            t.enabled = false;
        }

        // Published after the layout work; other scripts reach this component through the static
        // field.
        singletne = this;

        // Points Monetiz_Bought's static instance at the component on the bought panel, so that
        // panel does not need to be active for the link to exist.
        Monetiz_Bought.singletone = UI_monetization_bougth.GetComponent<Monetiz_Bought>();
        UI_conf_team.SetActive(true);
        UI_trum_storage_market.SetActive(true);
        // Lets UI_conf pass its extra gate in LateUpdate.
        UIConfVisibleExtra = true;
    }
    /// <summary>
    /// Keeps the tap timer running, ends finger panning, and resizes dialog buttons every frame.
    /// </summary>
    private void Update()
    {
        // Counting goes on only after onHoldPointDOWN has made ScrollTime positive; onHoldPointUP
        // stops it by resetting it to zero.
        if (ScrollTime > 0f)
        {
            ScrollTime += Time.deltaTime;
        }

        // With touch control on, a release reported in H_input.Up[0] stops panning by finger or
        // left mouse button.
        if (H_Settings.singletone.TouchCntrl.isOn && H_input.Up[0])
        {
            H_camera.CurCamera.Pan_By_LMB_or_Finger = false;
        }


        // The tag is searched again on each access. Every object tagged DialogButton keeps its
        // width, gets a height of 82, and its first child's Text gets font size 40; that first
        // child must carry a Text.
        if (GameObject.FindGameObjectsWithTag("DialogButton").Length > 0)
        {
            for (int i = 0; i < GameObject.FindGameObjectsWithTag("DialogButton").Length; i++)
            {
                GameObject.FindGameObjectsWithTag("DialogButton")[i].GetComponent<RectTransform>().sizeDelta = new Vector2(GameObject.FindGameObjectsWithTag("DialogButton")[i].GetComponent<RectTransform>().sizeDelta.x, 82f);
                GameObject.FindGameObjectsWithTag("DialogButton")[i].transform.GetChild(0).GetComponent<Text>().fontSize = 40;
            }
        }
    }

    /// <summary>
    /// LateUpdate runs after every Update, so these values override any visibility set earlier in
    /// the frame. Order matters: panels read later, such as UI_fight and UI_town, use the states
    /// set above them in this frame, while UI_fight_controll is read at the top-title and fraction
    /// lines before it is recomputed, so those two use the previous frame's value.
    /// </summary>
    private void LateUpdate()
    {
        // The pause button is hidden while the hold window, the equip panel, the mobile team or
        // decor panels, or the back button is showing.
        PauseBt.SetActive(!UI_Hold_Window.GetActive() && !UI_conf_equip.GetActive() && !UI_conf_team_mobile.GetActive() && !UI_conf_decor_mobile.GetActive() && !ConfigPanel.Singleton.BackBtn.activeSelf);

        ConfigPanel.Singleton.XpPointsParent.SetActive(UI_conf_team_mobile.activeSelf);

        // The map UI needs the map shown with MapShowed equal to MapTargetShowed, and needs the
        // back button, monetization and journal all hidden.
        UI_map.SetActive(!ConfigPanel.Singleton.BackBtn.activeSelf && NewGlobalMap.MapShowed && !UI_monetization.activeSelf && !UI_Journal.activeSelf && NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed);
        UI_base_MENU_HELP.SetActive(!UI_monetization.activeSelf && !UI_Journal.activeSelf);

        // The journal button shows outside a fight (no aggro enemy and no colossus attacks), or at
        // any time on the map, provided no blocking window is open and the ship is not defeated.
        UI_journBtn.SetActive(!UI_monetization.activeSelf && ((NewControlling.EnemyInAGR == null && ColossusAttack.AttackCount <= 0) || NewGlobalMap.MapShowed) && (!UI_Journal.activeSelf && NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed && !UI_slot_predlog.activeSelf && !M_Event_ResultWin.singletone.MySelf.activeSelf && !ConfigPanel.Singleton.BackBtn.activeSelf && !NewControlling.singletone.BoardingResult.activeSelf) && !T_Core.MyShip.DEFEATED);

        UI_base_down.SetActive(NewControlling.EnemyInAGR == null && ColossusAttack.AttackCount <= 0 && !UI_Journal.activeSelf && !UI_faction_change_mobile.activeSelf);

        // Town controls show only in town, off the map and out of zoom.
        UI_town.SetActive(Events.InTown && !NewGlobalMap.MapShowed && !NewControlling.zoom);

        // Passing an empty or null title to SetTopTitleOnMobile hides the title bar from the next
        // LateUpdate on.
        UI_top_title_parent.gameObject.SetActive(!string.IsNullOrEmpty(UI_top_title.text));
        UI_fraction_parent.gameObject.SetActive(UI_town.activeSelf && UI_fight_controll.activeSelf && !string.IsNullOrEmpty(UI_fraction.text));

        // The title sits at y 25 while the fight controls are hidden and at y 1 while they show.
        if (!UI_fight_controll.activeSelf)
        {
            this.UI_top_title_parent.anchoredPosition = new Vector2(0f, 25f);
        }
        else
        {
            this.UI_top_title_parent.anchoredPosition = new Vector2(0f, 1f);
        }

        UI_SwitchToMap.SetActive(!ConfigPanel.Singleton.BackBtn.activeSelf && !NewGlobalMap.MapShowed && NewControlling.EnemyInAGR == null && ColossusAttack.AttackCount <= 0 && !T_Core.MyShip.DEFEATED && !M_Event_ResultWin.singletone.MySelf.activeSelf && NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed && !UI_Journal.activeSelf);

        UI_Zoom.SetActive(!ConfigPanel.Singleton.BackBtn.activeSelf && NewControlling.zoom && !NewGlobalMap.MapShowed);

        // A fight counts when an enemy is in aggro or the colossus attack count is above zero.
        // UI_fight is also hidden on the map or once the ship is defeated.
        UI_fight.SetActive((NewControlling.EnemyInAGR != null || ColossusAttack.AttackCount > 0) && !NewGlobalMap.MapShowed && !T_Core.MyShip.DEFEATED);
        // The rum button is offered only when rum is allowed and the fight panel is hidden.
        NewControlling.singletone.MoraleDrink.SetActive(NewControlling.AllowDrinkRum && !UI_fight.activeSelf);

        // The config panel needs the extra flag, the shooting tutorial done, and no fight, map,
        // zoom, journal, result, boarding or equip window showing.
        UI_conf.SetActive(UIConfVisibleExtra &&
              !UI_monetization.activeSelf && !NewGlobalMap.MapShowed && !NewControlling.zoom && !UI_fight.activeSelf && !UI_slot_predlog.activeSelf  && 
              NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed && !M_Event_ResultWin.singletone.MySelf.activeSelf && 
              !UI_Journal.activeSelf && !NewControlling.singletone.BoardingResult.activeSelf && !T_Core.MyShip.DEFEATED && !UI_conf_equip.GetActive() && TUT.TUT_shooting);

        // Until the team tutorial is done, being in town forces the config panel on, whatever the
        // line above decided.
        if (!TUT.TUT_team_main && Events.InTown)
        {
            UI_conf.SetActive(true);
        }

        UI_fight_controll.SetActive(T_Core.MyShip.UnderAbordage == null && !ConfigPanel.Singleton.BackBtn.activeSelf && !ConfigPanel.Singleton.BackBtnMobile.gameObject.activeSelf && 
                                    !NewControlling.zoom && !NewGlobalMap.MapShowed && !T_Core.MyShip.DEFEATED && !M_Event_ResultWin.singletone.MySelf.activeSelf && 
                                    !UI_Journal.activeSelf);

        // When the controls disappear while a turn button is pressed, both touch states are
        // cleared.
        if (!UI_fight_controll.activeSelf)
        {
            if (NewControlling.Pressed_Left || NewControlling.Pressed_Right)
            {
                NewControlling.singletone.setLeft_touch(false);
                NewControlling.singletone.setRight_touch(false);
            }
        }

        // Reads slots 0 to 3, so the array needs at least four entries. The buttons show only if
        // one slot is filled and both fight panels are visible.
        bool ArtefTovarExist = (ConfigPanel.__ArtefTovarLink[0] != null ||
                                ConfigPanel.__ArtefTovarLink[1] != null ||
                                ConfigPanel.__ArtefTovarLink[2] != null ||
                                ConfigPanel.__ArtefTovarLink[3] != null);
        // The cannon-rotation panel is turned off on every frame.
        UI_fight_CanonsRotation.SetActive(false);
        ArtefTovarExist &= UI_fight.activeSelf && UI_fight_controll.activeSelf;
        UI_artefact_btns.SetActive(ArtefTovarExist);
        
        if (!TUT.TUT_enabled)
        {
            // Because && binds tighter than ||, the repair window being active in the hierarchy
            // shows the faction button even when the back button or the journal is showing. The
            // fight and map checks still apply in that case.
            UI_FactionBtnChange.gameObject.SetActive(!UI_fight.activeSelf && NewGlobalMap.MapShowed == NewGlobalMap.MapTargetShowed && (!ConfigPanel.Singleton.BackBtn.activeSelf && !UI_Journal.activeSelf || UI_RepairServ.activeInHierarchy));
        }



        if (ConfigCustomizeMobile.IsShipsView)
        {
        }

        // Same grouping as above: an active repair window keeps the info bar visible even with the
        // back button or the journal open.
        UI_InfoBar.SetActive(!ConfigPanel.Singleton.BackBtn.activeSelf && !UI_Journal.activeSelf || UI_RepairServ.activeInHierarchy);

        // The tutorial checks come last, so they override the values already set this frame.
        // During the visual tutorial before shooting, the fight panels and the info bar show only
        // for steps from 1 up to but not including 8: step 3 shows them, while steps 0.5 and 8
        // hide them.
        if (TUT.TUT_enabled)
        {
            if(TUT.newTUT && TUT.newTUT_visual2 && !TUT.TUT_shooting)
            {
                bool yes_del = TUT.step >= 1f && TUT.step < 8f;
                UI_fight_controll.SetActive(yes_del);
                UI_fight.SetActive(yes_del);
                UI_InfoBar.SetActive(yes_del);
            }
            // The highlight and its first child's image are hidden while the zoom UI is up.
            TUT.singletone.ButtonHighlight.GetComponent<Image>().enabled = !UI_Zoom.activeSelf;
            TUT.singletone.ButtonHighlight.transform.GetChild(0).GetComponent<Image>().enabled = !UI_Zoom.activeSelf;
        }
        // The arrow touch areas follow the touch-control setting. Their first child hides while
        // the tutorial locks ship rotation.
        bool lol = H_Settings.singletone.TouchCntrl.isOn;
        NewControlling.singletone.Arrow1_area.SetActive(lol);
        NewControlling.singletone.Arrow2_area.SetActive(lol);
        bool gg2 = !TUT.TUT_enabled || !TUT.Lock_RotationShip;
        NewControlling.singletone.Arrow1_area.transform.GetChild(0).gameObject.SetActive(gg2);
        NewControlling.singletone.Arrow2_area.transform.GetChild(0).gameObject.SetActive(gg2);
        // Reads MoraleDrink and UI_fight as set earlier in this same frame.
        bool gg = !NewControlling.zoom && !UI_fight.activeSelf && !Events.InTown &&
            (UI_fight_controll.activeSelf || NewGlobalMap.MapShowed) && 
            !NewControlling.singletone.MoraleDrink.activeSelf && !ConfigPanel.Singleton.BackBtn.activeSelf;

        singletne.UI_fight_victory_speedUP.SetActive(gg);

        // While a fight is on, the back button shows and no result window is open, Call_BACK is
        // invoked on every such frame unless the journal tutorial is running.
        if (!M_Event_ResultWin.singletone.MySelf.activeSelf && ConfigPanel.Singleton.BackBtn.activeSelf)
        {
            if (NewControlling.EnemyInAGR != null || ColossusAttack.AttackCount > 0)
            {
                if (!TUT.TUT_journal_enabled)
                {
                    ConfigPanel.Singleton.Call_BACK();
                }
            }
        }

        // The zoom button also needs a sprite assigned to the zoom icon.
        NewControlling.singletone.BTTN_ZOOM.SetActive(T_Core.MyShip.UnderAbordage == null && NewControlling.singletone.ICON_ZOOM.sprite != null && !ConfigPanel.Singleton.BackBtn.activeSelf && !NewControlling.singletone.BoardingResult.activeSelf && !M_Event_ResultWin.singletone.MySelf.activeSelf);
    }

    /// <summary>
    /// Only sets the text; LateUpdate shows or hides the title bar from it.
    /// </summary>
    public void SetTopTitleOnMobile(string text)
    {
        UI_top_title.text = text;
    }

    public RectTransform IOS_Parus_button;
    /// <summary>
    /// Positioned in Awake. The anchors set there make these offsets relative to the left or right
    /// edge of the parent at half height.
    /// </summary>
    public RectTransform IOS_Parus;
    public RectTransform IOS_Zoom;
    public RectTransform IOS_Shoot;
    public RectTransform IOS_Amunition;
    public RectTransform IOS_AmunitionList;
    public RectTransform IOS_HPbar;
    public RectTransform IOS_ToMap;
    public RectTransform IOS_PickUp;

    private static H_Core.H_delegate ve;
}
