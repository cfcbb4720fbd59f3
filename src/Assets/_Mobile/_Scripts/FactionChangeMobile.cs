/*
 * Builds a panel of faction tiles from the inventory arrays each time it is enabled, and tears
 * them down when disabled. FillFactions makes one CustomizeItemMobile per owned faction item, pads
 * the panel with locked empty tiles up to eight, and switches on the equipped tile. Selecting a
 * tile arrives through the static OnToggleValueChanged event, which moves a shared selection frame
 * onto the tile, updates the title and writes the item's index into the faction equip slot. On
 * disable, ship parameters are recalculated and the menu resumes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FactionChangeMobile : RectTransformMonoBehaviour
{
    [SerializeField]
    private Text factionTitleText;
    [SerializeField]
    private ToggleGroup factionsPanel;
    [SerializeField]
    private CustomizeItemMobile factionItemPrefab;
    [SerializeField]
    private Sprite emptyFactionSprite;
    [SerializeField]
    private EquipSlot_new factionEquipSlot;
    [SerializeField]
    private RectTransform selectionPrefab;

    private RectTransform selection;
    private CustomizeItemMobile selectedItem;

    private void OnEnable()
    {
        // Subscribing and creating the selection frame before FillFactions matters: switching on
        // the equipped tile there already runs FactionItemOnToggleValueChanged, which uses the
        // frame.
        CustomizeItemMobile.OnToggleValueChanged += FactionItemOnToggleValueChanged;
        // The frame is anchored to stretch over its parent and stays hidden until a tile is
        // selected.
        selection = Instantiate(selectionPrefab);
        selection.anchorMin = Vector2.zero;
        selection.anchorMax = Vector2.one;
        selection.gameObject.SetActive(false);
        FillFactions();
        ConfigPanel.Singleton.CurrentHelpDataMobile = null;
    }

    private void OnDisable()
    {
        CustomizeItemMobile.OnToggleValueChanged -= FactionItemOnToggleValueChanged;
        Destroy(selection.gameObject);
        ClearFactions();
        ConfigPanel.CalculateShipParametrs(true, false);
        H_Menu.singletone.MM_ResumeOrPause(false);
    }

    private void FillFactions()
    {
        var ownedFactions = 0;
        var customizeItems = new List<CustomizeItemMobile>();
        // Walks every inventory entry by index. Entries with a negative item index, or whose item
        // is not a faction, are skipped.
        for (var i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
        {
            var towarIndex = ConfigPanel.Unvrs_item_Towar[i].Get();
            if (towarIndex < 0)
                continue;
            var towar = ConfigPanel.Singleton.TowarsList.GetChild(towarIndex).GetComponent<Tovar>();
            if (towar._Type != AWE_global.SlotType.Fraction)
                continue;
            var tovarData = new TovarData(towar, i);
            var existAmount = ConfigPanel.Unvrs_item_Count[i].Get();
            var whereAmount = ConfigPanel.Unvrs_item_Where[i].Get();
            // Only entries with at least one copy and an Unvrs_item_Where value of zero count as
            // owned and get a tile.
            if (existAmount >= 1 && whereAmount == 0)
            {
                ownedFactions++;
                var factionItem = Instantiate(factionItemPrefab);
                factionItem.transform.SetParent(factionsPanel.transform, false);
                ConfigPanel.SetIconTovar(towar, factionItem.IconImage, true);
                factionItem.TovarData = tovarData;
                factionItem.Toggle.group = factionsPanel;
                factionItem.Toggle.isOn = false;
                customizeItems.Add(factionItem);
                // The tile whose inventory index matches the one stored in the faction equip slot
                // starts as Equipped.
                if (ConfigPanel.Singleton.AllSlots_eqindx[factionEquipSlot.Auto_InedxNumber].Get() == i)
                {
                    factionItem.State = CustomizeItemMobile.States.Equipped;
                }
                else
                {
                    factionItem.State = CustomizeItemMobile.States.CanEquip;
                }
            }
        }

        // Pads the panel to eight tiles: with 3 owned factions, 5 placeholders follow. With eight
        // or more owned, none are added.
        for (var i = 0; i < 8 - ownedFactions; i++)
        {
            var factionItem = Instantiate(factionItemPrefab);
            factionItem.transform.SetParent(factionsPanel.transform, false);
            factionItem.IconImage.sprite = emptyFactionSprite;
            factionItem.Toggle.group = factionsPanel;
            factionItem.Toggle.isOn = false;
            factionItem.Toggle.interactable = false;
            factionItem.State = CustomizeItemMobile.States.Locked;
            // The lock icon shown by Locked is hidden again, so the placeholder shows only the
            // empty sprite. Its non-interactable toggle makes presses ignored, and it gets a popup
            // with one localization key.
            factionItem.LockImage.gameObject.SetActive(false);
            factionItem.gameObject.AddComponent<PopupInfoMobile>().TextLocalizationKeys = new string[] { "popup_slot_faction" };
            customizeItems.Add(factionItem);
        }

        var firstEquippedItem = customizeItems.Find(i => i.State == CustomizeItemMobile.States.Equipped);
        // Switching the toggle on raises the shared event, which selects this tile. Clearing
        // allowSwitchOff afterwards makes the group keep one tile on.
        if (firstEquippedItem)
            firstEquippedItem.Toggle.isOn = true;
        factionsPanel.allowSwitchOff = false;
    }

    private void ClearFactions()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same during the
        // loop.
        for (var i = 0; i < factionsPanel.transform.childCount; i++)
        {
            Destroy(factionsPanel.transform.GetChild(i).gameObject);
        }
    }

    private void FactionItemOnToggleValueChanged(CustomizeItemMobile factionItem, bool isOn)
    {
        // Only switch-on is handled. The previous tile's switch-off is ignored, and its state is
        // reset below instead.
        if (isOn)
        {
            // The previous selection goes back to CanEquip, so only one tile shows the Equipped
            // badge.
            if (selectedItem)
                selectedItem.State = CustomizeItemMobile.States.CanEquip;
            selectedItem = factionItem;
            selection.gameObject.SetActive(true);
            selection.SetParent(factionItem.SelectionPlace, false);
            selection.anchoredPosition = Vector2.zero;
            // Zero size delta with stretch anchors makes the frame exactly cover SelectionPlace.
            selection.sizeDelta = Vector2.zero;
            factionItem.State = CustomizeItemMobile.States.Equipped;
            factionTitleText.text = H_Localization.GetTextLang(factionItem.TovarData.Tovar._ID, string.Empty);
            // Selecting a tile equips it at once by storing its inventory index in the slot.
            ConfigPanel.Singleton.AllSlots_eqindx[factionEquipSlot.Auto_InedxNumber].Set(factionItem.TovarData.TovarIndex);
        }
    }
}
