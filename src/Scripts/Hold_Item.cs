/*
 * A row in the hold or market list. SelectItem fills UI_Hold's detail panel for the row's goods,
 * and CraftComponents rebuilds the materials list for the chosen amount. Window type 1 reads goods
 * from the town's sale list; other windows read them from the player's hold through the row's slot
 * index.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Hold_Item : MonoBehaviour
{
	public Text itemAmount;
	public GameObject itemAmountBG;
	public Tovar t_curr;

	//Выбор предмета в списке: описание, количество, цена и вес выбранного
	public void SelectItem(bool showSellWindow)
	{
		UI_Hold hold = UI_Hold.singletne;
		int amount;
		bool amountKnown = int.TryParse(itemAmount.text, out amount);
		// Outside window 1, a row whose amount reads 0 or less refreshes the category instead.
		// Unreadable amount text skips this.
		if (UI_Hold.WindowType != 1 && amountKnown && amount <= 0) //Всё продано - обновляем список
		{
			hold.SelectCategory(hold.selectedCategory);
			return;
		}

		int slot = GetComponent<PredlogItem>().MyIndex_Slot;
		if (UI_Hold.WindowType == 1)
			t_curr = Events.InTown_sale_list[slot];
		else
			t_curr = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[slot].Get()).GetComponent<Tovar>();

		if (TUT.step == 7 && TUT.TUT_market_enabled)
		{
			TUT.step += 1;
		}

		hold.UnselectItems();
		transform.GetChild(0).gameObject.SetActive(true);
		hold.seletdedItem = this;
		GetComponent<PredlogItem>().ClickOnMe(); //Выбранный предмет - цель покупки/продажи

		ConfigPanel.desc_CURRENT = t_curr;
		ConfigPanel.Singleton.GenerateDescription_NEW(ref hold.ItemName, ref hold.ItemParamsTitle, ref hold.ItemParams);
		hold.ItemDescription.text = H_Localization.GetTextLang(t_curr._Desc, string.Empty).Replace("#", "\n");

		// In the hold the row's own amount is used. Window 1, or unreadable text, uses the full
		// count held.
		int count = UI_Hold.WindowType == 1 || !amountKnown ? ConfigPanel.GetTowarCountUNIVERSAL(t_curr._SysIndex, 0) : amount;
		hold.ItemAmountParam.text = count.ToString();
		hold.ItemPriceParam.text = (t_curr._Price_SELL.Get() * count).ToString();
		// Mass is in hundredths and the total is rounded up. For example, mass 250 times 3 is 7.5,
		// shown as 8.
		hold.ItemWeightParam.text = Math.Ceiling((t_curr._Mass / 100f) * count).ToString();

		hold.SellWindow.SetActive(showSellWindow);
		// Amount 1 maps to button 0, 10 to button 1, and any other amount to button 2.
		hold.SelectAmount(hold.currentAmountValue == 1 ? 0 : hold.currentAmountValue == 10 ? 1 : 2);
	}

	//Материалы, нужные для покупки выбранного количества
	public void CraftComponents()
	{
		UI_Hold hold = UI_Hold.singletne;
		// Destroy takes effect at the end of the frame, so childCount and the indexes stay valid
		// while the loop runs.
		for (int t = 0; t < hold.craftComponentsPanel.childCount; t++)
		{
			Destroy(hold.craftComponentsPanel.GetChild(t).gameObject);
		}
		for (int i = 0; i < t_curr._Price_TOW.Length; i++)
		{
			CraftComponentMobile craftComponent = Instantiate(hold.craftComponentPrefab);
			craftComponent.transform.SetParent(hold.craftComponentsPanel, false);
			ConfigPanel.SetIconTovar(t_curr._Price_TOW[i], craftComponent.IconImage);
			// Shown as held/needed, where needed is the per-unit count times the chosen amount.
			// For example, holding 4 of a material needed 2 per unit for 10 units shows "4/20".
			craftComponent.AmountText.text = ConfigPanel.GetTowarCountUNIVERSAL(t_curr._Price_TOW[i]._SysIndex, 0) + "/" + (t_curr._Price_TOW_cnt[i].Get() * hold.currentAmountValue);
		}
	}
}
