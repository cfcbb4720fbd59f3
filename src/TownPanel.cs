/*
 * Town UI panel that, when enabled, fills the title, faction label and price-offer badge from the
 * Events town state, and clears them when disabled. It deactivates itself when no town event or
 * save index is set, and it swaps the player ship's layer while shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownPanel : MonoBehaviour {
   
	private void OnLanguageChanged () 
    {
        // Re-localizes only the faction label; -1 means the town has no faction, and the label is
        // left alone.
        if (Events.InTownFortFraction != -1) NEW_UI_aditional.singletne.UI_fraction.text = H_Localization.GetTextLang("fracName" + Events.InTownFortFraction.ToString(), string.Empty);
	}

    private void OnEnable()
    {
        H_Localization.LanguageChanged += OnLanguageChanged;
        // The ship uses layer 11 while the panel is enabled and layer 12 after the panel is
        // disabled.
        T_Core.MyShip.gameObject.layer = 11;
        if (Events.Singletone != null)
        {
            ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
            if (Events.Town_Event == null)
            {
                gameObject.SetActive(false);
            }
            else
            {
                if (Events.InTownFortFraction != -1)
                {
                    NEW_UI_aditional.singletne.UI_top_title.text = H_Localization.GetTextLang(Events.Town_Event.NAME, string.Empty);
                    NEW_UI_aditional.singletne.UI_fraction.text = H_Localization.GetTextLang("fracName" + Events.InTownFortFraction.ToString(), string.Empty);
                    ConfigPanel.Singleton.CountAvailableQwests();
                }
                // A save index of -1 is the out-of-town value set by TownDetector's exit path, so
                // the panel closes.
                if (Events.InTown_SAVEINDEX == -1)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    // An offer of 1.2 rounds to 120 and shows "+20%" on red. An offer of 0.85
                    // gives 85 and shows "-15%" on green, because the negative number carries its
                    // own sign. Exactly 100 hides the badge.
                    int offer = Mathf.RoundToInt(Events.InTown_serv_OFFER * 100);
                    if(offer != 100)
                    {
                         ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(true);
                        if(offer > 100)
                        {
                            ConfigPanel.Singleton.OffersOutput.text = "+" + (offer-100).ToString() + "%";
                            ConfigPanel.Singleton.OffersOutput.color = new Color32(255, 37, 0, 255);
                            ConfigPanel.Singleton.OffersOutput.transform.parent.GetComponent<Image>().color = new Color32(255, 0, 0, 227);
                        }
                        else
                        {
                            ConfigPanel.Singleton.OffersOutput.text = (offer-100).ToString() + "%";
                            ConfigPanel.Singleton.OffersOutput.color = new Color32(186, 255, 107, 255);
                            ConfigPanel.Singleton.OffersOutput.transform.parent.GetComponent<Image>().color = new Color32(19, 255, 0, 227);
                        }
                    }
                    else
                    {
                        ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
                    }


                }
            }
            // This runs whenever Events exists, even after the panel has closed itself above.
            ConfigPanel.CalculateShipParametrs();
        }
    }

    private void OnDisable()
    {
        if(T_Core.MyShip != null) T_Core.MyShip.gameObject.layer = 12;
        ConfigPanel.Singleton.AvailableQwestsCounter.gameObject.SetActive(false);
        ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
        // The chained assignment clears both labels.
        NEW_UI_aditional.singletne.UI_top_title.text = NEW_UI_aditional.singletne.UI_fraction.text = string.Empty;
    }
}
