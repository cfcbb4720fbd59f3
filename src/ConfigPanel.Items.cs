/*
 * Manages the ship's goods and equipment screen for ConfigPanel. It moves goods between location 0
 * and the town storage whose save index the town provides, counts the faction quests open in the
 * current town, and runs a quantity slider that prices buy, premium and sell offers. It also
 * equips and unequips items in slots. The parallel arrays Unvrs_item_Where and Unvrs_item_Towar
 * hold each item's location code and its child index under TowarsList. AllSlots_eqindx maps
 * equipment slots to those item indices, and the static LAST_* fields cache the last equipment
 * view so slot clicks can reopen it. Call_Universal_Counter sets the slider's range, Inc_valuer
 * and Dec_valuer step it, Counter_On_Change redraws the prices, and the Click_* handlers read the
 * slider to decide how much to move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ConfigPanel : MonoBehaviour
{
    public GameObject Barelief1, Barelief2, bgArtefBt, shineArtefBt1, shineArtefBt2, shineArtefBt3, ArtefBt, MoneyOut, MoneyOutMobile, XpPointsParent;
    public Text XpPointsCount;
    public GameObject SelectorCONFIG;
    public GameObject[] buttonsCONFIG;

    public static int_z Deposite;

    public AudioClip BuySound;
    public static int WasShip;

    public GameObject GOLD_panel;
    public RectTransform Money_panel;
    public GameObject Repair_GOLD_HL, Repair_GOLD_BTN, Repair_PIASTRES;
    public GameObject No_GOLD_panel;
    public GameObject Monetiz_BTN;

    public Alert AvailableQwestsCounter, AvailableTeamProblems, AvailableSkillPoint, AvailableShipAsSlot;

    public HelpContentData TownButtonsHelpData;
    public HelpContentData ShipControllingHelpData;

    [SerializeField] Button helpButtonMobile;

    HelpContentData currentHelpDataMobile;
    /// <summary>
    /// The setter keeps the mobile help button in step with the stored data: the button's active
    /// state is the value's bool conversion, taken right after the field is written.
    /// </summary>
    public HelpContentData CurrentHelpDataMobile
    {
        get { return currentHelpDataMobile; }
        set
        {
            currentHelpDataMobile = value;
            helpButtonMobile.gameObject.SetActive(CurrentHelpDataMobile);
        }
    }

    /// <summary>
    /// Does nothing while no help data is set, so an active button with empty data cannot open an
    /// empty message.
    /// </summary>
    public void HelpButtonMobileOnClick()
    {
        if (CurrentHelpDataMobile)
        {
            H_Message.ShowHelpMessage(CurrentHelpDataMobile);
        }
    }

    /// <summary>
    /// True when either case_HP is below Max_HP_case or parus_HP is below Max_HP_parus; if both are
    /// at their maximum, no repair is needed.
    /// </summary>
    public bool NeedRepair
    {
        get { return T_Core.MyShip.case_HP.Get() < T_Core.MyShip.Max_HP_case.Get() || T_Core.MyShip.parus_HP.Get() < T_Core.MyShip.Max_HP_parus.Get(); }
    }

    /// <summary>
    /// Moves every item held at location 0 into the current town's storage. Equipped items, items
    /// marked _CantThrowAway and the listed special slot types stay where they are.
    /// </summary>
    public void DropAllToStorage()
    {
        // A save index of -1 means there is no town storage, so nothing is moved and nothing is
        // refreshed.
        if (Events.InTown_SAVEINDEX != -1)
        {
            for (var i = 0; i < Unvrs_item_Where.Length; i++)
            {
                // Location 0 is the same code that DropAllToTrum moves goods into.
                if (Unvrs_item_Where[i].Get() == 0)
                {
                    Boolean EQUIPPING = false;
                    // An item counts as equipped when any of the 64 slot entries holds its index
                    // i; equipped items are never moved.
                    for (Int32 a2 = 0; a2 < AllSlots_eqindx.Length; a2++)
                    {
                        if (AllSlots_eqindx[a2].Get() == i)
                        {
                            EQUIPPING = true;
                            break;
                        }
                    }
                    if (!EQUIPPING)
                    {
                        // A negative Towar index has no Tovar child under TowarsList to look up,
                        // so the entry is skipped.
                        if (Unvrs_item_Towar[i].Get() >= 0)
                        {
                            Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                            // Skips ship, flag, faction, decor, officer, team, herb, colour and XP
                            // point types, as well as anything marked _CantThrowAway. Only
                            // ordinary goods move to storage.
                            if (!t._CantThrowAway && t._Type != AWE_global.SlotType.Case_color && t._Type != AWE_global.SlotType.decor_aura && t._Type != AWE_global.SlotType.decor_bort && t._Type != AWE_global.SlotType.decor_nose && t._Type != AWE_global.SlotType.decor_patch && t._Type != AWE_global.SlotType.decor_water && t._Type != AWE_global.SlotType.Flag && t._Type != AWE_global.SlotType.Fraction && t._Type != AWE_global.SlotType.Herb && t._Type != AWE_global.SlotType.Officer_Abordage && t._Type != AWE_global.SlotType.Officer_Canon && t._Type != AWE_global.SlotType.Officer_Parus && t._Type != AWE_global.SlotType.SHIP && t._Type != AWE_global.SlotType.Team_Abordage && t._Type != AWE_global.SlotType.Team_Canon && t._Type != AWE_global.SlotType.Team_Parus && t._Type != AWE_global.SlotType.Team_wunded && t._Type != AWE_global.SlotType.XP_poin)
                            {
                                // The whole stack of this Tovar at location 0 is moved at once.
                                // DecTowarUNIVERSAL runs before AddTovarUNIVERSAL, so the count is
                                // taken out of location 0 first.
                                Int32 CountOut1 = GetTowarCountUNIVERSAL(t._SysIndex, 0);
                                DecTowarUNIVERSAL(t._SysIndex, CountOut1, 0);
                                AddTovarUNIVERSAL(t._SysIndex, CountOut1, Events.InTown_SAVEINDEX, false, false);
                            }
                        }
                    }
                }
            }
            // Mass and both lists are refreshed once, after the loop, rather than after each item.
            RecalcMass();
            Trum_managment_new.singletone.RefreshTrum();
            Trum_managment_new.singletone.RefreshStorage();
        }
    }
    /// <summary>
    /// Reverse of DropAllToStorage: every item stored under the town's save index moves back to
    /// location 0. Only the three Team_ types stay behind, and there is no equipped check because
    /// stored items are not looked up in AllSlots_eqindx.
    /// </summary>
    public void DropAllToTrum()
    {
        if (Events.InTown_SAVEINDEX != -1)
        {
            for (var i = 0; i < Unvrs_item_Where.Length; i++)
            {
                if (Unvrs_item_Where[i].Get() == Events.InTown_SAVEINDEX)
                {
                    if (Unvrs_item_Towar[i].Get() >= 0)
                    {
                        Tovar tlt = ConfigPanel.Singleton.TowarsList.GetChild(Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                        if (tlt._Type != AWE_global.SlotType.Team_Abordage && tlt._Type != AWE_global.SlotType.Team_Canon && tlt._Type != AWE_global.SlotType.Team_Parus)
                        {
                            Int32 CountOut = GetTowarCountUNIVERSAL(tlt._SysIndex, Events.InTown_SAVEINDEX);
                            DecTowarUNIVERSAL(tlt._SysIndex, CountOut, Events.InTown_SAVEINDEX);
                            AddTovarUNIVERSAL(tlt._SysIndex, CountOut, 0, false, false);
                        }
                    }
                }
            }
            RecalcMass();
            Trum_managment_new.singletone.RefreshTrum();
            Trum_managment_new.singletone.RefreshStorage();
        }
    }

    /// <summary>
    /// Counts the quests of the current town's fortress faction that the player could take now, and
    /// shows or hides the quest marker to match.
    /// </summary>
    public Int32 CountAvailableQwests()
    {
        Int32 SelectedFraction = -1;
        // Without a Town_Event the fraction stays -1, so the loop is skipped and the result is 0.
        if (Events.Town_Event != null) SelectedFraction = Events.InTownFortFraction;
        Int32 Available = 0;
        if (SelectedFraction >= 0)
        {
            for (Int32 i = 0; i < 10; i++)
            {
                Boolean Flag = true;
                // Quest pairs unlock by the faction's standing toward the player: i 0–1 need at
                // least -1000, 2–3 need 0, 4–5 need 250, 6–7 need 500 and 8–9 need 750. For
                // example, a standing of 300 passes i 0 to 5, so at most six quests are counted.
                if (i <= 1) Flag = Fractions.Frac2Player[SelectedFraction].Get() >= -1000;
                else if (i <= 3) Flag = Fractions.Frac2Player[SelectedFraction].Get() >= 0;
                else if (i <= 5) Flag = Fractions.Frac2Player[SelectedFraction].Get() >= 250;
                else if (i <= 7) Flag = Fractions.Frac2Player[SelectedFraction].Get() >= 500;
                else if (i <= 9) Flag = Fractions.Frac2Player[SelectedFraction].Get() >= 750;

                // For fraction 2 and i = 0 this builds "Frac_2_1", with the cooldown ID
                // "Frac_2_1_culldown". These IDs must match the IDs in NewEventsList exactly.
                String eventID = "Frac_" + SelectedFraction.ToString() + "_" + (i + 1).ToString();
                String cooldownID = eventID + "_culldown";
                Boolean NOT_AVAILABLE = false;
                Boolean HAVE_SO_EVENT = false;

                // A quest counts only if its event exists. An event whose ENABLE is 1 is treated
                // as not available; the search stops at the first ID match.
                for (Int32 a = 0; a < Events.Singletone.NewEventsList.Length; a++)
                {
                    if (Events.Singletone.NewEventsList[a].ID == eventID)
                    {
                        HAVE_SO_EVENT = true;
                        if (Events.Singletone.NewEventsList[a].ENABLE.Get() == 1)
                        {
                            NOT_AVAILABLE = true;
                        }
                        break;
                    }
                }

                // A cooldown event with ENABLE 1 also blocks the quest. If no cooldown event
                // exists, nothing is blocked.
                for (Int32 a = 0; a < Events.Singletone.NewEventsList.Length; a++)
                {
                    if (Events.Singletone.NewEventsList[a].ID == cooldownID && Events.Singletone.NewEventsList[a].ENABLE.Get() == 1)
                    {
                        NOT_AVAILABLE = true;
                        break;
                    }
                }
                if (!NOT_AVAILABLE && Flag && HAVE_SO_EVENT)
                {
                    Available++;
                }
            }
        }
        // The counter is hidden when nothing is available, when no fraction is chosen or when the
        // player is not in town; the green mobile marker is set only when it is shown.
        if (Available == 0 || SelectedFraction == -1 || Events.InTown == false)
        {
            AvailableQwestsCounter.gameObject.SetActive(false);
        }
        else if (Events.InTown == true)
        {
            AvailableQwestsCounter.gameObject.SetActive(true);
            AvailableQwestsCounter.GreenMarkerMobile();
        }

        // The count is returned even when the marker is hidden.
        return Available;
    }

    /// <summary>
    /// Lists the goods required by the last clicked list item, with how many of each the player
    /// holds. Nothing is shown if the item requires no goods.
    /// </summary>
    public void ShowInfo()
    {
        if (LAST_InList._Price_TOW.Length > 0)
        {
            String message = H_Localization.GetTextLang("Require_tow", String.Empty) + "\n";
            for (Int32 i = 0; i < LAST_InList._Price_TOW.Length; i++)
            {
                message += "\n";
                Tovar required = LAST_InList._Price_TOW[i];
                // Only the amount at location 0 is counted; goods in town storage are not
                // included.
                Int32 tcount = GetTowarCountUNIVERSAL(required._SysIndex, 0);
                message += H_Localization.GetTextLang(required._ID, String.Empty);
                message += " ( " + H_Localization.GetTextLang("have", String.Empty) + " " + tcount.ToString() + " )";
            }
            H_Message.ShowMessage(message, "ok", null);
        }
    }

    public Button Prev, Next;

    public Transform TowarsList;
    public Sprite[] TowarsListSprite;
    public Texture2D[] HerbListIconsAsTextures;

    /// <summary>
    /// One entry per equipment slot, holding the index of the equipped item in the Unvrs_item
    /// arrays, or -1 when the slot is empty, as Click_Unequip writes.
    /// </summary>
    public int_z[] AllSlots_eqindx = new int_z[64];

    public Text GoldOutput, PiastrOutput, PiastrOutputMobile;
    public static int_z Gold, Piastr;

    public GameObject Unequip, Change_or_Equip;
    public Text DescName;
    public Text Describe;
    public Text DescribeParam_title;
    public Text DescribeParam_1;
    public Text Tov_Count;
    public GameObject Selector, Selector_M, Selector_P1, Selector_P2, Selector_P3;
    public GameObject SlotDescribe;
    public RectTransform ItemsPredlog_LIST;
    public GameObject ItemPredlogPrefab;

    public GameObject[] PerkSlotsAllToHideOrShow;
    public GameObject MainSlotAll;
    public EquipSlot_new[] AllSlots_New;

    /// <summary>
    /// Opens the universal equipment view as a plain filtered list with no slot selected. The Int32
    /// argument is cast to AWE_global.SlotType as the filter. The three flags before the final 0
    /// choose the list: this method sets the second, Show_STORED_TOWAR sets the third and
    /// Show_MARKET_TOWAR sets the first.
    /// </summary>
    public void Show_TRUMED_TOWAR(Int32 type)
    {
        ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, null, null, null, null, null, null,
            -1, -1, -1, -1, -1, -1,
            false, false, false, false, false, false, false, false, false, false,
            true, true, (AWE_global.SlotType)type, false, true, false, 0);

        // The additional UI panel is made interactable and fully opaque after the list is built;
        // the two other Show_ methods do the same.
        NEW_UI_aditional.singletne.GetComponent<CanvasGroup>().interactable = true;
        NEW_UI_aditional.singletne.GetComponent<CanvasGroup>().alpha = 1;
    }
    public void Show_STORED_TOWAR(Int32 type)
    {
        ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, null, null, null, null, null, null,
            -1, -1, -1, -1, -1, -1,
            false, false, false, false, false, false, false, false, false, false,
            true, true, (AWE_global.SlotType)type, false, false, true, 0);

        NEW_UI_aditional.singletne.GetComponent<CanvasGroup>().interactable = true;
        NEW_UI_aditional.singletne.GetComponent<CanvasGroup>().alpha = 1;
    }
    public void Show_MARKET_TOWAR(Int32 type)
    {
        ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, null, null, null, null, null, null,
            -1, -1, -1, -1, -1, -1,
            false, false, false, false, false, false, false, false, false, false,
            true, true, (AWE_global.SlotType)type, true, false, false, 0);

        NEW_UI_aditional.singletne.GetComponent<CanvasGroup>().interactable = true;
        NEW_UI_aditional.singletne.GetComponent<CanvasGroup>().alpha = 1;
    }

    /// <summary>
    /// Resets the quantity slider to the range 0..Max. A negative Max is clamped to 0, and the
    /// prices are redrawn right away.
    /// </summary>
    public void Call_Universal_Counter(Int32 Max)
    {
        if (Max <= 0)
        {
            Max = 0;
        }
        NEW_UI_aditional.singletne.FF_ProgressbarText.text = Max.ToString();
        NEW_UI_aditional.singletne.FF_ProgressbarSlider.maxValue = Max;
        // A lower value is raised to Max, and Unity's Slider clamps a higher value down when
        // maxValue shrinks, so the slider ends at Max either way.
        if (NEW_UI_aditional.singletne.FF_ProgressbarSlider.value < Max)
        {
            NEW_UI_aditional.singletne.FF_ProgressbarSlider.value = Max;
        }
        Counter_On_Change();
    }
    /// <summary>
    /// Each click steps by 1, or by 5 while LeftShift is held. The slider keeps the value within
    /// its own range.
    /// </summary>
    public void Dec_valuer()
    {
        NEW_UI_aditional.singletne.FF_ProgressbarSlider.value--;
        if (Input.GetKey(KeyCode.LeftShift))
        {
            NEW_UI_aditional.singletne.FF_ProgressbarSlider.value -= 4;
        }
        Counter_On_Change();
    }
    public void Inc_valuer()
    {

        NEW_UI_aditional.singletne.FF_ProgressbarSlider.value++;
        if (Input.GetKey(KeyCode.LeftShift))
        {
            NEW_UI_aditional.singletne.FF_ProgressbarSlider.value += 4;
        }
        Counter_On_Change();
    }
    /// <summary>
    /// Redraws every price label and its colour for the current slider count, using
    /// PredlogItem.CURRENT as the offer being priced.
    /// </summary>
    public void Counter_On_Change()
    {

        NEW_UI_aditional.singletne.FF_ProgressbarText.text = NEW_UI_aditional.singletne.FF_ProgressbarSlider.value.ToString();

        // The unit price is rounded before it is multiplied by the count. For example, price 13
        // with offer 1.1 gives 14.3, rounded to 14; with a count of 3 the total reads 42 and the
        // label reads "14x3=".
        NEW_UI_aditional.singletne.FF_BuySimple.transform.GetChild(4).GetChild(0).GetComponent<Text>().text = (Mathf.RoundToInt(PredlogItem.CURRENT._Price.Get() * Events.InTown_serv_OFFER) * NEW_UI_aditional.singletne.FF_ProgressbarSlider.value).ToString();
        NEW_UI_aditional.singletne.FF_BuySimple.transform.GetChild(4).GetChild(1).GetComponent<Text>().text = Mathf.RoundToInt(PredlogItem.CURRENT._Price.Get() * Events.InTown_serv_OFFER).ToString() + "x" + NEW_UI_aditional.singletne.FF_ProgressbarSlider.value.ToString() + "=";
        // The premium price ignores InTown_serv_OFFER and rounds the whole product price × count
        // once.
        NEW_UI_aditional.singletne.FF_BuyPremium.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = Mathf.RoundToInt(PredlogItem.CURRENT._Price_Premium.Get() * NEW_UI_aditional.singletne.FF_ProgressbarSlider.value).ToString();
        NEW_UI_aditional.singletne.FF_Sell.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = (Mathf.RoundToInt(PredlogItem.CURRENT._Price_SELL.Get() * Events.InTown_serv_OFFER) * NEW_UI_aditional.singletne.FF_ProgressbarSlider.value).ToString();
        NEW_UI_aditional.singletne.FF_Sell.transform.GetChild(1).GetChild(1).GetComponent<Text>().text = Mathf.RoundToInt(PredlogItem.CURRENT._Price_SELL.Get() * Events.InTown_serv_OFFER).ToString() + "x" + NEW_UI_aditional.singletne.FF_ProgressbarSlider.value.ToString() + "=";
        // All three goods-requirement rows are hidden first, so rows left over from an earlier
        // offer with more requirements do not stay visible.
        for (Int32 o = 0; o < 3; o++)
        {
            NEW_UI_aditional.singletne.FF_BuySimple.transform.GetChild(1 + o).gameObject.SetActive(false);
        }
        // Requirement i goes into child 1 + i, next to the three rows hidden above, and shows the
        // required amount times the count.
        for (Int32 o = 0; o < PredlogItem.CURRENT._Price_TOW.Length; o++)
        {
            NEW_UI_aditional.singletne.FF_BuySimple.transform.GetChild(1 + o).gameObject.SetActive(true);
            SetIconTovar(PredlogItem.CURRENT._Price_TOW[o], NEW_UI_aditional.singletne.FF_BuySimple.transform.GetChild(1 + o).GetChild(0).GetComponent<Image>(), false);
            NEW_UI_aditional.singletne.FF_BuySimple.transform.GetChild(1 + o).GetChild(2).GetComponent<Text>().text = (PredlogItem.CURRENT._Price_TOW_cnt[o].Get() * NEW_UI_aditional.singletne.FF_ProgressbarSlider.value).ToString();
        }

        // The label is tinted warm when affordable and red otherwise. The check rounds price ×
        // offer × count as a whole rather than per unit.
        if (PiastrEnought(Mathf.RoundToInt(PredlogItem.CURRENT._Price.Get() * Events.InTown_serv_OFFER * NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), false))
        {
            NEW_UI_aditional.singletne.FF_BuySimple.transform.GetChild(4).GetChild(0).GetComponent<Text>().color = new Color32(255, 208, 137, 255);
        }
        else
        {
            NEW_UI_aditional.singletne.FF_BuySimple.transform.GetChild(4).GetChild(0).GetComponent<Text>().color = Color.red;
        }
        if (GoldEnought(Mathf.RoundToInt(PredlogItem.CURRENT._Price_Premium.Get() * NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), false))
        {
            NEW_UI_aditional.singletne.FF_BuyPremium.transform.GetChild(0).GetChild(0).GetComponent<Text>().color = new Color32(255, 184, 77, 255);
        }
        else
        {
            NEW_UI_aditional.singletne.FF_BuyPremium.transform.GetChild(0).GetChild(0).GetComponent<Text>().color = Color.red;
        }
        // Each required good is compared with the amount held at location 0, using the required
        // amount times the count, rounded.
        for (Int32 o = 0; o < PredlogItem.CURRENT._Price_TOW.Length; o++)
        {
            Int32 tcount = GetTowarCountUNIVERSAL(PredlogItem.CURRENT._Price_TOW[o]._SysIndex, 0);
            if (tcount >= Mathf.RoundToInt(PredlogItem.CURRENT._Price_TOW_cnt[o].Get() * NEW_UI_aditional.singletne.FF_ProgressbarSlider.value))
            {
                NEW_UI_aditional.singletne.FF_BuySimple.transform.GetChild(1 + o).GetChild(2).GetComponent<Text>().color = new Color32(255, 208, 137, 255);
            }
            else
            {
                NEW_UI_aditional.singletne.FF_BuySimple.transform.GetChild(1 + o).GetChild(2).GetComponent<Text>().color = Color.red;
            }
        }
    }
    /// <summary>
    /// Removes the slider's count of the selected item from location 0, then refreshes the list and
    /// the mass.
    /// </summary>
    public void Click_Throw_Away()
    {
        if (LAST_ListClicked && !(LAST_InList == null))
        {
            DecTowarUNIVERSAL(LAST_InList._SysIndex, Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), 0);
            Refresh_Predlog_List(LAST_InList);
            RecalcMass();
        }
        // The counter is reset to LAST_CountOutput even when no item is selected.
        Call_Universal_Counter(LAST_CountOutput);
    }
    /// <summary>
    /// Same as the slider version, but the amount comes from the argument.
    /// </summary>
    public void Click_Throw_Away(Int32 value)
    {
        if (LAST_ListClicked && !(LAST_InList == null))
        {
            DecTowarUNIVERSAL(LAST_InList._SysIndex, value, 0);
            Refresh_Predlog_List(LAST_InList);
            RecalcMass();
        }
        Call_Universal_Counter(LAST_CountOutput);
    }
    /// <summary>
    /// Moves the slider's count of the selected item from location 0 into the storage of
    /// Events.Town_Event.SaveIndex. Unlike the throw-away handlers, it does not reset the counter
    /// afterwards.
    /// </summary>
    public void Click_To_STORAGE()
    {
        if (LAST_ListClicked && !(LAST_InList == null))
        {
            DecTowarUNIVERSAL(LAST_InList._SysIndex, Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), 0);
            AddTovarUNIVERSAL(LAST_InList._SysIndex, Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), Events.Town_Event.SaveIndex, false, true);
            Refresh_Predlog_List(LAST_InList);
            RecalcMass();
        }
    }
    /// <summary>
    /// Here the add runs only when DecTowarUNIVERSAL returns true, so nothing reaches storage if
    /// the removal from location 0 fails.
    /// </summary>
    public void Click_To_STORAGE(Int32 value)
    {
        if (LAST_ListClicked && !(LAST_InList == null))
        {
            if (DecTowarUNIVERSAL(LAST_InList._SysIndex, value, 0))
            AddTovarUNIVERSAL(LAST_InList._SysIndex, value, Events.Town_Event.SaveIndex, false, true);
            Refresh_Predlog_List(LAST_InList);
            RecalcMass();
        }
    }
    /// <summary>
    /// Moves the slider's count from the town storage back to location 0; it mirrors
    /// Click_To_STORAGE.
    /// </summary>
    public void Click_To_TRUM()
    {
        if (LAST_ListClicked && !(LAST_InList == null))
        {
            DecTowarUNIVERSAL(LAST_InList._SysIndex, Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), Events.Town_Event.SaveIndex);
            AddTovarUNIVERSAL(LAST_InList._SysIndex, Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), 0, false, true);
            Refresh_Predlog_List(LAST_InList);
            RecalcMass();
        }
    }
    public void Click_To_TRUM(Int32 value)
    {
        if (LAST_ListClicked && !(LAST_InList == null))
        {
            // The add to location 0 runs only when the removal from storage returns true.
            if (DecTowarUNIVERSAL(LAST_InList._SysIndex, value, Events.Town_Event.SaveIndex))
            AddTovarUNIVERSAL(LAST_InList._SysIndex, value, 0, false, true);
            Refresh_Predlog_List(LAST_InList);
            RecalcMass();
        }
    }
    /// <summary>
    /// Empties the last chosen slot LAST_Con_MP123 and clears every cached slot reference that
    /// pointed at the same item. It then refreshes the slot, the list and the ship's parameters.
    /// </summary>
    public void Click_Unequip()
    {
        // The item is kept in a local first, because LAST_T_MP123 is set to null below but the
        // list still has to be refreshed for it.
        Tovar temp = LAST_T_MP123;
        AllSlots_eqindx[LAST_Con_MP123].Set(-1);
        // The same item index may be cached as the main slot or any of the three perk slots, so
        // each one that matches is cleared.
        if (LAST_Tindx_MP123 == LAST_Tindx_M)
        {
            LAST_T_M = null;
            LAST_Tindx_M = -1;
        }
        if (LAST_Tindx_MP123 == LAST_Tindx_P1)
        {
            LAST_T_P1 = null;
            LAST_Tindx_P1 = -1;
        }
        if (LAST_Tindx_MP123 == LAST_Tindx_P2)
        {
            LAST_T_P2 = null;
            LAST_Tindx_P2 = -1;
        }
        if (LAST_Tindx_MP123 == LAST_Tindx_P3)
        {
            LAST_T_P3 = null;
            LAST_Tindx_P3 = -1;
        }
        LAST_T_MP123 = null;
        LAST_Tindx_MP123 = -1;
        // ClickME is skipped only when the new equip UI is in use and its UI_conf_equip object is
        // active; in every other case the slot redraws itself.
        if (!UI_Equip.isNewEquip || (UI_Equip.isNewEquip && !NEW_UI_aditional.singletne.UI_conf_equip.GetActive()))
            AllSlots_New[LAST_Con_MP123].ClickME();

        Refresh_Predlog_List(temp);
        CalculateShipParametrs(true, true);
    }
    /// <summary>
    /// Equips the selected list item into the last chosen slot. This needs a list item and a slot
    /// index of 0 or more, and it skips the case where the slot already holds that item.
    /// </summary>
    public void Click_Change_or_Equip()
    {
        if (!(LAST_InList == null) && LAST_Con_MP123 >= 0 && LAST_T_MP123 != LAST_InList)
        {
            // The item's location is set to 0 before the slot points at it, matching the location
            // DropAllToStorage checks for equipped items.
            Unvrs_item_Where[LAST_Tindx_InList].Set(0);
            AllSlots_eqindx[LAST_Con_MP123].Set(LAST_Tindx_InList);
            if (!UI_Equip.isNewEquip || (UI_Equip.isNewEquip && !NEW_UI_aditional.singletne.UI_conf_equip.GetActive()))
                AllSlots_New[LAST_Con_MP123].ClickME();

            CalculateShipParametrs(true, true);

            // Only ship changes refresh the repair controls, since the new ship's HP decides
            // whether NeedRepair holds.
            if (LAST_ListFilter == AWE_global.SlotType.SHIP)
                ShowRepairOrNot();
        }
    }
    /// <summary>
    /// Reopens the equipment view with the main slot as the active one, passing back all cached
    /// LAST_* state. It does nothing when the main slot is not selectable.
    /// </summary>
    public void ClickMainSlot()
    {
        if (LAST_selectable_M)
        {
            Int32 tcount = 0;
            if (LAST_T_M != null)
            {
                tcount = GetTowarCountUNIVERSAL(LAST_T_M._SysIndex, 0);
            }
            // The first slot, item and index arguments choose the active slot. ClickPerkSlot_1
            // passes the P1 values there instead; tcount is the amount held at location 0, or 0
            // for an empty slot.
            Show_Refresh_Equipment_Universal(LAST_Con_M, LAST_Con_M, LAST_Con_P1, LAST_Con_P2, LAST_Con_P3, LAST_T_M, LAST_T_M, LAST_T_P1, LAST_T_P2, LAST_T_P3, null, LAST_Tindx_M, LAST_Tindx_M, LAST_Tindx_P1, LAST_Tindx_P2, LAST_Tindx_P3, -1, false, LAST_selectable_M, LAST_selectable_P1, LAST_selectable_P2, LAST_selectable_P3, LAST_vis_M, LAST_vis_P1, LAST_vis_P2, LAST_vis_P3, true, true, true, LAST_ListFilter, false, true, false, tcount);
        }
    }
    public void ClickPerkSlot_1()
    {
        if (LAST_selectable_P1)
        {
            Int32 tcount = 0;
            if (LAST_T_P1 != null)
            {
                tcount = GetTowarCountUNIVERSAL(LAST_T_P1._SysIndex, 0);
            }
            Show_Refresh_Equipment_Universal(LAST_Con_P1, LAST_Con_M, LAST_Con_P1, LAST_Con_P2, LAST_Con_P3, LAST_T_P1, LAST_T_M, LAST_T_P1, LAST_T_P2, LAST_T_P3, null, LAST_Tindx_P1, LAST_Tindx_M, LAST_Tindx_P1, LAST_Tindx_P2, LAST_Tindx_P3, -1, false, LAST_selectable_M, LAST_selectable_P1, LAST_selectable_P2, LAST_selectable_P3, LAST_vis_M, LAST_vis_P1, LAST_vis_P2, LAST_vis_P3, true, true, true, LAST_ListFilter, false, true, false, tcount);
        }
    }

    public GameObject Info_ship;
    public InfoShipParamsMobile Info_ship_mobile;
    public GameObject Close_In_describe;
        
    public Sprite OpenedPerk;
    public Sprite ClosedPerk;
        
    public Sprite NullSprite;
    public Sprite NullSprite_abord;
    public Sprite NullSprite_zoom;
    public Sprite NullSprite_parus;
    public Sprite NullSprite_cannon;
    public Sprite NullSprite_case;
    public Sprite NullSprite_artef;
    public Sprite Sprite_empty;

    /// <summary>
    /// Cached arguments of the last equipment view. ClickMainSlot and ClickPerkSlot_1 read them
    /// back to rebuild the view, and Click_Unequip and Click_Change_or_Equip use them to find the
    /// slot and the item.
    /// </summary>
    public static Int32 LAST_Con_MP123, LAST_Con_M, LAST_Con_P1, LAST_Con_P2;
    public static Tovar LAST_T_MP123, LAST_T_M, LAST_T_P1, LAST_T_P2, LAST_T_P3, LAST_InList;
    public static Int32 LAST_Tindx_MP123, LAST_Tindx_M, LAST_Tindx_P1, LAST_Tindx_P2, LAST_Tindx_P3, LAST_Tindx_InList;
    public static Boolean LAST_selectable_M, LAST_selectable_P1, LAST_selectable_P2, LAST_selectable_P3;
    public static Boolean LAST_vis_M, LAST_vis_P1, LAST_vis_P2, LAST_vis_P3;
    public static Boolean LAST_ShowDescribe, LAST_ShowList, LAST_RebuildList;
    public static AWE_global.SlotType LAST_ListFilter;
    public static Boolean LAST_ListStore, LAST_ListTrum, LAST_ListStorage;
    public static Int32 LAST_CountOutput;

    public Transform SlotPositionCalibration;

    public Text[] Hire_Price_output;
    Text CurrentPricer;
    static H_Core.H_delegate ud;
        
    public static Int32 __TrumExtension;
    public static Int32 __Mass;
    public static Int32 __LootSearching;
    public static Int32 __SHIP_FROM_LIST;

    public static Int32 __TeamMAX;
    public static Int32 __PrecissionOnUs;
    public static Int32 __Speed;
    public static Int32 __Maneur;
    public static Int32 __ParusOpening;
    public static Int32 __ArtefMagicMax;
    public static Int32 __ArtefMagicCUR;

    public static Int32 __TeamXP_pars;
    public static Int32 __TeamXP_case;
    public static Int32 __ReqEffect_pars;
    public static Int32 __ReqEffect_case;
    public static Int32 __Def_pars;
    public static Int32 __Def_team;
    public static Int32 __Def_case;
    public static Int32 __RepairCase;
    public static Int32 __RepairPars;
    public static Int32 __AbordReload, __AbordDamage_min, __AbordDamage_max;
    public static Int32 __distance_addon;
    public static Int32 __CanonsShootCount;
    public static Int32 __ShootZone_Precis;
    public static Int32 __ShootZone_PrecisTime;
    public static Int32 __ShootZone_Wide;
    public static Int32 __ReloadSpeed;
    public static Int32 __Rotate_speed;
    public static Int32 __Rotate_limit;
    public static Int32 __ScanSpeed;


    public Text ___info_Tov_Gruzopod, ___info_Tov_Gruzopod_percent;
    public Text ___info_SHIP_speed, ___info_SHIP_maneur, ___info_SHIP_parusOpen, ___info_SHIP_shootCount, ___info_SHIP_reloSpeed, ___info_SHIP_distance;
    public Text ___info_SHIP_def_par, ___info_SHIP_def_abo, ___info_SHIP_def_case, ___info_SHIP_abordageDmg, ___info_SHIP_abordageRelo;
    public Text ___info_SHIP_Precis, ___info_SHIP_PrecisTime, ___info_SHIP_Energy;

    [SerializeField]
    Color Normal_text_PC, Normal_text_mobile;
    public Color Greeny_text, Reddy_text;
    public Text ___info_SHIP_HP;

    public static ConfigPanel Singleton;
    

    public Text OffersOutput;

    public GameObject Twn_Btn_MAIL;
    public GameObject Twn_Btn_MAIL_TownVisit;
    public GameObject BackBtn;

    public Button BackBtnMobile;

    public Image ConfigShipBtn_icon;

    /// <summary>
    /// A stack, so the back action pushed last is the first one popped.
    /// </summary>
    Stack<Action> backBtnMobileActions = new Stack<Action>();

    bool backBtnInteractablePrev = true;
    public float InTownRefreshQwests = 0.01f;
}
