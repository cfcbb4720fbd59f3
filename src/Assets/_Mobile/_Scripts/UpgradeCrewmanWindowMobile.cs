/*
 * Shows a two-crewman comparison before an upgrade. Show clones both crewman views into avatar
 * slots, lists the rank-based stat values with their differences, and opens the window. Enabling
 * pushes a back action that closes it. Disabling destroys the clones and stat rows and calls
 * onCloseAction with whether an upgrade happened. UpgradeButtonClick spends the XP, swaps
 * inventory items by rank in the list chosen by the original state, pops the back action and
 * closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeCrewmanWindowMobile : BaseMonoBehaviour
{
    [SerializeField]
    private RectTransform avatarPos1;
    [SerializeField]
    private RectTransform avatarPos2;
    [SerializeField]
    private Text avatarText1;
    [SerializeField]
    private Text avatarText2;
    [SerializeField]
    private Text xpPointsCountText;
    [SerializeField]
    private RectTransform statsPanel;
    [SerializeField]
    private CrewmanUpgradeStatsPanelMobile statPanelPrefab;

    private CrewmanShipMobile crewman1;
    private CrewmanShipMobile crewman2;
    private CrewmanShipMobile.States origState;
    private Action<bool> onCloseAction;
    private bool wasUpgrade;

    public void Show(CrewmanShipMobile crewmanOrig1, CrewmanShipMobile crewmanOrig2, Action<bool> onCloseAction = null)
    {
        // The state is read from the original before cloning, because the clones are set to
        // Upgrading. UpgradeButtonClick uses this saved value to pick the inventory list.
        origState = crewmanOrig1.State;
        crewman1 = Instantiate(crewmanOrig1);
        crewman1.gameObject.SetActive(true);
        crewman1.State = CrewmanShipMobile.States.Upgrading;
        crewman2 = Instantiate(crewmanOrig2);
        crewman2.gameObject.SetActive(true);
        crewman2.State = CrewmanShipMobile.States.Upgrading;
        crewman1.HideControls();
        crewman2.HideControls();
        // The clones are for display only: controls hidden, rank shown, interaction off, and
        // centered in their avatar slots.
        crewman1.RectTransform.MakeNonInteractable(true);
        crewman2.RectTransform.MakeNonInteractable(true);
        crewman1.ShowRank = crewman2.ShowRank = true;
        crewman1.RectTransform.anchoredPosition = crewman2.RectTransform.anchoredPosition = Vector2.zero;
        crewman1.transform.SetParent(avatarPos1, false);
        crewman2.transform.SetParent(avatarPos2, false);
        // The XP cost shown and later spent comes from the first crewman.
        xpPointsCountText.text = crewman1.XpPointsForUpgrade.ToString();
        this.onCloseAction = onCloseAction;

        // Ranks start at 1, so rank 1 reads element 0 of each table.
        var paru1 = ConfigTeamMobile.Instance.ParuTovars[crewman1.Rank - 1];
        var paru2 = ConfigTeamMobile.Instance.ParuTovars[crewman2.Rank - 1];
        var aboard1 = ConfigTeamMobile.Instance.AboardTovars[crewman1.Rank - 1];
        var aboard2 = ConfigTeamMobile.Instance.AboardTovars[crewman2.Rank - 1];
        var canon1 = ConfigTeamMobile.Instance.CanonTovars[crewman1.Rank - 1];
        var canon2 = ConfigTeamMobile.Instance.CanonTovars[crewman2.Rank - 1];
        avatarText1.text = H_Localization.GetTextLang(paru1._ID, string.Empty);
        avatarText2.text = H_Localization.GetTextLang(paru2._ID, string.Empty);

        // Each entry pairs the first crewman's value with the second's. The keys double as
        // localization keys for the row labels, and sail efficiency reads the sail item while case
        // efficiency reads the cannon item.
        var keyValues = new Dictionary<string, KeyValuePair<int, int>>
        {
            {
                "efficiency_sail",
                new KeyValuePair<int, int>(paru1._TeamXP, paru2._TeamXP)
            },
            {
                "efficiency_case",
                new KeyValuePair<int, int>(canon1._TeamXP, canon2._TeamXP)
            },
            {
                "_ParuHP",
                new KeyValuePair<int, int>(paru1._ParuHP, paru2._ParuHP)
            },
            {
                "_TeamHP",
                new KeyValuePair<int, int>(aboard1._TeamHP, aboard2._TeamHP)
            },
            {
                "_CaseHP",
                new KeyValuePair<int, int>(canon1._CaseHP, canon2._CaseHP)
            },
        };
        CrewmanUpgradeStatsPanelMobile newPanel = null;
        foreach (var keyValue in keyValues)
        {
            newPanel = Instantiate(statPanelPrefab);
            newPanel.transform.SetParent(statsPanel, false);
            // Each row gets its label, the current value and the change. Example: 10 and 14 give
            // 10 and 4.
            newPanel.Set(H_Localization.GetTextLang(keyValue.Key, string.Empty), keyValue.Value.Key,
                keyValue.Value.Value - keyValue.Value.Key);
        }
        
        // Activating last runs OnEnable, which registers the back action once the content is
        // ready.
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        // The back action only deactivates the window, which runs OnDisable's cleanup.
        ConfigPanel.Singleton.PushBackActionMobile(() => { gameObject.SetActive(false); });
    }

    private void OnDisable()
    {
        // Show must have run before the window is disabled, because the clones it made are
        // destroyed here.
        Destroy(crewman1.gameObject);
        Destroy(crewman2.gameObject);
        for (var i = 0; i < statsPanel.childCount; i++)
        {
            Destroy(statsPanel.GetChild(i).gameObject);
        }
        
        if (onCloseAction != null)
            onCloseAction(wasUpgrade);

        // The flag is reset after reporting so the next opening starts with no upgrade recorded.
        wasUpgrade = false;
    }

    public void UpgradeButtonClick()
    {
        ConfigPanel.ChangeXpPoints(-crewman1.XpPointsForUpgrade, true);

        var tovarIndex1 = -1;
        var tovarIndex2 = -1;
        // Any other original state leaves both indexes at -1 for the inventory calls below.
        switch (origState)
        {
            case CrewmanShipMobile.States.Paru:
                tovarIndex1 = ConfigTeamMobile.Instance.ParuIndexes[crewman1.Rank - 1];
                tovarIndex2 = ConfigTeamMobile.Instance.ParuIndexes[crewman2.Rank - 1];
                break;
            case CrewmanShipMobile.States.Aboard:
                tovarIndex1 = ConfigTeamMobile.Instance.AboardIndexes[crewman1.Rank - 1];
                tovarIndex2 = ConfigTeamMobile.Instance.AboardIndexes[crewman2.Rank - 1];
                break;
            case CrewmanShipMobile.States.Canon:
                tovarIndex1 = ConfigTeamMobile.Instance.CanonIndexes[crewman1.Rank - 1];
                tovarIndex2 = ConfigTeamMobile.Instance.CanonIndexes[crewman2.Rank - 1];
                break;
        }

        // Removes one of the first crewman's rank item and adds one of the second's.
        ConfigPanel.DecTowarUNIVERSAL(tovarIndex1, 1, 0);
        ConfigPanel.AddTovarUNIVERSAL(tovarIndex2, 1, 0, false, true);

        // Set before closing so OnDisable reports true to onCloseAction.
        wasUpgrade = true;

        // The back action pushed in OnEnable is popped here, because closing through this button
        // does not go through it.
        ConfigPanel.Singleton.PopBackActionMobile();
        gameObject.SetActive(false);
    }
}
