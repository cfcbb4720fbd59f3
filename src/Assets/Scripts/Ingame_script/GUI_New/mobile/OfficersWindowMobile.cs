/*
 * Drives an officer-selection window for one officer category. Show fills a fixed row of slot
 * toggles with equipped officers first, then unequipped ones, then disabled placeholders, and
 * switches one toggle on. Toggle changes reach RefreshSelectedSlot through
 * OfficerSlotToggleOnChanged. That method moves a shared selection marker, fills the title,
 * description and stat rows, and sets the action button to assign or unequip. ActionButtonOnClick
 * then writes or clears the officer's tovar index in ConfigPanel.Singleton.AllSlots_eqindx, where
 * -1 marks an empty equip slot, and asks the team view to refresh. Show must run before the window
 * is disabled, because OnDisable destroys the marker that Show instantiates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OfficersWindowMobile : SingletonMonoBehaviour<OfficersWindowMobile>
{
    /// <summary>
    /// Inspector-wired view of one officer cell; OfficerData is null when the cell shows the
    /// no-officer placeholder.
    /// </summary>
    [Serializable]
    private class OfficerSlot
    {
        [SerializeField]
        private Toggle toggle;
        [SerializeField]
        private Image icon;
        [SerializeField]
        private Transform checkmarkPlace;
        [SerializeField]
        private Image equippedMark;

        public Toggle Toggle { get { return toggle; } }
        public Image Icon { get { return icon; } }
        public Transform CheckmarkPlace { get { return checkmarkPlace; } }

        /// <summary>
        /// The slot keeps no separate flag: its equipped status is simply whether the equipped
        /// mark's GameObject is active.
        /// </summary>
        public bool Equipped
        {
            get { return equippedMark.gameObject.activeSelf; }
            set { equippedMark.gameObject.SetActive(value); }
        }

        public OfficerData OfficerData { get; set; }
    }


    [SerializeField]
    private TeamManageShipMobile teamManageShipMobile;
    [SerializeField]
    private Text windowTitleText;
    [SerializeField]
    private OfficerSlot[] officerSlots;
    [SerializeField]
    private Text officerTitleText;
    [SerializeField]
    private Text officerDescriptionText;
    [SerializeField]
    private Transform statsPanel;
    [SerializeField]
    private StatPanelMobile statPanelPrefab;
    [SerializeField]
    private Text actionButtonText;
    [SerializeField]
    private Color selectionColor;
    [SerializeField]
    private RectTransform selectionPrefab;
    [SerializeField]
    private ToggleGroup toggleGroup;

    /// <summary>
    /// Cached by Show for ActionButtonOnClick: the equip slot the window was opened from, which is
    /// tried first when assigning.
    /// </summary>
    private EquipSlot_new selectedEquipSlot;
    /// <summary>
    /// Officer already in the opened slot, or null; Show uses it only to choose which toggle starts
    /// on.
    /// </summary>
    private OfficerData equippedOfficerData;
    /// <summary>
    /// Last slot whose toggle turned on; the action button always acts on this slot.
    /// </summary>
    private OfficerSlot selectedOfficerSlot;
    /// <summary>
    /// All equip slots of the category, scanned in order for a free one when the preferred slot is
    /// taken.
    /// </summary>
    private EquipSlot_new[] allEquipSlots;
    /// <summary>
    /// True when the selected officer is unequipped and the button will assign it; false when the
    /// button will unequip it.
    /// </summary>
    private bool isAssignMode;
    /// <summary>
    /// Marker instance created in each Show, reparented under the selected slot's checkmark place,
    /// and destroyed in OnDisable.
    /// </summary>
    private RectTransform selection;

    private void OnEnable()
    {
        // Hands ConfigPanel a callback that deactivates this window, which in turn runs OnDisable.
        ConfigPanel.Singleton.PushBackActionMobile(() =>
        {
            gameObject.SetActive(false);
        });
    }

    private void OnDisable()
    {
        // Pairs with the Instantiate in Show, so each opening leaves no marker behind.
        Destroy(selection.gameObject);
    }

    public void Show(AWE_global.SlotType officersType, EquipSlot_new selectedEquipSlot, OfficerData equippedOfficerData, EquipSlot_new[] allEquipSlots)
    {
        // Created before any toggle is switched on below, because RefreshSelectedSlot reparents
        // it.
        selection = Instantiate(selectionPrefab);

        this.selectedEquipSlot = selectedEquipSlot;
        this.equippedOfficerData = equippedOfficerData;
        this.allEquipSlots = allEquipSlots;

        // Slot types other than these three leave the previous title text in place.
        switch (officersType)
        {
            case AWE_global.SlotType.Officer_Parus:
                windowTitleText.text = H_Localization.GetTextLang("sail_officers");
                break;
            case AWE_global.SlotType.Officer_Abordage:
                windowTitleText.text = H_Localization.GetTextLang("top_deck_officers");
                break;
            case AWE_global.SlotType.Officer_Canon:
                windowTitleText.text = H_Localization.GetTextLang("gun_officers");
                break;
        }

        var allOfficerList = ConfigTeamMobile.Instance.GetOfficersData(officersType);
        // A SlotIndex of -1 means the officer sits in no equip slot.
        var equippedOfficerList = allOfficerList.FindAll(o => o.SlotIndex != -1);
        var nonequippedOfficerList = allOfficerList.FindAll(o => o.SlotIndex == -1);

        // The three counts always add up to the slot count, so every slot is rewritten. With 6
        // slots, 2 equipped and 5 unequipped officers, the counts are 2, 4 and 0, and the fifth
        // unequipped officer is not shown. With 1 equipped and 2 unequipped officers, they are 1,
        // 2 and 3.
        int equippedCount = Mathf.Clamp(equippedOfficerList.Count, 0, officerSlots.Length);
        int nonequippedCount = Mathf.Clamp(nonequippedOfficerList.Count, 0, officerSlots.Length - equippedCount);
        int noOfficerCount = Mathf.Clamp(officerSlots.Length, 0, officerSlots.Length - equippedCount - nonequippedCount);

        // Shared cursor across the three loops, so equipped officers fill the first slots, then
        // unequipped ones, then placeholders.
        int iteration = 0;
        for (int i = 0; i < equippedCount; i++)
        {
            var slot = officerSlots[iteration];
            slot.Icon.sprite = equippedOfficerList[i].Tovar.spriteIcon;
            slot.Equipped = true;
            slot.Toggle.interactable = true;
            slot.OfficerData = equippedOfficerList[i];
            iteration++;
        }

        for (int i = 0; i < nonequippedCount; i++)
        {
            var slot = officerSlots[iteration];
            slot.Icon.sprite = nonequippedOfficerList[i].Tovar.spriteIcon;
            slot.Equipped = false;
            slot.Toggle.interactable = true;
            slot.OfficerData = nonequippedOfficerList[i];
            iteration++;
        }

        for (int i = 0; i < noOfficerCount; i++)
        {
            var slot = officerSlots[iteration];
            slot.Icon.sprite = ConfigTeamMobile.Instance.NoOfficerSprite;
            slot.Equipped = false;
            // Placeholders can't be toggled, so the selection never lands on a slot without
            // officer data.
            slot.Toggle.interactable = false;
            slot.OfficerData = null;
            iteration++;
        }

        OfficerSlot activeSlot = null;
        // Starts on the officer already in the opened slot if there is one. Otherwise it picks the
        // first unequipped officer, then the first equipped one; if every slot is a placeholder,
        // nothing is chosen.
        if (this.equippedOfficerData != null)
        {
            // Matches by Tovar, so the first displayed slot carrying the same tovar wins.
            activeSlot = Array.Find(officerSlots, s => s.OfficerData.Tovar == this.equippedOfficerData.Tovar);
        }
        else
        {
            activeSlot = Array.Find(officerSlots, s => !s.Equipped && s.OfficerData != null);
            if (activeSlot == null)
                activeSlot = Array.Find(officerSlots, s => s.Equipped);
        }


        // Clearing every toggle first makes the chosen one change value when set on, so its
        // value-changed event fires even if it was on from an earlier opening.
        foreach (var slot in officerSlots)
            slot.Toggle.isOn = false;

        if (activeSlot != null)
            activeSlot.Toggle.isOn = true;

        // Activated last, which runs OnEnable and registers the close callback.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Receives the slot's position in officerSlots whenever that slot's toggle turns on or off.
    /// </summary>
    public void OfficerSlotToggleOnChanged(int index)
    {
        var officerSlot = officerSlots[index];
        RefreshSelectedSlot(officerSlot);
    }

    /// <summary>
    /// Turning on makes this the selected slot and rebuilds the details panel. Turning off only
    /// clears the tint, leaving the marker and texts for the next slot that turns on.
    /// </summary>
    private void RefreshSelectedSlot(OfficerSlot officerSlot)
    {
        if (officerSlot.Toggle.isOn)
        {
            selectedOfficerSlot = officerSlot;
            // Local values are kept rather than the world position, and the zero anchored position
            // then pins the marker to its anchor inside the checkmark place.
            selection.SetParent(officerSlot.CheckmarkPlace, false);
            selection.anchoredPosition = Vector2.zero;

           
            officerSlot.Icon.color = selectionColor;

            // The tovar's _ID and _Desc serve as localization keys.
            var officerTovar = officerSlot.OfficerData.Tovar;
            officerTitleText.text = H_Localization.GetTextLang(officerTovar._ID);
            officerDescriptionText.text = H_Localization.GetTextLang(officerTovar._Desc);
            var stats = GetOfficerStats(officerTovar);

            // Destroy is deferred to the end of the frame, so childCount stays stable while the
            // old stat rows are removed.
            for (int i = 0; i < statsPanel.childCount; i++)
                Destroy(statsPanel.GetChild(i).gameObject);

            // One row per stat key; an ID that GetOfficerStats does not handle yields no rows.
            foreach (var key in stats.Keys)
            {
                StatPanelMobile statPanel = Instantiate(statPanelPrefab);
                statPanel.transform.SetParent(statsPanel, false);
                statPanel.Set(H_Localization.GetTextLang(key), stats[key]);
            }

            RefreshAssignMode(officerSlot);
        }
        else
        {
            officerSlot.Icon.color = Color.white;
        }
    }

    /// <summary>
    /// The button label and mode follow the slot's equipped mark.
    /// </summary>
    private void RefreshAssignMode(OfficerSlot officerSlot)
    {
        if (officerSlot.Equipped)
        {
            actionButtonText.text = H_Localization.GetTextLang("Unequip");
            isAssignMode = false;
        }
        else
        {
            actionButtonText.text = H_Localization.GetTextLang("assign");
            isAssignMode = true;
        }
    }

    public void ActionButtonOnClick()
    {
        // Prefers the opened equip slot if its entry is -1, and otherwise takes the first free
        // slot in allEquipSlots order. With none free, the full-team message shows and nothing
        // changes.
        if (isAssignMode)
        {
            int slotIndex = -1;
            if (ConfigPanel.Singleton.AllSlots_eqindx[selectedEquipSlot.Auto_InedxNumber].Get() == -1)
            {
                slotIndex = selectedEquipSlot.Auto_InedxNumber;
            }
            else
            {
                for (int i = 0; i < allEquipSlots.Length; i++)
                {
                    if (ConfigPanel.Singleton.AllSlots_eqindx[allEquipSlots[i].Auto_InedxNumber].Get() == -1)
                    {
                        slotIndex = allEquipSlots[i].Auto_InedxNumber;
                        break;
                    }
                }
            }
            if (slotIndex != -1)
            {
                // The slot table stores the officer's tovar index and the officer stores the slot,
                // so both sides stay in step. The -1 checks above mean an occupied entry is never
                // overwritten.
                ConfigPanel.Singleton.AllSlots_eqindx[slotIndex].Set(selectedOfficerSlot.OfficerData.TovIndex);
                selectedOfficerSlot.OfficerData.SlotIndex = slotIndex;
                selectedOfficerSlot.Equipped = true;

                RefreshAssignMode(selectedOfficerSlot);
                // The slot order in this window is not rearranged here; equipped officers move to
                // the front only on the next Show.
                RefreshTeam();
            }
            else
            {
                H_Message.ShowMessage("full_team", "ok", null);
            }
        }
        else
        {
            // Clearing the entry at the officer's recorded slot back to -1 frees that slot for a
            // later assignment.
            ConfigPanel.Singleton.AllSlots_eqindx[selectedOfficerSlot.OfficerData.SlotIndex].Set(-1);
            selectedOfficerSlot.OfficerData.SlotIndex = -1;
            selectedOfficerSlot.Equipped = false;

            RefreshAssignMode(selectedOfficerSlot);
            RefreshTeam();
        }
    }

    private void RefreshTeam()
    {
        teamManageShipMobile.RefreshTeam();
    }

    /// <summary>
    /// Maps localization keys to formatted values for the stats each officer ID shows, adding "%"
    /// or a seconds suffix where needed. An unrecognised ID yields an empty dictionary.
    /// </summary>
    private Dictionary<string, string> GetOfficerStats(Tovar tovar)
    {
        // Localized seconds suffix with a leading space, appended to reload and timing stats.
        string secondString = " " + H_Localization.GetTextLang("sec");

        Dictionary<string, string> stats = new Dictionary<string, string>();
        switch (tovar._ID)
        {
            case "Off_P_1":
                stats.Add("_ParuHP", GetStatValueWithPrefix(tovar._ParuHP));
                stats.Add("_Def_pars", GetStatValueWithPrefix(tovar._Def_pars));
                stats.Add("_Speed", GetStatValueWithPrefix(tovar._Speed));
                break;
            case "Off_P_2":
                stats.Add("_TeamXP", GetStatValueWithPrefix(tovar._TeamXP));
                stats.Add("_Speed", GetStatValueWithPrefix(tovar._Speed));
                stats.Add("_Maneur", GetStatValueWithPrefix(tovar._Maneur));
                break;
            case "Off_P_3":
                stats.Add("_Def_pars", GetStatValueWithPrefix(tovar._Def_pars));
                stats.Add("_Maneur", GetStatValueWithPrefix(tovar._Maneur));
                break;
            case "Off_P_4":
                stats.Add("_TeamXP", GetStatValueWithPrefix(tovar._TeamXP));
                stats.Add("_Speed", GetStatValueWithPrefix(tovar._Speed));
                stats.Add("_ParusOpening", GetStatValueWithPrefix(tovar._ParusOpening));
                break;
            case "Off_P_5":
                stats.Add("_ParuHP", GetStatValueWithPrefix(tovar._ParuHP));
                stats.Add("_ParusOpening", GetStatValueWithPrefix(tovar._ParusOpening));
                break;
            case "Off_A_1":
                stats.Add("_LootSearching", GetStatValueWithPrefix(tovar._LootSearching) + "%");
                stats.Add("_AbordDamage_min", GetStatValueWithPrefix(tovar._AbordDamage_min));
                stats.Add("_AbordDamage_max", GetStatValueWithPrefix(tovar._AbordDamage_max));
                break;
            case "Off_A_2":
                stats.Add("_AbordDamage_max", GetStatValueWithPrefix(tovar._AbordDamage_max));
                stats.Add("_AbordReload", GetStatValueWithPrefix(tovar._AbordReload) + secondString);
                stats.Add("_Def_team", GetStatValueWithPrefix(tovar._Def_team));
                break;
            case "Off_A_3":
                stats.Add("_AbordDamage_min", GetStatValueWithPrefix(tovar._AbordDamage_min));
                stats.Add("_AbordDamage_max", GetStatValueWithPrefix(tovar._AbordDamage_max));
                stats.Add("_TeamHP", GetStatValueWithPrefix(tovar._TeamHP));
                break;
            case "Off_A_4":
                stats.Add("_LootSearching", GetStatValueWithPrefix(tovar._LootSearching) + "%");
                stats.Add("_TeamHP", GetStatValueWithPrefix(tovar._TeamHP));
                stats.Add("_Def_team", GetStatValueWithPrefix(tovar._Def_team));
                break;
            case "Off_A_5":
                stats.Add("_AbordReload", GetStatValueWithPrefix(tovar._AbordReload) + secondString);
                stats.Add("_TeamHP", GetStatValueWithPrefix(tovar._TeamHP));
                break;
            case "Off_C_1":
                // The label key and the field differ here: the Precision field is shown under the
                // _Shoot_Precis label.
                stats.Add("_Shoot_Precis", GetStatValueWithPrefix(tovar._Precision) + "%");
                stats.Add("_Def_case", GetStatValueWithPrefix(tovar._Def_case));
                break;
            case "Off_C_2":
                stats.Add("_TeamXP", GetStatValueWithPrefix(tovar._TeamXP));
                // The 0.1 coefficient turns stored integers into tenths, so 15 displays as +1.5.
                stats.Add("_ShootZone_Wide", GetStatValueWithPrefix(tovar._ShootZone_Wide, 0.1f));
                stats.Add("_ShootZone_PrecisTime", GetStatValueWithPrefix(tovar._ShootZone_PrecisTime, 0.1f) + secondString);
                stats.Add("_ReloadSpeed", GetStatValueWithPrefix(tovar._ReloadSpeed) + secondString);
                break;
            case "Off_C_3":
                stats.Add("_CaseHP", GetStatValueWithPrefix(tovar._CaseHP));
                stats.Add("_distance", GetStatValueWithPrefix(tovar._distance));
                stats.Add("_ShootZone_PrecisTime", GetStatValueWithPrefix(tovar._ShootZone_PrecisTime, 0.1f) + secondString);
                break;
            case "Off_C_4":
                stats.Add("_TeamXP", GetStatValueWithPrefix(tovar._TeamXP));
                stats.Add("_ReloadSpeed", GetStatValueWithPrefix(tovar._ReloadSpeed) + secondString);
                stats.Add("_ArtefMagicMax", GetStatValueWithPrefix(tovar._ArtefMagicMax));
                break;
            case "Off_C_5":
                stats.Add("_CaseHP", GetStatValueWithPrefix(tovar._CaseHP));
                stats.Add("_Shoot_Precis", GetStatValueWithPrefix(tovar._Precision) + "%");
                break;
        }
        return stats;
    }

    /// <summary>
    /// Adds a plus sign only to positive values; zero and negatives keep their own text. The coef
    /// == 1 branch keeps integer formatting, so -3 returns "-3". With coef 0.1, 15 becomes 15 * 0.1
    /// = 1.5 and returns "+1.5", using the current culture's decimal separator.
    /// </summary>
    private string GetStatValueWithPrefix(int value, float coef = 1f)
    {
        string valueText = coef == 1f ? value.ToString() : (value * coef).ToString();
        if (value > 0)
            return "+" + valueText;
        else
            return valueText;
    }
}
