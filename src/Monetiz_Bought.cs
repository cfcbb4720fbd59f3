/*
 * Shows the purchase result panel. Monetiz calls ShowWhatWeBought through the static singletone
 * with what a purchase granted, and the method fills icon slots in order: gold, then piastres,
 * then goods.
 */
using UnityEngine;
using UnityEngine.UI;

public class Monetiz_Bought : MonoBehaviour {
	/// <summary>
	/// Set by the first instance's Awake; later instances leave it unchanged.
	/// </summary>
	public static Monetiz_Bought singletone;

	public Sprite GoldIcon;
	public Sprite PiastrIcon;
	public Text OpenEvent;
	public Image[] TowImage;



	public void ShowWhatWeBought(int Gold, int Piastr, int[] tow, int[] cnt, NewEvent OpenedEv = null) {
		int k = 0;
		if (OpenedEv != null) {
			OpenEvent.text = H_Localization.GetTextLang("You_Open_ev", string.Empty) + " " + H_Localization.GetTextLang(OpenedEv.NAME, string.Empty);
			OpenEvent.gameObject.SetActive(true);
		} else {
			OpenEvent.gameObject.SetActive(false);
		}
		// Clears the slots left from a previous purchase before filling them.
		for (int i = 0; i < TowImage.Length; i++) {
			TowImage[i].gameObject.SetActive(false);
		}
		if(Gold != 0){
			TowImage[k].gameObject.SetActive(true);
			// Child 1 of each slot holds the icon and child 0 holds the count text.
			TowImage[k].transform.GetChild(1).GetComponent<Image>().sprite = GoldIcon;
			TowImage[k].transform.GetChild(0).GetComponent<Text>().text = "+" + Gold.ToString();
			k++;
		}
		if(Piastr != 0){
			TowImage[k].gameObject.SetActive(true);
			TowImage[k].transform.GetChild(1).GetComponent<Image>().sprite = PiastrIcon;
			TowImage[k].transform.GetChild(0).GetComponent<Text>().text = "+" + Piastr.ToString();
			k++;
		}
		if(tow.Length > 0){
			for (int i = 0; i < tow.Length; i++) {
				// Goods fill the remaining slots up to index 4. Goods beyond that are not shown,
				// though they were already granted.
				if (k <= 4) {
					Tovar T = ConfigPanel.Singleton.TowarsList.GetChild(tow[i]).GetComponent<Tovar>();
					TowImage[k].gameObject.SetActive(true);
					TowImage[k].transform.GetChild(1).GetComponent<Image>().sprite = ConfigPanel.GetIconTovar(T);
					TowImage[k].transform.GetChild(0).GetComponent<Text>().text = "+" + cnt[i].ToString();
					k++;
				}else{break;}
			}
		}
		NEW_UI_aditional.singletne.UI_monetization_bougth.SetActive(true);
	}



	void Awake() {
		if (singletone == null) {
			singletone = this;
		}
	}
}
