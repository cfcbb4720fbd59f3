/*
 * Handles a click on one entry of the item list. It moves the shared selector onto the entry,
 * works out which Tovar the entry stands for and a quantity, then asks ConfigPanel to redraw its
 * equipment panel with that item and count. ConfigPanel's LAST_ flags pick the source: the town
 * sale list when a store list is open in town, otherwise the goods index table for the trum or
 * storage list. The resolved item is published in the static CURRENT, and a pending double click
 * then runs the change-or-equip action.
 */
using UnityEngine;

public class PredlogItem : MonoBehaviour
{
    /// <summary>
    /// Shared across all entries; holds the item resolved by the most recent click, or null when
    /// that click found none.
    /// </summary>
    public static Tovar CURRENT = null;
    /// <summary>
    /// Store mode reads this as an index into Events.InTown_sale_list; trum and storage modes read
    /// it as an index into ConfigPanel.Unvrs_item_Towar; -1 means not assigned.
    /// </summary>
    public int MyIndex_Slot = -1;
    public int MyIndex_Item = -1;

    public void ClickOnMe()
    {
        // Cleared first so a click that resolves no item does not leave the previous selection in
        // CURRENT.
        CURRENT = null;

        // The comparer keeps its last state, but is forced on while the Trum_managment_new object
        // is active.
        var showComparer = ConfigPanel.LAST_ShowDescribe;
        if (Trum_managment_new.singletone.gameObject.activeSelf)
            showComparer = true;

        // Copying the entry's local position places the selector over the clicked entry.
        ConfigPanel.Singleton.Selector.GetComponent<RectTransform>().localPosition = GetComponent<RectTransform>().localPosition;
        ConfigPanel.Singleton.Selector.SetActive(true);

        if (ConfigPanel.LAST_ListStore && Events.InTown)
        {
            Tovar item = null;
            if (MyIndex_Slot >= 0)
            {
                item = Events.InTown_sale_list[MyIndex_Slot];
                CURRENT = item;
            }

            // Quantity handed to the panel and the counter: 1 for ordinary goods, 1000 for
            // Canonballs, 100 for charge.
            var realColiching = 1;
            if (item._Type == AWE_global.SlotType.Canonballs)
                realColiching = 1000;
            if (item._Type == AWE_global.SlotType.charge)
                realColiching = 100;

            NEW_UI_aditional.singletne.FF_PANEL.SetActive(true);
            // Store mode passes -1 and null for every slot-context argument, so only the item,
            // slot index, filter and quantity drive the panel.
            ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(
                -1, -1, -1, -1, -1, null, null, null, null, null,
                item, -1, -1, -1, -1, -1, MyIndex_Slot, true,
                false, false, false, false, true, false, false, false, showComparer,
                true, false, ConfigPanel.LAST_ListFilter, true, false, false, realColiching);
            ConfigPanel.Singleton.Call_Universal_Counter(realColiching);
        }
        else if (ConfigPanel.LAST_ListTrum || ConfigPanel.LAST_ListStorage)
        {
            Tovar item = null;
            // The table maps a list slot to a child index in TowarsList; a negative value means
            // the slot holds no goods and item stays null.
            int itemindex = ConfigPanel.Unvrs_item_Towar[MyIndex_Slot].Get();
            if (itemindex >= 0)
            {
                item = ConfigPanel.Singleton.TowarsList.GetChild(itemindex).GetComponent<Tovar>();
                CURRENT = item;
            }

            // Stays 0 when no item resolved.
            var realColiching = 0;
            if (item != null)
            {
                if (ConfigPanel.LAST_ListTrum)
                {
                    // Trum count is the total owned with this _SysIndex from save index 0, minus
                    // one for each equipped slot whose goods map to the same _SysIndex; for
                    // example 5 owned with 2 equipped gives 3.
                    realColiching = ConfigPanel.GetTowarCountUNIVERSAL(item._SysIndex, 0);
                    for (int i = 0; i < ConfigPanel.Singleton.AllSlots_New.Length; i++)
                        if (ConfigPanel.Singleton.AllSlots_eqindx[i].Get() != -1 && ConfigPanel.Unvrs_item_Towar[ConfigPanel.Singleton.AllSlots_eqindx[i].Get()].Get() == item._SysIndex)
                            realColiching--;
                }
                if (ConfigPanel.LAST_ListStorage)
                {
                    // Storage count is taken from the current town's save index instead.
                    realColiching = ConfigPanel.GetTowarCountUNIVERSAL(item._SysIndex, Events.InTown_SAVEINDEX);
                }
            }

            // While the trum management panel is open, the panel is refreshed without any
            // equipment-slot context.
            var tsmp = Trum_managment_new.singletone.gameObject.activeSelf;
            if (tsmp)
            {
                ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(
                    -1, -1, -1, -1, -1, null, null, null, null, null,
                    item, -1, -1, -1, -1, -1, MyIndex_Slot, true,
                    false, false, false, false, true, false, false, false, showComparer,
                    ConfigPanel.LAST_ShowList, false, ConfigPanel.LAST_ListFilter, ConfigPanel.LAST_ListStore, ConfigPanel.LAST_ListTrum, ConfigPanel.LAST_ListStorage, realColiching);
                ConfigPanel.Singleton.Call_Universal_Counter(realColiching);
            }
            else
            {
                // Otherwise the last slot context is replayed, and the comparer is forced on when
                // that slot index is valid and the slot is not ListOnly.
                if (ConfigPanel.LAST_Con_MP123 >= 0 && ConfigPanel.Singleton.AllSlots_New[ConfigPanel.LAST_Con_MP123].ListOnly == false)
                    showComparer = true;

                ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(
                    ConfigPanel.LAST_Con_MP123,
                    ConfigPanel.LAST_Con_M,
                    ConfigPanel.LAST_Con_P1,
                    ConfigPanel.LAST_Con_P2,
                    ConfigPanel.LAST_Con_P3,
                    ConfigPanel.LAST_T_MP123,
                    ConfigPanel.LAST_T_M,
                    ConfigPanel.LAST_T_P1,
                    ConfigPanel.LAST_T_P2,
                    ConfigPanel.LAST_T_P3,
                    item,
                    ConfigPanel.LAST_Tindx_MP123,
                    ConfigPanel.LAST_Tindx_M,
                    ConfigPanel.LAST_Tindx_P1,
                    ConfigPanel.LAST_Tindx_P2,
                    ConfigPanel.LAST_Tindx_P3,
                    MyIndex_Slot, true,
                    ConfigPanel.LAST_selectable_M,
                    ConfigPanel.LAST_selectable_P1,
                    ConfigPanel.LAST_selectable_P2,
                    ConfigPanel.LAST_selectable_P3,
                    ConfigPanel.LAST_vis_M,
                    ConfigPanel.LAST_vis_P1,
                    ConfigPanel.LAST_vis_P2,
                    ConfigPanel.LAST_vis_P3,
                    showComparer,
                    ConfigPanel.LAST_ShowList, false, ConfigPanel.LAST_ListFilter,
                    ConfigPanel.LAST_ListStore, ConfigPanel.LAST_ListTrum, ConfigPanel.LAST_ListStorage, realColiching);
                ConfigPanel.Singleton.Call_Universal_Counter(realColiching);

                // For these cosmetic, flag, fraction and herb filters, selecting an entry applies
                // it at once without waiting for a confirm click.
                if (ConfigPanel.LAST_ListFilter == AWE_global.SlotType.Case_color ||
                    ConfigPanel.LAST_ListFilter == AWE_global.SlotType.decor_aura ||
                    ConfigPanel.LAST_ListFilter == AWE_global.SlotType.decor_bort ||
                    ConfigPanel.LAST_ListFilter == AWE_global.SlotType.decor_nose ||
                    ConfigPanel.LAST_ListFilter == AWE_global.SlotType.decor_patch ||
                    ConfigPanel.LAST_ListFilter == AWE_global.SlotType.decor_water ||
                    ConfigPanel.LAST_ListFilter == AWE_global.SlotType.Flag ||
                    ConfigPanel.LAST_ListFilter == AWE_global.SlotType.Fraction ||
                    ConfigPanel.LAST_ListFilter == AWE_global.SlotType.Herb)
                {
                    ConfigPanel.Singleton.Click_Change_or_Equip();
                }
            }
        }

        // The flag is cleared after handling so one double click triggers the action once.
        if (H_input.DoubleClick_catch)
        {
            if (T_Core.MySelf.ChangeOrEquip_BTN_remote.activeSelf)
                ConfigPanel.Singleton.Click_Change_or_Equip();

            H_input.DoubleClick_catch = false;
        }

    }
}
