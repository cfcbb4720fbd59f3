/*
 * Runs the scripted tutorial as a state machine that advances frame by frame. Each LateUpdate
 * during main gameplay reads the static counter proc, runs the one branch that matches it, and
 * usually moves proc on once the player has done what the current task asks. Progress and
 * restrictions are kept in static fields, so the Lock_ and Allow_ flags and the completion flags
 * are shared by every instance and read through the class name, and LateUpdate re-applies several
 * of those locks to UI buttons on every frame. SetCurrentTask, SetExplanation and GenFightIcon
 * fill the task panel, the explanation panel and slot 0 of the fight bar. A highlight frame is
 * shrunk step by step and moved onto a target transform at the end of each frame. After the main
 * sequence, separate blocks driven by the float counter step run short tutorials for the team,
 * town, swimming, journal and market screens, while ExitTutorial and OnDisable undo locks and
 * destroy spawned objects.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Progress lives in public static fields rather than in the instance, so proc, step and the locks
/// keep their values when this component is disabled or re-created. The instance fields are mostly
/// scene references assigned in the Inspector, plus a few clones made at run time.
/// </summary>
public class TUT : MonoBehaviour
{
    /// <summary>
    /// Set to true by proc step 155 just before H_Core.STRICT_LOAD is called; nothing else in this
    /// class reads or clears it.
    /// </summary>
    public static bool signalpass;

    /// <summary>
    /// Step number of the main tutorial sequence, read by LateUpdate. Most branches act once and
    /// add 1. Values that match no branch, such as 1, 3, 7 or 28, leave proc unchanged, so the
    /// sequence pauses there until proc is changed from outside this method. Numbers like 480, 801,
    /// 804, 904, 1130, 1230, 1260, 1261, 1310 and 1350 are extra stages placed between two
    /// neighbouring steps.
    /// </summary>
    public static int proc;

    /// <summary>
    /// Cleared by ExitTutorial. The team part of the side tutorials sets it while its intro page is
    /// up and clears it again when that part ends.
    /// </summary>
    public static bool TUT_enabled;

    public static bool TUTOR_woner_rmv;

    /// <summary>
    /// Set to true at proc step 153 and saved right after. Awake jumps proc to 111 only while this
    /// is false, so once the flag is true the shooting segment is no longer entered from Awake.
    /// </summary>
    public static bool TUT_shooting;

    /// <summary>
    /// Switches on the team side-tutorial block near the end of LateUpdate; it is cleared only when
    /// the upgrade part of that block finishes.
    /// </summary>
    public static bool TUT_team_enabled;

    /// <summary>
    /// Completion flags of the team side tutorial. The block tests them as an else-if chain: mail
    /// first, then the team screen, then the upgrade part, then the tavern part. Only the first
    /// unfinished part runs on any frame.
    /// </summary>
    public static bool TUT_mail;

    public static bool TUT_team_main;

    public static bool TUT_team_toverna;

    public static bool TUT_team_upgrade;

    /// <summary>
    /// Switch and completion flag of the town side tutorial; the town block clears the switch and
    /// sets TUT_town_go once the ship reaches JanettaTown.
    /// </summary>
    public static bool TUT_town_enabled;

    public static bool TUT_town_go;

    /// <summary>
    /// Switch and completion flag of the swimming side tutorial; its last step sets TUT_swimming
    /// but leaves the switch on.
    /// </summary>
    public static bool TUT_swimming_enabled;

    public static bool TUT_swimming;

    /// <summary>
    /// Switch and completion flag of the journal side tutorial, changed together when the ship
    /// point reaches AmeliaTown.
    /// </summary>
    public static bool TUT_journal_enabled;

    public static bool TUT_journal;

    /// <summary>
    /// Switches on the market side-tutorial block, which runs its own steps on the shared step
    /// counter.
    /// </summary>
    public static bool TUT_market_enabled;

    public static bool TUT_market;

    public static bool TUT_battle_event;

    /// <summary>
    /// Set to false when the shooting segment starts at proc 113. While it is false, proc 1130
    /// steers the player's ship itself by writing Ship_RotationChange.
    /// </summary>
    public static bool TUT_controls_enable;

    public GameObject[] TutorDatas = new GameObject[0];

    public GameObject TutorData;

    /// <summary>
    /// Sprites shown in the multi-page tutorial windows, picked by fixed index. Index 14 is used by
    /// the journal step, so the array must hold at least 15 entries by then.
    /// </summary>
    public Sprite[] TutorImages;

    /// <summary>
    /// Hand pointer for the team screen, shown at team step 3 and hidden at step 5 or in OnDisable.
    /// </summary>
    public RectTransform TUT_hand_position;

    /// <summary>
    /// Hand hint for dragging the camera, shown during swimming step 1 until the camera's Rot_Z
    /// falls between 0 and 45.
    /// </summary>
    public GameObject TUT_hand_CameraMove;

    /// <summary>
    /// Parent layer for button clones. When a side tutorial wants one control to stand out, it
    /// enables this object, re-parents ButtonHighlight under it and places a copy of the real
    /// control inside it. When that step is done, the copy is destroyed and the layer hidden.
    /// </summary>
    public GameObject TutorImportant;

    /// <summary>
    /// The current button clone under TutorImportant. Only one exists at a time: each creation is
    /// guarded by a null check, and each cleanup destroys it and sets it back to null so a later
    /// step can make a new one. Because it is static, OnDisable and every instance see the same
    /// clone.
    /// </summary>
    public static GameObject TempObject;

    /// <summary>
    /// Second clone, used only in the tavern part when both crew action buttons are copied; it is
    /// destroyed together with TempObject.
    /// </summary>
    private GameObject TempObject2;

    /// <summary>
    /// Back button of the team screens; the team and tavern parts disable it while they run, and
    /// the team part highlights it when it finishes.
    /// </summary>
    public GameObject BackBTN;

    public static bool TutPause;

    /// <summary>
    /// Sub-step counter used by proc 1130 and by the team, town, swimming, journal and market
    /// blocks. It is a float compared with ==, which works because each value is assigned from a
    /// literal such as 2.1f or 41f, or changed by whole steps. Each block resets it to 0 when its
    /// part ends and relies on it being 0 when its switch is first turned on.
    /// </summary>
    public static float step;

    /// <summary>
    /// Hint lines for the shooting segment when newTUT_visual2 is false. They are picked with
    /// (int)step for steps 0 to 4 and shown as they are, without H_Localization.
    /// </summary>
    private string[] newtexts = new string[5] { "Нажмите на подсвеченную кнопку, чтобы зафиксировать камеру на врага.", "Поверните корабль так, чтоб навести поймать противника в прицел.", "Вы можете выстрелить, когда корабль находится в зоне прицеливания.", "Перезарядка отображается на кнопке выстрела.", "Дождитесь, пока иконка прицеливания не заполнится целиком. Тогда выстрел будет гораздо точнее." };

    /// <summary>
    /// Copy of TaskWindow made at proc 113 that floats next to the highlighted control during the
    /// older shooting hints; it is destroyed at hint step 5 or by ExitTutorial.
    /// </summary>
    private GameObject TutText;

    /// <summary>
    /// Camera align button. The shooting segment parks the highlight on it, and the older flow
    /// keeps it disabled until hint step 0.
    /// </summary>
    public GameObject CamAlignBtn;

    /// <summary>
    /// The menu button label and its shadow always receive the same text, localization key and
    /// scale: Tutorial_exit at 0.65 while the tutorial runs, and Tutorial at 0.9 after
    /// ExitTutorial.
    /// </summary>
    public Text MenuTutorBtnTitle;

    public Text MenuTutorBtnTitleShadow;

    /// <summary>
    /// Task panel. SetCurrentTask fills and shows it, and SetNoCurrentTask hides it. Steps 126 and
    /// 1261 flip the sign of its x position, and ExitTutorial makes x positive again.
    /// </summary>
    public GameObject TaskWindow;

    public Text TaskText;

    /// <summary>
    /// Explanation panel driven by SetExplanation and SetNoExplanation.
    /// </summary>
    public GameObject ExplWindow;

    public Text ExplText;

    /// <summary>
    /// Overlay objects that single steps show beside the task panel and hide again; ExitTutorial
    /// hides all of them.
    /// </summary>
    public GameObject ShrapnelAddon;

    public GameObject TeamAddon;

    public GameObject MapAddon1;

    public GameObject MapAddon2;

    public GameObject MapAddon3;

    /// <summary>
    /// Extra panels shown while the hire step (TeamSlide) or the storage step (TrumSlide) is
    /// running.
    /// </summary>
    public GameObject TeamSlide;

    public GameObject TrumSlide;

    /// <summary>
    /// Shrinking highlight frame. Steps set its size with Highlight_Size and point
    /// ButtonHighlightFallow at a transform. The last statement of LateUpdate copies that
    /// transform's position onto the frame every frame while the frame is active. A null follow
    /// target leaves the frame where a step placed it.
    /// </summary>
    public GameObject ButtonHighlight;

    public Transform ButtonHighlightFallow;

    /// <summary>
    /// Second highlight frame, used where two controls are marked together. It is positioned by
    /// direct writes and sized with Highlight_Size(2, ...).
    /// </summary>
    public GameObject ButtonHighlight2;

    public Transform ButtonHighlightFallow2;

    /// <summary>
    /// Quest description panel; the journal part waits for it to become active.
    /// </summary>
    public GameObject QuestDescription;

    /// <summary>
    /// Transforms of the controls that steps highlight or clone. Coord_Crewman_Upgrade is
    /// overwritten at run time by the upgrade part with the action button of an upgradable crewman.
    /// </summary>
    public Transform Coord_skillWrite;

    public Transform Coord_SwitchMap;

    public Transform Coord_SwitchMap_fromWrld;

    public Transform Coord_FracBtn;

    public Transform Coord_TeamBtn;

    public Transform Coord_TavernaBtn;

    public Transform Coord_Crewman_ActionBTN_0;

    public Transform Coord_Crewman_ActionBTN_1;

    public Transform Coord_Crewman_Upgrade;

    public Transform Coord_Skill;

    public Transform Coord_Artef;

    /// <summary>
    /// Effect objects switched on when the artefact button is revealed at proc 104.
    /// </summary>
    public GameObject[] Coord_ArtefFX;

    public Transform Coord_Equipment;

    public Transform Coord_StoreBtn;

    public Transform Coord_MoveAll;

    public Transform Coord_LootBtn;

    public Transform Coord_AmunChange;

    public Transform Coord_ShowOnMapToggle;

    public Transform Coord_MARKET;

    public Transform Coord_FirstQuest;

    public Transform Coord_Mail;

    /// <summary>
    /// Events found in Start by SaveIndex 1106 and 1302. The map steps read child objects of the
    /// visual component of their first SCR entry, so these must be set before proc 39 and proc 69
    /// run.
    /// </summary>
    public NewEvent LouisaIsland;

    public NewEvent QuietHarbour;

    /// <summary>
    /// Static locks read through the class name. LateUpdate enforces only some of them every frame:
    /// Lock_AmunitionChange, Lock_Podzorka_zoom, Lock_hireSalag, Lock_SpeedUp, Lock_MapExit,
    /// Lock_shoot, Lock_ThrowBtn, Lock_SellBtn, Lock_StorageBtn and Lock_Back. The rest are only
    /// set and cleared here.
    /// </summary>
    public static bool Lock_MapMovement;

    public static bool Lock_JournalCall;

    public static bool Lock_Artefacts;

    public static bool Lock_AmunitionChange;

    public static bool Lock_RMB_rot;

    public static bool Lock_zoom;

    public static bool Lock_firstPerson;

    public static bool Lock_Podzorka_zoom;

    /// <summary>
    /// Unlike the Lock_ flags, this one is true when the action is allowed. Steps 19, 29, 88 and
    /// 112 turn it on, and later steps turn it off again.
    /// </summary>
    public static bool Allow_PointSwim;

    public static bool Lock_RotationShip;

    public static bool Lock_shoot;
    
    public static bool Lock_enemy_shoot;

    public static bool Lock_canonRot;

    public static bool Lock_fracChange;

    public static bool Lock_ControllParus;

    public static bool Lock_Back;

    public static bool Lock_MapExit;

    public static bool Lock_SpeedUp;

    public static bool Lock_hireSalag;

    public static bool Lock_SellBtn;

    public static bool Lock_ThrowBtn;

    public static bool Lock_StorageBtn;

    public static bool Lock_CameraOnMap;

    /// <summary>
    /// Buttons hidden every frame at the end of LateUpdate while Lock_StorageBtn, Lock_SellBtn or
    /// Lock_ThrowBtn is set. Clearing the flag does not show them again here.
    /// </summary>
    public GameObject Lock_ToStorageBUTTON;

    public GameObject Lock_SellBUTTON;

    public GameObject Lock_ThrowBUTTON;

    /// <summary>
    /// Images whose raycastTarget is switched off and on to block or allow the move-all buttons
    /// during the storage steps.
    /// </summary>
    public GameObject Lock_MoveAllLeft;

    public GameObject Lock_MoveAllRight;

    /// <summary>
    /// Container of the ship configuration buttons. Steps hide every child and then re-show only
    /// the button they want pressed; ExitTutorial re-shows all children.
    /// </summary>
    public GameObject Lock_ShipConfig;

    /// <summary>
    /// Faction flag selector, hidden while locked and shown for the faction step.
    /// </summary>
    public GameObject Lock_FracFlagSelect2;

    /// <summary>
    /// Journal button whose Button component is disabled while Lock_JournalCall is set.
    /// </summary>
    public GameObject Lock_Journ;

    public GameObject Lock_FracChange_WRLD;

    /// <summary>
    /// Location prefabs and the instances spawned from them. Instances 1 and 2, and instance 4 when
    /// newTUT_visual2 is false, are moved by -NewGlobalMap.OFFSET after Instantiate. ExitTutorial
    /// destroys any that still exist.
    /// </summary>
    public GameObject Location_tutor1;

    private GameObject Location_tutor1_inited;

    public GameObject Location_tutor2;

    private GameObject Location_tutor2_inited;

    public GameObject Location_tutor3;

    private GameObject Location_tutor3_inited;

    public GameObject Location_tutor4;

    private GameObject Location_tutor4_inited;

    /// <summary>
    /// Enemy ships spawned for the two fights at proc 112 and proc 124; ExitTutorial destroys their
    /// game objects.
    /// </summary>
    public Ship EnemyTrain;

    public Ship EnemyOldGuy;

    /// <summary>
    /// Timer shared by all steps. Some steps count it up with Time.deltaTime and compare it with a
    /// limit; others preset it and count it down. A step that needs a fresh count resets it when it
    /// starts or when it hands over to the next step.
    /// </summary>
    public static float timerANY;

    /// <summary>
    /// Selects the newer flow. Awake jumps straight to proc 111, step 111 skips the wait for the
    /// third location, and this flag decides which proc 1130 branch runs. It starts true.
    /// </summary>
    public static bool newTUT = true;

    /// <summary>
    /// Selects the newer visuals of the shooting segment (camera sweep, stopped time, automatic
    /// turning) over the older hint-text flow. It also decides how proc 111 starts the fight and
    /// where location 4 is placed.
    /// </summary>
    public static bool newTUT_visual2 = true;

    /// <summary>
    /// Baseline snapshot for the checks that need an exact change. Despite its name, it holds
    /// different quantities at different steps: piastres at 56, XP point items at 64, the number of
    /// NONE-type items at 77, and the count of item 18 at 904.
    /// </summary>
    private int wasPiastres;

    public const string WasAutoRunPrefsKey = "WasAutoRunTutor";

    /// <summary>
    /// Map towns whose PointOnMap.mypos is the goal of the town and journal parts; they must be
    /// assigned before those parts run.
    /// </summary>
    public static GameObject JanettaTown;

    public static GameObject AmeliaTown;

    /// <summary>
    /// Markers shown while the town or journal part asks the player to sail to that town.
    /// </summary>
    public GameObject Location_tutor_Janetta;

    public GameObject Location_tutor_Amelia;

    /// <summary>
    /// Set in Awake; OnDisable and the journal part reach TutorImportant through it.
    /// </summary>
    public static TUT singletone;

    /// <summary>
    /// Gate used by the older shooting hints to switch between running the shrink animation and
    /// waiting for the player's action. It starts true.
    /// </summary>
    public static bool nextStep = true;

    /// <summary>
    /// Sets the size of highlight 1 or 2 in canvas units. Any other number does nothing, and a
    /// missing highlight object is skipped. Callers shrink a frame by reading its sizeDelta and
    /// passing it back 25 smaller each frame, so a frame starting at 750 reaches 100 after 26
    /// frames.
    /// </summary>
    public void Highlight_Size(int number, int x, int y)
    {
        if (number == 1 && (bool)ButtonHighlight)
        {
            ButtonHighlight.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
        }
        if (number == 2 && (bool)ButtonHighlight2)
        {
            ButtonHighlight2.GetComponent<RectTransform>().sizeDelta = new Vector2(x, y);
        }
    }

    /// <summary>
    /// Fills slot 0 of the fight bar as its only entry and shows it. Both callbacks of the slot are
    /// cleared first, so a delegate meant to fire when the icon is pressed must be assigned after
    /// this call, as proc 111 and proc 1230 do.
    /// </summary>
    public void GenFightIcon(bool allay, string title, float skiptime)
    {
        Events.Singletone.FightBAR_Delegate[0] = null;
        Events.Singletone.FightBAR_DelegateAuto[0] = null;
        int fractionIndex = 0;
        int num2 = -1;
        // Ally and enemy use different colour sets for the three skip bars; in both sets the
        // second bar takes colour 3 and the third bar takes colour 2.
        if (allay)
        {
            Events.Singletone.FightBAR_skip1[0].color = Events.Singletone.skipAllay1;
            Events.Singletone.FightBAR_skip2[0].color = Events.Singletone.skipAllay3;
            Events.Singletone.FightBAR_skip3[0].color = Events.Singletone.skipAllay2;
        }
        else
        {
            Events.Singletone.FightBAR_skip1[0].color = Events.Singletone.skipEnem1;
            Events.Singletone.FightBAR_skip2[0].color = Events.Singletone.skipEnem3;
            Events.Singletone.FightBAR_skip3[0].color = Events.Singletone.skipEnem2;
        }
        // All three bars start full and skipValue starts at 1. skiptime is stored as the skip
        // speed: the tutorial passes 0.35 for the pirates icon and 0 for the later fights.
        Events.Singletone.FightBAR_skip1[0].fillAmount = 1f;
        Events.Singletone.FightBAR_skip2[0].fillAmount = 1f;
        Events.Singletone.FightBAR_skip3[0].fillAmount = 1f;
        Events.Singletone.FightBAR_f1[0].gameObject.SetActive(true);
        // The flag always comes from FractionFlags[0] because fractionIndex is fixed at 0; the
        // second flag image and the auto toggle are hidden.
        Events.Singletone.FightBAR_f1[0].sprite = NewGlobalMap.singletone.FractionFlags[fractionIndex];
        Events.Singletone.FightBAR_skipValue[0] = 1f;
        Events.Singletone.FightBAR_skipSpeed[0] = skiptime;
        Events.Singletone.FightBAR_auto[0].SetActive(false);
        Events.Singletone.FightBAR_f2[0].gameObject.SetActive(false);
        // The title key is passed to H_Localization as both arguments.
        Events.Singletone.FightBAR_title[0].text = H_Localization.GetTextLang(title, title);
        Events.Singletone.FightBAR_icon[0].sprite = Events.Singletone.EventsIcons[4];
        // Only one slot is counted as active. The slot starts at an appear offset of -145 with a
        // target of 50 and no sideways slide. Its rect is placed at those start values right away,
        // so it does not appear at a position left over from an earlier use.
        Events.FightBAR_cnt = 1;
        Events.Singletone.FightBAR_appearCURR[0] = -145f;
        Events.Singletone.FightBAR_appearTARG[0] = 50f;
        Events.Singletone.FightBAR_slide_CURR[0] = 0f;
        Events.Singletone.FightBAR_slide_TARG[0] = 0f;
        Events.Singletone.FightBAR_rect[0].anchoredPosition = new Vector2(Events.Singletone.FightBAR_slide_CURR[0], Events.Singletone.FightBAR_appearCURR[0]);
        Events.Singletone.FightBAR[0].SetActive(true);
        Events.Singletone.FightBAR_icon[0].GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Shows a localized task line. '#' becomes a line break. Each digit 1 to 4 is replaced by the
    /// name of the key bound at the given index of H_Settings KeysArray, and a key argument of -1
    /// skips that digit. '{' and '}' become a colour rich-text tag, and the word Alpha is removed.
    /// For example, if KeysArray[22] holds KeyCode.Alpha5, passing key1 = 22 turns every '1' into
    /// Alpha5 and then into 5.
    /// </summary>
    public void SetCurrentTask(string task, int key1 = -1, int key2 = -1, int key3 = -1, int key4 = -1)
    {
        string localizedTask = H_Localization.GetTextLang(task, string.Empty).Replace('#', '\n');
        // Each entry of KeysArray is cast to KeyCode, and ToString gives the key's enum name.
        if (key1 != -1)
        {
            localizedTask = localizedTask.Replace("1", ((KeyCode)H_Settings.singletone.KeysArray[key1]).ToString());
        }
        if (key2 != -1)
        {
            localizedTask = localizedTask.Replace("2", ((KeyCode)H_Settings.singletone.KeysArray[key2]).ToString());
        }
        if (key3 != -1)
        {
            localizedTask = localizedTask.Replace("3", ((KeyCode)H_Settings.singletone.KeysArray[key3]).ToString());
        }
        if (key4 != -1)
        {
            localizedTask = localizedTask.Replace("4", ((KeyCode)H_Settings.singletone.KeysArray[key4]).ToString());
        }
        // Braces mark highlighted words. The colour tag is applied after the key substitution, so
        // a key name can sit inside the coloured part.
        localizedTask = localizedTask.Replace("{", "<color=#B21200FF>");
        localizedTask = localizedTask.Replace("}", "</color>");
        // Alpha is removed last, after all substitutions, so number-row keys read as bare digits.
        localizedTask = localizedTask.Replace("Alpha", string.Empty);
        TaskText.text = localizedTask;
        TaskWindow.SetActive(true);
    }

    /// <summary>
    /// Shows a localized explanation with the same '#' and brace handling as SetCurrentTask, but
    /// without key substitution. The panel sits at y 40.5 by default; Upped moves it to y 150, as
    /// step 25 requests.
    /// </summary>
    public void SetExplanation(string task, bool Upped = false)
    {
        string localizedExplanation = H_Localization.GetTextLang(task, string.Empty).Replace('#', '\n');
        localizedExplanation = localizedExplanation.Replace("{", "<color=#B21200FF>");
        localizedExplanation = localizedExplanation.Replace("}", "</color>");
        ExplText.text = localizedExplanation;
        ExplWindow.SetActive(true);
        if (!Upped)
        {
            ExplWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(16.00002f, 40.5f);
            return;
        }
        float uppedPositionY = 150f;
        ExplWindow.GetComponent<RectTransform>().anchoredPosition = new Vector2(16.00002f, uppedPositionY);
    }

    /// <summary>
    /// Hides the explanation panel and leaves its text as it was.
    /// </summary>
    public void SetNoExplanation()
    {
        ExplWindow.SetActive(false);
    }

    /// <summary>
    /// Hides the task panel and leaves its text as it was.
    /// </summary>
    public void SetNoCurrentTask()
    {
        TaskWindow.SetActive(false);
    }

    /// <summary>
    /// Registers this instance as singletone. With the newer flow on and the shooting segment not
    /// yet marked done, proc is moved straight to 111, so steps 0 to 110 are passed over in that
    /// case.
    /// </summary>
    private void Awake()
    {
        singletone = this;
        if (newTUT && !TUT_shooting)
        {
            proc = 111;
        }
    }

    /// <summary>
    /// Looks up the two map events by SaveIndex in Events.Singletone.NewEventsList. Each loop stops
    /// at its first match; if nothing matches, the field keeps its Inspector value.
    /// </summary>
    private void Start()
    {
        foreach (NewEvent newEvents in Events.Singletone.NewEventsList)
        {
            if (newEvents.SaveIndex == 1106)
            {
                LouisaIsland = newEvents;
                break;
            }
        }
        foreach (NewEvent newEvents2 in Events.Singletone.NewEventsList)
        {
            if (newEvents2.SaveIndex == 1302)
            {
                QuietHarbour = newEvents2;
                break;
            }
        }
    }

    /// <summary>
    /// Hides visuals that could otherwise stay on screen when this component stops: the first
    /// highlight, both town markers and both hands. Every config button that has a Button component
    /// is made interactable again, which undoes the swimming part's lock. The lock flags are not
    /// reset here; ExitTutorial does that.
    /// </summary>
    private void OnDisable()
    {
        ButtonHighlight.SetActive(false);
        Location_tutor_Janetta.SetActive(false);
        Location_tutor_Amelia.SetActive(false);
        TUT_hand_position.gameObject.SetActive(false);
        TUT_hand_CameraMove.gameObject.SetActive(false);
        // Entries without a Button component are skipped, so the loop only touches real buttons.
        for (int i = 0; i < ConfigPanel.Singleton.buttonsCONFIG.Length; i++)
        {
            if (ConfigPanel.Singleton.buttonsCONFIG[i].GetComponent<Button>() != null)
            {
                ConfigPanel.Singleton.buttonsCONFIG[i].GetComponent<Button>().interactable = true;
            }
        }
        // The static clone is destroyed and its layer hidden, so it does not outlive this
        // component.
        if (TempObject != null)
        {
            singletone.TutorImportant.SetActive(false);
            UnityEngine.Object.Destroy(TempObject);
            TempObject = null;
        }
    }

    /// <summary>
    /// Undoes what the main sequence locked or spawned. It clears the locks, re-enables the buttons
    /// that steps disabled, restores hidden panels and raycast targets, destroys the spawned
    /// locations, the enemy ships and the hint copy, and resets the menu label to Tutorial. proc
    /// and step are not reset, so the state machine stays where it stopped.
    /// </summary>
    public void ExitTutorial()
    {
        MapAddon1.SetActive(false);
        MapAddon2.SetActive(false);
        MapAddon3.SetActive(false);
        // Steps 126 and 1261 flip the sign of the task panel's x to move it across the screen.
        // Taking the absolute value here puts the panel back on the positive side, whichever state
        // it was left in.
        Vector3 position = TaskWindow.transform.position;
        if (position.x < 0f)
        {
            position.x = 0f - position.x;
        }
        TaskWindow.transform.position = position;
        ShrapnelAddon.SetActive(false);
        TeamAddon.SetActive(false);
        // The first child of the back button carries the Button that the Lock_Back pass disables
        // every frame, so that Button is re-enabled here along with clearing the flag.
        ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
        TUT_enabled = false;
        H_Network.singletone.MAIN_button.SetActive(true);
        H_Network.singletone.MAIN_button_region.SetActive(true);
        Lock_MapMovement = false;
        Lock_JournalCall = false;
        Lock_FracFlagSelect2.SetActive(true);
        ButtonHighlight.SetActive(false);
        Lock_Journ.GetComponent<Button>().interactable = true;
        Lock_zoom = false;
        Lock_firstPerson = false;
        Lock_RMB_rot = false;
        Lock_ControllParus = false;
        NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;
        Lock_Podzorka_zoom = false;
        NewControlling.singletone.BTTN_ZOOM.GetComponent<Button>().interactable = true;
        Lock_RotationShip = false;
        // Each spawned object is checked before Destroy because a step may already have destroyed
        // it.
        if (Location_tutor1_inited != null)
        {
            UnityEngine.Object.Destroy(Location_tutor1_inited);
        }
        if (Location_tutor2_inited != null)
        {
            UnityEngine.Object.Destroy(Location_tutor2_inited);
        }
        if (Location_tutor3_inited != null)
        {
            UnityEngine.Object.Destroy(Location_tutor3_inited);
        }
        if (Location_tutor4_inited != null)
        {
            UnityEngine.Object.Destroy(Location_tutor4_inited);
        }
        // The enemies are destroyed through their game objects, which removes the whole ship
        // rather than only the Ship component.
        if (EnemyTrain != null)
        {
            UnityEngine.Object.Destroy(EnemyTrain.gameObject);
        }
        if (EnemyOldGuy != null)
        {
            UnityEngine.Object.Destroy(EnemyOldGuy.gameObject);
        }
        // Resets the shared timer and the remaining gameplay locks, and restores the shoot button
        // together with both of its child indicators.
        timerANY = 0f;
        Allow_PointSwim = false;
        Lock_shoot = false;
        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);
        Lock_canonRot = false;
        NewControlling.singletone.CanonRotation_text.transform.parent.gameObject.SetActive(true);
        Lock_MapExit = false;
        NEW_UI_aditional.singletne.UI_SwitchToMap.transform.GetChild(0).GetComponent<Button>().interactable = true;
        Lock_SpeedUp = false;
        Lock_Back = false;
        Lock_ShipConfig.SetActive(true);
        // Re-shows every config child, since steps hide all of them and reveal one at a time.
        for (int i = 0; i < Lock_ShipConfig.transform.childCount; i++)
        {
            Lock_ShipConfig.transform.GetChild(i).gameObject.SetActive(true);
        }
        Coord_SwitchMap.gameObject.SetActive(true);
        TeamSlide.SetActive(false);
        TrumSlide.SetActive(false);
        Lock_hireSalag = false;
        // Restores clicks on all crew slot images and on every category image of storage, hold and
        // market, which the team and storage steps switched off. Storage and hold category 8 and
        // market category 9 get their Button back too, since step 0 disabled them.
        Team_managment_new.singletone.team_hire[0].transform.GetChild(0).GetComponent<Button>().interactable = true;
        for (int j = 0; j < Team_managment_new.singletone.team_abor.Length; j++)
        {
            Team_managment_new.singletone.team_abor[j].raycastTarget = true;
            Team_managment_new.singletone.team_case[j].raycastTarget = true;
            Team_managment_new.singletone.team_paru[j].raycastTarget = true;
        }
        for (int k = 0; k < Trum_managment_new.singletone.Storage_Categories.Length; k++)
        {
            Trum_managment_new.singletone.Storage_Categories[k].GetComponent<Image>().raycastTarget = true;
        }
        for (int l = 0; l < Trum_managment_new.singletone.Trum_Categories.Length; l++)
        {
            Trum_managment_new.singletone.Trum_Categories[l].GetComponent<Image>().raycastTarget = true;
        }
        for (int m = 0; m < Trum_managment_new.singletone.Market_Categories.Length; m++)
        {
            Trum_managment_new.singletone.Market_Categories[m].GetComponent<Image>().raycastTarget = true;
        }
        Trum_managment_new.singletone.Storage_Categories[8].GetComponent<Button>().interactable = true;
        Trum_managment_new.singletone.Trum_Categories[8].GetComponent<Button>().interactable = true;
        Trum_managment_new.singletone.Market_Categories[9].GetComponent<Button>().interactable = true;
        Lock_MoveAllLeft.GetComponent<Image>().raycastTarget = true;
        Lock_MoveAllRight.GetComponent<Image>().raycastTarget = true;
        Lock_SellBtn = false;
        Lock_ThrowBtn = false;
        Lock_StorageBtn = false;
        for (int n = 0; n < ConfigPanel.Singleton.AllSlots_New.Length; n++)
        {
            ConfigPanel.Singleton.AllSlots_New[n].GetComponent<Image>().raycastTarget = true;
        }
        Lock_Artefacts = false;
        Lock_AmunitionChange = false;
        Coord_AmunChange.GetComponent<Button>().interactable = true;
        // Both labels receive the current text and also the localization key on their
        // H_locaHolder, so both stay tied to the Tutorial key.
        Text menuTutorBtnTitleShadow = MenuTutorBtnTitleShadow;
        string textLang = H_Localization.GetTextLang("Tutorial", string.Empty);
        MenuTutorBtnTitle.text = textLang;
        menuTutorBtnTitleShadow.text = textLang;
        MenuTutorBtnTitle.GetComponent<H_locaHolder>().LocaLink = "Tutorial";
        MenuTutorBtnTitleShadow.GetComponent<H_locaHolder>().LocaLink = "Tutorial";
        Vector3 localScale = new Vector3(0.9f, 0.9f, 1f);
        MenuTutorBtnTitle.transform.localScale = localScale;
        MenuTutorBtnTitleShadow.transform.localScale = localScale;
        if ((bool)TutText)
        {
            UnityEngine.Object.Destroy(TutText);
        }
        if ((bool)ButtonHighlight2)
        {
            ButtonHighlight2.SetActive(false);
        }
        TutPause = false;
        Lock_enemy_shoot = false;
        // With the newer flow, the journal button is anchored to the bottom-left corner and its
        // first child is placed at a fixed offset from that corner.
        if (newTUT)
        {
            NEW_UI_aditional.singletne.UI_journBtn.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
            NEW_UI_aditional.singletne.UI_journBtn.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
            NEW_UI_aditional.singletne.UI_journBtn.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(36.4f, 132.6f);
        }
    }

    /// <summary>
    /// Does all the per-frame work, and only during main gameplay. The order matters. First the
    /// ammo, zoom, hire, speed-up, map-exit and shoot locks are pushed onto their UI. Then the one
    /// branch matching proc runs, then the side tutorials run for each switch that is on. Then the
    /// throw, sell, storage and back locks are applied, and last the highlight is moved onto its
    /// target. As a LateUpdate, it runs after every Update of the frame.
    /// </summary>
    private void LateUpdate()
    {
        if (H_Core.Main_Gameplay)
        {
            // Locks are re-applied every frame rather than once, so a button that another script
            // re-enables stays disabled while its flag is set. Clearing a flag does not re-enable
            // the button; the unlocking step does that itself.
            if (Lock_AmunitionChange)
            {
                Coord_AmunChange.GetComponent<Button>().interactable = false;
            }
            if (Lock_Podzorka_zoom)
            {
                NewControlling.singletone.BTTN_ZOOM.GetComponent<Button>().interactable = false;
            }
            if (Lock_hireSalag)
            {
                Team_managment_new.singletone.hire_salag.SetActive(false);
            }
            if (Lock_SpeedUp)
            {
                NEW_UI_aditional.singletne.UI_fight_victory_speedUP.SetActive(false);
            }
            // The map-exit button is the only one written in both directions every frame, taken
            // directly from !Lock_MapExit.
            NEW_UI_aditional.singletne.UI_SwitchToMap.transform.GetChild(0).GetComponent<Button>().interactable = !Lock_MapExit;
            // While Lock_shoot is set, the shoot button is disabled and its children 1 and 2 are
            // hidden; steps that unlock shooting turn them back on explicitly.
            if (Lock_shoot)
            {
                NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = false;
                NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(false);
                NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(false);
            }
            // skipStep is never changed in this method, so each "skipStep ||" test below depends
            // only on its other condition.
            bool skipStep = false;
            // Step 0 puts the game into full tutorial mode. The camera leaves first person at zoom
            // 3, the menu label becomes Tutorial_exit, and nearly every control is locked before
            // text window t0 opens. proc becomes 1, which has no branch here, so the sequence
            // waits at 1.
            if (proc == 0)
            {
                Auto_camera.singletone.MainCamera.Exit_firstPerson();
                Auto_camera.singletone.MainCamera.Zoom = 3f;
                Auto_camera.singletone.MainCamera.Zoom_targ = 3f;
                MapAddon1.SetActive(false);
                MapAddon2.SetActive(false);
                MapAddon3.SetActive(false);
                Text menuTutorBtnTitleShadow = MenuTutorBtnTitleShadow;
                string textLang = H_Localization.GetTextLang("Tutorial_exit", string.Empty);
                MenuTutorBtnTitle.text = textLang;
                menuTutorBtnTitleShadow.text = textLang;
                MenuTutorBtnTitle.GetComponent<H_locaHolder>().LocaLink = "Tutorial_exit";
                MenuTutorBtnTitleShadow.GetComponent<H_locaHolder>().LocaLink = "Tutorial_exit";
                // The smaller scale keeps the longer exit label at 0.65, against 0.9 for the
                // normal label.
                Vector3 localScale = new Vector3(0.65f, 0.65f, 1f);
                MenuTutorBtnTitle.transform.localScale = localScale;
                MenuTutorBtnTitleShadow.transform.localScale = localScale;
                proc++;
                SetNoCurrentTask();
                SetNoExplanation();
                ShrapnelAddon.SetActive(false);
                TeamAddon.SetActive(false);
                Lock_MapMovement = true;
                H_Network.singletone.MAIN_button.SetActive(false);
                H_Network.singletone.MAIN_button_region.SetActive(false);
                Lock_FracFlagSelect2.SetActive(false);
                Lock_JournalCall = true;
                Lock_Journ.GetComponent<Button>().interactable = false;
                Lock_zoom = true;
                Lock_firstPerson = true;
                Lock_RMB_rot = true;
                Lock_Podzorka_zoom = true;
                Allow_PointSwim = false;
                Lock_RotationShip = true;
                Lock_shoot = true;
                Lock_canonRot = true;
                Lock_MapExit = true;
                Lock_SpeedUp = true;
                Lock_hireSalag = true;
                Team_managment_new.singletone.team_hire[0].transform.GetChild(0).GetComponent<Button>().interactable = false;
                Lock_SellBtn = true;
                Lock_StorageBtn = false;
                Lock_Artefacts = true;
                Lock_AmunitionChange = true;
                NewControlling.singletone.CanonRotation_text.transform.parent.gameObject.SetActive(false);
                Trum_managment_new.singletone.Storage_Categories[8].GetComponent<Button>().interactable = false;
                Trum_managment_new.singletone.Trum_Categories[8].GetComponent<Button>().interactable = false;
                Trum_managment_new.singletone.Market_Categories[9].GetComponent<Button>().interactable = false;
                Lock_ControllParus = true;
                // Current and target speed are both zeroed in one chained assignment, and the
                // point target and its trail particles are cleared, so the ship stands still when
                // the tutorial begins.
                T_Core.MyShip.Ship_CurrentSpeed = (T_Core.MyShip.Ship_TargetSpeed = 0f);
                NewControlling.PointTarget = false;
                NewControlling.singletone.TrackHlight.enableEmission = false;
                NewControlling.singletone.TrackHlight.Clear();
                NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                Lock_FracFlagSelect2.SetActive(false);
                Lock_ShipConfig.SetActive(false);
                Coord_SwitchMap.gameObject.SetActive(true);
                // The text windows t0 to t30 all use this form: a key, 0, and no texts or icons.
                // The multi-page form with text and sprite arrays is used by the mobile steps.
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t0", 0, null, null, string.Empty);
            }
            else if (proc == 2)
            {
                // Shows text t1 and waits at 3.
                proc++;
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t1", 0, null, null, string.Empty);
            }
            else if (proc == 4)
            {
                // Asks the player to use the map button: the highlight follows Coord_SwitchMap and
                // the ship is stopped again.
                proc++;
                SetCurrentTask("task1_mob");
                T_Core.MyShip.Ship_CurrentSpeed = (T_Core.MyShip.Ship_TargetSpeed = 0f);
                ButtonHighlightFallow = Coord_SwitchMap;
                ButtonHighlight.SetActive(true);
            }
            else if (proc == 5)
            {
                // Waits for the map to be closed, then spawns the first location, shifted by
                // -NewGlobalMap.OFFSET like the other map-based spawns.
                if (!NewGlobalMap.MapShowed)
                {
                    proc++;
                    T_Core.MyShip.Ship_CurrentSpeed = (T_Core.MyShip.Ship_TargetSpeed = 0f);
                    ButtonHighlight.SetActive(false);
                    Location_tutor1_inited = UnityEngine.Object.Instantiate(Location_tutor1);
                    Location_tutor1_inited.transform.position -= NewGlobalMap.OFFSET;
                    SetNoCurrentTask();
                }
            }
            else if (proc == 6)
            {
                // Shows text t2 and waits at 7.
                proc++;
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t2", 0, null, null, string.Empty);
            }
            else if (proc == 8)
            {
                // This task uses four key slots: '1' to '4' in task2_mob are replaced by the keys
                // bound at KeysArray indices 22, 24, 26 and 28.
                proc++;
                SetCurrentTask("task2_mob", 22, 24, 26, 28);
            }
            else if (proc == 9)
            {
                // Counts time only while the camera is turning, that is while Rot_X is more than
                // 0.01 from its target and less than 180 away. After 2 seconds of turning in
                // total, about 120 frames at 60 fps, the task closes. Pauses between turns do not
                // reset the count.
                if (Mathf.Abs(H_camera.CurCamera.Rot_X - H_camera.CurCamera.Targ_Rot_X) > 0.01f)
                {
                    if (Mathf.Abs(H_camera.CurCamera.Rot_X - H_camera.CurCamera.Targ_Rot_X) < 180f)
                    {
                        timerANY += Time.deltaTime;
                    }
                }
                if (skipStep || timerANY > 2f)
                {
                    timerANY = 0f;
                    SetNoCurrentTask();
                    proc++;
                }
            }
            else if (proc == 10)
            {
                // Waits 2 seconds, then jumps to 13, passing over 11 and 12, and frees
                // right-button rotation.
                timerANY += Time.deltaTime;
                if (skipStep || timerANY > 2f)
                {
                    proc = 13;
                    timerANY = 0f;
                    Lock_RMB_rot = false;
                }
            }
            else if (proc == 11)
            {
                // The timer is raised to 1 the first time mouse camera movement is seen, and until
                // then it stays below 0.5, so nothing counts. From 1 it counts up, and the step
                // ends at 4, about 3 seconds after the first movement.
                if (H_input.MouseMoveCam_ON && timerANY <= 0.5f)
                {
                    timerANY = 1f;
                }
                if (timerANY >= 0.5f && timerANY < 5f)
                {
                    timerANY += Time.deltaTime;
                    if (skipStep || timerANY >= 4f)
                    {
                        timerANY = 0f;
                        SetNoCurrentTask();
                        proc++;
                    }
                }
            }
            else if (proc == 12)
            {
                // Waits 1.5 seconds from whatever value the timer already has.
                timerANY += Time.deltaTime;
                if (skipStep || timerANY > 1.5f)
                {
                    proc++;
                }
            }
            else if (proc == 13)
            {
                // Frees zooming and resets the timer for the zoom check.
                proc++;
                SetCurrentTask("task4_mob");
                timerANY = 0f;
                Lock_zoom = false;
            }
            else if (proc == 14)
            {
                // Counts time while the zoom differs from its target by more than 0.1, meaning a
                // zoom is in progress; 1 second of zooming completes the step.
                if (Mathf.Abs(H_camera.CurCamera.Zoom - H_camera.CurCamera.Zoom_targ) > 0.1f)
                {
                    timerANY += Time.deltaTime;
                }
                if (skipStep || timerANY > 1f)
                {
                    proc++;
                    SetNoCurrentTask();
                    timerANY = 0f;
                }
            }
            else if (proc == 15)
            {
                // After a 2 second pause, unlocks the Lock_Podzorka_zoom button, makes it
                // interactable and highlights it.
                timerANY += Time.deltaTime;
                if (skipStep || timerANY > 2f)
                {
                    proc++;
                    SetCurrentTask("task5_mob");
                    timerANY = 0f;
                    Lock_Podzorka_zoom = false;
                    NewControlling.singletone.BTTN_ZOOM.GetComponent<Button>().interactable = true;
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.BTTN_ZOOM.transform;
                }
            }
            else if (proc == 16)
            {
                // Waits for NewControlling.zoom to turn on, then shows explanation 1.
                if (skipStep || NewControlling.zoom)
                {
                    ButtonHighlight.SetActive(false);
                    SetExplanation("explain1");
                    proc++;
                }
            }
            else if (proc == 17)
            {
                // Keeps the highlight on only while zoom is off, so it points back at the button
                // if the player leaves zoom early. The step ends once every ship marked IsTower
                // has Spoted_weak_areas; with no tower in ShipsArray, the test passes at once.
                if (NewControlling.zoom)
                {
                    ButtonHighlight.SetActive(false);
                }
                else
                {
                    ButtonHighlight.SetActive(true);
                }
                bool allTowerWeakAreasSpotted = true;
                for (int i = 0; i < Ship.ShipsArray.Length; i++)
                {
                    if (Ship.ShipsArray[i].GetComponent<Ship>().IsTower && !Ship.ShipsArray[i].GetComponent<Ship>().Spoted_weak_areas)
                    {
                        allTowerWeakAreasSpotted = false;
                        break;
                    }
                }
                if (skipStep || allTowerWeakAreasSpotted)
                {
                    ButtonHighlight.SetActive(false);
                    proc++;
                    SetCurrentTask("task6_mob");
                    SetNoExplanation();
                }
            }
            else if (proc == 18)
            {
                // Waits for zoom to be turned off again.
                if (skipStep || !NewControlling.zoom)
                {
                    proc++;
                    timerANY = 0f;
                    SetNoCurrentTask();
                }
            }
            else if (proc == 19)
            {
                // After 1.5 seconds, spawns the second location as the goal for point swimming,
                // leaves mouse look and allows point swimming.
                timerANY += Time.deltaTime;
                if (skipStep || timerANY > 1.5f)
                {
                    SetCurrentTask("task7_mob");
                    timerANY = 0f;
                    Location_tutor2_inited = UnityEngine.Object.Instantiate(Location_tutor2);
                    Location_tutor2_inited.transform.position -= NewGlobalMap.OFFSET;
                    NewControlling.singletone.ExitMouseLook();
                    Allow_PointSwim = true;
                    proc++;
                }
            }
            else if (proc == 20)
            {
                // Completes as soon as a point target is set. The goal location is destroyed and
                // point swimming is blocked again.
                if (skipStep || NewControlling.PointTarget)
                {
                    UnityEngine.Object.Destroy(Location_tutor2_inited);
                    Allow_PointSwim = false;
                    SetNoCurrentTask();
                    proc++;
                }
            }
            else if (proc == 21)
            {
                // Waits until the ship has no target speed and its current speed is below 0.55,
                // then snaps the speed to 0 and frees ship rotation.
                if (skipStep || (T_Core.MyShip.Ship_TargetSpeed == 0f && T_Core.MyShip.Ship_CurrentSpeed < 0.55f))
                {
                    T_Core.MyShip.Ship_CurrentSpeed = 0f;
                    SetCurrentTask("task8_mob");
                    Lock_RotationShip = false;
                    proc++;
                }
            }
            else if (proc == 22)
            {
                // Finishes when the first target of either side's telegraph is the object with
                // UniqueID 13920. Each side is null-checked before its ID is read. Rotation is
                // locked again afterwards.
                if (skipStep || (T_Core.MyShip.Telegraph_LEFT.MyTargets[0] != null && T_Core.MyShip.Telegraph_LEFT.MyTargets[0].UniqueID == 13920) || (T_Core.MyShip.Telegraph_RIGHT.MyTargets[0] != null && T_Core.MyShip.Telegraph_RIGHT.MyTargets[0].UniqueID == 13920))
                {
                    SetNoCurrentTask();
                    proc++;
                    Lock_RotationShip = true;
                }
            }
            else if (proc == 23)
            {
                // Waits until aiming precision on either side reaches
                // NewControlling.PrecissionShootTime, then unlocks, restores and highlights the
                // shoot button.
                if (skipStep || T_Core.MyShip.PrecissionTime_LEFT >= NewControlling.PrecissionShootTime || T_Core.MyShip.PrecissionTime_RIGHT >= NewControlling.PrecissionShootTime)
                {
                    Lock_shoot = false;
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);
                    SetCurrentTask("task9_mob");
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform;
                    SetExplanation("explain2");
                    proc++;
                }
            }
            else if (proc == 24)
            {
                // Ends when at least one tower is DEFEATED; the loop stops at the first one found.
                bool towerDefeated = false;
                for (int j = 0; j < Ship.ShipsArray.Length; j++)
                {
                    if (Ship.ShipsArray[j].GetComponent<Ship>().IsTower && Ship.ShipsArray[j].GetComponent<Ship>().DEFEATED)
                    {
                        towerDefeated = true;
                        break;
                    }
                }
                if (skipStep || towerDefeated)
                {
                    ButtonHighlight.SetActive(false);
                    Lock_firstPerson = false;
                    SetNoExplanation();
                    SetCurrentTask("task10_mob");
                    proc++;
                }
            }
            else if (proc == 25)
            {
                // Waits for first-person view, then locks zoom, frees cannon rotation and
                // highlights its control. The explanation is shown in the raised position.
                if (skipStep || Auto_camera.FirstPerson)
                {
                    Lock_zoom = true;
                    proc++;
                    SetCurrentTask("task11_mob");
                    SetExplanation("explain3", Upped: true);
                    Lock_canonRot = false;
                    NewControlling.singletone.CanonRotation_text.transform.parent.gameObject.SetActive(true);
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.CanonRotation_text.transform;
                }
            }
            else if (proc == 26)
            {
                // Unlike step 24, this waits until no tower is left undefeated, so every tower
                // must fall.
                bool towerStillStanding = false;
                for (int k = 0; k < Ship.ShipsArray.Length; k++)
                {
                    if (Ship.ShipsArray[k].GetComponent<Ship>().IsTower && !Ship.ShipsArray[k].GetComponent<Ship>().DEFEATED)
                    {
                        towerStillStanding = true;
                        break;
                    }
                }
                if (skipStep || !towerStillStanding)
                {
                    SetNoCurrentTask();
                    SetNoExplanation();
                    ButtonHighlight.SetActive(false);
                    proc++;
                }
            }
            else if (proc == 27)
            {
                // Shows text t3 and waits at 28.
                proc++;
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t3", 0, null, null, string.Empty);
            }
            else if (proc == 29)
            {
                // Hands sailing back to the player: rotation, sail control, zoom and point
                // swimming are unlocked, and the speed toggle is highlighted.
                SetCurrentTask("task12_mob");
                SetExplanation("explain4");
                Lock_RotationShip = false;
                Lock_ControllParus = false;
                Lock_zoom = false;
                Allow_PointSwim = true;
                NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = NewControlling.singletone.SpeedToggle_Icon.transform;
                proc++;
            }
            else if (proc == 30)
            {
                // Measures the distance from a fixed world point (31.41, 6, -85.13), shifted by
                // -OFFSET like the spawned locations. Once the ship is more than 15 units away,
                // sailing is locked again, the sails are set to 0 and first person is left if
                // active. For example, with a zero OFFSET, a ship at (31.41, 6, -100.2) is 15.07
                // away and passes.
                Vector3 pointToShip = T_Core.MyShip.transform.position - (new Vector3(31.41f, 6f, -85.13f) - NewGlobalMap.OFFSET);
                float magnitude = pointToShip.magnitude;
                if (skipStep || magnitude > 15f)
                {
                    proc++;
                    SetNoCurrentTask();
                    SetNoExplanation();
                    ButtonHighlight.SetActive(false);
                    NewControlling.singletone.SetParusSpeed(0f);
                    Lock_ControllParus = true;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                    Allow_PointSwim = false;
                    Lock_zoom = false;
                    Lock_firstPerson = false;
                    if (Auto_camera.FirstPerson)
                    {
                        H_camera.CurCamera.Exit_firstPerson();
                    }
                }
            }
            else if (proc == 31)
            {
                // A 1.5 second pause before text t4; unlike most timed steps, there is no skip
                // test here.
                timerANY += Time.deltaTime;
                if (timerANY > 1.5f)
                {
                    timerANY = 0f;
                    proc++;
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t4", 0, null, null, string.Empty);
                }
            }
            else if (proc == 33)
            {
                // Shows the faction flag selector and highlights the world faction-change button.
                SetCurrentTask("task13");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Lock_FracChange_WRLD.transform;
                proc++;
                Lock_FracFlagSelect2.SetActive(true);
            }
            else if (proc == 34)
            {
                // Hides the highlight while the item list is open. The step ends when the ship's
                // FracIndex is 0 and the list is closed again.
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)
                {
                    ButtonHighlight.SetActive(false);
                }
                else
                {
                    ButtonHighlight.SetActive(true);
                }
                if (T_Core.MyShip.FracIndex == 0 && !ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)
                {
                    proc++;
                    SetNoCurrentTask();
                    Lock_FracFlagSelect2.SetActive(false);
                    ButtonHighlight.SetActive(false);
                }
            }
            else if (proc == 35)
            {
                // Shows text t5 and waits at 36.
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t5", 0, null, null, string.Empty);
                proc++;
            }
            else if (proc == 37)
            {
                // Sends the player to the map through the in-world map button. The other map
                // button is hidden and map exit is unlocked.
                SetCurrentTask("task14_mob");
                ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(false);
                Lock_MapExit = false;
                proc++;
            }
            else if (proc == 38)
            {
                // Once the map is shown, removes the first location if it still exists.
                if (NewGlobalMap.MapShowed)
                {
                    if (Location_tutor1_inited != null)
                    {
                        UnityEngine.Object.Destroy(Location_tutor1_inited);
                    }
                    proc++;
                    ButtonHighlight.SetActive(false);
                }
            }
            else if (proc == 39)
            {
                // Frees map movement, shows map addons 1 and 3, and turns on child 4 of the Louisa
                // island visual, both the object and its SpriteRenderer.
                SetCurrentTask("task15");
                SetExplanation("explain5");
                MapAddon1.SetActive(true);
                MapAddon3.SetActive(true);
                Lock_MapMovement = false;
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                proc++;
            }
            else if (proc == 40)
            {
                // Child 4 is switched on again on every frame of steps 40 to 43. The selection
                // must be dropped on the island. While the player is not dragging and the
                // selection is more than about 0.077 map units away (squared distance 0.006), the
                // drawn track is cleared; once it is closer, the step ends.
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                float sqrMagnitude = (NewGlobalMap.singletone.MySelection.transform.position - LouisaIsland.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (!NewGlobalMap.DraggingFlag)
                {
                    if (sqrMagnitude > 0.006f)
                    {
                        NewGlobalMap.ClearMapTrack();
                    }
                    else
                    {
                        SetNoExplanation();
                        timerANY = 0f;
                        proc++;
                    }
                }
            }
            else if (proc == 41)
            {
                // Keeps clearing a misplaced track while it waits 2 seconds, then shows text t6
                // and a friendly fight icon titled pirates with skip speed 0.35.
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                float sqrMagnitude2 = (NewGlobalMap.singletone.MySelection.transform.position - LouisaIsland.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (!NewGlobalMap.DraggingFlag && sqrMagnitude2 > 0.006f)
                {
                    NewGlobalMap.ClearMapTrack();
                }
                timerANY += Time.deltaTime;
                if (timerANY > 2f)
                {
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t6", 0, null, null, string.Empty);
                    GenFightIcon(allay: true, "pirates", 0.35f);
                    proc++;
                }
            }
            else if (proc == 42)
            {
                // Only keeps the island marker on and clears misplaced tracks. Nothing here
                // advances proc, so step 42 lasts until proc is changed from outside this method.
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                float sqrMagnitude3 = (NewGlobalMap.singletone.MySelection.transform.position - LouisaIsland.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (!NewGlobalMap.DraggingFlag && sqrMagnitude3 > 0.006f)
                {
                    NewGlobalMap.ClearMapTrack();
                }
            }
            else if (proc == 43)
            {
                // Uses the same track check with a slightly larger tolerance, squared 0.007 or
                // about 0.084. The step ends when child 7 of the island visual becomes active; the
                // map addons are then hidden and map movement is locked.
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                LouisaIsland.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                float sqrMagnitude4 = (NewGlobalMap.singletone.MySelection.transform.position - LouisaIsland.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (!NewGlobalMap.DraggingFlag && sqrMagnitude4 > 0.007f)
                {
                    NewGlobalMap.ClearMapTrack();
                }
                if (LouisaIsland.SCR[0].visualComponent.transform.GetChild(7).gameObject.activeSelf)
                {
                    MapAddon1.SetActive(false);
                    MapAddon3.SetActive(false);
                    NewGlobalMap.ClearMapTrack();
                    Lock_MapMovement = true;
                    proc++;
                }
            }
            else if (proc == 44)
            {
                // Points the player back to the world through the main map button.
                SetCurrentTask("task16_mob");
                ButtonHighlightFallow = Coord_SwitchMap;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(true);
                proc++;
            }
            else if (proc == 45)
            {
                // Back in the world, locks map exit, point swimming, sails and rotation, then
                // shows t7 and waits at 46.
                if (!NewGlobalMap.MapShowed)
                {
                    proc++;
                    ButtonHighlight.SetActive(false);
                    Lock_MapExit = true;
                    Allow_PointSwim = false;
                    Lock_ControllParus = true;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                    Lock_RotationShip = true;
                    SetNoCurrentTask();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t7", 0, null, null, string.Empty);
                }
            }
            else if (proc == 47)
            {
                // Reveals the ship config container with every child hidden except the faction
                // button, which is highlighted.
                SetCurrentTask("task17");
                SetNoExplanation();
                Lock_ShipConfig.SetActive(true);
                for (int l = 0; l < Lock_ShipConfig.transform.childCount; l++)
                {
                    Lock_ShipConfig.transform.GetChild(l).gameObject.SetActive(false);
                }
                Coord_FracBtn.gameObject.SetActive(true);
                ButtonHighlightFallow = Coord_FracBtn;
                ButtonHighlight.SetActive(true);
                proc++;
            }
            else if (proc == 48)
            {
                // When the quest window opens, its first six quest buttons are disabled and back
                // is locked, so only the faction special button can be used. SetExplanation is
                // followed by SetNoExplanation in the same frame, so the explanation panel ends up
                // hidden. The next stage is 480.
                if (QWEST_window.singletone.gameObject.activeSelf)
                {
                    QWEST_window.singletone.qwests_buttons[0].interactable = false;
                    QWEST_window.singletone.qwests_buttons[1].interactable = false;
                    QWEST_window.singletone.qwests_buttons[2].interactable = false;
                    QWEST_window.singletone.qwests_buttons[3].interactable = false;
                    QWEST_window.singletone.qwests_buttons[4].interactable = false;
                    QWEST_window.singletone.qwests_buttons[5].interactable = false;
                    Lock_Back = true;
                    SetCurrentTask("task18");
                    SetExplanation("explain6");
                    ButtonHighlightFallow = QWEST_window.singletone.Fraction_spec_button[0].transform;
                    ButtonHighlight.SetActive(true);
                    SetNoExplanation();
                    proc = 480;
                }
            }
            else if (proc == 480)
            {
                // Waits until more than 100 of the free pirate ammo item are held, then points at
                // the piastre repair button and moves to 49.
                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Free_ammo_pirates._SysIndex) > 100)
                {
                    SetCurrentTask("task18a");
                    ButtonHighlightFallow = ConfigPanel.Singleton.Repair_PIASTRES.transform;
                    proc = 49;
                }
            }
            else if (proc == 49)
            {
                // Waits for the hull to be fully repaired (case_HP equal to Max_HP_case). It then
                // hides the config children, frees back and calls Call_BACK, hides the task and
                // starts a short timer.
                if (T_Core.MyShip.case_HP.Get() == T_Core.MyShip.Max_HP_case.Get())
                {
                    for (int m = 0; m < Lock_ShipConfig.transform.childCount; m++)
                    {
                        Lock_ShipConfig.transform.GetChild(m).gameObject.SetActive(false);
                    }
                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.Call_BACK();
                    SetNoCurrentTask();
                    ButtonHighlight.SetActive(false);
                    timerANY = 0f;
                    proc++;
                }
            }
            else if (proc == 50)
            {
                // A 0.2 second delay before text t8.
                timerANY += Time.deltaTime;
                if (timerANY > 0.2f)
                {
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t8", 0, null, null, string.Empty);
                    proc++;
                }
            }
            else if (proc == 52)
            {
                // Calls Call_BACK again, then reveals only the team button and highlights it.
                ConfigPanel.Singleton.Call_BACK();
                SetCurrentTask("task19");
                SetNoExplanation();
                ButtonHighlightFallow = Coord_TeamBtn;
                ButtonHighlight.SetActive(true);
                for (int n = 0; n < Lock_ShipConfig.transform.childCount; n++)
                {
                    Lock_ShipConfig.transform.GetChild(n).gameObject.SetActive(false);
                }
                Coord_TeamBtn.gameObject.SetActive(true);
                proc++;
            }
            else if (proc == 53)
            {
                // When the team screen opens, the crew slot images stop taking clicks and every
                // move button is hidden. The heal button is highlighted, and hiring and back are
                // locked.
                if (Team_managment_new.singletone.gameObject.activeSelf)
                {
                    for (int teamSlotIndex = 0; teamSlotIndex < Team_managment_new.singletone.team_abor.Length; teamSlotIndex++)
                    {
                        Team_managment_new.singletone.team_abor[teamSlotIndex].raycastTarget = false;
                        Team_managment_new.singletone.team_case[teamSlotIndex].raycastTarget = false;
                        Team_managment_new.singletone.team_paru[teamSlotIndex].raycastTarget = false;
                    }
                    for (int moveBtnIndex = 0; moveBtnIndex < Team_managment_new.singletone.MoveBtns.Length; moveBtnIndex++)
                    {
                        Team_managment_new.singletone.MoveBtns[moveBtnIndex].SetActive(false);
                    }
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Team_managment_new.singletone.HealButton.transform;
                    SetCurrentTask("task20");
                    SetNoExplanation();
                    Lock_hireSalag = true;
                    Lock_Back = true;
                    proc++;
                }
            }
            else if (proc == 54)
            {
                // Move buttons are hidden again every frame while this step waits. The step ends
                // when the count of the first price item of TEAM_rank_Wund1 is exactly 54.
                for (int moveBtnIndex = 0; moveBtnIndex < Team_managment_new.singletone.MoveBtns.Length; moveBtnIndex++)
                {
                    Team_managment_new.singletone.MoveBtns[moveBtnIndex].SetActive(false);
                }
                int towarCountUNIVERSAL = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]._SysIndex);
                if (towarCountUNIVERSAL == 54)
                {
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t9", 0, null, null, string.Empty);
                    proc++;
                }
            }
            else if (proc == 56)
            {
                // Stores the current piastres in wasPiastres so step 59 can check the exact cost
                // of hiring.
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t10", 0, null, null, string.Empty);
                wasPiastres = ConfigPanel.Piastr.Get();
                proc++;
            }
            else if (proc == 58)
            {
                // Makes the first hire button usable and highlights it; the highlight shows only
                // while Team_managment_new.OffsetX is below 20. TeamSlide is shown as well.
                for (int moveBtnIndex = 0; moveBtnIndex < Team_managment_new.singletone.MoveBtns.Length; moveBtnIndex++)
                {
                    Team_managment_new.singletone.MoveBtns[moveBtnIndex].SetActive(false);
                }
                SetCurrentTask("task21");
                Team_managment_new.singletone.team_hire[0].transform.GetChild(0).GetComponent<Button>().interactable = true;
                ButtonHighlightFallow = Team_managment_new.singletone.team_hire[0].transform.GetChild(0).transform;
                ButtonHighlight.SetActive(Team_managment_new.OffsetX < 20f);
                TeamSlide.SetActive(true);
                proc++;
            }
            else if (proc == 59)
            {
                // Ends only when piastres have dropped by exactly three times the TEAM_rank_A2
                // price since step 56. For example, with 1000 stored and a price of 150, the check
                // passes at exactly 550; any other amount keeps the step waiting.
                ButtonHighlight.SetActive(Team_managment_new.OffsetX < 20f);
                for (int moveBtnIndex = 0; moveBtnIndex < Team_managment_new.singletone.MoveBtns.Length; moveBtnIndex++)
                {
                    Team_managment_new.singletone.MoveBtns[moveBtnIndex].SetActive(false);
                }
                if (ConfigPanel.Piastr.Get() == wasPiastres - TowarListLoad.TEAM_rank_A2._Price.Get() * 3)
                {
                    Team_managment_new.singletone.team_hire[0].transform.GetChild(0).GetComponent<Button>().interactable = false;
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t11", 0, null, null, string.Empty);
                    proc++;
                    TeamSlide.SetActive(false);
                }
            }
            else if (proc == 61)
            {
                // Unlocks and shows the hire_salag button and highlights it.
                SetCurrentTask("task22");
                Lock_hireSalag = false;
                ButtonHighlightFallow = Team_managment_new.singletone.hire_salag.transform;
                ButtonHighlight.SetActive(true);
                Team_managment_new.singletone.hire_salag.SetActive(true);
                proc++;
            }
            else if (proc == 62)
            {
                // Keeps the first grade button hidden while waiting for
                // Team_managment_new.cnt_summ to equal exactly 30.
                for (int moveBtnIndex = 0; moveBtnIndex < Team_managment_new.singletone.MoveBtns.Length; moveBtnIndex++)
                {
                    Team_managment_new.singletone.MoveBtns[moveBtnIndex].SetActive(false);
                }
                Team_managment_new.singletone.GradeButtons[0].SetActive(false);
                if (Team_managment_new.cnt_summ == 30)
                {
                    ButtonHighlight.SetActive(false);
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t12", 0, null, null, string.Empty);
                    proc++;
                }
            }
            else if (proc == 64)
            {
                // Shows the grade button and stores the XP point item count in wasPiastres for the
                // next check.
                Team_managment_new.singletone.GradeButtons[0].SetActive(true);
                SetCurrentTask("task23");
                wasPiastres = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex);
                proc++;
                ButtonHighlightFallow = Team_managment_new.singletone.GradeButtons[0].transform;
                ButtonHighlight.SetActive(true);
            }
            else if (proc == 65)
            {
                // Passes when exactly 3 XP point items have been spent since step 64, for example
                // 10 stored and 7 now. It then frees back, calls Call_BACK, hides the config
                // children and resets the timer.
                for (int moveBtnIndex = 0; moveBtnIndex < Team_managment_new.singletone.MoveBtns.Length; moveBtnIndex++)
                {
                    Team_managment_new.singletone.MoveBtns[moveBtnIndex].SetActive(false);
                }
                if (wasPiastres - 3 == ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex))
                {
                    ButtonHighlight.SetActive(false);
                    proc++;
                    SetNoCurrentTask();
                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.Call_BACK();
                    for (int shipConfigChildIndex = 0; shipConfigChildIndex < Lock_ShipConfig.transform.childCount; shipConfigChildIndex++)
                    {
                        Lock_ShipConfig.transform.GetChild(shipConfigChildIndex).gameObject.SetActive(false);
                    }
                    timerANY = 0f;
                }
            }
            else if (proc == 66)
            {
                // After 0.1 seconds, frees back again, calls Call_BACK a second time and shows
                // t13.
                for (int moveBtnIndex = 0; moveBtnIndex < Team_managment_new.singletone.MoveBtns.Length; moveBtnIndex++)
                {
                    Team_managment_new.singletone.MoveBtns[moveBtnIndex].SetActive(false);
                }
                timerANY += Time.deltaTime;
                if (timerANY > 0.1f)
                {
                    proc++;
                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.Call_BACK();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t13", 0, null, null, string.Empty);
                }
            }
            else if (proc == 68)
            {
                // Returns to the map through the in-world button and gives the crew slot images
                // their clicks back.
                ConfigPanel.Singleton.Call_BACK();
                SetCurrentTask("task14_mob");
                ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(false);
                for (int teamSlotIndex = 0; teamSlotIndex < Team_managment_new.singletone.team_abor.Length; teamSlotIndex++)
                {
                    Team_managment_new.singletone.team_abor[teamSlotIndex].raycastTarget = true;
                    Team_managment_new.singletone.team_case[teamSlotIndex].raycastTarget = true;
                    Team_managment_new.singletone.team_paru[teamSlotIndex].raycastTarget = true;
                }
                Lock_MapExit = false;
                proc++;
            }
            else if (proc == 69)
            {
                // Marks Quiet Harbour with child 4 of its visual on every frame of steps 69 to 72.
                // Once the map is shown, map movement is freed and the timer is reset.
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                if (NewGlobalMap.MapShowed)
                {
                    proc++;
                    Lock_MapMovement = false;
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();
                    timerANY = 0f;
                }
            }
            else if (proc == 70)
            {
                // Waits half a second before showing task24.
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                timerANY += Time.deltaTime;
                if (timerANY > 0.5f)
                {
                    SetCurrentTask("task24");
                    proc++;
                }
            }
            else if (proc == 71)
            {
                // Waits until the ship's map point is within about 0.26 map units of Quiet Harbour
                // (squared distance under 0.067), then shows explanation 7, task25 and map addon
                // 2.
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                float sqrMagnitude5 = (NewGlobalMap.singletone.ShipPoint.transform.position - QuietHarbour.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (sqrMagnitude5 < 0.067f)
                {
                    SetExplanation("explain7");
                    SetCurrentTask("task25");
                    MapAddon2.SetActive(true);
                    proc++;
                    NewGlobalMap.ClearMapTrack();
                }
            }
            else if (proc == 72)
            {
                // Uses the same track rule as steps 40 to 43 with a squared tolerance of 0.007.
                // Child 7 of the harbour visual becoming active ends the step and sends the player
                // back with the main map button.
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).gameObject.SetActive(true);
                QuietHarbour.SCR[0].visualComponent.transform.GetChild(4).GetComponent<SpriteRenderer>().enabled = true;
                float sqrMagnitude6 = (NewGlobalMap.singletone.MySelection.transform.position - QuietHarbour.SCR[0].visualComponent.transform.position).sqrMagnitude;
                if (!NewGlobalMap.DraggingFlag && sqrMagnitude6 > 0.007f)
                {
                    NewGlobalMap.ClearMapTrack();
                }
                if (QuietHarbour.SCR[0].visualComponent.transform.GetChild(7).gameObject.activeSelf)
                {
                    SetCurrentTask("task16_mob");
                    NewGlobalMap.ClearMapTrack();
                    MapAddon2.SetActive(false);
                    Lock_MapMovement = true;
                    ButtonHighlightFallow = Coord_SwitchMap;
                    ButtonHighlight.SetActive(true);
                    Coord_SwitchMap.gameObject.SetActive(true);
                    proc++;
                }
            }
            else if (proc == 73)
            {
                // When the world view returns, locks map exit, point swimming and sails, and shows
                // t14.
                if (!NewGlobalMap.MapShowed)
                {
                    SetNoExplanation();
                    SetNoCurrentTask();
                    ButtonHighlight.SetActive(false);
                    Lock_MapExit = true;
                    Allow_PointSwim = false;
                    Lock_ControllParus = true;
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t14", 0, null, null, string.Empty);
                    proc++;
                }
            }
            else if (proc == 75)
            {
                // Reveals only the store button of the config container and highlights it.
                SetCurrentTask("task25a");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Coord_StoreBtn;
                for (int shipConfigChildIndex = 0; shipConfigChildIndex < Lock_ShipConfig.transform.childCount; shipConfigChildIndex++)
                {
                    Lock_ShipConfig.transform.GetChild(shipConfigChildIndex).gameObject.SetActive(false);
                }
                Coord_StoreBtn.gameObject.SetActive(true);
                proc++;
            }
            else if (proc == 76)
            {
                // When the storage screen opens, every storage, hold and market category image
                // stops taking clicks except storage category 0, which is highlighted. Move-all is
                // blocked in both directions and back is locked.
                if (Trum_managment_new.singletone.gameObject.activeSelf)
                {
                    Lock_Back = true;
                    SetCurrentTask("task26");
                    TrumSlide.SetActive(true);
                    for (int storageCategoryIndex = 0; storageCategoryIndex < Trum_managment_new.singletone.Storage_Categories.Length; storageCategoryIndex++)
                    {
                        Trum_managment_new.singletone.Storage_Categories[storageCategoryIndex].GetComponent<Image>().raycastTarget = false;
                    }
                    for (int holdCategoryIndex = 0; holdCategoryIndex < Trum_managment_new.singletone.Trum_Categories.Length; holdCategoryIndex++)
                    {
                        Trum_managment_new.singletone.Trum_Categories[holdCategoryIndex].GetComponent<Image>().raycastTarget = false;
                    }
                    for (int marketCategoryIndex = 0; marketCategoryIndex < Trum_managment_new.singletone.Market_Categories.Length; marketCategoryIndex++)
                    {
                        Trum_managment_new.singletone.Market_Categories[marketCategoryIndex].GetComponent<Image>().raycastTarget = false;
                    }
                    Trum_managment_new.singletone.Storage_Categories[0].GetComponent<Image>().raycastTarget = true;
                    Lock_MoveAllLeft.GetComponent<Image>().raycastTarget = false;
                    Lock_MoveAllRight.GetComponent<Image>().raycastTarget = false;
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Trum_managment_new.singletone.Storage_Categories[0].transform;
                    proc++;
                }
            }
            else if (proc == 77)
            {
                // When ConfigPanel.LAST_ListStorage turns true, stores the number of NONE-type
                // items so step 78 can detect an increase.
                if (ConfigPanel.LAST_ListStorage)
                {
                    wasPiastres = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.NONE);
                    SetCurrentTask("task27");
                    TrumSlide.SetActive(false);
                    ButtonHighlight.SetActive(false);
                    proc++;
                }
            }
            else if (proc == 78)
            {
                // Continues once the NONE-type count is above the stored value. The slot details,
                // their background and the parent of the premium button are hidden, and only
                // move-all to the right is made clickable.
                if (ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.NONE) > wasPiastres)
                {
                    SetCurrentTask("task28");
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_MoveAll;
                    NEW_UI_aditional.singletne.UI_slot_details.SetActive(false);
                    NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(false);
                    NEW_UI_aditional.singletne.FF_BuyPremium.transform.parent.gameObject.SetActive(false);
                    Lock_MoveAllRight.GetComponent<Image>().raycastTarget = true;
                    proc++;
                }
            }
            else if (proc == 79)
            {
                // The highlight hides while slot details are open. The step ends when Quiet
                // Harbour's storage holds no NONE-type and no Artefact-type items.
                ButtonHighlight.SetActive(!NEW_UI_aditional.singletne.UI_slot_details.activeSelf);
                if (ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.NONE, QuietHarbour.SaveIndex) == 0 && ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Artefact, QuietHarbour.SaveIndex) == 0)
                {
                    SetNoCurrentTask();
                    ButtonHighlight.SetActive(false);
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t15", 0, null, null, string.Empty);
                    proc++;
                }
            }
            else if (proc == 81)
            {
                // Changes the rules for the sell step: sell is unlocked, storage locked, and only
                // hold category 0 clickable. The grandparent of the item list is hidden so stage
                // 801 can wait for it to reappear.
                SetCurrentTask("task29");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Trum_managment_new.singletone.Trum_Categories[0].transform;
                Lock_SellBtn = false;
                Lock_StorageBtn = true;
                Lock_MoveAllRight.GetComponent<Image>().raycastTarget = false;
                Trum_managment_new.singletone.Trum_Categories[0].GetComponent<Image>().raycastTarget = true;
                ConfigPanel.Singleton.ItemsPredlog_LIST.transform.parent.parent.gameObject.SetActive(false);
                proc = 801;
            }
            else if (proc == 801)
            {
                // When that list container is active again, the highlight moves to
                // ___info_Tov_Gruzopod and the sequence goes to 82.
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.transform.parent.parent.gameObject.activeSelf)
                {
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = ConfigPanel.Singleton.___info_Tov_Gruzopod.transform;
                    proc = 82;
                }
            }
            else if (proc == 82)
            {
                // Recomputes mass every frame and ends once GRUZOPODJOMmul is not zero. Back is
                // then freed and Call_BACK called, t16 is shown, the store button is hidden and
                // the equipment dialog is closed.
                ConfigPanel.RecalcMass();
                if (ConfigPanel.GRUZOPODJOMmul != 0f)
                {
                    Lock_Back = false;
                    SetNoCurrentTask();
                    ButtonHighlight.SetActive(false);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.Call_BACK();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t16", 0, null, null, string.Empty);
                    Coord_StoreBtn.gameObject.SetActive(false);
                    ConfigPanel.Singleton.HideEquipmentDialog();
                    proc++;
                }
            }
            else if (proc == 84)
            {
                // Frees back, calls Call_BACK and sends the player to the map. The ship's map
                // point and its virtual copy are both set to (-0.23, 0, 0.54) in one chained
                // assignment.
                Lock_Back = false;
                ConfigPanel.Singleton.BackBtn.SetActive(true);
                ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                ConfigPanel.Singleton.Call_BACK();
                SetCurrentTask("task14_mob");
                ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(true);
                Lock_MapExit = false;
                NewGlobalMap.singletone.ShipPoint.position = (NewGlobalMap.singletone.ShipPointVirtual = new Vector3(-0.23f, 0f, 0.54f));
                proc = 804;
            }
            else if (proc == 804)
            {
                // Writes the same map position again once the map is shown, locks map movement and
                // starts a half-second wait.
                if (NewGlobalMap.MapShowed)
                {
                    NewGlobalMap.singletone.ShipPoint.position = (NewGlobalMap.singletone.ShipPointVirtual = new Vector3(-0.23f, 0f, 0.54f));
                    SetNoCurrentTask();
                    Lock_MapMovement = true;
                    ButtonHighlight.SetActive(false);
                    timerANY = 0f;
                    proc = 85;
                }
            }
            else if (proc == 85)
            {
                // After 0.5 seconds, shows t17 and waits at 86.
                timerANY += Time.deltaTime;
                if (timerANY > 0.5f)
                {
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t17", 0, null, null, string.Empty);
                    proc++;
                }
            }
            else if (proc == 87)
            {
                // Shows the task to leave the map with the main map button; Lock_MapExit is set at
                // the same time.
                SetCurrentTask("task1_mob");
                ButtonHighlightFallow = Coord_SwitchMap;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(true);
                Lock_MapExit = true;
                proc++;
            }
            else if (proc == 88)
            {
                // Back in the world, frees sails, rotation, point swimming and speed-up, and shows
                // task31 with explanation 8.
                if (!NewGlobalMap.MapShowed)
                {
                    proc++;
                    ButtonHighlight.SetActive(false);
                    SetCurrentTask("task31");
                    SetExplanation("explain8");
                    Lock_ControllParus = false;
                    Lock_RotationShip = false;
                    Allow_PointSwim = true;
                    Lock_SpeedUp = false;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;
                }
            }
            else if (proc == 89)
            {
                // Waits until the ship is in the town whose save index is 1105. It then stops the
                // ship fully (target speed, speed icon, point target, trail and rotation change),
                // locks sailing, reveals only the store button and leaves only hold category 0
                // clickable.
                if (Events.InTown && Events.InTown_SAVEINDEX == 1105)
                {
                    proc++;
                    Lock_ControllParus = true;
                    Lock_RotationShip = true;
                    T_Core.MyShip.Ship_TargetSpeed = 0f;
                    NewControlling.singletone.Set_spd_Icon(0);
                    NewControlling.PointTarget = false;
                    NewControlling.singletone.TrackHlight.enableEmission = false;
                    NewControlling.singletone.TrackHlight.Clear();
                    T_Core.MyShip.Ship_RotationChange = 0f;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                    Allow_PointSwim = false;
                    SetCurrentTask("task32");
                    SetNoExplanation();
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_StoreBtn;
                    for (int shipConfigChildIndex = 0; shipConfigChildIndex < Lock_ShipConfig.transform.childCount; shipConfigChildIndex++)
                    {
                        Lock_ShipConfig.transform.GetChild(shipConfigChildIndex).gameObject.SetActive(false);
                    }
                    Coord_StoreBtn.gameObject.SetActive(true);
                    Lock_Back = true;
                    Lock_SellBtn = false;
                    Lock_StorageBtn = true;
                    for (int storageCategoryIndex = 0; storageCategoryIndex < Trum_managment_new.singletone.Storage_Categories.Length; storageCategoryIndex++)
                    {
                        Trum_managment_new.singletone.Storage_Categories[storageCategoryIndex].GetComponent<Image>().raycastTarget = false;
                    }
                    for (int holdCategoryIndex = 0; holdCategoryIndex < Trum_managment_new.singletone.Trum_Categories.Length; holdCategoryIndex++)
                    {
                        Trum_managment_new.singletone.Trum_Categories[holdCategoryIndex].GetComponent<Image>().raycastTarget = false;
                    }
                    for (int marketCategoryIndex = 0; marketCategoryIndex < Trum_managment_new.singletone.Market_Categories.Length; marketCategoryIndex++)
                    {
                        Trum_managment_new.singletone.Market_Categories[marketCategoryIndex].GetComponent<Image>().raycastTarget = false;
                    }
                    Trum_managment_new.singletone.Trum_Categories[0].GetComponent<Image>().raycastTarget = true;
                }
            }
            else if (proc == 90)
            {
                // Waits for hold category 0 to be active in the hierarchy before highlighting it.
                if (Trum_managment_new.singletone.Trum_Categories[0].activeInHierarchy)
                {
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Trum_managment_new.singletone.Trum_Categories[0].transform;
                    proc++;
                }
            }
            else if (proc == 91)
            {
                // Waits for the item list container to open, then hides the highlight.
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.transform.parent.parent.gameObject.activeSelf)
                {
                    ButtonHighlight.SetActive(false);
                    proc++;
                }
            }
            else if (proc == 92)
            {
                // Ends when the number of NONE-type items is no more than the count of
                // TEAM_rank_Wund1's first price item.
                int towarCountUNIVERSAL2 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._Price_TOW[0]._SysIndex);
                if (ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.NONE) <= towarCountUNIVERSAL2)
                {
                    SetNoCurrentTask();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t18", 0, null, null, string.Empty);
                    proc++;
                }
            }
            else if (proc == 94)
            {
                // Only market category 6 stays clickable and highlighted, and the equipment dialog
                // is closed. The next stage is 904.
                SetCurrentTask("task33");
                Trum_managment_new.singletone.Trum_Categories[0].GetComponent<Image>().raycastTarget = false;
                Trum_managment_new.singletone.Market_Categories[6].GetComponent<Image>().raycastTarget = true;
                ConfigPanel.Singleton.HideEquipmentDialog();
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Trum_managment_new.singletone.Market_Categories[6].transform;
                proc = 904;
            }
            else if (proc == 904)
            {
                // When the item list opens, stores the count of item 18 using the two-argument
                // overload. Step 95 reads it with the one-argument form and waits for exactly one
                // more.
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)
                {
                    ButtonHighlight.SetActive(false);
                    wasPiastres = ConfigPanel.GetTowarCountUNIVERSAL(18, 0);
                    proc = 95;
                }
            }
            else if (proc == 95)
            {
                // Exactly one more item 18 than stored ends the step and refreshes the list for
                // ConfigPanel.LAST_InList.
                if (ConfigPanel.GetTowarCountUNIVERSAL(18) == wasPiastres + 1)
                {
                    proc++;
                    SetNoCurrentTask();
                    ConfigPanel.Singleton.Refresh_Predlog_List(ConfigPanel.LAST_InList);
                    timerANY = 0f;
                }
            }
            else if (proc == 96)
            {
                // A 0.01 second delay, about one frame, before task34 appears.
                timerANY += Time.deltaTime;
                if (timerANY > 0.01f)
                {
                    SetCurrentTask("task34");
                    proc++;
                }
            }
            else if (proc == 97)
            {
                // Waits until exactly one of item 254 is held. It then frees back, calls Call_BACK
                // and reveals only the equipment button.
                if (ConfigPanel.GetTowarCountUNIVERSAL(254, 0) == 1)
                {
                    proc++;
                    SetCurrentTask("task34a");
                    timerANY = 0f;
                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.Call_BACK();
                    Lock_ShipConfig.SetActive(true);
                    for (int shipConfigChildIndex = 0; shipConfigChildIndex < Lock_ShipConfig.transform.childCount; shipConfigChildIndex++)
                    {
                        Lock_ShipConfig.transform.GetChild(shipConfigChildIndex).gameObject.SetActive(false);
                    }
                    ConfigPanel.Singleton.HideEquipmentDialog();
                    Coord_Equipment.gameObject.SetActive(true);
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_Equipment;
                }
            }
            else if (proc == 98)
            {
                // When the equipment panel opens, storage, sell, throw and back are locked, and
                // slot 60 is the only slot that takes clicks.
                if (NEW_UI_aditional.singletne.UI_conf_equip.activeSelf)
                {
                    SetCurrentTask("task34b");
                    Lock_StorageBtn = true;
                    Lock_SellBtn = true;
                    Lock_ThrowBtn = true;
                    Lock_Back = true;
                    for (int slotIndex = 0; slotIndex < ConfigPanel.Singleton.AllSlots_New.Length; slotIndex++)
                    {
                        ConfigPanel.Singleton.AllSlots_New[slotIndex].GetComponent<Image>().raycastTarget = false;
                    }
                    ConfigPanel.Singleton.AllSlots_New[60].GetComponent<Image>().raycastTarget = true;
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = ConfigPanel.Singleton.AllSlots_New[60].transform;
                    proc++;
                }
            }
            else if (proc == 99)
            {
                // The highlight hides while the item list is open. When slot 60's equipped index
                // is no longer -1, the dialog closes and slot 61 becomes the only clickable slot.
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)
                {
                    ButtonHighlight.SetActive(false);
                }
                else
                {
                    ButtonHighlight.SetActive(true);
                }
                if (ConfigPanel.Singleton.AllSlots_eqindx[60].Get() != -1)
                {
                    ConfigPanel.Singleton.HideEquipmentDialog();
                    SetCurrentTask("task35");
                    ConfigPanel.Singleton.AllSlots_New[60].GetComponent<Image>().raycastTarget = false;
                    ConfigPanel.Singleton.AllSlots_New[61].GetComponent<Image>().raycastTarget = true;
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = ConfigPanel.Singleton.AllSlots_New[61].transform;
                    proc++;
                }
            }
            else if (proc == 100)
            {
                // Waits for slot 61's perk slot to be bought, then blocks its clicks for a moment.
                if (ConfigPanel.Singleton.AllSlots_New[61].BuyedPerkSlot)
                {
                    ConfigPanel.Singleton.AllSlots_New[61].GetComponent<Image>().raycastTarget = false;
                    SetNoCurrentTask();
                    timerANY = 0f;
                    proc++;
                }
            }
            else if (proc == 101)
            {
                // After 0.01 seconds, gives slot 61 its clicks back and asks for an item in it.
                timerANY += Time.deltaTime;
                if (timerANY > 0.01f)
                {
                    SetCurrentTask("task36");
                    ConfigPanel.Singleton.AllSlots_New[61].GetComponent<Image>().raycastTarget = true;
                    proc++;
                }
            }
            else if (proc == 102)
            {
                // When slot 61 is filled (index not -1), back is freed, Call_BACK called and t19
                // shown.
                if (ConfigPanel.Singleton.AllSlots_eqindx[61].Get() != -1)
                {
                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.Call_BACK();
                    SetNoCurrentTask();
                    ConfigPanel.Singleton.HideEquipmentDialog();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t19", 0, null, null, string.Empty);
                    ButtonHighlight.SetActive(false);
                    proc++;
                }
            }
            else if (proc == 104)
            {
                // Reveals only the artefact button and all its effect objects, highlights the
                // button and locks back.
                ConfigPanel.Singleton.Call_BACK();
                for (int shipConfigChildIndex = 0; shipConfigChildIndex < Lock_ShipConfig.transform.childCount; shipConfigChildIndex++)
                {
                    Lock_ShipConfig.transform.GetChild(shipConfigChildIndex).gameObject.SetActive(false);
                }
                Coord_Artef.gameObject.SetActive(true);
                for (int artefFxIndex = 0; artefFxIndex < Coord_ArtefFX.Length; artefFxIndex++)
                {
                    Coord_ArtefFX[artefFxIndex].SetActive(true);
                }
                SetCurrentTask("task37");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Coord_Artef;
                proc++;
                Lock_Back = true;
            }
            else if (proc == 105)
            {
                // When the artefact panel opens, slot 24 is made clickable and highlighted.
                if (NEW_UI_aditional.singletne.UI_conf_artef.activeSelf)
                {
                    SetCurrentTask("task38");
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = ConfigPanel.Singleton.AllSlots_New[24].gameObject.transform;
                    ConfigPanel.Singleton.AllSlots_New[24].GetComponent<Image>().raycastTarget = true;
                    proc++;
                }
            }
            else if (proc == 106)
            {
                // Uses the same list-aware highlight as step 99. When slot 24 is filled, slot 27
                // becomes the only clickable artefact slot.
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)
                {
                    ButtonHighlight.SetActive(false);
                }
                else
                {
                    ButtonHighlight.SetActive(true);
                }
                if (ConfigPanel.Singleton.AllSlots_eqindx[24].Get() != -1)
                {
                    SetCurrentTask("task38a");
                    ButtonHighlightFallow = ConfigPanel.Singleton.AllSlots_New[27].gameObject.transform;
                    ConfigPanel.Singleton.AllSlots_New[24].GetComponent<Image>().raycastTarget = false;
                    ConfigPanel.Singleton.AllSlots_New[27].GetComponent<Image>().raycastTarget = true;
                    proc++;
                }
            }
            else if (proc == 107)
            {
                // When slot 27 is filled, closes the dialog, frees back, calls Call_BACK and shows
                // t20.
                if (ConfigPanel.Singleton.ItemsPredlog_LIST.gameObject.activeInHierarchy)
                {
                    ButtonHighlight.SetActive(false);
                }
                else
                {
                    ButtonHighlight.SetActive(true);
                }
                if (ConfigPanel.Singleton.AllSlots_eqindx[27].Get() != -1)
                {
                    ConfigPanel.Singleton.HideEquipmentDialog();
                    ConfigPanel.Singleton.AllSlots_New[27].GetComponent<Image>().raycastTarget = false;
                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.Call_BACK();
                    SetNoCurrentTask();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t20", 0, null, null, string.Empty);
                    ButtonHighlight.SetActive(false);
                    proc++;
                }
            }
            else if (proc == 109)
            {
                // Sends the player back to the map through the in-world button.
                ConfigPanel.Singleton.Call_BACK();
                SetCurrentTask("task14_mob");
                ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(false);
                Lock_MapExit = false;
                proc++;
            }
            else if (proc == 110)
            {
                // Once the map is shown, spawns the third location with no OFFSET shift and frees
                // map movement.
                if (NewGlobalMap.MapShowed)
                {
                    SetCurrentTask("task39");
                    Location_tutor3_inited = UnityEngine.Object.Instantiate(Location_tutor3);
                    proc++;
                    Coord_SwitchMap.gameObject.SetActive(false);
                    Lock_MapMovement = false;
                    ButtonHighlight.SetActive(false);
                }
            }
            else if (proc == 111)
            {
                // With the newer flow, Awake starts the sequence here, so the menu label is
                // switched to Tutorial_exit here instead of in step 0. The task text is enlarged
                // to 32 and the panel's second child is hidden.
                if (newTUT)
                {
                    Text menuTutorBtnTitleShadow = MenuTutorBtnTitleShadow;
                    string textLang = H_Localization.GetTextLang("Tutorial_exit", string.Empty);
                    MenuTutorBtnTitle.text = textLang;
                    menuTutorBtnTitleShadow.text = textLang;
                    MenuTutorBtnTitle.GetComponent<H_locaHolder>().LocaLink = "Tutorial_exit";
                    MenuTutorBtnTitleShadow.GetComponent<H_locaHolder>().LocaLink = "Tutorial_exit";
                    Vector3 localScale = new Vector3(0.65f, 0.65f, 1f);
                    MenuTutorBtnTitle.transform.localScale = localScale;
                    MenuTutorBtnTitleShadow.transform.localScale = localScale;
                    TaskWindow.transform.GetChild(0).GetComponent<Text>().fontSize = 32;
                    TaskWindow.transform.GetChild(1).gameObject.SetActive(false);
                }
                // The distance to the third location only matters in the older flow, where the
                // ship point must come within about 0.22 (squared 0.05). With newTUT, the test
                // passes on the first frame.
                float shipToLocationSqr = 0f;
                if (!newTUT)
                {
                    shipToLocationSqr = (NewGlobalMap.singletone.ShipPoint.transform.position - Location_tutor3_inited.transform.position).sqrMagnitude;
                }
                if (shipToLocationSqr < 0.05f || newTUT)
                {
                    proc++;
                    UnityEngine.Object.Destroy(Location_tutor3_inited);
                    // With the newer visuals, the fight bar callback is set and triggered at once
                    // through FightBarAct(0), and no icon is shown. Otherwise an enemy icon titled
                    // bandits is shown, map movement is locked, and the callback is set for the
                    // player to press.
                    if (newTUT_visual2)
                    {
                        Events.Singletone.FightBAR_Delegate[0] = delegate
                        {
                            NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(delegate
                            {
                            });
                        };
                        Events.Singletone.FightBarAct(0);
                    }
                    else
                    {
                        GenFightIcon(allay: false, "bandits", 0f);
                        Lock_MapMovement = true;
                        NewGlobalMap.ClearMapTrack();
                        SetCurrentTask("task40");
                        Events.Singletone.FightBAR_Delegate[0] = delegate
                        {
                            NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(delegate
                            {
                            });
                        };
                    }
                }
            }
            else if (proc == 112)
            {
                // When the world view returns, spawns the enemy whose ShipParams.ID is Пират_3 and
                // keeps it in EnemyTrain. Its spawn point lies behind and to the left of the
                // player: 6 back and 4 left in the older flow, 3 back and 2 left in the newer one.
                // Only the x and y of that point are passed to InitShipAsPlayer.
                if (!NewGlobalMap.MapShowed)
                {
                    if (newTUT)
                    {
                        TaskWindow.SetActive(false);
                    }
                    else
                    {
                        SetCurrentTask("task41");
                    }
                    Allow_PointSwim = true;
                    Vector3 enemyTrainSpawn = ((!newTUT) ? (T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 6f - T_Core.MyShip.transform.right * 4f) : (T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 3f - T_Core.MyShip.transform.right * 2f));
                    for (int enemyShipIndex = 0; enemyShipIndex < ShipListLoader.SingletoneEnemy.transform.childCount; enemyShipIndex++)
                    {
                        if (ShipListLoader.SingletoneEnemy.transform.GetChild(enemyShipIndex).GetComponent<ShipParams>().ID == "Пират_3")
                        {
                            T_Core.MySelf.InitShipAsPlayer(ShipListLoader.SingletoneEnemy.transform.GetChild(enemyShipIndex).GetComponent<ShipParams>(), -1, 0, enemyTrainSpawn.x, enemyTrainSpawn.y, 45f, false, true, 0.5f, true, true, 0);
                            EnemyTrain = T_Core.LastSpounedShip;
                            break;
                        }
                    }
                    Lock_RotationShip = false;
                    Lock_ControllParus = false;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;
                    proc++;
                    timerANY = 0f;
                }
            }
            else if (proc == 113)
            {
                // For half a second, EnemyTrain is pinned near the player every frame. With the
                // newer visuals it sits 9 units along -x and 1 along -z; otherwise it sits at the
                // offset computed on this line. After that, timerANY is set to 2 and proc jumps to
                // 1130.
                timerANY += Time.deltaTime;
                Vector3 position = ((newTUT) ? (T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 6f - T_Core.MyShip.transform.right * 4f) : (T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 3f - T_Core.MyShip.transform.right * 2f));
                if (newTUT_visual2)
                {
                    EnemyTrain.transform.position = new Vector3(T_Core.MyShip.transform.position.x - 9f, EnemyTrain.transform.position.y, T_Core.MyShip.transform.position.z - 1f);
                }
                else
                {
                    EnemyTrain.transform.position = position;
                }
                if (timerANY > 0.5f)
                {
                    timerANY = ((!newTUT) ? 2f : 2f);
                    proc = 1130;
                    // The newer flow locks largely the same controls as step 0, adds
                    // Lock_enemy_shoot, and stops both ships.
                    if (newTUT)
                    {
                        ConfigPanel.Singleton.CurrentHelpDataMobile = null;
                        TUT_controls_enable = false;
                        EnemyTrain.Ship_CurrentSpeed = 0f;
                        EnemyTrain.Ship_TargetSpeed = 0f;
                        Lock_MapMovement = true;
                        H_Network.singletone.MAIN_button.SetActive(false);
                        H_Network.singletone.MAIN_button_region.SetActive(false);
                        Lock_FracFlagSelect2.SetActive(false);
                        Lock_JournalCall = true;
                        Lock_Journ.GetComponent<Button>().interactable = false;
                        Lock_zoom = true;
                        Lock_firstPerson = true;
                        Lock_RMB_rot = true;
                        Lock_Podzorka_zoom = true;
                        Allow_PointSwim = false;
                        Lock_RotationShip = true;
                        Lock_shoot = true;
                        Lock_enemy_shoot = true;
                        Lock_canonRot = true;
                        Lock_MapExit = true;
                        Lock_SpeedUp = true;
                        Lock_hireSalag = true;
                        Team_managment_new.singletone.team_hire[0].transform.GetChild(0).GetComponent<Button>().interactable = false;
                        Lock_SellBtn = true;
                        Lock_StorageBtn = false;
                        Lock_Artefacts = true;
                        Lock_AmunitionChange = true;
                        NewControlling.singletone.CanonRotation_text.transform.parent.gameObject.SetActive(false);
                        Trum_managment_new.singletone.Storage_Categories[8].GetComponent<Button>().interactable = false;
                        Trum_managment_new.singletone.Trum_Categories[8].GetComponent<Button>().interactable = false;
                        Trum_managment_new.singletone.Market_Categories[9].GetComponent<Button>().interactable = false;
                        Lock_ControllParus = true;
                        T_Core.MyShip.Ship_CurrentSpeed = (T_Core.MyShip.Ship_TargetSpeed = 0f);
                        // With the newer visuals, both ships get speed again (1 for the player,
                        // 0.5 for the enemy). The camera angles are set to 360 and user camera
                        // rotation is switched off for the scripted sweep in proc 1130, which the
                        // 2 second timer delays.
                        if (newTUT_visual2)
                        {
                            T_Core.MyShip.Ship_CurrentSpeed = (T_Core.MyShip.Ship_TargetSpeed = 1f);
                            EnemyTrain.Ship_CurrentSpeed = (EnemyTrain.Ship_TargetSpeed = 0.5f);
                            H_camera.CurCamera.Rot_X = 360f;
                            H_camera.CurCamera.Rot_Z = 360f;
                            timerANY = 2f;
                            H_camera.CurCamera.Rot_By_LMB_or_Finger = false;
                            H_camera.CurCamera.Rot_By_RMB_or_TwoFingers = false;
                        }
                        NewControlling.PointTarget = false;
                        NewControlling.singletone.TrackHlight.enableEmission = false;
                        NewControlling.singletone.TrackHlight.Clear();
                        NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                        Lock_FracFlagSelect2.SetActive(false);
                        Lock_ShipConfig.SetActive(false);
                        Coord_SwitchMap.gameObject.SetActive(true);
                        // The highlight is placed on the camera align button and told to follow
                        // its own transform, so it stays where it was put.
                        ButtonHighlight.transform.position = CamAlignBtn.transform.position;
                        ButtonHighlightFallow = ButtonHighlight.transform;
                        if (!newTUT_visual2)
                        {
                            CamAlignBtn.GetComponent<Button>().interactable = false;
                        }
                        // TutText is a copy of TaskWindow parented to this object, 30% wider and
                        // 20% taller, with size 32 text and the second child hidden.
                        TutText = UnityEngine.Object.Instantiate(TaskWindow);
                        TutText.transform.parent = gameObject.transform;
                        TutText.GetComponent<RectTransform>().sizeDelta = new Vector2(TutText.GetComponent<RectTransform>().sizeDelta.x * 1.3f, TutText.GetComponent<RectTransform>().sizeDelta.y * 1.2f);
                        TutText.transform.GetChild(0).GetComponent<Text>().fontSize = 32;
                        TutText.transform.GetChild(1).gameObject.SetActive(false);
                    }
                }
            }
            else if (proc == 1130 && newTUT)
            {
                // The newer shooting segment, driven by step. While the highlight is hidden it is
                // reset to 750, so each reveal starts large.
                if (newTUT_visual2)
                {
                    if (!ButtonHighlight.activeSelf)
                    {
                        Highlight_Size(1, 750, 750);
                    }
                    // After the 2 second delay, the camera sweeps: each frame Rot_Z drops by 1,
                    // Rot_X rises by 0.15 and the field of view by 0.1, while Rot_Z is above 220
                    // and step is below 2. From 360, Rot_Z reaches exactly 225 after 135 frames,
                    // which sets step 1, and the sweep runs 5 more frames to 220. That gives
                    // totals of +21 on Rot_X and +14 on the field of view.
                    if (timerANY <= 0f && H_camera.CurCamera.Rot_Z > 220f && newTUT_visual2 && step < 2f)
                    {
                        H_camera.CurCamera.Rot_Z -= 1f;
                        H_camera.CurCamera.Rot_X += 0.15f;
                        H_camera.CurCamera.GetComponent<Camera>().fieldOfView += 0.1f;
                        if (H_camera.CurCamera.Rot_Z == 225f)
                        {
                            step = 1f;
                        }
                    }
                    // While step is 1, the enemy is held facing -45 degrees around Y.
                    if (step == 1f)
                    {
                        EnemyTrain.transform.rotation = Quaternion.Euler(0f, -45f, 0f);
                    }
                    // The delay counts down only with the newer visuals.
                    if (timerANY > 0f && newTUT_visual2)
                    {
                        timerANY -= Time.deltaTime;
                    }
                    // Until TUT_controls_enable is set, the player's ship turns automatically once
                    // step is past 1. It uses -0.25 when step is past 2.1 and Ship_RotationCurr360
                    // is below 110, and -0.55 otherwise.
                    if (step > 2.1f && !TUT_controls_enable && T_Core.MyShip.Ship_RotationCurr360 < 110f)
                    {
                        T_Core.MyShip.Ship_RotationChange = -0.25f;
                    }
                    else if (step > 1f && !TUT_controls_enable)
                    {
                        T_Core.MyShip.Ship_RotationChange = -0.55f;
                    }
                    // When the enemy is alive, its marker child 4 is active and step is 1,
                    // SetSlowMo(0) is called, camera rotation is handed back, and the shoot button
                    // is highlighted and shrunk by 25 per frame. At 100 or less, shooting is
                    // unlocked and step becomes 2. Until then Lock_shoot is still set, so the pass
                    // at the top of LateUpdate disables the button every frame and this block
                    // enables it again later in the same frame.
                    if (EnemyTrain.case_HP.Get() > 0 && EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && newTUT_visual2 && step == 1f)
                    {
                        H_Core.SetSlowMo(0f);
                        H_camera.CurCamera.Rot_By_LMB_or_Finger = true;
                        H_camera.CurCamera.Rot_By_RMB_or_TwoFingers = true;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);
                        ButtonHighlight.SetActive(true);
                        ButtonHighlightFallow = NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform;
                        if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100f)
                        {
                            Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            Lock_shoot = false;
                            step = 2f;
                        }
                    }
                    // Once no text window is open, shows one page with image 1 and moves to 2.1.
                    if (step == 2f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                    {
                        Sprite[] icons = new Sprite[1] { TutorImages[1] };
                        string[] texts = new string[1] { H_Localization.GetTextLang("t_mobile_1_0", string.Empty) };
                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, texts, icons);
                        step = 2.1f;
                    }
                    // At 2.1, SetSlowMo(0) is kept up while the marker child is active. This
                    // method does not change step from 2.1, so the segment waits for step to
                    // become 2.2.
                    if (EnemyTrain.case_HP.Get() > 0 && EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && newTUT_visual2 && step == 2.1f)
                    {
                        H_Core.SetSlowMo(0f);
                    }
                    // At 2.2, SetSlowMo(1) is called, the enemy's sail HP is brought to zero by
                    // subtracting it from itself, and a 2 second wait starts.
                    if (step == 2.2f)
                    {
                        H_Core.SetSlowMo(1f);
                        EnemyTrain.parus_HP -= EnemyTrain.parus_HP;
                        step = 2.3f;
                        timerANY = 2f;
                    }
                    // After that wait, the two-page window t_mobile_1 opens with images 0 and 1,
                    // and step becomes 3.
                    if (step == 2.3f && timerANY <= 0f)
                    {
                        Sprite[] icons2 = new Sprite[2] { TutorImages[0], TutorImages[1] };
                        string[] texts2 = new string[2]
                        {
                        H_Localization.GetTextLang("t_mobile_1_1", string.Empty),
                        H_Localization.GetTextLang("t_mobile_1_2", string.Empty)
                        };
                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_1", 2, texts2, icons2, string.Empty, false);
                        step = 3f;
                    }
                    // While the enemy is alive: at step 3, SetSlowMo(0) is called whenever the
                    // marker's fill is above 0. Otherwise, if the marker child is active and full
                    // at step 3 or 5, step goes up by 1, the fill is emptied and
                    // NewControlling.Manual_Shoot is called.
                    if (EnemyTrain.case_HP.Get() > 0)
                    {
                        if (step == 3f && EnemyTrain.MyMarker.transform.GetChild(4).GetComponent<Image>().fillAmount > 0f)
                        {
                            H_Core.SetSlowMo(0f);
                        }
                        else if (EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && EnemyTrain.MyMarker.transform.GetChild(4).GetComponent<Image>().fillAmount == 1f && newTUT_visual2 && (step == 3f || step == 5f))
                        {
                            step += 1f;
                            EnemyTrain.MyMarker.transform.GetChild(4).GetComponent<Image>().fillAmount = 0f;
                            NewControlling.singletone.Manual_Shoot();
                        }
                    }
                    // At step 4, once the fill rises again, the shoot button is disabled and
                    // hidden, and marker child 9 is set to 750. A two-page window with images 2
                    // and 3 opens, and step becomes 41, a separate value, so this block does not
                    // run again.
                    if (step == 4f && EnemyTrain.MyMarker.transform.GetChild(4).GetComponent<Image>().fillAmount > 0f)
                    {
                        ButtonHighlight.SetActive(false);
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = false;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(false);
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(false);
                        EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta = new Vector2(750f, 750f);
                        step = 41f;
                        Sprite[] icons3 = new Sprite[2] { TutorImages[2], TutorImages[3] };
                        string[] texts3 = new string[2]
                        {
                        H_Localization.GetTextLang("t_mobile_2_1", string.Empty),
                        H_Localization.GetTextLang("t_mobile_2_2", string.Empty)
                        };
                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 2, texts3, icons3);
                    }
                    // At 41, after the window closes, marker child 9 and the second highlight
                    // shrink by 25 per frame until child 9 is 300 or less, which takes 18 frames
                    // from 750. Then step becomes 5 and the enemy hull is set to 200.
                    if (step == 41f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                    {
                        EnemyTrain.MyMarker.transform.GetChild(9).gameObject.SetActive(true);
                        if (EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.x > 300f)
                        {
                            Highlight_Size(2, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.y - 25);
                            EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta = new Vector2(EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.x - 25f, EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.y - 25f);
                        }
                        else
                        {
                            step = 5f;
                            EnemyTrain.case_HP.Set(200);
                        }
                    }
                    // At step 6, the enemy hull is emptied, rotation and shooting are unlocked,
                    // the highlight is collapsed to 0, and a 3 second countdown starts.
                    if (step == 6f)
                    {
                        EnemyTrain.MyMarker.transform.GetChild(9).gameObject.SetActive(false);
                        EnemyTrain.case_HP -= EnemyTrain.case_HP;
                        Lock_RotationShip = false;
                        Lock_shoot = false;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);
                        timerANY = 3f;
                        Highlight_Size(1, 0, 0);
                        step++;
                    }
                    // When the countdown ends at step 7, the sails are set to 0, artefacts are
                    // unlocked, PickUP is called and the main sequence jumps to 149.
                    if (step == 7f && timerANY <= 0f)
                    {
                        SetNoCurrentTask();
                        Lock_Artefacts = false;
                        NewControlling.singletone.SetParusSpeed(0f);
                        NewControlling.singletone.PickUP();
                        proc = 149;
                        step++;
                    }
                }
                // Older shooting hints, used while newTUT_visual2 is false and step is below 6.
                // Each hint step places TutText near the highlighted control, shows the newtexts
                // line for that step and shrinks the highlight. nextStep switches between
                // shrinking and waiting for the player.
                if (step < 6f && !newTUT_visual2)
                {
                    // While a delay counts down, the hint and both highlights are hidden and
                    // nextStep is set again.
                    if (timerANY > 0f)
                    {
                        timerANY -= Time.deltaTime;
                        if (TutText != null)
                        {
                            TutText.SetActive(false);
                            ButtonHighlight.SetActive(false);
                            ButtonHighlight2.SetActive(false);
                            nextStep = true;
                        }
                    }
                    // Hidden highlights are reset to 750, so the next reveal starts large.
                    if (!ButtonHighlight.activeSelf)
                    {
                        Highlight_Size(1, 750, 750);
                    }
                    if (!ButtonHighlight2.activeSelf)
                    {
                        Highlight_Size(2, 750, 750);
                    }
                    // Hint step 0 highlights the camera align button, re-enables it and shrinks
                    // the frame from 750 to 100 over 26 frames. The frame then snaps to 110 and
                    // nextStep turns off, ending the animation.
                    if (step == 0f && (bool)CamAlignBtn && timerANY <= 0f && nextStep)
                    {
                        ButtonHighlight.SetActive(true);
                        CamAlignBtn.GetComponent<Button>().interactable = true;
                        if (TutText != null)
                        {
                            TutText.transform.position = new Vector3(ButtonHighlight.transform.position.x + 150f, ButtonHighlight.transform.position.y + 150f, TaskWindow.transform.position.z);
                            TutText.transform.GetChild(0).GetComponent<Text>().text = newtexts[(int)step];
                            TutText.SetActive(true);
                        }
                        if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100f)
                        {
                            Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            Highlight_Size(1, 110, 110);
                            nextStep = false;
                        }
                    }
                    // Hint step 1 highlights the left and right steering backgrounds and frees
                    // rotation. The frames shrink until they are 250 or less, 20 frames from 750,
                    // and then highlight 1 snaps to 260.
                    if (step == 1f && timerANY <= 0f && nextStep)
                    {
                        ButtonHighlight.transform.position = NewControlling.singletone.LeftBg.transform.position;
                        ButtonHighlight.SetActive(true);
                        ButtonHighlight2.transform.position = NewControlling.singletone.RightBg.transform.position;
                        TutText.transform.position = new Vector3(ButtonHighlight.transform.position.x + 300f, ButtonHighlight.transform.position.y + 150f, TaskWindow.transform.position.z);
                        Lock_RotationShip = false;
                        if (TutText != null)
                        {
                            TutText.transform.GetChild(0).GetComponent<Text>().text = newtexts[(int)step];
                            TutText.SetActive(true);
                        }
                        if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 250f)
                        {
                            Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                            Highlight_Size(2, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            Highlight_Size(1, 260, 260);
                            nextStep = false;
                        }
                    }
                    // When marker child 4 shows at hint step 1, the highlight moves to the shoot
                    // button and the hint follows it. Shooting is unlocked, rotation is locked,
                    // and step becomes 2 with a fresh 750 frame.
                    if (EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && step == 1f)
                    {
                        ButtonHighlight.SetActive(true);
                        ButtonHighlightFallow = NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform;
                        TutText.transform.position = new Vector3(NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.position.x + 150f, NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.position.y + 150f, TaskWindow.transform.position.z);
                        ButtonHighlight2.SetActive(false);
                        step = 2f;
                        Lock_shoot = false;
                        Lock_RotationShip = true;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);
                        Highlight_Size(1, 750, 750);
                        if (TutText != null)
                        {
                            TutText.transform.GetChild(0).GetComponent<Text>().text = newtexts[(int)step];
                            TutText.SetActive(true);
                        }
                    }
                    // At hint step 2, the shoot highlight shrinks while nextStep is off; at 100 or
                    // less it snaps to 110 and nextStep turns on.
                    if (EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && step == 2f && !nextStep)
                    {
                        if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100f)
                        {
                            Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            Highlight_Size(1, 110, 110);
                            nextStep = true;
                        }
                    }
                    // Hint step 3 repeats the shrink with the next line; nextStep turns off when
                    // it is done.
                    if (step == 3f && nextStep)
                    {
                        ButtonHighlight.SetActive(true);
                        if (TutText != null)
                        {
                            TutText.transform.GetChild(0).GetComponent<Text>().text = newtexts[(int)step];
                            TutText.SetActive(true);
                        }
                        if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100f)
                        {
                            Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            nextStep = false;
                            Highlight_Size(1, 110, 110);
                        }
                    }
                    // When child 4 shows at hint step 3, shooting is locked again, both highlights
                    // are hidden, marker child 9 is set to 750 and step becomes 4.
                    if (EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && step == 3f)
                    {
                        step = 4f;
                        Lock_shoot = true;
                        ButtonHighlight.SetActive(false);
                        ButtonHighlight2.SetActive(false);
                        EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta = new Vector2(750f, 750f);
                        Highlight_Size(1, 750, 750);
                        if (TutText != null)
                        {
                            TutText.transform.GetChild(0).GetComponent<Text>().text = newtexts[(int)step];
                            TutText.SetActive(true);
                        }
                    }
                    // At hint step 4, marker child 9 is shown and shrinks with highlight 2 by 25
                    // per frame, down to 300.
                    if (EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && step == 4f)
                    {
                        EnemyTrain.MyMarker.transform.GetChild(9).gameObject.SetActive(true);
                        if (EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.x > 300f)
                        {
                            Highlight_Size(2, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight2.GetComponent<RectTransform>().sizeDelta.y - 25);
                            EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta = new Vector2(EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.x - 25f, EnemyTrain.MyMarker.transform.GetChild(9).GetComponent<RectTransform>().sizeDelta.y - 25f);
                        }
                    }
                    // Once the marker is full at hint step 4 and nextStep is off, shooting is
                    // unlocked and the shoot highlight shrinks; at 100 or less, nextStep turns on.
                    if (EnemyTrain.MyMarker.transform.GetChild(4).gameObject.activeSelf && step == 4f && EnemyTrain.MyMarker.transform.GetChild(4).GetComponent<Image>().fillAmount == 1f && !nextStep)
                    {
                        ButtonHighlight.SetActive(true);
                        Lock_shoot = false;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);
                        if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100f)
                        {
                            Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            nextStep = true;
                            Highlight_Size(1, 110, 110);
                        }
                    }
                    // Hint step 5 ends the hints. The enemy hull is emptied, shooting is locked,
                    // both highlights collapse to 0, and the marker child and TutText are removed.
                    // timerANY is set to 1 so the branch below starts counting.
                    if (step == 5f)
                    {
                        EnemyTrain.case_HP -= EnemyTrain.case_HP;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = false;
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(false);
                        NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(false);
                        Lock_shoot = true;
                        timerANY = 1f;
                        SetNoCurrentTask();
                        Highlight_Size(1, 0, 0);
                        Highlight_Size(2, 0, 0);
                        EnemyTrain.MyMarker.transform.GetChild(9).gameObject.SetActive(false);
                        UnityEngine.Object.Destroy(TutText);
                        step++;
                    }
                }
                else if (!newTUT_visual2)
                {
                    // From step 6 on, the timer counts up only once it is 1 or more, so from 1 it
                    // passes 3 after about 2 seconds. Then the sails are set to 0, artefacts are
                    // unlocked, PickUP is called and proc jumps to 153.
                    if (timerANY >= 1f)
                    {
                        timerANY += Time.deltaTime;
                    }
                    if (timerANY > 3f)
                    {
                        SetNoCurrentTask();
                        Lock_Artefacts = false;
                        NewControlling.singletone.SetParusSpeed(0f);
                        NewControlling.singletone.PickUP();
                        proc = 153;
                    }
                }
            }
            else if (proc == 1130 && !newTUT)
            {
                // Older flow: if the enemy's hull falls more than 100 below its maximum while
                // timerANY is under 0.8, shooting is locked and the timer set to 1. Once past 3,
                // text t21 is shown and proc goes to 114, a waiting value. Step 113 leaves
                // timerANY at 2, so counting starts on entry and ends after about one second.
                if (timerANY < 0.8f && EnemyTrain.case_HP.Get() < EnemyTrain.Max_HP_case.Get() - 100)
                {
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = false;
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(false);
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(false);
                    Lock_shoot = true;
                    timerANY = 1f;
                    SetNoCurrentTask();
                }
                if (timerANY >= 1f)
                {
                    timerANY += Time.deltaTime;
                }
                if (timerANY > 3f)
                {
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t21", 0, null, null, string.Empty);
                    SetNoCurrentTask();
                    Lock_Artefacts = false;
                    NewControlling.singletone.SetParusSpeed(0f);
                    proc = 114;
                }
            }
            else if (proc == 115)
            {
                // Places the highlight halfway between the first two artefact icons. With
                // ButtonHighlightFallow null, the end-of-frame follow does not move it.
                SetCurrentTask("task42_mob");
                ButtonHighlightFallow = null;
                ButtonHighlight.transform.position = (NewControlling.singletone.Artefact_ICON[0].transform.position + NewControlling.singletone.Artefact_ICON[1].transform.position) * 0.5f;
                ButtonHighlight.SetActive(true);
                proc++;
            }
            else if (proc == 116)
            {
                // Waits for EnemyTrain's hull to reach 0 or below, then shows t22 and sets the
                // sails to 0.
                if (EnemyTrain.case_HP.Get() <= 0)
                {
                    ButtonHighlight.SetActive(false);
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t22", 0, null, null, string.Empty);
                    SetNoCurrentTask();
                    NewControlling.singletone.SetParusSpeed(0f);
                    proc++;
                }
            }
            else if (proc == 118)
            {
                // Highlights the loot button.
                SetCurrentTask("task42a");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Coord_LootBtn;
                proc++;
            }
            else if (proc == 119)
            {
                // The loot button becoming inactive ends the looting; the player is then sent to
                // the map.
                if (!Coord_LootBtn.gameObject.activeSelf)
                {
                    SetCurrentTask("task14_mob");
                    ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                    ButtonHighlight.SetActive(true);
                    Coord_SwitchMap.gameObject.SetActive(false);
                    Lock_MapExit = false;
                    proc++;
                }
            }
            else if (proc == 120)
            {
                // Once the map is shown, point swimming is blocked and t23 shown.
                if (NewGlobalMap.MapShowed)
                {
                    proc++;
                    Allow_PointSwim = false;
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t23", 0, null, null, string.Empty);
                }
            }
            else if (proc == 122)
            {
                // Moves the ship's map point and its virtual copy to (0.03, 0, -0.04) and asks for
                // the map.
                SetCurrentTask("task1_mob");
                NewGlobalMap.singletone.ShipPoint.position = (NewGlobalMap.singletone.ShipPointVirtual = new Vector3(0.03f, 0f, -0.04f));
                ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                ButtonHighlight.SetActive(true);
                Coord_SwitchMap.gameObject.SetActive(false);
                Lock_MapExit = false;
                proc++;
            }
            else if (proc == 123)
            {
                // Writes the same map position again when the map is shown, hides the config
                // children and moves to 1230.
                if (NewGlobalMap.MapShowed)
                {
                    ButtonHighlight.SetActive(false);
                    NewGlobalMap.singletone.ShipPoint.position = (NewGlobalMap.singletone.ShipPointVirtual = new Vector3(0.03f, 0f, -0.04f));
                    Coord_SwitchMap.gameObject.SetActive(false);
                    for (int shipConfigChildIndex = 0; shipConfigChildIndex < Lock_ShipConfig.transform.childCount; shipConfigChildIndex++)
                    {
                        Lock_ShipConfig.transform.GetChild(shipConfigChildIndex).gameObject.SetActive(false);
                    }
                    SetCurrentTask("task44");
                    proc = 1230;
                }
            }
            else if (proc == 1230)
            {
                // Locks map movement and shows an enemy fight icon titled oldpir with skip speed
                // 0. Its callback is assigned after GenFightIcon because that method clears it.
                Lock_MapMovement = true;
                GenFightIcon(allay: false, "oldpir", 0f);
                Events.Singletone.FightBAR_Delegate[0] = delegate
                {
                    NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(delegate
                    {
                    });
                };
                proc = 124;
            }
            else if (proc == 124)
            {
                // When the world view returns, frees the Lock_Podzorka_zoom control and spawns the
                // enemy whose ID is Пират_5, 21 units behind and 6 to the left of the player. Its
                // position is also set explicitly after spawning. Map exit, sails and rotation are
                // locked.
                if (!NewGlobalMap.MapShowed)
                {
                    Lock_Podzorka_zoom = false;
                    NewControlling.singletone.BTTN_ZOOM.GetComponent<Button>().interactable = true;
                    SetCurrentTask("task45");
                    Vector3 oldGuySpawn = T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 21f - T_Core.MyShip.transform.right * 6f;
                    for (int enemyShipIndex = 0; enemyShipIndex < ShipListLoader.SingletoneEnemy.transform.childCount; enemyShipIndex++)
                    {
                        if (ShipListLoader.SingletoneEnemy.transform.GetChild(enemyShipIndex).GetComponent<ShipParams>().ID == "Пират_5")
                        {
                            T_Core.MySelf.InitShipAsPlayer(ShipListLoader.SingletoneEnemy.transform.GetChild(enemyShipIndex).GetComponent<ShipParams>(), -1, 0, oldGuySpawn.x, oldGuySpawn.y, 15f, false, true, 0f, true, true, 0);
                            EnemyOldGuy = T_Core.LastSpounedShip;
                            break;
                        }
                    }
                    Lock_MapExit = true;
                    EnemyOldGuy.transform.position = oldGuySpawn;
                    Lock_ControllParus = true;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                    Lock_RotationShip = true;
                    proc++;
                    timerANY = 0f;
                }
            }
            else if (proc == 125)
            {
                // Every frame, the enemy is pinned to that offset and both ships are held at zero
                // speed, with the enemy's hull defence at 15 and its other defences at 0. When
                // LastSpounedShip has its weak areas spotted, the crew is rebuilt: every unit of
                // seven ranks is removed and fixed counts are added back (3, 6, 2, 5, 3, 7 and 4,
                // 30 in total), so the team steps that follow start from known numbers.
                Vector3 oldGuyPosition = T_Core.MyShip.transform.position - T_Core.MyShip.transform.forward * 21f - T_Core.MyShip.transform.right * 6f;
                EnemyOldGuy.transform.position = oldGuyPosition;
                EnemyOldGuy.DefenceCase = 15;
                EnemyOldGuy.DefenceParus = 0;
                EnemyOldGuy.DefenceTeam = 0;
                EnemyOldGuy.Ship_TargetSpeed = 0f;
                EnemyOldGuy.Ship_CurrentSpeed = 0f;
                T_Core.MyShip.Ship_TargetSpeed = 0f;
                T_Core.MyShip.Ship_CurrentSpeed = 0f;
                if (T_Core.LastSpounedShip.Spoted_weak_areas)
                {
                    proc++;
                    SetCurrentTask("task46");
                    Coord_TeamBtn.gameObject.SetActive(true);
                    ButtonHighlightFallow = Coord_TeamBtn;
                    ButtonHighlight.SetActive(true);
                    Lock_RotationShip = false;
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex));
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex));
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex));
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex));
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex));
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex));
                    ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex));
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, 3, 0, false, true);
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, 6, 0, false, true);
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, 2, 0, false, true);
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex, 5, 0, false, true);
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex, 3, 0, false, true);
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex, 7, 0, false, true);
                    ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, 4, 0, false, true);
                }
            }
            else if (proc == 126)
            {
                // When the team screen opens, the task panel is moved to the negative-x side and
                // back is locked. Of all move buttons, only index 7 is shown and highlighted. Both
                // ships are still held at zero speed.
                EnemyOldGuy.Ship_TargetSpeed = 0f;
                EnemyOldGuy.Ship_CurrentSpeed = 0f;
                T_Core.MyShip.Ship_TargetSpeed = 0f;
                T_Core.MyShip.Ship_CurrentSpeed = 0f;
                if (Team_managment_new.singletone.gameObject.activeSelf)
                {
                    ButtonHighlight.SetActive(false);
                    SetCurrentTask("task47");
                    TeamAddon.SetActive(true);
                    Vector3 taskWindowPosition = TaskWindow.transform.position;
                    if (taskWindowPosition.x > 0f)
                    {
                        taskWindowPosition.x = 0f - taskWindowPosition.x;
                    }
                    TaskWindow.transform.position = taskWindowPosition;
                    Lock_Back = true;
                    for (int moveBtnIndex = 0; moveBtnIndex < Team_managment_new.singletone.MoveBtns.Length; moveBtnIndex++)
                    {
                        Team_managment_new.singletone.MoveBtns[moveBtnIndex].SetActive(false);
                    }
                    Team_managment_new.singletone.MoveBtns[7].SetActive(true);
                    ButtonHighlightFallow = Team_managment_new.singletone.MoveBtns[7].transform;
                    ButtonHighlight.SetActive(true);
                    proc = 1260;
                }
            }
            else if (proc == 1260)
            {
                // Move button 7 stays the only one visible until exactly 2 TEAM_rank_A3 are held;
                // then button 14 becomes the target.
                EnemyOldGuy.Ship_TargetSpeed = 0f;
                EnemyOldGuy.Ship_CurrentSpeed = 0f;
                for (int moveBtnIndex = 0; moveBtnIndex < Team_managment_new.singletone.MoveBtns.Length; moveBtnIndex++)
                {
                    Team_managment_new.singletone.MoveBtns[moveBtnIndex].SetActive(false);
                }
                Team_managment_new.singletone.MoveBtns[7].SetActive(true);
                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex) == 2)
                {
                    Team_managment_new.singletone.MoveBtns[7].SetActive(false);
                    ButtonHighlightFallow = Team_managment_new.singletone.MoveBtns[14].transform;
                    ButtonHighlight.SetActive(true);
                    proc = 1261;
                }
            }
            else if (proc == 1261)
            {
                // Button 14 stays the only move button until exactly 5 TEAM_rank_A5 are held. Then
                // the task panel is flipped back and Call_BACK is called. The enemy gets speed 1
                // and the player as NearestEnemyShip, and sailing, shooting and ammo change are
                // unlocked.
                EnemyOldGuy.Ship_TargetSpeed = 0f;
                EnemyOldGuy.Ship_CurrentSpeed = 0f;
                for (int moveBtnIndex = 0; moveBtnIndex < Team_managment_new.singletone.MoveBtns.Length; moveBtnIndex++)
                {
                    Team_managment_new.singletone.MoveBtns[moveBtnIndex].SetActive(false);
                }
                Team_managment_new.singletone.MoveBtns[14].SetActive(true);
                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex) == 5)
                {
                    Team_managment_new.singletone.MoveBtns[14].SetActive(false);
                    ButtonHighlight.SetActive(false);
                    TeamAddon.SetActive(false);
                    Vector3 taskWindowPosition = TaskWindow.transform.position;
                    if (taskWindowPosition.x < 0f)
                    {
                        taskWindowPosition.x = 0f - taskWindowPosition.x;
                    }
                    TaskWindow.transform.position = taskWindowPosition;
                    Lock_Back = false;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    ConfigPanel.Singleton.Call_BACK();
                    EnemyOldGuy.Ship_TargetSpeed = 1f;
                    EnemyOldGuy.NearestEnemyShip = T_Core.MyShip;
                    Coord_TeamBtn.gameObject.SetActive(false);
                    Lock_ControllParus = false;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;
                    Lock_shoot = false;
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetComponent<Button>().interactable = true;
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(1).gameObject.SetActive(true);
                    NewControlling.singletone.CANON_SHOOT_BUTTON_ICON.transform.parent.GetChild(2).gameObject.SetActive(true);
                    Lock_AmunitionChange = false;
                    Coord_AmunChange.GetComponent<Button>().interactable = true;
                    SetNoCurrentTask();
                    SetNoExplanation();
                    ButtonHighlight.SetActive(false);
                    proc = 128;
                }
            }
            else if (proc == 128)
            {
                // When the fight UI is active and the highlight is hidden, the ammo change button
                // is highlighted and the shrapnel addon shown. Testing the highlight keeps this
                // from running again while it is shown. Either enemy boarding area becoming active
                // ends the step.
                if (NEW_UI_aditional.singletne.UI_fight.activeSelf && !ButtonHighlight.activeSelf)
                {
                    Allow_PointSwim = true;
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_AmunChange;
                    SetCurrentTask("task48_mob");
                    SetExplanation("explain10");
                    ShrapnelAddon.SetActive(true);
                }
                if (EnemyOldGuy.BoardingArea1.activeSelf || EnemyOldGuy.BoardingArea2.activeSelf)
                {
                    SetNoCurrentTask();
                    SetNoExplanation();
                    ShrapnelAddon.SetActive(false);
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t25", 0, null, null, string.Empty);
                    proc++;
                }
            }
            else if (proc == 130)
            {
                // Shows task52 and waits in 131.
                SetCurrentTask("task52");
                proc++;
            }
            else if (proc == 131)
            {
                // Boarding has started once the player's ship has an UnderAbordage reference.
                if (T_Core.MyShip.UnderAbordage != null)
                {
                    SetNoCurrentTask();
                    proc = 1310;
                    timerANY = 0f;
                }
            }
            else if (proc == 1310)
            {
                // Waits one second.
                timerANY += Time.deltaTime;
                if (timerANY > 1f)
                {
                    proc = 132;
                }
            }
            else if (proc == 132)
            {
                // If CanPoisTeamPart is above 0, Abordage_PoisBtn is highlighted; either way proc
                // moves on. If UnderAbordage is already null, the later test overrides that and
                // jumps to 1350.
                if (T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get() > 0)
                {
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.Abordage_PoisBtn.transform;
                    SetCurrentTask("task53");
                    proc++;
                }
                else
                {
                    proc++;
                }
                if (T_Core.MyShip.UnderAbordage == null)
                {
                    proc = 1350;
                }
            }
            else if (proc == 133)
            {
                // Moves on once CanPoisTeamPart is used up, highlighting Abordage_FlyBtn if
                // CanFlyTeamPart remains or clearing the task if nothing remains. A finished
                // boarding jumps to 1350.
                if (T_Core.MyShip.UnderAbordage == null)
                {
                    proc = 1350;
                }
                if (T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get() == 0 && T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get() > 0)
                {
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.Abordage_FlyBtn.transform;
                    SetCurrentTask("task54");
                    proc++;
                }
                if (T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get() == 0 && T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get() == 0)
                {
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();
                    proc++;
                }
            }
            else if (proc == 134)
            {
                // Hides the highlight when CanFlyTeamPart is 0. If a target can be set, task55 is
                // shown; if not, the step passes without it. A finished boarding again jumps to
                // 1350.
                if (T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get() == 0)
                {
                    ButtonHighlight.SetActive(false);
                }
                if (T_Core.MyShip.BoardingMAIN.CanSetTarget && T_Core.MyShip.BoardingMAIN.CanFlyTeamPart.Get() == 0)
                {
                    SetCurrentTask("task55");
                    proc++;
                }
                else if (!T_Core.MyShip.BoardingMAIN.CanSetTarget)
                {
                    proc++;
                }
                if (T_Core.MyShip.UnderAbordage == null)
                {
                    proc = 1350;
                }
            }
            else if (proc == 135)
            {
                // Clears the task when target setting is no longer possible and waits for the
                // boarding result panel.
                if (!T_Core.MyShip.BoardingMAIN.CanSetTarget)
                {
                    ButtonHighlight.SetActive(false);
                    SetNoCurrentTask();
                }
                if (NewControlling.singletone.BoardingResult.activeSelf)
                {
                    SetNoCurrentTask();
                    proc = 1350;
                }
            }
            else if (proc == 1350)
            {
                // Keeps the highlight and task hidden until the result panel closes.
                ButtonHighlight.SetActive(false);
                SetNoCurrentTask();
                if (!NewControlling.singletone.BoardingResult.activeSelf)
                {
                    proc = 136;
                }
            }
            else if (proc == 136)
            {
                // Shows t26, adds 50 XP points and calls Fractions.ChangeFrac2Player(0, -100).
                SetNoCurrentTask();
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t26", 0, null, null, string.Empty);
                ConfigPanel.ChangeXpPoints(50);
                Fractions.ChangeFrac2Player(0, -100);
                proc++;
            }
            else if (proc == 138)
            {
                // Reveals only the team button and highlights it.
                SetCurrentTask("task58");
                ButtonHighlightFallow = Coord_TeamBtn;
                ButtonHighlight.SetActive(true);
                for (int shipConfigChildIndex = 0; shipConfigChildIndex < Lock_ShipConfig.transform.childCount; shipConfigChildIndex++)
                {
                    Lock_ShipConfig.transform.GetChild(shipConfigChildIndex).gameObject.SetActive(false);
                }
                Coord_TeamBtn.gameObject.SetActive(true);
                proc++;
            }
            else if (proc == 139)
            {
                // When the team screen opens, shows t27.
                if (Team_managment_new.singletone.gameObject.activeSelf)
                {
                    SetNoCurrentTask();
                    ButtonHighlight.SetActive(false);
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t27", 0, null, null, string.Empty);
                    proc++;
                }
            }
            else if (proc == 141)
            {
                // Highlights Coord_skillWrite; the back button is shown but its Button is
                // disabled.
                SetCurrentTask("task59");
                ButtonHighlight.SetActive(true);
                ButtonHighlightFallow = Coord_skillWrite;
                ConfigPanel.Singleton.BackBtn.SetActive(true);
                ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = false;
                proc++;
            }
            else if (proc == 142)
            {
                // Waits for a skill point item. It then locks back, hides UI_conf_team and shows
                // task60 in the explanation panel.
                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Skill_pointTowar._SysIndex) > 0)
                {
                    Lock_Back = true;
                    ConfigPanel.Singleton.BackBtn.SetActive(true);
                    ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                    SetNoCurrentTask();
                    NEW_UI_aditional.singletne.UI_conf_team.SetActive(false);
                    SetExplanation("task60");
                    ButtonHighlight.SetActive(false);
                    proc++;
                }
            }
            else if (proc == 143)
            {
                // Waits until every skill point has been spent.
                if (ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Skill_pointTowar._SysIndex) == 0)
                {
                    proc++;
                }
            }
            else if (proc == 144)
            {
                // Frees back, calls Call_BACK and shows t28.
                SetNoCurrentTask();
                Lock_Back = false;
                ConfigPanel.Singleton.BackBtn.SetActive(true);
                ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = true;
                ConfigPanel.Singleton.Call_BACK();
                SetNoCurrentTask();
                SetNoExplanation();
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t28", 0, null, null, string.Empty);
                proc++;
            }
            else if (proc == 146)
            {
                // Opens the map from code and puts the ship's map point at (0.41146, 0, 0.42).
                Lock_MapExit = false;
                NewGlobalMap.singletone.ShowMap(true, null);
                NewGlobalMap.singletone.ShipPoint.position = (NewGlobalMap.singletone.ShipPointVirtual = new Vector3(0.41146f, 0f, 0.42f));
                proc++;
            }
            else if (proc == 147)
            {
                // Once the map is shown, the point is written again with z at -0.42, and map
                // movement and map exit are locked while task1_mob is shown.
                if (NewGlobalMap.MapShowed)
                {
                    Coord_SwitchMap.gameObject.SetActive(true);
                    Lock_MapExit = true;
                    Lock_MapMovement = true;
                    Allow_PointSwim = false;
                    NewGlobalMap.singletone.ShipPoint.position = (NewGlobalMap.singletone.ShipPointVirtual = new Vector3(0.41146f, 0f, -0.42f));
                    SetCurrentTask("task1_mob");
                    ButtonHighlightFallow = Coord_SwitchMap;
                    ButtonHighlight.SetActive(true);
                    Coord_SwitchMap.gameObject.SetActive(true);
                    Lock_MapMovement = true;
                    proc++;
                }
            }
            else if (proc == 148)
            {
                // Back in the world, sails are locked and the ship is stopped, with its point
                // target and trail cleared.
                if (!NewGlobalMap.MapShowed)
                {
                    ButtonHighlight.SetActive(false);
                    SetCurrentTask("task61");
                    Lock_ControllParus = true;
                    NewControlling.PointTarget = false;
                    NewControlling.singletone.TrackHlight.enableEmission = false;
                    NewControlling.singletone.TrackHlight.Clear();
                    T_Core.MyShip.Ship_TargetSpeed = 0f;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                    proc++;
                    timerANY = 0f;
                }
            }
            else if (proc == 149)
            {
                // After one second, checks every frame, holding the timer at 1.5, until the fight
                // UI is gone, or at once with the newer visuals. Then the Lock_Podzorka_zoom
                // button is locked, zoom is turned off if it was on, and t29 is shown.
                timerANY += Time.deltaTime;
                if (timerANY > 1f)
                {
                    timerANY = 1.5f;
                    if (!NEW_UI_aditional.singletne.UI_fight.activeSelf || newTUT_visual2)
                    {
                        Lock_Podzorka_zoom = true;
                        NewControlling.singletone.BTTN_ZOOM.GetComponent<Button>().interactable = false;
                        if (NewControlling.zoom)
                        {
                            NewControlling.SetZoom(s: false);
                        }
                        SetNoCurrentTask();
                        proc++;
                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t29", 0, null, null, string.Empty);
                    }
                }
            }
            else if (proc == 151)
            {
                // Spawns the fourth location. With the newer visuals it goes 2 units along +x and
                // 2 along -z from the player, turned -45 degrees; otherwise it is shifted by
                // -OFFSET.
                if (!newTUT_visual2)
                {
                    SetCurrentTask("task64");
                }
                Location_tutor4_inited = UnityEngine.Object.Instantiate(Location_tutor4);
                if (newTUT_visual2)
                {
                    Location_tutor4_inited.transform.position = new Vector3(T_Core.MyShip.transform.position.x + 2f, T_Core.MyShip.transform.position.y, T_Core.MyShip.transform.position.z - 2f);
                    Location_tutor4_inited.transform.localRotation = Quaternion.Euler(0f, -45f, 0f);
                }
                else
                {
                    Location_tutor4_inited.transform.position -= NewGlobalMap.OFFSET;
                }
                timerANY = 0f;
                proc++;
            }
            else if (proc == 152)
            {
                // Every frame, hides both telegraph renderers and child 4 of the spawned
                // location's Ship marker. Once the player's ship is DEFEATED, the task closes, and
                // after 4 more seconds the step passes.
                T_Core.MyShip.Telegraph_LEFT.GetComponent<Renderer>().enabled = false;
                T_Core.MyShip.Telegraph_RIGHT.GetComponent<Renderer>().enabled = false;
                Location_tutor4_inited.GetComponent<Ship>().MyMarker.transform.GetChild(4).gameObject.SetActive(false);
                if (T_Core.MyShip.DEFEATED)
                {
                    SetNoCurrentTask();
                    timerANY += Time.deltaTime;
                    if (timerANY > 4f)
                    {
                        proc++;
                    }
                }
            }
            else if (proc == 153)
            {
                // Shows t30, marks the shooting segment done and saves, so Awake stops moving proc
                // to 111 while this flag stays true.
                M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t30", 0, null, null, string.Empty);
                TUT_shooting = true;
                H_Core.GLOBAL_SAVE(true, false, false, false);
                proc++;
            }
            else if (proc == 155)
            {
                // With the newer visuals, sets a field of view of 38 and step 0. Then sets
                // signalpass and calls H_Core.STRICT_LOAD; proc becomes 156, which has no branch.
                if (newTUT_visual2)
                {
                    H_camera.CurCamera.GetComponent<Camera>().fieldOfView = 38f;
                    step = 0f;
                    H_Core.decreaseXPonStart = true;
                }
                signalpass = true;
                H_Core.STRICT_LOAD(false, false);
                proc++;
            }
            // Team side tutorial. Like the other side blocks, it runs after the proc branch in the
            // same frame and shares step and timerANY with them, so it relies on step being 0 when
            // its switch is turned on.
            if (TUT_team_enabled)
            {
                if (!ButtonHighlight.activeSelf)
                {
                    Highlight_Size(1, 750, 750);
                }
                if (!ButtonHighlight2.activeSelf)
                {
                    Highlight_Size(2, 750, 750);
                }
                // Counts the shared timer down only with the newer visuals.
                if (timerANY > 0f && newTUT_visual2)
                {
                    timerANY -= Time.deltaTime;
                }
                if (!TUT_mail)
                {
                    // Mail part: a clone of the mail control sits under TutorImportant until the
                    // real control becomes inactive, which marks the part done and removes the
                    // clone.
                    TutorImportant.SetActive(true);
                    if (TempObject == null)
                    {
                        TempObject = UnityEngine.Object.Instantiate(Coord_Mail.gameObject, Coord_Mail.position, Coord_Mail.rotation, TutorImportant.transform);
                    }
                    if (!Coord_Mail.gameObject.activeSelf)
                    {
                        TUT_mail = true;
                        if (TempObject != null)
                        {
                            TutorImportant.SetActive(false);
                            UnityEngine.Object.Destroy(TempObject);
                            TempObject = null;
                        }
                    }
                }
                else if (!TUT_team_main)
                {
                    // Team screen part. Steps 0 and 1 show the intro page and then a highlighted
                    // clone of the team button shrinking from 750; the clone takes clicks only
                    // once the shrink ends and step is 2. This block does not advance steps 2 and
                    // 4, so they wait for step to be set from outside.
                    if (step == 0f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                    {
                        TUT_enabled = true;
                        Sprite[] icons4 = new Sprite[1] { TutorImages[4] };
                        string[] texts4 = new string[1] { H_Localization.GetTextLang("t_mobile_4", string.Empty) };
                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, texts4, icons4);
                        step = 1f;
                    }
                    if (step == 1f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                    {
                        ButtonHighlight.SetActive(true);
                        ButtonHighlightFallow = Coord_TeamBtn;
                        TutorImportant.SetActive(true);
                        ButtonHighlight.transform.parent = TutorImportant.transform;
                        if (TempObject == null)
                        {
                            TempObject = UnityEngine.Object.Instantiate(Coord_TeamBtn.gameObject, Coord_TeamBtn.position, Coord_TeamBtn.rotation, TutorImportant.transform);
                            TempObject.transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
                            TempObject.GetComponent<Image>().raycastTarget = false;
                        }
                        if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100f)
                        {
                            Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            TempObject.GetComponent<Image>().raycastTarget = true;
                            step = 2f;
                        }
                    }
                    if (step == 3f)
                    {
                        // At step 3, the clone is removed, the back and tavern buttons are
                        // disabled and the hand is shown; step 4 then waits with a 0.5 timer.
                        if (TempObject != null)
                        {
                            TutorImportant.SetActive(false);
                            ButtonHighlight.transform.parent = gameObject.transform;
                            UnityEngine.Object.Destroy(TempObject);
                            TempObject = null;
                        }
                        BackBTN.GetComponent<Button>().interactable = false;
                        Coord_TavernaBtn.GetComponent<Button>().interactable = false;
                        ButtonHighlight.SetActive(false);
                        TUT_hand_position.gameObject.SetActive(true);
                        step = 4f;
                        timerANY = 0.5f;
                    }
                    if (step == 5f)
                    {
                        // At step 5, the hand hides and a half-second countdown starts; that
                        // countdown runs only with the newer visuals.
                        TUT_hand_position.gameObject.SetActive(false);
                        step = 6f;
                        timerANY = 0.5f;
                    }
                    if (step == 6f && timerANY < 0f)
                    {
                        // Opens three pages with the teampos tag; only the middle page has an
                        // image.
                        Sprite[] icons5 = new Sprite[3]
                        {
                        null,
                        TutorImages[5],
                        null
                        };
                        string[] texts5 = new string[3]
                        {
                        H_Localization.GetTextLang("t_mobile_5_1", string.Empty),
                        H_Localization.GetTextLang("t_mobile_5_2", string.Empty),
                        H_Localization.GetTextLang("t_mobile_5_3", string.Empty)
                        };
                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 3, texts5, icons5, "teampos");
                        step = 7f;
                    }
                    if (step == 7f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                    {
                        // When that window closes, the part is marked done, TUT_enabled is
                        // cleared, the back button is highlighted 10 units larger than itself, and
                        // progress is saved.
                        step = 0f;
                        Coord_TavernaBtn.GetComponent<Button>().interactable = true;
                        BackBTN.GetComponent<Button>().interactable = true;
                        TUT_team_main = true;
                        TUT_enabled = false;
                        ButtonHighlight.SetActive(true);
                        ButtonHighlightFallow = BackBTN.transform;
                        Highlight_Size(1, (int)(BackBTN.GetComponent<RectTransform>().sizeDelta.x + 10f), (int)(BackBTN.GetComponent<RectTransform>().sizeDelta.y + 10f));
                        H_Core.GLOBAL_SAVE(true, false, false, false);
                    }
                }
                else if (!TUT_team_upgrade && ConfigTeamMobile.singleton != null && ConfigTeamMobile.singleton.teamManageShip.gameObject.activeSelf && ConfigTeamMobile.singleton.XpPoints >= 2)
                {
                    // Upgrade part, entered only when the mobile team ship screen is active with
                    // at least 2 XP points. Step 0 disables tavern and back and shows the upgrade
                    // page.
                    if (step == 0f)
                    {
                        Coord_TavernaBtn.GetComponent<Button>().interactable = false;
                        BackBTN.GetComponent<Button>().interactable = false;
                        Sprite[] icons6 = new Sprite[1] { TutorImages[7] };
                        string[] texts6 = new string[1] { H_Localization.GetTextLang("t_mobile_7", string.Empty) };
                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, texts6, icons6, "upgrade");
                        step = 1f;
                    }
                    if (step == 1f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                    {
                        // Looks for an upgradable crewman among the sail crew first, then the
                        // boarding crew, then the cannon crew. Within one array a later match
                        // overwrites an earlier one, so the last match is used.
                        for (int sailCrewIndex = 0; sailCrewIndex < ConfigTeamMobile.singleton.teamManageShip.teamParu.Length; sailCrewIndex++)
                        {
                            if (ConfigTeamMobile.singleton.teamManageShip.teamParu[sailCrewIndex].gameObject.activeSelf && ConfigTeamMobile.singleton.teamManageShip.teamParu[sailCrewIndex].CanUpgrade)
                            {
                                Coord_Crewman_Upgrade = ConfigTeamMobile.singleton.teamManageShip.teamParu[sailCrewIndex].ActionButton;
                            }
                        }
                        if (Coord_Crewman_Upgrade == null)
                        {
                            for (int boardingCrewIndex = 0; boardingCrewIndex < ConfigTeamMobile.singleton.teamManageShip.teamAboard.Length; boardingCrewIndex++)
                            {
                                if (ConfigTeamMobile.singleton.teamManageShip.teamAboard[boardingCrewIndex].gameObject.activeSelf && ConfigTeamMobile.singleton.teamManageShip.teamAboard[boardingCrewIndex].CanUpgrade)
                                {
                                    Coord_Crewman_Upgrade = ConfigTeamMobile.singleton.teamManageShip.teamAboard[boardingCrewIndex].ActionButton;
                                }
                            }
                        }
                        if (Coord_Crewman_Upgrade == null)
                        {
                            for (int cannonCrewIndex = 0; cannonCrewIndex < ConfigTeamMobile.singleton.teamManageShip.teamCanon.Length; cannonCrewIndex++)
                            {
                                if (ConfigTeamMobile.singleton.teamManageShip.teamCanon[cannonCrewIndex].gameObject.activeSelf && ConfigTeamMobile.singleton.teamManageShip.teamCanon[cannonCrewIndex].CanUpgrade)
                                {
                                    Coord_Crewman_Upgrade = ConfigTeamMobile.singleton.teamManageShip.teamCanon[cannonCrewIndex].ActionButton;
                                }
                            }
                        }
                        // If one is found, its button is cloned and highlighted; if none is found,
                        // step 4 ends the part at once.
                        if (Coord_Crewman_Upgrade != null)
                        {
                            TutorImportant.SetActive(true);
                            ButtonHighlight.transform.parent = TutorImportant.transform;
                            if (TempObject == null)
                            {
                                TempObject = UnityEngine.Object.Instantiate(Coord_Crewman_Upgrade.gameObject, Coord_Crewman_Upgrade.position, Coord_Crewman_Upgrade.rotation, TutorImportant.transform);
                                TempObject.transform.localScale = new Vector3(1f, 1f, 1f);
                            }
                            step = 2f;
                        }
                        else
                        {
                            step = 4f;
                        }
                    }
                    if (step == 2f)
                    {
                        // Shrinks the highlight down to 100 and then waits at step 3.
                        ButtonHighlight.SetActive(true);
                        ButtonHighlightFallow = Coord_Crewman_Upgrade;
                        if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100f)
                        {
                            Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                        }
                        else
                        {
                            step = 3f;
                        }
                    }
                    if (step == 4f)
                    {
                        // Step 4 cleans up, re-enables the buttons, marks the upgrade part done
                        // and saves. It also switches off the whole team block and hides the
                        // NewTutorial object.
                        if (TempObject != null)
                        {
                            TutorImportant.SetActive(false);
                            ButtonHighlight.transform.parent = gameObject.transform;
                            UnityEngine.Object.Destroy(TempObject);
                            TempObject = null;
                        }
                        ButtonHighlight.SetActive(false);
                        step = 0f;
                        BackBTN.GetComponent<Button>().interactable = true;
                        Coord_TavernaBtn.GetComponent<Button>().interactable = true;
                        TUT_team_upgrade = true;
                        H_Core.GLOBAL_SAVE(true, false, false, false);
                        TUT_team_enabled = false;
                        H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
                    }
                }
                else if (!TUT_team_toverna && ConfigTeamMobile.singleton != null && Events.InTown)
                {
                    // Tavern part, run only in town. Its first half runs while the team screen is
                    // open and the crew is below ConfigPanel.__TeamMAX or someone is wounded.
                    if (ConfigTeamMobile.singleton.gameObject.activeSelf && (ConfigTeamMobile.singleton.TotalCount < ConfigPanel.__TeamMAX || ConfigTeamMobile.singleton.WoundedCount > 0))
                    {
                        if (step == 0f)
                        {
                            // Back is disabled and the tavern page shown.
                            BackBTN.GetComponent<Button>().interactable = false;
                            Sprite[] icons7 = new Sprite[1] { TutorImages[6] };
                            string[] texts7 = new string[1] { H_Localization.GetTextLang("t_mobile_6", string.Empty) };
                            M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, texts7, icons7);
                            step = 1f;
                        }
                        if (step == 1f)
                        {
                            // The tavern button highlight shrinks even while the page is still up,
                            // down to 125 in 25 frames from 750. Step 2 then makes a clone of the
                            // button once the page closes.
                            ButtonHighlight.SetActive(true);
                            ButtonHighlightFallow = Coord_TavernaBtn;
                            if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 125f)
                            {
                                Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                            }
                            else
                            {
                                step = 2f;
                            }
                        }
                        if (step == 2f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                        {
                            TutorImportant.SetActive(true);
                            ButtonHighlight.transform.parent = TutorImportant.transform;
                            if (TempObject == null)
                            {
                                TempObject = UnityEngine.Object.Instantiate(Coord_TavernaBtn.gameObject, Coord_TavernaBtn.position, Coord_TavernaBtn.rotation, TutorImportant.transform);
                                TempObject.transform.localScale = new Vector3(1f, 1f, 1f);
                            }
                        }
                        if (step == 3f)
                        {
                            // Step 3 removes the clone, hides the highlight and resets it to 750
                            // for the crewman buttons.
                            if (TempObject != null)
                            {
                                TutorImportant.SetActive(false);
                                ButtonHighlight.transform.parent = gameObject.transform;
                                UnityEngine.Object.Destroy(TempObject);
                                TempObject = null;
                            }
                            ButtonHighlight.SetActive(false);
                            Highlight_Size(1, 750, 750);
                            step = 4f;
                        }
                    }
                    if (ConfigTeamMobile.singleton.teamManageTavern.gameObject.activeSelf)
                    {
                        // When the tavern panel itself is open, step 4 highlights the first
                        // crewman action button and places highlight 2 on the second one.
                        // Highlight 2 is sized from highlight 1's current size, so both shrink
                        // together.
                        if (step == 4f)
                        {
                            ButtonHighlight.SetActive(true);
                            ButtonHighlightFallow = Coord_Crewman_ActionBTN_0;
                            ButtonHighlight2.transform.position = Coord_Crewman_ActionBTN_1.position;
                            if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100f)
                            {
                                Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                                Highlight_Size(2, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                            }
                            else
                            {
                                step = 5f;
                            }
                        }
                        if (step == 5f)
                        {
                            // Step 5 clones the first action button, and the second one as well
                            // when its parent is active.
                            TutorImportant.SetActive(true);
                            ButtonHighlight.transform.parent = TutorImportant.transform;
                            if (TempObject == null)
                            {
                                TempObject = UnityEngine.Object.Instantiate(Coord_Crewman_ActionBTN_0.gameObject, Coord_Crewman_ActionBTN_0.position, Coord_Crewman_ActionBTN_0.rotation, TutorImportant.transform);
                                TempObject.transform.localScale = new Vector3(1f, 1f, 1f);
                                if (Coord_Crewman_ActionBTN_1.parent.gameObject.activeSelf)
                                {
                                    TempObject2 = UnityEngine.Object.Instantiate(Coord_Crewman_ActionBTN_1.gameObject, Coord_Crewman_ActionBTN_1.position, Coord_Crewman_ActionBTN_1.rotation, TutorImportant.transform);
                                    TempObject2.transform.localScale = new Vector3(1f, 1f, 1f);
                                }
                            }
                        }
                        if (step == 6f)
                        {
                            // Step 6 removes both clones, re-enables back, resets step, marks the
                            // tavern part done and saves.
                            if (TempObject != null)
                            {
                                TutorImportant.SetActive(false);
                                ButtonHighlight.transform.parent = gameObject.transform;
                                UnityEngine.Object.Destroy(TempObject);
                                TempObject = null;
                                UnityEngine.Object.Destroy(TempObject2);
                                TempObject2 = null;
                            }
                            BackBTN.GetComponent<Button>().interactable = true;
                            ButtonHighlight.SetActive(false);
                            ButtonHighlight2.SetActive(false);
                            step = 0f;
                            TUT_team_toverna = true;
                            H_Core.GLOBAL_SAVE(true, false, false, false);
                        }
                    }
                }
            }
            if (TUT_town_enabled)
            {
                if (!ButtonHighlight.activeSelf)
                {
                    Highlight_Size(1, 750, 750);
                }
                if (!ButtonHighlight2.activeSelf)
                {
                    Highlight_Size(2, 750, 750);
                }
                if (timerANY > 0f && newTUT_visual2)
                {
                    timerANY -= Time.deltaTime;
                }
                if (!TUT_town_go)
                {
                    // Town side tutorial: shows the Janetta marker, locks map movement, the map
                    // button and the journal, then shows t_mobile_8 on the next pass.
                    if (step == 0f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                    {
                        Location_tutor_Janetta.SetActive(true);
                        Lock_MapMovement = true;
                        Coord_SwitchMap.GetChild(0).GetComponent<Button>().interactable = false;
                        Lock_JournalCall = true;
                        Lock_Journ.GetComponent<Button>().interactable = false;
                        step = 1f;
                    }
                    if (step == 1f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                    {
                        M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_8", 0, null, null, string.Empty);
                        step = 2f;
                    }
                    if (step == 2f)
                    {
                        // Map movement is unlocked only while the pointer is over GUI or while its
                        // map position, formatted by Vector2.ToString, equals one of four fixed
                        // texts; anywhere else it stays locked. Because ToString rounds the
                        // numbers, each text covers a small square of positions.
                        Vector2 pointerOnMap = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
                        Lock_MapMovement = !H_input.OnGui && !pointerOnMap.ToString().Equals("(-0.5, -0.1)") && !pointerOnMap.ToString().Equals("(-0.5, 0.0)") && !pointerOnMap.ToString().Equals("(-0.4, -0.1)") && !pointerOnMap.ToString().Equals("(-0.4, 0.0)");
                        // When the ship point is within 0.1 of JanettaTown, everything is
                        // unlocked, NEW_UI_aditional.Ship_Map_TimeGoStop_nodelegat is called, the
                        // part is marked done and saved, and NewTutorial is hidden.
                        if (H_math.FindDistance2D(new Vector2(NewGlobalMap.singletone.ShipPoint.position.x, NewGlobalMap.singletone.ShipPoint.position.z), JanettaTown.GetComponent<PointOnMap>().mypos) < 0.1f)
                        {
                            Lock_MapMovement = false;
                            Coord_SwitchMap.GetChild(0).GetComponent<Button>().interactable = true;
                            Lock_JournalCall = false;
                            Lock_Journ.GetComponent<Button>().interactable = true;
                            step = 0f;
                            NEW_UI_aditional.singletne.Ship_Map_TimeGoStop_nodelegat();
                            TUT_town_enabled = false;
                            TUT_town_go = true;
                            Location_tutor_Janetta.SetActive(false);
                            H_Core.GLOBAL_SAVE(true, false, false, false);
                            H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
                        }
                    }
                }
            }
            if (TUT_swimming_enabled)
            {
                if (!ButtonHighlight.activeSelf)
                {
                    Highlight_Size(1, 750, 750);
                }
                // Swimming side tutorial. Step 0 locks the journal, sails, rotation and map exit,
                // and disables every config button that has a Button; OnDisable turns those
                // buttons back on.
                if (step == 0f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    Lock_JournalCall = true;
                    Lock_Journ.GetComponent<Button>().interactable = false;
                    Lock_ControllParus = true;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = false;
                    Lock_RotationShip = true;
                    Lock_MapExit = true;
                    for (int configButtonIndex = 0; configButtonIndex < ConfigPanel.Singleton.buttonsCONFIG.Length; configButtonIndex++)
                    {
                        if (ConfigPanel.Singleton.buttonsCONFIG[configButtonIndex].GetComponent<Button>() != null)
                        {
                            ConfigPanel.Singleton.buttonsCONFIG[configButtonIndex].GetComponent<Button>().interactable = false;
                        }
                    }
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_9", 0, null, null, string.Empty);
                    timerANY = 0f;
                    step = 1f;
                }
                if (step == 1f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // The hand stays until the camera's Rot_Z is strictly between 0 and 45.
                    TUT_hand_CameraMove.SetActive(true);
                    if (H_camera.CurCamera.Rot_Z > 0f && H_camera.CurCamera.Rot_Z < 45f)
                    {
                        TUT_hand_CameraMove.SetActive(false);
                        timerANY = 0f;
                        step = 2f;
                    }
                }
                if (step == 2f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Shows the steering page and frees rotation.
                    Sprite[] icons8 = new Sprite[1] { TutorImages[8] };
                    string[] texts8 = new string[1] { H_Localization.GetTextLang("t_mobile_10", string.Empty) };
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, texts8, icons8);
                    timerANY = 0f;
                    Lock_RotationShip = false;
                    step = 3f;
                }
                if (step == 3f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Highlights the left steering background, shrinking it down to 250. The step
                    // ends after 7 seconds in total of pressing left or right, which need not be
                    // one continuous press.
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.LeftBg.transform;
                    Lock_RotationShip = false;
                    if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 250f)
                    {
                        Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                    }
                    if (NewControlling.Pressed_Left || NewControlling.Pressed_Right)
                    {
                        timerANY += Time.deltaTime;
                    }
                    if (timerANY > 7f)
                    {
                        timerANY = 0f;
                        ButtonHighlight.SetActive(false);
                        step = 4f;
                    }
                }
                if (step == 4f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Shows the sail page and unlocks the speed toggle.
                    Sprite[] icons9 = new Sprite[1] { TutorImages[9] };
                    string[] texts9 = new string[1] { H_Localization.GetTextLang("t_mobile_11", string.Empty) };
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, texts9, icons9);
                    Lock_ControllParus = false;
                    NewControlling.singletone.SpeedToggle_Icon.transform.parent.GetChild(0).GetComponent<Button>().interactable = true;
                    step = 5f;
                }
                if (step == 5f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Highlights the speed toggle until the frame has shrunk to 100.
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = NewControlling.singletone.SpeedToggle_Icon.transform;
                    if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100f)
                    {
                        Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                    }
                    else
                    {
                        step = 6f;
                    }
                }
                // The highlight hides once the ship has a target speed; leaving town then shows
                // the next page.
                if (step == 6f && T_Core.MyShip.Ship_TargetSpeed > 0f)
                {
                    ButtonHighlight.SetActive(false);
                }
                if (step == 6f && !Events.InTown)
                {
                    Sprite[] icons10 = new Sprite[1] { TutorImages[10] };
                    string[] texts10 = new string[1] { H_Localization.GetTextLang("t_mobile_12", string.Empty) };
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, texts10, icons10);
                    step = 7f;
                }
                if (step == 7f && !Events.InTown && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Out of town and with the page closed, SetSlowMo(0) is called and a clone of
                    // the in-world map button is shown under TutorImportant. The clone becomes
                    // clickable only after its highlight has shrunk to 125.
                    H_Core.SetSlowMo(0f);
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_SwitchMap_fromWrld;
                    TutorImportant.SetActive(true);
                    ButtonHighlight.transform.parent = TutorImportant.transform;
                    if (TempObject == null)
                    {
                        TempObject = UnityEngine.Object.Instantiate(Coord_SwitchMap_fromWrld.gameObject, Coord_SwitchMap_fromWrld.position, Coord_SwitchMap_fromWrld.rotation, TutorImportant.transform);
                        TempObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                        TempObject.GetComponent<Button>().interactable = false;
                    }
                    if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 125f)
                    {
                        Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                    }
                    else
                    {
                        TempObject.GetComponent<Button>().interactable = true;
                        step = 8f;
                    }
                }
                if (step == 8f)
                {
                    // Step 9 marks swimming done, frees map exit and saves. No test matches 9, so
                    // the block idles from then on while its switch stays on.
                    step = 9f;
                    Lock_MapExit = false;
                    TUT_swimming = true;
                    H_Core.GLOBAL_SAVE(true, false, false, false);
                }
            }
            if (TUT_journal_enabled)
            {
                if (!ButtonHighlight.activeSelf)
                {
                    Highlight_Size(1, 750, 750);
                }
                // Journal side tutorial. Step 0 unlocks the journal, disables the map button and
                // shows t_mobile_13.
                if (step == 0f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    ButtonHighlight.SetActive(false);
                    Lock_JournalCall = false;
                    Lock_Journ.GetComponent<Button>().interactable = true;
                    Coord_SwitchMap.GetChild(0).GetComponent<Button>().interactable = false;
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_13", 0, null, null, string.Empty);
                    step = 1f;
                }
                if (step == 1f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Highlights the journal button under TutorImportant until the frame has
                    // shrunk to 100.
                    ButtonHighlight.SetActive(true);
                    TutorImportant.SetActive(true);
                    ButtonHighlight.transform.parent = TutorImportant.transform;
                    ButtonHighlightFallow = NEW_UI_aditional.singletne.UI_journBtn.transform.GetChild(0).transform;
                    if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100f)
                    {
                        Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                    }
                    else
                    {
                        step = 2f;
                    }
                }
                if (step == 2f && !M_Event_ResultWin.singletone.MySelf.activeSelf && TempObject == null)
                {
                    // The clone of the journal button is placed at the original's position and
                    // then re-parented under TutorImportant.
                    TempObject = UnityEngine.Object.Instantiate(NEW_UI_aditional.singletne.UI_journBtn.transform.GetChild(0).gameObject);
                    TempObject.transform.position = NEW_UI_aditional.singletne.UI_journBtn.transform.GetChild(0).transform.position;
                    TempObject.transform.parent = TutorImportant.transform;
                }
                if (step == 2f && NEW_UI_aditional.singletne.UI_Journal.activeSelf)
                {
                    // When the journal opens, the clone is removed and t_mobile_14 shown.
                    if (TempObject != null)
                    {
                        singletone.TutorImportant.SetActive(false);
                        ButtonHighlight.transform.parent = gameObject.transform;
                        UnityEngine.Object.Destroy(TempObject);
                        TempObject = null;
                    }
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_14", 0, null, null, string.Empty);
                    ButtonHighlight.SetActive(false);
                    step = 3f;
                }
                if (step == 3f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Clones the first quest entry under TutorImportant with white text, and keeps
                    // it until the quest description opens.
                    TutorImportant.SetActive(true);
                    if (TempObject == null)
                    {
                        TempObject = UnityEngine.Object.Instantiate(Coord_FirstQuest.gameObject, Coord_FirstQuest.position, Coord_FirstQuest.rotation, TutorImportant.transform);
                        TempObject.GetComponent<Text>().color = Color.white;
                    }
                }
                if (step == 3f && QuestDescription.activeSelf)
                {
                    // After that, highlights the show-on-map toggle at a fixed size of 75, and
                    // step 4 shows t_mobile_15.
                    if (TempObject != null)
                    {
                        singletone.TutorImportant.SetActive(false);
                        UnityEngine.Object.Destroy(TempObject);
                        TempObject = null;
                    }
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_ShowOnMapToggle;
                    Highlight_Size(1, 75, 75);
                    step = 4f;
                }
                if (step == 4f)
                {
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN("t_mobile_15", 0, null, null, string.Empty);
                    step = 5f;
                }
                if (step == 5f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Hides the highlight once that page closes.
                    ButtonHighlight.SetActive(false);
                }
                if (step == 5f && !NEW_UI_aditional.singletne.UI_Journal.activeSelf)
                {
                    // When the journal closes, the Amelia marker shows, map movement and the map
                    // button are locked, and the page with the qmarker tag opens.
                    Location_tutor_Amelia.SetActive(true);
                    Lock_MapMovement = true;
                    Coord_SwitchMap.GetChild(0).GetComponent<Button>().interactable = false;
                    Sprite[] icons11 = new Sprite[1] { TutorImages[14] };
                    string[] texts11 = new string[1] { H_Localization.GetTextLang("t_mobile_16", string.Empty) };
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, texts11, icons11, "qmarker");
                    step = 6f;
                }
                if (step == 6f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Uses the same pointer rule as the town block with four other fixed texts.
                    // Reaching within 0.1 of AmeliaTown completes and saves the journal part.
                    Vector2 pointerOnMap = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
                    Lock_MapMovement = !H_input.OnGui && !pointerOnMap.ToString().Equals("(0.2, -0.4)") && !pointerOnMap.ToString().Equals("(0.3, -0.4)") && !pointerOnMap.ToString().Equals("(0.3, -0.3)") && !pointerOnMap.ToString().Equals("(0.2, -0.3)");
                    if (H_math.FindDistance2D(new Vector2(NewGlobalMap.singletone.ShipPoint.position.x, NewGlobalMap.singletone.ShipPoint.position.z), AmeliaTown.GetComponent<PointOnMap>().mypos) < 0.1f)
                    {
                        Lock_MapMovement = false;
                        Coord_SwitchMap.GetChild(0).GetComponent<Button>().interactable = true;
                        step = 0f;
                        NEW_UI_aditional.singletne.Ship_Map_TimeGoStop_nodelegat();
                        TUT_journal_enabled = false;
                        TUT_journal = true;
                        Location_tutor_Amelia.SetActive(false);
                        H_Core.GLOBAL_SAVE(true, false, false, false);
                        H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
                    }
                }
            }
            if (TUT_market_enabled)
            {
                // Market side tutorial; its highlights reset to 750 while hidden, like the other
                // blocks.
                if (!ButtonHighlight.activeSelf)
                {
                    Highlight_Size(1, 750, 750);
                }
                if (!ButtonHighlight2.activeSelf)
                {
                    Highlight_Size(2, 750, 750);
                }
                if (timerANY > 0f && newTUT_visual2)
                {
                    timerANY -= Time.deltaTime;
                }
                if (step == 0f)
                {
                    // Step 0 shows its page without waiting for an earlier window to close, unlike
                    // the other side blocks.
                    Sprite[] icons12 = new Sprite[1] { TutorImages[12] };
                    string[] texts12 = new string[1] { H_Localization.GetTextLang("t_mobile_18", string.Empty) };
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, texts12, icons12);
                    step = 1f;
                }
                if (step == 1f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Clones the store button at 1.15 scale; the clone is not clickable until the
                    // highlight has shrunk to 100.
                    ButtonHighlight.SetActive(true);
                    ButtonHighlightFallow = Coord_StoreBtn;
                    TutorImportant.SetActive(true);
                    ButtonHighlight.transform.parent = TutorImportant.transform;
                    if (TempObject == null)
                    {
                        TempObject = UnityEngine.Object.Instantiate(Coord_StoreBtn.gameObject, Coord_StoreBtn.position, Coord_StoreBtn.rotation, TutorImportant.transform);
                        TempObject.transform.localScale = new Vector3(1.15f, 1.15f, 1.15f);
                        TempObject.GetComponent<Button>().interactable = false;
                    }
                    if (ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x > 100f)
                    {
                        Highlight_Size(1, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.x - 25, (int)ButtonHighlight.GetComponent<RectTransform>().sizeDelta.y - 25);
                    }
                    else
                    {
                        step = 2f;
                        if (TempObject != null)
                        {
                            TempObject.GetComponent<Button>().interactable = true;
                        }
                    }
                }
                if (step == 2f && !M_Event_ResultWin.singletone.MySelf.activeSelf && !NEW_UI_aditional.singletne.UI_conf.activeSelf)
                {
                    // When no page is up and UI_conf is not active, the clone is removed and the
                    // highlight hidden.
                    if (TempObject != null)
                    {
                        TutorImportant.SetActive(false);
                        ButtonHighlight.transform.parent = gameObject.transform;
                        UnityEngine.Object.Destroy(TempObject);
                        TempObject = null;
                    }
                    ButtonHighlight.SetActive(false);
                    step = 3f;
                }
                if (step == 3f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Shows the market page with the market tag.
                    Sprite[] icons13 = new Sprite[1] { TutorImages[13] };
                    string[] texts13 = new string[1] { H_Localization.GetTextLang("t_mobile_19", string.Empty) };
                    M_Event_ResultWin.singletone.TUT_SHOW_TEXT_WIN(string.Empty, 1, texts13, icons13, "market");
                    step = 4f;
                }
                if (step == 4f && !M_Event_ResultWin.singletone.MySelf.activeSelf)
                {
                    // Clones Coord_MARKET; step 5 is set only in the frame that makes the clone.
                    TutorImportant.SetActive(true);
                    if (TempObject == null)
                    {
                        TempObject = UnityEngine.Object.Instantiate(Coord_MARKET.gameObject, Coord_MARKET.position, Coord_MARKET.rotation, TutorImportant.transform);
                        step = 5f;
                    }
                }
                if (step == 5f && UI_Hold.singletne != null && UI_Hold.singletne.gameObject.activeSelf)
                {
                    // When UI_Hold is active, the clone is removed and step ends at 6. The market
                    // switch is not cleared here.
                    if (TempObject != null)
                    {
                        TutorImportant.SetActive(false);
                        ButtonHighlight.transform.parent = gameObject.transform;
                        UnityEngine.Object.Destroy(TempObject);
                        TempObject = null;
                    }
                    step = 6f;
                }
            }
            if (Lock_ThrowBtn)
            {
                // End-of-frame locks: the throw, sell and storage buttons are hidden while their
                // flags are set.
                Lock_ThrowBUTTON.SetActive(false);
            }
            if (Lock_SellBtn)
            {
                Lock_SellBUTTON.SetActive(false);
            }
            if (Lock_StorageBtn)
            {
                Lock_ToStorageBUTTON.SetActive(false);
            }
            if (Lock_Back)
            {
                // The back button's Button is disabled every frame while Lock_Back is set.
                ConfigPanel.Singleton.BackBtn.transform.GetChild(0).GetComponent<Button>().interactable = false;
            }
            if (ButtonHighlight.activeSelf && ButtonHighlightFallow != null)
            {
                // Moves the highlight onto its target last, after every step has chosen its target
                // for this frame.
                ButtonHighlight.transform.position = ButtonHighlightFallow.position;
            }
        }
    }
}
