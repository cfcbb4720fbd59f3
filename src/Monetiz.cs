/*
 * Parses a whitespace-separated monetization script into per-button prices and reward lists,
 * builds one purchase delegate per shop button, and loads each button's image. Start parses a
 * local script for buttons 0..4 and then begins downloading a second script from URL_script.
 * Update parses that second script once it arrives, which fills buttons 5..14. Parsed data lives
 * in static parallel int_z arrays: PRICE is indexed by button, while GIVE_type, GIVE_count,
 * GIVE_group and GIVE_btn share one index per reward entry. Update also polls the image downloads
 * and shows or hides the online buttons depending on the Photon connection state.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Monetiz : MonoBehaviour {
	public GameObject Offline_category;
	public GameObject Online_category;
	public GameObject Online_category_special;

	public Button[] MonetizBtn;
	public RawImage[] MonetizRaw;
	/// <summary>
	/// One purchase handler per button slot: 0..4 come from the local script and 5..14 from the web
	/// script. ResetMonetizFunctions must fill a slot before Act_Monetiz_BTN calls it.
	/// </summary>
	H_Core.H_delegate[] Monetiz_Func = new H_Core.H_delegate[15];
	/// <summary>
	/// Image name or URL per button slot, set by the image keyword; the index equals the button
	/// number.
	/// </summary>
	public static string[] ImageFilename = new string[15];

	/// <summary>
	/// Price per button in script order: a positive value is cents of real money, and zero or a
	/// negative value is a gold cost. Entries are appended and never cleared, so the web script's
	/// prices follow the local ones.
	/// </summary>
	public static int_z[] PRICE = new int_z[0];
	/// <summary>
	/// One reward entry per index across these four arrays: type (-1 gold, -2 piastres, -100 minus
	/// n for event n, otherwise a goods child index), count, alternative group and owning button.
	/// </summary>
	public static int_z[] GIVE_type = new int_z[0];
	public static int_z[] GIVE_count = new int_z[0];
	public static int_z[] GIVE_group = new int_z[0];
	public static int_z[] GIVE_btn = new int_z[0];

	public void ShowOffline_category() {
		Offline_category.SetActive(true);
		Online_category.SetActive(false);
		Online_category_special.SetActive(false);
	}
	public void ShowOnline_category() {
		Offline_category.SetActive(false);
		Online_category.SetActive(true);
		Online_category_special.SetActive(false);
	}
	public void ShowOnlineSpecial_category() {
		Offline_category.SetActive(false);
		Online_category.SetActive(false);
		Online_category_special.SetActive(true);
	}

	/// <summary>
	/// Called by a UI button with its slot index; runs the delegate built for that slot.
	/// </summary>
	public void Act_Monetiz_BTN(int index) {
		Monetiz_Func[index]();
	}

	WWW wwwTxt;
	public string URL_script;
	TextAsset asset;
	string alltext;
	/// <summary>
	/// Each keyword is followed by its value in the next token or tokens. Price and reward entries
	/// attach to the button of the most recent image keyword and to the current alternative group.
	/// </summary>
	public void ResetMonetizFunctions(string ScriptText, bool FormWeb = false) {//FormWeb=true --> from web
		char[] delimeter = { ' ', '\t', '\n' };
		string[] strings = ScriptText.Split(delimeter);
		int group = 0;
		int btn = -1;
		// The first image keyword increments btn, so the local script's buttons start at 0 and the
		// web script's at 5.
		if (FormWeb){btn = 4;}

		int wasLen = 0;

		for (int i = 0; i < strings.Length; i++) {
			switch (strings[i]) {
				#region for local
			case "Текст_Акции_EN:":{
					if (H_Localization.LANG == 0) {
						Text txt = ActionText_Shadow;
						// Underscores in the script stand for spaces, because spaces split the
						// tokens.
						string s = H_Localization.GetTextLang(strings[i+1], string.Empty).Replace('_', ' ');
						ActionText.text = s;
						txt.text = s;
					}
				}break;
			case "Текст_Акции_RU:":{
					if (H_Localization.LANG == 1) {
						Text txt = ActionText_Shadow;
						string s = H_Localization.GetTextLang(strings[i+1], string.Empty).Replace('_', ' ');
						ActionText.text = s;
						txt.text = s;
					}
				}break;
			case "Изображение":{
					// Each image keyword starts a new button and resets alternatives to group 0.
					btn++;
					ImageFilename[btn] = strings[i+1];
					group = 0;
				}break;
			case "Цена":{
					float p = float.Parse(strings[i+1].Replace(H_Core.rep_it, H_Core.rep_on));
					int price = 0;
					// Example: 1.99 becomes 199 cents, and -50 stays -50, which is a cost of 50
					// gold.
					if(p > 0){price = Mathf.RoundToInt(p * 100);}else{price = Mathf.RoundToInt(p);}
					wasLen = PRICE.Length;
					Array.Resize(ref PRICE, wasLen+1);
					PRICE[wasLen] = new int_z(price, string.Empty);
				}break;
			case "или":{
					// Each occurrence starts a new alternative group; the button's later rewards
					// belong to it.
					group++;
				}break;
			case "Золото":{
					int cnt = int.Parse(strings[i+1]);
						 wasLen = GIVE_type.Length;
					Array.Resize(ref GIVE_type, wasLen+1);
					GIVE_type[wasLen] = new int_z(-1, string.Empty);//-1 - gold
					Array.Resize(ref GIVE_count, wasLen+1);
					GIVE_count[wasLen] = new int_z(cnt, string.Empty);
					Array.Resize(ref GIVE_group, wasLen+1);
					GIVE_group[wasLen] = new int_z(group, string.Empty);
					Array.Resize(ref GIVE_btn, wasLen+1);
					GIVE_btn[wasLen] = new int_z(btn, string.Empty);
				}break;
			case "Пиастры":{
					int cnt = int.Parse(strings[i+1]);
						 wasLen = GIVE_type.Length;
					Array.Resize(ref GIVE_type, wasLen+1);
					GIVE_type[wasLen] = new int_z(-2, string.Empty);//-2 - piastr
					Array.Resize(ref GIVE_count, wasLen+1);
					GIVE_count[wasLen] = new int_z(cnt, string.Empty);
					Array.Resize(ref GIVE_group, wasLen+1);
					GIVE_group[wasLen] = new int_z(group, string.Empty);
					Array.Resize(ref GIVE_btn, wasLen+1);
					GIVE_btn[wasLen] = new int_z(btn, string.Empty);
				}break;
			case "Ивент":{
					// Adds an entry for every event whose ID matches, encoding its list position
					// as -100 minus the position.
					for (int ucount = 0; ucount < Events.Singletone.NewEventsList.Length; ucount++) {
						if (Events.Singletone.NewEventsList[ucount].ID == strings[i+1]) {
							 wasLen = GIVE_type.Length;
							Array.Resize(ref GIVE_type, wasLen+1);
							GIVE_type[wasLen] = new int_z(-100 - ucount, string.Empty);//-100 and less - event
							Array.Resize(ref GIVE_count, wasLen+1);
							GIVE_count[wasLen] = new int_z(0, string.Empty);
							Array.Resize(ref GIVE_group, wasLen+1);
							GIVE_group[wasLen] = new int_z(group, string.Empty);
							Array.Resize(ref GIVE_btn, wasLen+1);
							GIVE_btn[wasLen] = new int_z(btn, string.Empty);
						}
					}
				}break;
			case "Товар":{
					// Goods are looked up by _ID among the TowarsList children, and the child
					// index is stored as the type. An unknown ID adds nothing. The count comes two
					// tokens after the keyword.
					int par = -1;
					for (int ucount = 0; ucount < ConfigPanel.Singleton.TowarsList.childCount; ucount++) {
						if (ConfigPanel.Singleton.TowarsList.GetChild(ucount).GetComponent<Tovar>()._ID == strings[i+1]) {
							par = ucount;
							break;
						}
					}
					if (par != -1) {
						wasLen = GIVE_type.Length;
						Array.Resize(ref GIVE_type, wasLen+1		);
						GIVE_type[wasLen] = new int_z(par, string.Empty);
						Array.Resize(ref GIVE_count, wasLen+1);
						GIVE_count[wasLen] = new int_z(int.Parse(strings[i+2]), string.Empty);
						Array.Resize(ref GIVE_group, wasLen+1);
						GIVE_group[wasLen] = new int_z(group, string.Empty);
						Array.Resize(ref GIVE_btn, wasLen+1);
						GIVE_btn[wasLen] = new int_z(btn, string.Empty);
					}
				}break;
				#endregion
			}
		}

		int StartIndex = 0;
		int EndIndex = 5;
		// Web parsing rebuilds only the delegates for slots 5..14 and leaves the local ones in
		// place.
		if (FormWeb){StartIndex = 5;EndIndex = 15;	}

		for (int i = StartIndex; i < EndIndex; i++) {
			// Copies the loop variable so that each delegate captures its own slot index.
			int localF = i;
			Monetiz_Func[i] = delegate() {{
						bool bought = false;
						// A positive price only logs the dollar amount and counts as bought.
						// Otherwise the absolute price is charged in gold, if the player has
						// enough.
						if(PRICE[localF].Get() > 0){
							float moneyUSD = PRICE[localF].Get() * 0.01f;
							Debug.Log("buy for "+moneyUSD.ToString()+"$");
							bought = true;
						}else if(ConfigPanel.GoldEnought(Mathf.Abs(PRICE[localF].Get()), true)){
							ConfigPanel.ChangeGold(-Mathf.Abs(PRICE[localF].Get()));
							bought = true;
							Debug.Log(PRICE[localF].Get().ToString()+" Gold wasted!");
						}
						if (bought) {{
								int chosenGroup = 0;
								// Finds the highest group used by this button's rewards.
								for (int u = 0; u < GIVE_group.Length; u++) {
									if (GIVE_btn[u].Get() == localF && chosenGroup < GIVE_group[u].Get()) {
										chosenGroup = GIVE_group[u].Get();
									}
								}
								Debug.Log("chose from: "+chosenGroup.ToString());
								if (chosenGroup != 0) {
									// Example: groups 0..2 call Random.Range(0, 3), so group 0, 1
									// or 2 can be picked. The int overload excludes its upper
									// bound, hence the +1.
									chosenGroup = UnityEngine.Random.Range(0, chosenGroup+1);
								}
								Debug.Log("choosed: "+chosenGroup.ToString());
								int Gold = 0, Piastr = 0;
								int[] Tow = new int[0]; int[] Tow_cnt = new int[0];
								NewEvent opened_ev = null;
								// Grants every entry of the chosen group for this button and
								// collects the amounts for the summary panel.
								for (int u = 0; u < GIVE_group.Length; u++) {
									if (GIVE_group[u].Get() == chosenGroup && GIVE_btn[u].Get() == localF) {
										int type = GIVE_type[u].Get();
										if (type == -1) {		//-1 Money
											Gold = GIVE_count[u].Get();
											ConfigPanel.ChangeGold(GIVE_count[u].Get());
										}else if(type == -2){	//-2 Piastr
											Piastr = GIVE_count[u].Get();
											ConfigPanel.ChangePiastr(GIVE_count[u].Get(), true);
										}else if(type <= -100){
											// Decodes the event position: type -103 gives Abs(-3)
											// = 3.
											opened_ev = Events.Singletone.NewEventsList[Mathf.Abs(type+100)];
											Events.Singletone.NewEventsList[Mathf.Abs(type+100)].ENABLE.Set(1);
										}else{
											ConfigPanel.AddTovarUNIVERSAL(type, GIVE_count[u].Get(), 0, false, true);
												wasLen = Tow.Length;
											Array.Resize(ref Tow, wasLen+1);
											Tow[wasLen] = type;
											Array.Resize(ref Tow_cnt, wasLen+1);
											Tow_cnt[wasLen] = GIVE_count[u].Get();
										}
									}
								}

								Monetiz_Bought.singletone.ShowWhatWeBought(Gold, Piastr, Tow, Tow_cnt, opened_ev);
							}
						}
					}
				};
		}
		#region for_web
		if (FormWeb) {{
				for (int i = StartIndex; i < EndIndex; i++) {
						WWW NestedLoader;
					// Slots 5..14 are stored at 0..9 in the web arrays; Update finishes each one
					// when its download completes.
					NestedLoader = new WWW(ImageFilename[i]);

					WEB_www[i-5] = NestedLoader;
					WEB_SpriteSetuped[i-5] = false;
				}
			}
		} else {
			#region for_local
			if (H_Core.DEV_MODE) {{
					for (int i = StartIndex; i < EndIndex; i++) {
						WWW NestedLoader;

						// Dev mode loads images from the local balancing folder; Update assigns
						// them once they have loaded.
						NestedLoader = new WWW("file://BalancingDevMode\\" + ImageFilename[i] + ".png");

						local_www[i] = NestedLoader;
						local_SprtSetuped[i] = false;
					}
				}
			} else {{
					for(int i = StartIndex; i < EndIndex; i++){
						// Without dev mode, images load from Resources synchronously and the
						// button is shown at once.
						MonetizRaw[i].texture = Resources.Load<Texture2D>(ImageFilename[i]);
						MonetizBtn[i].gameObject.SetActive(true);
					}
				}
			}
			#endregion
		}
		#endregion
	}

	void Start() {
		// Buttons stay hidden until their image is ready.
		for (int i = 0; i < MonetizBtn.Length; i++) {
			MonetizBtn[i].gameObject.SetActive(false);
		}

		if (H_Core.DEV_MODE) {
			alltext = System.IO.File.ReadAllText("BalancingDevMode\\Monetization_Local.txt");
			if (alltext == null) {
				Debug.Log("no such balancing file");
			}
		} else {
			asset = Resources.Load("Monetization_Local") as TextAsset;
			if (asset == null) {
				Debug.Log("no such file");
			}
		}
		if (alltext != null || asset != null) {
			if (H_Core.DEV_MODE) {
				ResetMonetizFunctions(alltext);
			} else {
				ResetMonetizFunctions(asset.text);
			}
			// The web request starts only after the local script is parsed, so the web entries are
			// appended after the local ones.
			wwwTxt = new WWW(URL_script);
		}
	}


	public Text ActionText;
	public Text ActionText_Shadow;
	
	/// <summary>
	/// Seconds since the last connection check; it is static, so all instances share it.
	/// </summary>
	static float CheckInternetConnection = 0;
	bool alldone = false;
	bool WEB_alldone = false;
	
	//containers for using Sprites
	//0..4
	Sprite[] local_sprite = new Sprite[5];	WWW[] local_www = new WWW[5];		bool[] local_SprtSetuped = new bool[5];
	/// <summary>
	/// Stays true until the web script response has been handled.
	/// </summary>
	bool OutputOnce = true;
	//5..14
	Sprite[] WEB_sprite = new Sprite[10];	WWW[] WEB_www = new WWW[10];		bool[] WEB_SpriteSetuped = new bool[10];

	
	void Update() {
		CheckInternetConnection += Time.deltaTime;
		if (CheckInternetConnection > H_Network.singletone.ReconectrFrequencySec) {
			if (PhotonNetwork.connectionState == ConnectionState.Connected) {
				// Starting the timer from -4 delays the next check by four extra seconds while
				// connected.
				CheckInternetConnection = -4f;
				for (int i = 5; i < 15; i++) {
					// An online button is shown only if its web image has loaded.
					MonetizBtn[i].gameObject.SetActive(WEB_SpriteSetuped[i - 5]);
				}
			} else {
				CheckInternetConnection = 0f;
				for (int i = 5; i < 15; i++) {
					MonetizBtn[i].gameObject.SetActive(false);
				}
			}
		}

		#region Check WEB balancing
		if (OutputOnce && wwwTxt != null && wwwTxt.isDone) {
			OutputOnce = false;
			// A response of 40 characters or fewer is ignored and not requested again, since
			// OutputOnce is already false.
			if(wwwTxt.text.Length > 40){
				ResetMonetizFunctions(wwwTxt.text, true);
			}
		}
		#endregion

		#region local images
		if (H_Core.DEV_MODE && !alldone) {
			bool nestedAlldone = true;
			for (int i = 0; i < 5; i++) {
				// Slots with no image name don't hold up completion.
				if (ImageFilename[i].Length > 0) {
					if (!local_SprtSetuped[i]) {
						nestedAlldone = false;
					}
					if (!local_SprtSetuped[i] && local_www[i].isDone) {
						local_SprtSetuped[i] = true;
						MonetizRaw[i].texture = local_www[i].texture;
						MonetizBtn[i].gameObject.SetActive(true);
					}
				}
			}
			if (nestedAlldone) {
				alldone = true;
			}
		}
		#endregion

		#region WEB/level images
		// Runs only after the web script has been handled, because that is when WEB_www gets
		// filled.
		if (PhotonNetwork.connectionState == ConnectionState.Connected && !WEB_alldone && !OutputOnce) {
			bool nestedAlldone = true;
			for (int i = 0; i < 10; i++) {
				if (!string.IsNullOrEmpty(ImageFilename[i + 5])) {
					if (!WEB_SpriteSetuped[i]) {
						nestedAlldone = false;
					}
					if (!WEB_SpriteSetuped[i] && WEB_www[i] != null && WEB_www[i].isDone) {
						WEB_SpriteSetuped[i] = true;
						MonetizRaw[i + 5].texture = WEB_www[i].texture;
						MonetizBtn[i + 5].gameObject.SetActive(true);
					}
				}
			}
			if (nestedAlldone) {
				WEB_alldone = true;
			}
		}
		#endregion
	}
}
