/*
 * Fills and shows the crewman detail window: title, count, description and one stat row per entry
 * built for the crewman's state. Showing it activates the object, whose OnEnable pushes a back
 * action that hides it again, so the back button closes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrewmanInfoWindowMobile : BaseMonoBehaviour
{
	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Text countText;

	[SerializeField]
	private Text descriptionText;

	[SerializeField]
	private Transform statsPanel;

	[SerializeField]
	private StatPanelMobile statPanelPrefab;

	public void Show(CrewmanShipMobile crewman)
	{
		Tovar crewmanTovar = SingletonMonoBehaviour<ConfigTeamMobile>.Instance.GetCrewmanTovar(crewman);
		this.titleText.text = H_Localization.GetTextLang(crewmanTovar._ID, string.Empty);
		int count = crewman.Count;
		this.countText.text = count.ToString();
		this.countText.gameObject.SetActive(count > 1);
		string text = H_Localization.GetTextLang(crewmanTovar._Desc, string.Empty);
		// In the description '#' marks a line break and text between braces turns orange.
		text = text.Replace("#", "\n");
		text = text.Replace("{", "<color=#ff6400ff>");
		text = text.Replace("}", "</color>");
		this.descriptionText.text = text;
		// Destroy is deferred to the end of the frame, so the children stay in place while this
		// loop indexes them.
		for (int i = 0; i < this.statsPanel.childCount; i++)
		{
			UnityEngine.Object.Destroy(this.statsPanel.GetChild(i).gameObject);
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		// Wounded and the other states add no stat rows.
		switch (crewman.State)
		{
		case CrewmanShipMobile.States.Paru:
			dictionary.Add("_TeamXP", "+" + crewmanTovar._TeamXP);
			dictionary.Add("_ParuHP", "+" + crewmanTovar._ParuHP);
			break;
		case CrewmanShipMobile.States.Aboard:
			dictionary.Add("_TeamHP", "+" + crewmanTovar._TeamHP);
			break;
		case CrewmanShipMobile.States.Canon:
			dictionary.Add("_TeamXP", "+" + crewmanTovar._TeamXP);
			dictionary.Add("_CaseHP", "+" + crewmanTovar._CaseHP);
			break;
		}
		// Rank 5 has no hire price entry; rank 2, for example, reads HirePrices[1].
		if (crewman.Rank != 5)
		{
			dictionary.Add("_PriceBuy", SingletonMonoBehaviour<ConfigTeamMobile>.Instance.HirePrices[crewman.Rank - 1].Get().ToString());
		}
		StatPanelMobile statPanelMobile = null;
		foreach (KeyValuePair<string, string> keyValuePair in dictionary)
		{
			statPanelMobile = UnityEngine.Object.Instantiate<StatPanelMobile>(this.statPanelPrefab);
			statPanelMobile.transform.SetParent(this.statsPanel, false);
			statPanelMobile.Set(H_Localization.GetTextLang(keyValuePair.Key, string.Empty), keyValuePair.Value);
		}
		gameObject.SetActive(true);
	}

	private void OnEnable()
	{
		ConfigPanel.Singleton.PushBackActionMobile(delegate
		{
			gameObject.SetActive(false);
		});
	}
}
