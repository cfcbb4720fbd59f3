/*
 * Refreshes the equipment and trade panel and carries out the sell and buy actions that this panel
 * offers. Show_Refresh_Equipment_Universal copies every argument into the LAST_ fields. It then
 * works out, from chains of nested conditions, which action buttons (unequip, equip, throw away,
 * buy, sell, to storage, to ship) are active, and places the slot widgets, icons and description
 * text. The sell and buy handlers read the selection cached by the last refresh, LAST_InList and
 * LAST_ListStorage, so a refresh with the current selection has to run before they are invoked.
 * They take the quantity from FF_ProgressbarSlider or from an explicit argument, then call
 * Refresh_Predlog_List, Counter_On_Change and RecalcMass so the view matches the changed stock.
 */
using UnityEngine;
using System;

public partial class ConfigPanel : MonoBehaviour
{
    /// <summary>
    /// Con_ values are indices into AllSlots_New, and -1 means there is no slot, so each
    /// AllSlots_New lookup below is guarded by Con_MP123 != -1. T_ arguments are the items in the
    /// slots, InList is the entry chosen in the offer list, and the bools switch panels and slot
    /// widgets on or off. custom_sprite, when given, replaces the icon that SetIconTovar would
    /// otherwise put on the main slot.
    /// </summary>
    public void Show_Refresh_Equipment_Universal(int Con_MP123, int Con_M, int Con_P1, int Con_P2, int Con_P3, Tovar T_MP123, Tovar T_M, Tovar T_P1, Tovar T_P2, Tovar T_P3, Tovar InList, int Tindx_MP123, int Tindx_M, int Tindx_P1, int Tindx_P2, int Tindx_P3, int Tindx_InList, bool ListClicked, bool selectable_M, bool selectable_P1, bool selectable_P2, bool selectable_P3, bool vis_M, bool vis_P1, bool vis_P2, bool vis_P3, bool ShowDescribe, bool ShowList, bool RebuildList, AWE_global.SlotType ListFilter, bool ListStore, bool ListTrum, bool ListStorage, int CountOutput,Sprite custom_sprite = null)
    {
        // Every argument is cached so that SELL_Selected, BUY_DEFAULT and BUY_PREMIUM act on
        // exactly what was last shown. The selector comparisons further down also read these
        // cached values.
        LAST_Con_MP123 = Con_MP123;
        LAST_Con_M = Con_M;
        LAST_Con_P1 = Con_P1;
        LAST_Con_P2 = Con_P2;
        LAST_Con_P3 = Con_P3;
        LAST_T_MP123 = T_MP123;
        LAST_T_M = T_M;
        LAST_T_P1 = T_P1;
        LAST_T_P2 = T_P2;
        LAST_T_P3 = T_P3;
        LAST_InList = InList;
        LAST_Tindx_MP123 = Tindx_MP123;
        LAST_Tindx_M = Tindx_M;
        LAST_Tindx_P1 = Tindx_P1;
        LAST_Tindx_P2 = Tindx_P2;
        LAST_Tindx_P3 = Tindx_P3;
        LAST_Tindx_InList = Tindx_InList;
        LAST_ListClicked = ListClicked;
        LAST_selectable_M = selectable_M;
        LAST_selectable_P1 = selectable_P1;
        LAST_selectable_P2 = selectable_P2;
        LAST_selectable_P3 = selectable_P3;
        LAST_vis_M = vis_M;
        LAST_vis_P1 = vis_P1;
        LAST_vis_P2 = vis_P2;
        LAST_vis_P3 = vis_P3;
        LAST_ShowDescribe = ShowDescribe;
        LAST_ShowList = ShowList;
        LAST_RebuildList = RebuildList;
        LAST_ListFilter = ListFilter;
        LAST_ListStore = ListStore;
        LAST_ListTrum = ListTrum;
        LAST_ListStorage = ListStorage;
        LAST_CountOutput = CountOutput;

        // The detail, list and close widgets are switched here only when the older equip UI is in
        // use or its config window is closed, and also only when the hold window is not open.
        // Otherwise they keep their current state.
        if (!UI_Equip.isNewEquip || (UI_Equip.isNewEquip && !NEW_UI_aditional.singletne.UI_conf_equip.GetActive()))
        {
            if (!NEW_UI_aditional.singletne.UI_Hold_Window.GetActive())
            {
                NEW_UI_aditional.singletne.UI_slot_details.SetActive(ShowDescribe);
                NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(ShowDescribe);
                NEW_UI_aditional.singletne.UI_slot_predlog.SetActive(ShowList);
                // The progress bar starts hidden on every refresh. Each action branch below turns
                // it back on when that action needs a quantity.
                NEW_UI_aditional.singletne.FF_PANEL.SetActive(true);
                NEW_UI_aditional.singletne.FF_Progressbar.SetActive(false);
                // The close button inside the description is shown only when the details are
                // visible without the offer list.
                if (!NEW_UI_aditional.singletne.UI_slot_predlog.activeSelf && NEW_UI_aditional.singletne.UI_slot_details.activeSelf)
                    Close_In_describe.SetActive(true);
                else
                    Close_In_describe.SetActive(false);
            }
        }

        // Unequip needs no list click, an occupied and valid slot, and no list selection. The
        // filter must not be a ship, decor, flag, fraction, herb or colour type, and the slot must
        // be equippable anywhere or the town reconfig service must be present.
        bool FF_Unequip_ = false;
        if (!ListClicked)
            if (T_MP123 != null)
                if (Con_MP123 != -1)
                    if (InList == null)
                        if (ListFilter != AWE_global.SlotType.Case_color)
                            if (ListFilter != AWE_global.SlotType.SHIP)
                                if (ListFilter!= AWE_global.SlotType.decor_aura)
                                    if (ListFilter!= AWE_global.SlotType.decor_bort)
                                        if (ListFilter != AWE_global.SlotType.decor_nose)
                                            if (ListFilter != AWE_global.SlotType.decor_patch)
                                                if (ListFilter != AWE_global.SlotType.decor_water)
                                                    if (ListFilter != AWE_global.SlotType.Flag)
                                                        if (ListFilter != AWE_global.SlotType.Fraction)
                                                            if (ListFilter != AWE_global.SlotType.Herb)
                                                                if (AllSlots_New[Con_MP123].CanBeEquipedAnywhere || Events.InTown_serv_reconfig)
                                                                {
                                                                    FF_Unequip_ = true;
                                                                }
        NEW_UI_aditional.singletne.FF_Unequip.SetActive(FF_Unequip_);


        // Equip is offered only outside the storage/market view and outside the store. A list
        // entry must be clicked that differs from the slotted item and has a non-negative index.
        bool FF_Equip_ = false;
        if (!NEW_UI_aditional.singletne.UI_trum_storage_market.activeSelf)
        if (!ListStore)
        if (ListClicked)
        if (InList != null)
        if (InList != T_MP123)
        if (Tindx_InList >= 0)
                                                                {
           // Con_MP123 is checked against -1 before AllSlots_New is indexed. When
           // InTown_serv_reconfig is true, equip is allowed even with no slot.
           if ((Con_MP123 != -1 && AllSlots_New[Con_MP123].CanBeEquipedAnywhere) || Events.InTown_serv_reconfig)
                                                                    {
                                                                        FF_Equip_ = true;
                                                                    }

                                                                }

        // FF_Equip_ can only be true here when InList is not null, so reading _PerkSlotCategory is
        // guarded. Perk categories are checked only when InList has a non-zero category.
        if (FF_Equip_  && InList._PerkSlotCategory != 0)
        {

            // The chosen entry is refused if it shares a category with the other perk slot while
            // P2 is the selected slot. For example, T_P1 has category 2, T_MP123 is T_P2 and
            // InList has category 2, so equip turns off.
            if (InList != null && T_P1 != null)
                if (T_MP123 == T_P2)
                    if (InList._PerkSlotCategory == T_P1._PerkSlotCategory)
                        FF_Equip_ = false;

            if (InList != null && T_P2 != null)
                if (T_MP123 == T_P1)
                    if (InList._PerkSlotCategory == T_P2._PerkSlotCategory)
                        FF_Equip_ = false;


            // This check runs last and overrides the two refusals above. Replacing an item with
            // one of the same category is always allowed, so if T_P2 also had category 2 in the
            // example above, equip turns back on.
            if (T_MP123 != null && InList != null)
                if (T_MP123._PerkSlotCategory == InList._PerkSlotCategory)
                    FF_Equip_ = true;
        }

        NEW_UI_aditional.singletne.FF_Equip.SetActive(FF_Equip_);

        // Throw away needs a clicked, non-null list entry outside the store. The entry must not be
        // flagged _CantThrowAway, and the filter must not be one of the four Team_ types.
        bool FF_ThrowAway_ = false;
        if (!ListStore)
            if (ListClicked)
                if (ListFilter != AWE_global.SlotType.Team_Abordage)
                    if (ListFilter != AWE_global.SlotType.Team_Canon)
                        if (ListFilter != AWE_global.SlotType.Team_Parus)
                            if (ListFilter != AWE_global.SlotType.Team_wunded)
                                if (InList != null)
                                {
                                    if (InList._CantThrowAway == false)
                                        FF_ThrowAway_ = true;
                                }
        // In town, throwing away is only possible from the ListTrum list. This overrides the
        // result above.
        if (Events.InTown)
            if (!ListTrum)
                FF_ThrowAway_ = false;

        NEW_UI_aditional.singletne.FF_ThrowAway.SetActive(FF_ThrowAway_);
        if (FF_ThrowAway_)  NEW_UI_aditional.singletne.FF_Progressbar.SetActive(true);


        // Simple buy needs a positive plain price or at least one entry in _Price_TOW. Premium buy
        // needs a positive premium price. Both require a clicked entry in the store list.
        bool FF_BuySimple_ = false;
        bool FF_BuyPremium_ = false;
        if (ListClicked)
            if (ListStore)
                if (InList != null)
                {
                    if (InList._Price.Get() > 0 || InList._Price_TOW.Length >= 1)
                        FF_BuySimple_ = true;

                    if (InList._Price_Premium.Get() > 0)
                        FF_BuyPremium_ = true;
                }
        // When TUT.TUT_enabled is set, the buy buttons follow the computed flags only when nothing
        // is selected or when a listed pair of _SysIndex and TUT.proc matches. Any other selection
        // hides both buy buttons.
        if (!TUT.TUT_enabled)
        {
            NEW_UI_aditional.singletne.FF_BuySimple.SetActive(FF_BuySimple_);
            NEW_UI_aditional.singletne.FF_BuyPremium.SetActive(FF_BuyPremium_);
            if (FF_BuySimple_ || FF_BuyPremium_) NEW_UI_aditional.singletne.FF_Progressbar.SetActive(true);
        }
        else
        {
            if (InList == null)
            {
                NEW_UI_aditional.singletne.FF_BuySimple.SetActive(FF_BuySimple_);
                NEW_UI_aditional.singletne.FF_BuyPremium.SetActive(FF_BuyPremium_);
                if (FF_BuySimple_ || FF_BuyPremium_) NEW_UI_aditional.singletne.FF_Progressbar.SetActive(true);
            }
            else
            {
                if ((InList._SysIndex == 18 && TUT.proc == 95) ||
                (InList._SysIndex == 254 && TUT.proc == 97))
                {
                    NEW_UI_aditional.singletne.FF_BuySimple.SetActive(FF_BuySimple_);
                    NEW_UI_aditional.singletne.FF_BuyPremium.SetActive(FF_BuyPremium_);
                    if (FF_BuySimple_ || FF_BuyPremium_) NEW_UI_aditional.singletne.FF_Progressbar.SetActive(true);
                }
                else
                {
                    NEW_UI_aditional.singletne.FF_BuySimple.SetActive(false);
                    NEW_UI_aditional.singletne.FF_BuyPremium.SetActive(false);
                }
            }
        }
        // Sell needs the town market service, a clicked non-store entry outside the Team_ filters,
        // a non-zero CountOutput and a positive sell price.
        bool FF_Sell_ = false;
        if (Events.InTown_serv_market)
                if (!ListStore)
                    if (ListClicked)
                        if (ListFilter != AWE_global.SlotType.Team_Abordage)
                            if (ListFilter != AWE_global.SlotType.Team_Canon)
                                if (ListFilter != AWE_global.SlotType.Team_Parus)
                                    if (ListFilter != AWE_global.SlotType.Team_wunded)
                                        if (CountOutput != 0)
                                            if (InList != null)
                                            {
                                                if (InList._Price_SELL.Get() > 0)
                                                    FF_Sell_ = true;
                                            }
        NEW_UI_aditional.singletne.FF_Sell.SetActive(FF_Sell_);
        if (FF_Sell_) NEW_UI_aditional.singletne.FF_Progressbar.SetActive(true);

        // Moving to storage works from the ListTrum list, and moving to the ship (below) works
        // from the ListStorage list. Both need the storage service and the storage/market view.
        // Both exclude Team, officer, ship, decor, flag, fraction, herb and colour filters. To
        // storage also requires the entry not to be _CantThrowAway.
        bool FF_ToStorage_ = false;
        if (Events.InTown_serv_storage)
            if (!ListStore)
                if (!ListStorage)
                    if (ListTrum)
                        if (ListClicked)
                            if (InList != null)
                            {
                                if (InList._CantThrowAway == false)
                                    if (NEW_UI_aditional.singletne.UI_trum_storage_market.activeSelf)
                                        if (ListFilter != AWE_global.SlotType.Team_Abordage)
                                            if (ListFilter != AWE_global.SlotType.Team_Canon)
                                                if (ListFilter != AWE_global.SlotType.Team_Parus)
                                                    if (ListFilter != AWE_global.SlotType.Team_wunded)
                                                        if (ListFilter != AWE_global.SlotType.SHIP)
                                                            if (ListFilter != AWE_global.SlotType.decor_aura)
                                                                if (ListFilter != AWE_global.SlotType.decor_bort)
                                                                    if (ListFilter != AWE_global.SlotType.decor_nose)
                                                                        if (ListFilter != AWE_global.SlotType.decor_patch)
                                                                            if (ListFilter != AWE_global.SlotType.decor_water)
                                                                                if (ListFilter != AWE_global.SlotType.Flag)
                                                                                    if (ListFilter != AWE_global.SlotType.Fraction)
                                                                                        if (ListFilter != AWE_global.SlotType.Herb)
                                                                                            if (ListFilter != AWE_global.SlotType.Case_color)
                                                                                                if (ListFilter != AWE_global.SlotType.Officer_Abordage)
                                                                                                    if (ListFilter != AWE_global.SlotType.Officer_Canon)
                                                                                                        if (ListFilter != AWE_global.SlotType.Officer_Parus)
                                            {
                                                FF_ToStorage_ = true;
                                            }
                                    }

        NEW_UI_aditional.singletne.FF_ToStorage.SetActive(FF_ToStorage_);
        if (FF_ToStorage_) NEW_UI_aditional.singletne.FF_Progressbar.SetActive(true);
        
        bool FF_ToShip_ = false;
        if (Events.InTown_serv_storage)
            if (!ListStore)
            if (!ListTrum)
                if (ListStorage)
                    if (ListClicked)
                            if (InList != null)
                            {
                            if (NEW_UI_aditional.singletne.UI_trum_storage_market.activeSelf)
                                if (ListFilter != AWE_global.SlotType.Team_Abordage)
                                    if (ListFilter != AWE_global.SlotType.Team_Canon)
                                        if (ListFilter != AWE_global.SlotType.Team_Parus)
                                            if (ListFilter != AWE_global.SlotType.Team_wunded)
                                                if (ListFilter != AWE_global.SlotType.SHIP)
                                                    if (ListFilter != AWE_global.SlotType.decor_aura)
                                                        if (ListFilter != AWE_global.SlotType.decor_bort)
                                                            if (ListFilter != AWE_global.SlotType.decor_nose)
                                                                if (ListFilter != AWE_global.SlotType.decor_patch)
                                                                    if (ListFilter != AWE_global.SlotType.decor_water)
                                                                        if (ListFilter != AWE_global.SlotType.Flag)
                                                                            if (ListFilter != AWE_global.SlotType.Fraction)
                                                                                if (ListFilter != AWE_global.SlotType.Herb)
                                                                                    if (ListFilter != AWE_global.SlotType.Case_color)
                                                                                        if (ListFilter != AWE_global.SlotType.Officer_Abordage)
                                                                                            if (ListFilter != AWE_global.SlotType.Officer_Canon)
                                                                                                if (ListFilter != AWE_global.SlotType.Officer_Parus)
                                                                {
                                                                    FF_ToShip_ = true;
                                                                }

                                                                }

        NEW_UI_aditional.singletne.FF_ToShip.SetActive(FF_ToShip_);
        if (FF_ToShip_) NEW_UI_aditional.singletne.FF_Progressbar.SetActive(true);


        // The show-on-map button appears only while the journal is open with Goods_ShowType equal
        // to 1.
        NEW_UI_aditional.singletne.UI_slot_Functions_FF_show_on_map.SetActive(NEW_UI_aditional.singletne.UI_Journal.activeSelf && Journal.singletone.Goods_ShowType==1);



        // Each selector lights up when the selected slot index equals that slot's index. The
        // values come from the LAST_ copies, which were just set from the arguments.
        Selector_M.SetActive(LAST_Con_MP123 == LAST_Con_M);
        Selector_P1.SetActive(LAST_Con_MP123 == LAST_Con_P1);
        Selector_P2.SetActive(LAST_Con_MP123 == LAST_Con_P2);
        Selector_P3.SetActive(LAST_Con_MP123 == LAST_Con_P3);

        MainSlotAll.SetActive(vis_M);
        PerkSlotsAllToHideOrShow[0].SetActive(vis_P1);
        PerkSlotsAllToHideOrShow[1].SetActive(vis_P2);
        PerkSlotsAllToHideOrShow[2].SetActive(vis_P3);

        Selector_M.SetActive(false);
        Close_In_describe.SetActive(false);
        // SlotDescribe is moved to world position (100,0,0) on each refresh.
        SlotDescribe.transform.position = new Vector3(100, 0, 0);
        // The vertical offset depends on which slots are visible. Only the main slot gives -86.
        // The main slot plus P1 or P2 without P3 gives -56.9. Any perk slot without the main slot
        // gives -17. Other combinations keep the previous position.
        if (vis_M && !vis_P1 && !vis_P2 && !vis_P3)
        {
            SlotPositionCalibration.localPosition = new Vector3(-372.5f, -86, 0);
        }

        if (vis_M)
            if (vis_P1 || vis_P2)
                if (!vis_P3)
                {
                    SlotPositionCalibration.localPosition = new Vector3(-372.5f, -56.9f, 0);
                }
        if (!vis_M)
            if (vis_P1 || vis_P2 || vis_P3)
            { SlotPositionCalibration.localPosition = new Vector3(-372.5f, -17f, 0); }

        // IsGreyOverlay is true when there is no slot, or when the slot can be changed here
        // (equippable anywhere or reconfig service present). Child 1 of each slot widget shows
        // only when it is false, that is, when the slot is locked in place.
        bool IsGreyOverlay = false;
        if (Con_MP123 == -1) IsGreyOverlay = true;
        else if (Con_MP123 != -1)
        {
            if (AllSlots_New[Con_MP123].CanBeEquipedAnywhere || Events.InTown_serv_reconfig) IsGreyOverlay = true;
        }
        MainSlotAll.transform.GetChild(1).gameObject.SetActive(!IsGreyOverlay);
        PerkSlotsAllToHideOrShow[0].transform.GetChild(1).gameObject.SetActive(!IsGreyOverlay);
        PerkSlotsAllToHideOrShow[1].transform.GetChild(1).gameObject.SetActive(!IsGreyOverlay);
        PerkSlotsAllToHideOrShow[2].transform.GetChild(1).gameObject.SetActive(!IsGreyOverlay);

        // NoReconfig shows when no equip or unequip is offered and the slot is valid but locked.
        // Because of short-circuiting, AllSlots_New is only indexed after the -1 test passes.
        NEW_UI_aditional.singletne.FF_NoReconfig.SetActive(!FF_Unequip_ && !FF_Equip_ && !IsGreyOverlay && Con_MP123!=-1 && !AllSlots_New[Con_MP123].CanBeEquipedAnywhere);

        // A count of 0 or 1 (or less) clears the counter text. A count of 2 or more is shown as a
        // number.
        if (CountOutput <= 1)
        {
            Tov_Count.text = string.Empty;
        }
        else
        {
            Tov_Count.text = CountOutput.ToString();
        }
        // The main icon is chosen in priority order: T_M; then T_MP123 when Tindx_MP123 is -1;
        // then InList when LAST_Con_M is -1; otherwise NullSprite. custom_sprite takes the place
        // of SetIconTovar in each of the first three branches.
        if (vis_M)
        {
            if (!MainSlotAll.activeSelf)
                MainSlotAll.SetActive(true);
            if (T_M != null)
            {
                // Fraction and Flag icons are scaled to 0.72 and everything else to 1, so that a
                // scale left from an earlier refresh does not carry over.
                if (T_M._Type == AWE_global.SlotType.Fraction || T_M._Type == AWE_global.SlotType.Flag) MainSlotAll.transform.GetChild(0).localScale = new Vector3(0.72f, 0.72f, 0.72f);
                else MainSlotAll.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                if (custom_sprite == null)
                {
                    SetIconTovar(T_M, MainSlotAll.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>(), true);
                }
                else
                {
                    MainSlotAll.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = custom_sprite;
                }
            }
            else if (T_MP123 != null && Tindx_MP123 == -1)
                {
                    if (custom_sprite == null)
                    {
                        UnityEngine.UI.Image _Image = MainSlotAll.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
                        // Flag and Fraction use a 250x250 rect here, and other types use 290x290.
                        // The child's localScale is not touched in this branch.
                        if (T_MP123._Type == AWE_global.SlotType.Flag || T_MP123._Type == AWE_global.SlotType.Fraction)
                        {
                            _Image.rectTransform.sizeDelta = new Vector2(250, 250);
                            SetIconTovar(T_MP123, _Image, true);
                        }
                        else
                        {
                            _Image.rectTransform.sizeDelta = new Vector2(290, 290);
                            SetIconTovar(T_MP123, MainSlotAll.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>(), true);
                        }
                    }
                    else
                    {
                        MainSlotAll.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = custom_sprite;
                    }
                }
            else if (InList != null && LAST_Con_M == -1)
            {
                // In the list-entry branch, Fraction and Flag scale to 0.72, the colour and decor
                // types to 0.70, and everything else to 1.
                if (InList._Type == AWE_global.SlotType.Fraction || InList._Type == AWE_global.SlotType.Flag) MainSlotAll.transform.GetChild(0).localScale = new Vector3(0.72f, 0.72f, 0.72f);
                else if (InList._Type == AWE_global.SlotType.Case_color || InList._Type == AWE_global.SlotType.decor_aura || InList._Type == AWE_global.SlotType.decor_bort || InList._Type == AWE_global.SlotType.decor_nose || InList._Type == AWE_global.SlotType.decor_water || InList._Type == AWE_global.SlotType.decor_patch)
                    MainSlotAll.transform.GetChild(0).localScale = new Vector3(0.70f, 0.70f, 0.70f);
                else MainSlotAll.transform.GetChild(0).localScale = new Vector3(1, 1, 1);
                if (custom_sprite == null)
                {
                    SetIconTovar(InList, MainSlotAll.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>(), true);
                }
                else
                {
                    MainSlotAll.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = custom_sprite;
                }
            }
            else MainSlotAll.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = NullSprite;
        }
        else MainSlotAll.SetActive(false);

        // Each perk slot follows the same pattern: it is activated if hidden, given its item icon
        // or NullSprite, or hidden when its vis flag is false.
        if (vis_P1)
        {
            if (!PerkSlotsAllToHideOrShow[0].activeSelf)
                PerkSlotsAllToHideOrShow[0].SetActive(true);
            if (T_P1 != null)
            {
                SetIconTovar(T_P1, PerkSlotsAllToHideOrShow[0].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>(), true);
            }
            else PerkSlotsAllToHideOrShow[0].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = NullSprite;
        }
        else PerkSlotsAllToHideOrShow[0].SetActive(false);

        if (vis_P2)
        {
            if (!PerkSlotsAllToHideOrShow[1].activeSelf)
                PerkSlotsAllToHideOrShow[1].SetActive(true);
            if (T_P2 != null)
            {
                SetIconTovar(T_P2, PerkSlotsAllToHideOrShow[1].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>(), true);
            }
            else PerkSlotsAllToHideOrShow[1].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = NullSprite;
        }
        else PerkSlotsAllToHideOrShow[1].SetActive(false);

        if (vis_P3)
        {
            if (!PerkSlotsAllToHideOrShow[2].activeSelf)
                PerkSlotsAllToHideOrShow[2].SetActive(true);
            if (T_P3 != null)
            {
                SetIconTovar(T_P3, PerkSlotsAllToHideOrShow[2].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>(), true);
            }
            else PerkSlotsAllToHideOrShow[2].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = NullSprite;
        }
        else PerkSlotsAllToHideOrShow[2].SetActive(false);

        // The description source is the slotted item, falling back to InList. A click in the list
        // with an entry selected always puts InList first.
        Describe.text = string.Empty;
        desc_CURRENT = T_MP123;
        if (desc_CURRENT == null) desc_CURRENT = InList;
        if (ListClicked)
            if (InList != null)
                desc_CURRENT = InList;
        if (desc_CURRENT != null)
        {
            // In the localized text, '#' becomes a line break, and '{'...'}' become a Unity
            // rich-text colour span. For example, "a{b}#c" becomes "a<color=#ff6400ff>b</color>",
            // then a new line, then "c".
            string DescribeText = H_Localization.GetTextLang(desc_CURRENT._Desc, string.Empty).Replace("#", "\n");

            DescribeText = DescribeText.Replace("{", "<color=#ff6400ff>");
            DescribeText = DescribeText.Replace("}", "</color>");
            Describe.text = DescribeText;
        }
        if (desc_CURRENT != null)
        {
            // Name and parameter fields are filled through ref parameters on Singleton. This call
            // runs only when there is something to describe.
            Singleton.GenerateDescription_NEW(ref DescName, ref Singleton.DescribeParam_title, ref Singleton.DescribeParam_1,
                true, true, true, true, true, true, true, true, true, true, true);
        }


        // The offer list is rebuilt only on request, with InList passed so the current entry can
        // be identified.
        if (RebuildList) Refresh_Predlog_List(InList);

        // When a quantity action is on but at most one unit is available, the slider is hidden
        // again, because there is no amount to choose.
        if (FF_BuyPremium_ || FF_BuySimple_ || FF_Sell_ || FF_ThrowAway_ || FF_ToStorage_ || FF_ToShip_)
        {
            if (CountOutput <= 1)
                NEW_UI_aditional.singletne.FF_Progressbar.SetActive(false);
        }
    }

	/// <summary>
	/// Sells the number of units set on the slider from the cached list entry. The unit price comes
	/// from PredlogItem.CURRENT, while the stock is taken from LAST_InList. The payout is
	/// round(sell price × InTown_serv_OFFER) × round(slider). For example, price 10 and offer 0.75
	/// give 7.5, which rounds to 8, and a slider of 3 pays 24.
	/// </summary>
	public void SELL_Selected ()
	{
		if (LAST_ListClicked)
			if (LAST_InList != null) {
			ChangePiastr(Mathf.RoundToInt(PredlogItem.CURRENT._Price_SELL.Get() * Events.InTown_serv_OFFER) *  Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value),true);
			H_Sound_Music.PlayClipAt(BuySound, Vector3.zero,0.6f,3,25);
				// Only items whose _Type has the enum value 0 add the sold quantity to
				// Journal.Stat_SummarTrade.
				if ((int)LAST_InList._Type == 0) {
					Journal.Stat_SummarTrade += Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value);
				}
			// When the storage list was shown and a town event exists, stock is removed from that
			// event's SaveIndex location. Otherwise it is removed from location 0.
			if (LAST_ListStorage==true && Events.Town_Event!=null)
						DecTowarUNIVERSAL(LAST_InList._SysIndex,Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value),Events.Town_Event.SaveIndex);
					else
						DecTowarUNIVERSAL(LAST_InList._SysIndex,Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value),0);
			// The list and the carried mass are recalculated after the stock changes, so the next
			// refresh sees the new counts.
			Refresh_Predlog_List(LAST_InList);
				RecalcMass();
			} 
	}

	/// <summary>
	/// This overload sells an explicit amount. Payment happens only if the relevant location holds
	/// at least that amount. The sound, notification and stock removal below depend only on
	/// LAST_ListClicked and LAST_InList.
	/// </summary>
	public void SELL_Selected (int amount)
	{
		if (GetTowarCountUNIVERSAL(LAST_InList._SysIndex, LAST_ListStorage==true && Events.Town_Event!=null ? Events.Town_Event.SaveIndex : 0) >= amount)
   ChangePiastr(Mathf.RoundToInt(PredlogItem.CURRENT._Price_SELL.Get() * Events.InTown_serv_OFFER) * amount, true);
		if (LAST_ListClicked) 
			if (LAST_InList != null) {
				H_Sound_Music.PlayClipAt(BuySound, Vector3.zero, 0.6f, 3, 25);
		// The notification shows the item icon and the removed amount with a leading minus sign.
		H_Notify.AddNotify(GetIconTovar(LAST_InList), 5, false, "-" + amount,LAST_InList.NeedRotateIcon,true,false,-1, false);
				if ((int)LAST_InList._Type == 0) {
					Journal.Stat_SummarTrade += Mathf.RoundToInt(amount);
				}
				if (LAST_ListStorage==true && Events.Town_Event!=null)
						DecTowarUNIVERSAL(LAST_InList._SysIndex,amount,Events.Town_Event.SaveIndex);
					else
						DecTowarUNIVERSAL(LAST_InList._SysIndex,amount,0);
				Refresh_Predlog_List(LAST_InList);
				RecalcMass();
			}
	}

	/// <summary>
	/// This overload takes the item and the stock location directly instead of the cached
	/// selection. It does not rebuild the offer list, and only recalculates mass.
	/// </summary>
	public void SELL_Selected_Mobile (Tovar tovar, int amount = 1, int where = 0)
	{
		ChangePiastr(Mathf.RoundToInt(tovar._Price_SELL.Get() * Events.InTown_serv_OFFER) *  amount,true);
		H_Sound_Music.PlayClipAt(BuySound, Vector3.zero, 0.6f,3,25);
		H_Notify.AddNotify(GetIconTovar(tovar), 5, false, "-" + amount,tovar.NeedRotateIcon,true,false,-1, false);
		if ((int)tovar._Type == 0) {
					Journal.Stat_SummarTrade += Mathf.RoundToInt(amount);
				}
		DecTowarUNIVERSAL(tovar._SysIndex,amount,where);
		RecalcMass();
	}


	/// <summary>
	/// Buys the number of units set on the slider. First every material in _Price_TOW is checked in
	/// location 0 against _Price_TOW_cnt[i] × round(slider). For example, a count of 2 with the
	/// slider at 3 needs 6 units. The loop stops at the first shortfall.
	/// </summary>
	public void BUY_DEFAULT ()
	{
        bool crafted = true;

        if (LAST_InList._Price_TOW.Length > 0)
        {
            for (int i = 0; i < LAST_InList._Price_TOW.Length; i++)
            {
                int current = GetTowarCountUNIVERSAL(LAST_InList._Price_TOW[i]._SysIndex,0);
                int priceNeed = LAST_InList._Price_TOW_cnt[i].Get() * Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value);
                if (current < priceNeed)
                {
                    crafted = false;
                    break;
                }
            }
        }

        // If any material is short, a message is shown and nothing is charged or consumed.
        if (crafted==false)
        {
            H_Message.ShowMessage("Not_enought_mtrl", "ok", null);
            return;
        }

        // The cost rounds the whole product of price × offer × slider, whereas selling rounds the
        // unit price first. For example, price 10, offer 1.25 and slider 3 give 37.5, which is
        // charged as 38. Nothing happens if there are not enough funds.
        if (PiastrEnought(Mathf.RoundToInt(PredlogItem.CURRENT._Price.Get() * Events.InTown_serv_OFFER * NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), true)) {
			ChangePiastr(-Mathf.RoundToInt(PredlogItem.CURRENT._Price.Get() * Events.InTown_serv_OFFER * NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), true);
        // Each material is consumed at its count times the rounded slider value, with a minus
        // notification for each material.
        for (int i = 0; i < LAST_InList._Price_TOW_cnt.Length; i++)
        {
            DecTowarUNIVERSAL(LAST_InList._Price_TOW[i]._SysIndex, LAST_InList._Price_TOW_cnt[i].Get() * Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), 0);
            H_Notify.AddNotify(GetIconTovar(LAST_InList), 5, false, "-" + Mathf.RoundToInt(LAST_InList._Price_TOW_cnt[i].Get() * NEW_UI_aditional.singletne.FF_ProgressbarSlider.value).ToString() + " ", false, true,false,-1, false);
        }

        // The last argument is false only for SHIP purchases.
        AddTovarUNIVERSAL(LAST_InList._SysIndex, Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), 0, LAST_InList._Type != AWE_global.SlotType.SHIP);
            H_Notify.AddNotify(GetIconTovar(LAST_InList), 5, false, "+" + Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value).ToString() + " ", false, false, true,-1, false);
			// For ship, flag, fraction, herb, colour and decor purchases, the list is rebuilt with
			// no current entry.
			if (LAST_InList._Type == AWE_global.SlotType.SHIP || LAST_InList._Type== AWE_global.SlotType.Fraction || LAST_InList._Type == AWE_global.SlotType.Flag || LAST_InList._Type == AWE_global.SlotType.Herb ||
                LAST_InList._Type==AWE_global.SlotType.Case_color || LAST_InList._Type==AWE_global.SlotType.decor_aura || LAST_InList._Type == AWE_global.SlotType.decor_water ||
                LAST_InList._Type==AWE_global.SlotType.decor_patch || LAST_InList._Type==AWE_global.SlotType.decor_nose || LAST_InList._Type==AWE_global.SlotType.decor_bort
                ) Refresh_Predlog_List(null);
            Counter_On_Change();
            RecalcMass();
            H_Sound_Music.PlayClipAt(BuySound, Vector3.zero, 0.6f, 3, 25);
	}
	
    }

    /// <summary>
    /// Premium purchase costs premium price × round(slider) in gold, with no offer multiplier and
    /// no material check. For example, a premium price of 5 with the slider at 2 costs 10 gold.
    /// Buying a SHIP this way also closes the equipment dialog.
    /// </summary>
    public void BUY_PREMIUM ()
    {
		if (GoldEnought(Mathf.RoundToInt(LAST_InList._Price_Premium.Get() * Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value)),true)) {
            ChangeGold(-Mathf.RoundToInt(LAST_InList._Price_Premium.Get() * Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value)));
            AddTovarUNIVERSAL(LAST_InList._SysIndex, Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value), 0, LAST_InList._Type != AWE_global.SlotType.SHIP);
            H_Notify.AddNotify(GetIconTovar(LAST_InList), 5, false, "+" + Mathf.RoundToInt(NEW_UI_aditional.singletne.FF_ProgressbarSlider.value).ToString() + " ", false, false, true,-1, false);
			if (LAST_InList._Type==AWE_global.SlotType.SHIP) HideEquipmentDialog();

            H_Sound_Music.PlayClipAt(BuySound, Vector3.zero, 0.6f, 3, 25);
            Counter_On_Change();
            RecalcMass();
		}
	}



    /// <summary>
    /// Same flow as the slider version, but using an explicit unit count in both the material check
    /// and the cost. For example, value 4 at price 10 and offer 1 costs 40, and a material count of
    /// 3 needs 12 units. The gain notification here passes NeedRotateIcon.
    /// </summary>
    public void BUY_DEFAULT(int value)
    {
        bool crafted = true;

        if (LAST_InList._Price_TOW.Length > 0)
        {
            for (int i = 0; i < LAST_InList._Price_TOW.Length; i++)
            {
                int current = GetTowarCountUNIVERSAL(LAST_InList._Price_TOW[i]._SysIndex,0);
                int priceNeed = LAST_InList._Price_TOW_cnt[i].Get() * value;
                if (current < priceNeed)
                {
                    crafted = false;
                    break;
                }
            }
        }

        if (crafted == false)
        {
            H_Message.ShowMessage("Not_enought_mtrl", "ok", null);
            return;
        }

        if (PiastrEnought(Mathf.RoundToInt(PredlogItem.CURRENT._Price.Get() * Events.InTown_serv_OFFER * value), true))
        {
            ChangePiastr(-Mathf.RoundToInt(PredlogItem.CURRENT._Price.Get() * Events.InTown_serv_OFFER * value), true);
            for (int i = 0; i < LAST_InList._Price_TOW_cnt.Length; i++)
            {
                DecTowarUNIVERSAL(LAST_InList._Price_TOW[i]._SysIndex, LAST_InList._Price_TOW_cnt[i].Get() * value, 0);
                H_Notify.AddNotify(GetIconTovar(LAST_InList), 5, false, "-" + Mathf.RoundToInt(LAST_InList._Price_TOW_cnt[i].Get() * value).ToString() + " ", false, true,false,-1, false);
            }

            AddTovarUNIVERSAL(LAST_InList._SysIndex, value, 0, LAST_InList._Type != AWE_global.SlotType.SHIP);
            H_Notify.AddNotify(GetIconTovar(LAST_InList), 5, false, "+" + value.ToString() + " ", LAST_InList.NeedRotateIcon, false, true,-1, false);
            if (LAST_InList._Type == AWE_global.SlotType.SHIP || LAST_InList._Type == AWE_global.SlotType.Fraction || LAST_InList._Type == AWE_global.SlotType.Flag || LAST_InList._Type == AWE_global.SlotType.Herb ||
                LAST_InList._Type == AWE_global.SlotType.Case_color || LAST_InList._Type == AWE_global.SlotType.decor_aura || LAST_InList._Type == AWE_global.SlotType.decor_water ||
                LAST_InList._Type == AWE_global.SlotType.decor_patch || LAST_InList._Type == AWE_global.SlotType.decor_nose || LAST_InList._Type == AWE_global.SlotType.decor_bort
                ) Refresh_Predlog_List(null);
            Counter_On_Change();
            RecalcMass();
            H_Sound_Music.PlayClipAt(BuySound, Vector3.zero, 0.6f, 3, 25);
        }
    }
}
