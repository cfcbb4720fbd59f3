/*
 * Rebuilds a horizontal list of item entries under ItemsPredlog_LIST from up to three sources,
 * chosen by the LAST_ flags: inventory entries whose location is 0, entries in the current town's
 * storage, and the town's sale list. All three sources share one running counter, so entries from
 * later sources continue the same row after the earlier ones, 70 units apart. Each entry records
 * its position and its source index in PredlogItem. At the end the method either re-clicks the
 * entry matching reselect_tovar or hides the action buttons and falls back to the current slot or
 * detail panel.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ConfigPanel : MonoBehaviour
{

    /// <summary>
    /// reselect_tovar, when given, marks the entry to be clicked again after the rebuild; if
    /// several entries show that same Tovar, the last one created is used.
    /// </summary>
    public void Refresh_Predlog_List(Tovar reselect_tovar = null)
    {
        if (LAST_ShowList)
        {
            // Starts at 1, so child 0 of the list is kept and only the entries after it are
            // removed. Destroy takes effect only at the end of the frame, so childCount stays the
            // same while this loop runs.
            int cnn = 1;
            for (; cnn < ItemsPredlog_LIST.childCount; cnn++)
            {
                Destroy(ItemsPredlog_LIST.GetChild(cnn).gameObject);
            }
            // Width is reset to 0 and then regrown with each added entry, so an empty result
            // leaves a zero-width list.
            ItemsPredlog_LIST.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0);

            // cnn_items is both the position of the next entry and the count used for the list
            // width; sel holds the entry to click at the end.
            int cnn_items = 0;
            GameObject sel = null;


            if (LAST_ListTrum)
            {
                for (int i = 0; i < Unvrs_item_Count.Length; i++)
                {
                    // Only entries with a valid Tovar index, a count of at least 1 and location 0
                    // are used here. The storage pass below instead matches the town save index.
                    if ((Unvrs_item_Towar[i].Get() >= 0) && (Unvrs_item_Count[i].Get() >= 1) && (Unvrs_item_Where[i].Get() == 0))
                    {
                        Tovar provtovar = Singleton.TowarsList.GetChild(Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                        int coli = Unvrs_item_Count[i].Get();

                        // For types outside this group, the displayed count is reduced by the
                        // equipped slots that use this entry. For the listed types the full count
                        // is shown.
                        if ((LAST_ListFilter != AWE_global.SlotType.Case_color) && (LAST_ListFilter != AWE_global.SlotType.decor_bort)
                            && (LAST_ListFilter != AWE_global.SlotType.decor_aura) && (LAST_ListFilter != AWE_global.SlotType.decor_nose)
                            && (LAST_ListFilter != AWE_global.SlotType.decor_patch) && (LAST_ListFilter != AWE_global.SlotType.decor_water)
                            && (LAST_ListFilter != AWE_global.SlotType.Flag) && (LAST_ListFilter != AWE_global.SlotType.Fraction)
                            && (LAST_ListFilter != AWE_global.SlotType.Herb) && (LAST_ListFilter != AWE_global.SlotType.SHIP))
                        {
                            for (int j = 0; j < AllSlots_New.Length; j++)
                            {
                                // The check against -1 comes first, so an empty slot is never used
                                // as an index. A slot counts only when its index equals i.
                                // Example: count 3 with two slots pointing at i gives coli 1,
                                // which shows a blank label. AllSlots_eqindx is read with the
                                // bounds of AllSlots_New.
                                if ((AllSlots_eqindx[j].Get() != -1) && (Singleton.TowarsList.GetChild(Unvrs_item_Towar[AllSlots_eqindx[j].Get()].Get()).GetComponent<Tovar>() == provtovar) && (AllSlots_eqindx[j].Get() == i))
                                {
                                    coli--;
                                }
                            }
                        }
                        // When all units are equipped, coli drops to 0 and the entry is not
                        // listed.
                        if (coli > 0)
                        {
                            // An entry passes if its type equals the filter. With ALL, it also
                            // passes if its numeric type is below 8. With ALL_decor, it passes for
                            // Flag, Fraction, Herb, or any type from Case_color to decor_water by
                            // enum value.
                            if ((provtovar._Type == LAST_ListFilter) ||
                                ((LAST_ListFilter == AWE_global.SlotType.ALL) && ((int)provtovar._Type < 8))
                                || ((LAST_ListFilter == AWE_global.SlotType.ALL_decor) && ((provtovar._Type == AWE_global.SlotType.Flag) ||
                                                                                           (provtovar._Type == AWE_global.SlotType.Fraction) ||
                                                                                           (provtovar._Type == AWE_global.SlotType.Herb) ||
                                                                                           ((int)provtovar._Type >= (int)AWE_global.SlotType.Case_color) && ((int)provtovar._Type <= (int)AWE_global.SlotType.decor_water))))
                            {
                                // The entry is shown if no LAST_vis flag is set, if the filter is
                                // ALL or ALL_decor, or if the perk category fits the current slot.
                                // For the LAST_Con_M slot, the category must be 0 or the
                                // Trum_managment_new window must be active. For any other slot,
                                // the category must be non-zero.
                                if ((!LAST_vis_M && !LAST_vis_P1 && !LAST_vis_P2 && !LAST_vis_P3) || ((LAST_Con_MP123 == LAST_Con_M) && (provtovar._PerkSlotCategory == 0 || Trum_managment_new.singletone.gameObject.activeSelf))
                                    || ((LAST_ListFilter == AWE_global.SlotType.ALL) || (LAST_ListFilter == AWE_global.SlotType.ALL_decor) ||
                                        ((LAST_Con_MP123 != LAST_Con_M) && (provtovar._PerkSlotCategory != 0) || LAST_ListFilter == AWE_global.SlotType.ALL || LAST_ListFilter == AWE_global.SlotType.ALL_decor)))
                                {
                                    // Child 0 of the prefab carries the icon Image and child 1
                                    // carries the count Text. The same layout is relied on in all
                                    // three passes.
                                    GameObject cngO = Instantiate(ItemPredlogPrefab, new Vector3(0, 5.9f, 0), H_math.ZeroAngle) as GameObject;
                                    SetIconTovar(provtovar, cngO.transform.GetChild(0).GetComponent<Image>(), true);
                                    if (coli > 1)
                                    {
                                        // Counts above 1 are printed, and a single item shows a
                                        // space instead of "1".
                                        cngO.transform.GetChild(1).GetComponent<Text>().text = coli.ToString();
                                    }
                                    else
                                    {
                                        cngO.transform.GetChild(1).GetComponent<Text>().text = " ";
                                    }
                                    if ((reselect_tovar != null) && (reselect_tovar == provtovar))
                                    {
                                        sel = cngO;
                                    }
                                    // MyIndex_Slot is an index into the Unvrs_item arrays here and
                                    // in the storage pass, but an index into InTown_sale_list in
                                    // the store pass.
                                    cngO.GetComponent<PredlogItem>().MyIndex_Item = cnn_items;
                                    cngO.GetComponent<PredlogItem>().MyIndex_Slot = i;
                                    // localScale is set after SetParent because SetParent keeps
                                    // the world scale by default and would otherwise change the
                                    // local scale.
                                    cngO.GetComponent<RectTransform>().SetParent(ItemsPredlog_LIST); cngO.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1);
                                    if ((provtovar._Type == AWE_global.SlotType.Flag) || (provtovar._Type == AWE_global.SlotType.Fraction))
                                    {
                                        // Flag and Fraction icons are shrunk further inside the
                                        // 0.9 scaled entry.
                                        cngO.transform.GetChild(0).localScale = new Vector3(0.72f, 0.72f, 0.72f);
                                    }

                                    // Entries are spaced 70 apart from an offset of 44. For
                                    // example, the third entry (cnn_items 2) sits at x = 184.
                                    cngO.GetComponent<RectTransform>().anchoredPosition = new Vector2(44f + (cnn_items * 70), 5.9f);

                                    cnn_items++;
                                    // Width follows the number of entries: after three entries it
                                    // is 210.
                                    ItemsPredlog_LIST.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, cnn_items * 70);
                                }
                            }
                        }
                    }
                }
            }
            if (LAST_ListStorage)
            {
                // -777777 is a sentinel meaning "not in town", so storage items are listed only
                // while Events.InTown is set.
                int chindx = -777777;
                if (Events.InTown) { chindx = Events.InTown_SAVEINDEX; }
                if (chindx != -777777)
                {
                    for (int i = 0; i < Unvrs_item_Count.Length; i++)
                    {
                        // Storage entries are matched by location equal to the town save index. No
                        // equipped-slot deduction and no perk filter are applied here.
                        if ((Unvrs_item_Towar[i].Get() >= 0) && (Unvrs_item_Count[i].Get() >= 1) && (Unvrs_item_Where[i].Get() == chindx))
                        {
                            Tovar provtovar = Singleton.TowarsList.GetChild(Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                            int coli = Unvrs_item_Count[i].Get();


                            if (coli > 0)
                            {
                                if ((provtovar._Type == LAST_ListFilter) ||
                                    ((LAST_ListFilter == AWE_global.SlotType.ALL) && ((int)provtovar._Type < 8))
                                    || ((LAST_ListFilter == AWE_global.SlotType.ALL_decor) && ((provtovar._Type == AWE_global.SlotType.Flag) ||
                                                                                               (provtovar._Type == AWE_global.SlotType.Fraction) ||
                                                                                               (provtovar._Type == AWE_global.SlotType.Herb) ||
                                                                                               ((int)provtovar._Type >= (int)AWE_global.SlotType.Case_color) && ((int)provtovar._Type <= (int)AWE_global.SlotType.decor_water))))
                                {

                                    GameObject cngO = Instantiate(ItemPredlogPrefab, new Vector3(0, 5.9f, 0), H_math.ZeroAngle) as GameObject;
                                    SetIconTovar(provtovar, cngO.transform.GetChild(0).GetComponent<Image>(), true);
                                    if (coli > 1)
                                    {
                                        cngO.transform.GetChild(1).GetComponent<Text>().text = coli.ToString();
                                    }
                                    else
                                    {
                                        cngO.transform.GetChild(1).GetComponent<Text>().text = " ";
                                    }
                                    if ((reselect_tovar != null) && (reselect_tovar == provtovar))
                                    {
                                        sel = cngO;
                                    }
                                    cngO.GetComponent<PredlogItem>().MyIndex_Item = cnn_items;
                                    cngO.GetComponent<PredlogItem>().MyIndex_Slot = i;
                                    cngO.GetComponent<RectTransform>().SetParent(ItemsPredlog_LIST); cngO.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1);
                                    if ((provtovar._Type == AWE_global.SlotType.Flag) || (provtovar._Type == AWE_global.SlotType.Fraction))
                                    {
                                        cngO.transform.GetChild(0).localScale = new Vector3(0.72f, 0.72f, 0.72f);
                                    }

                                    cngO.GetComponent<RectTransform>().anchoredPosition = new Vector2(44f + (cnn_items * 70), 5.9f);

                                    cnn_items++;
                                    ItemsPredlog_LIST.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, cnn_items * 70);

                                }
                            }
                        }
                    }
                }
            }
            if (LAST_ListStore && Events.InTown)
            {
                // Store entries are listed only in town and are appended after any inventory and
                // storage entries.
                for (int i = 0; i < Events.InTown_sale_list.Length; i++)
                {
                    var tovar = Events.InTown_sale_list[i];
                    bool is_unvrs = false;
                    // For ship, flag, fraction, herb and decor types, an item is hidden from the
                    // store if any inventory entry with a positive count already holds the same
                    // _SysIndex. Other types are always offered.
                    if ((tovar._Type == AWE_global.SlotType.SHIP) || (tovar._Type == AWE_global.SlotType.Flag) ||
                        (tovar._Type == AWE_global.SlotType.Fraction) || (tovar._Type == AWE_global.SlotType.Herb) ||
                        (tovar._Type == AWE_global.SlotType.Case_color) || (tovar._Type == AWE_global.SlotType.decor_aura) ||
                        (tovar._Type == AWE_global.SlotType.decor_water) || (tovar._Type == AWE_global.SlotType.decor_patch) ||
                        (tovar._Type == AWE_global.SlotType.decor_nose) || (tovar._Type == AWE_global.SlotType.decor_bort)
                       )
                    {
                        for (int ch = 0; ch < Unvrs_item_Towar.Length; ch++)
                        {
                            if ((Unvrs_item_Count[ch].Get() > 0) && (Unvrs_item_Towar[ch].Get() == tovar._SysIndex))
                            {
                                is_unvrs = true;
                                break;
                            }
                        }
                    }
                    if (!is_unvrs)
                    {
                        // The store filter is wider than the inventory one. ALL also admits SHIP
                        // and Fraction plus the decor group, so under ALL the store shows both the
                        // numeric types below 8 and the decor types.
                        if ((tovar._Type == LAST_ListFilter) ||
                                    ((LAST_ListFilter == AWE_global.SlotType.ALL) && (((int)tovar._Type < 8 || tovar._Type==AWE_global.SlotType.SHIP || tovar._Type==AWE_global.SlotType.Fraction)))
                                    || (((LAST_ListFilter == AWE_global.SlotType.ALL_decor) || (LAST_ListFilter == AWE_global.SlotType.ALL)) && ((tovar._Type == AWE_global.SlotType.Flag) ||
                                                                                               (tovar._Type == AWE_global.SlotType.Fraction) ||
                                                                                               (tovar._Type == AWE_global.SlotType.Herb) ||
                                                                                               ((int)tovar._Type >= (int)AWE_global.SlotType.Case_color) && ((int)tovar._Type <= (int)AWE_global.SlotType.decor_water))))
                        {

                            GameObject cngO = Instantiate(ItemPredlogPrefab, new Vector3(0, 5.9f, 0), H_math.ZeroAngle) as GameObject;
                            SetIconTovar(tovar, cngO.transform.GetChild(0).GetComponent<Image>(), true);
                            // The store count is a fixed label by type: 1000 for Canonballs, 100
                            // for Food, and a blank label for everything else.
                            int coli = 1;
                            if (tovar._Type == AWE_global.SlotType.Canonballs) { coli = 1000; }
                            if (tovar._Type == AWE_global.SlotType.Food) { coli = 100; }
                            if (coli > 1)
                            {
                                cngO.transform.GetChild(1).GetComponent<Text>().text = coli.ToString();
                            }
                            else
                            {
                                cngO.transform.GetChild(1).GetComponent<Text>().text = " ";
                            }
                            if ((reselect_tovar != null) && (reselect_tovar == tovar))
                            {
                                sel = cngO;
                            }
                            cngO.GetComponent<PredlogItem>().MyIndex_Item = cnn_items;
                            // i here indexes Events.InTown_sale_list, not the inventory arrays.
                            cngO.GetComponent<PredlogItem>().MyIndex_Slot = i;
                            cngO.GetComponent<RectTransform>().SetParent(ItemsPredlog_LIST); cngO.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1);
                            if ((tovar._Type == AWE_global.SlotType.Flag) || (tovar._Type == AWE_global.SlotType.Fraction))
                            {
                                cngO.transform.GetChild(0).localScale = new Vector3(0.72f, 0.72f, 0.72f);
                            }

                            cngO.GetComponent<RectTransform>().anchoredPosition = new Vector2(44f + (cnn_items * 70), 5.9f);

                            cnn_items++;
                            ItemsPredlog_LIST.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, cnn_items * 70);
                        }
                    }
                }
            }


            // The selector is hidden when the detail panel is closed or when a reselect is
            // requested. In the reselect case, ClickOnMe below can then show it again on the new
            // entry.
            if ((!NEW_UI_aditional.singletne.UI_slot_details.activeSelf) || (reselect_tovar != null)) { Selector.SetActive(false); }



            // When a matching entry was rebuilt, clicking it restores the selection. Otherwise the
            // action buttons are hidden and control falls back to the current slot.
            if (sel != null)
            {
                sel.GetComponent<PredlogItem>().ClickOnMe();
            }
            else
            {
                NEW_UI_aditional.singletne.FF_Progressbar.SetActive(false);
                NEW_UI_aditional.singletne.FF_Sell.SetActive(false);
                NEW_UI_aditional.singletne.FF_BuySimple.SetActive(false);
                NEW_UI_aditional.singletne.FF_BuyPremium.SetActive(false);
                NEW_UI_aditional.singletne.FF_ThrowAway.SetActive(false);
                NEW_UI_aditional.singletne.FF_ToShip.SetActive(false);
                NEW_UI_aditional.singletne.FF_ToStorage.SetActive(false);
                // -1 means no slot is current, so the detail panels are closed. The
                // Trum_managment_new views are refreshed only while that window is active.
                if (LAST_Con_MP123 == -1)
                {
                    NEW_UI_aditional.singletne.UI_slot_details.SetActive(false);
                    NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(false);
                    if (Trum_managment_new.singletone.gameObject.activeSelf) { Trum_managment_new.singletone.RefreshMarket(); Trum_managment_new.singletone.RefreshTrum(); Trum_managment_new.singletone.RefreshStorage(); }
                }
                else
                {
                    // With a slot current, that slot is re-clicked only if LAST_ListClicked is
                    // set. Otherwise nothing else happens after the buttons are hidden.
                    if (LAST_ListClicked) { AllSlots_New[LAST_Con_MP123].ClickME(); }
                }

            }
        }
    }
}
