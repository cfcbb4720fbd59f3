/*
 * While zoom is on, shows a scan readout for the ship nearest the aim each frame and reveals more
 * of it the longer that ship is held. Each ship stores its own ZoomInfoRevelation, so the progress
 * is kept between looks. The text is rebuilt from scratch every frame: a name line first, then the
 * enabled sections are added one per threshold step. Artefact and goods icons fill the ArtefOutput
 * and GoodsOutput images. Ships that do not match, or the absence of any other active ship, hide
 * the whole readout.
 */
using UnityEngine;
using UnityEngine.UI;

public class Zoom_Info : MonoBehaviour {

	public Sprite UnknownArtefact;

	public Image[] ArtefOutput;
	public Image[] GoodsOutput;
	public Text InfoText;
	public GameObject InfoText_artef;
	public GameObject InfoText_goods;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (NewControlling.zoom == true)
		{
			// Starts far above the 0.09 limit, so the first ship that passes the test is always
			// accepted.
			float minScreenDist = 200f;
			bool AtLeastShipExist = false;

			foreach (GameObject zetShip in Ship.ShipsArray) 
			{
				if (zetShip != T_Core.MyShip.gameObject && zetShip.activeSelf == true)
				{
					AtLeastShipExist = true;

					Vector3 ScreenPos = H_math.WorldToScreenPos(zetShip.transform.position);

					// When ScreenPos.z is not positive, angleBtw stays 100 and the ship fails the
					// 0.09 test.
					float angleBtw = 100f;
					if (ScreenPos.z > 0f) 
					{
						// A ship is accepted when ScreenPos.x lies strictly between 0 and 0.18.
						angleBtw = Mathf.Abs(ScreenPos.x-0.09f);
					}

					if (angleBtw < 0.09f && angleBtw < minScreenDist) 
					{
						minScreenDist = angleBtw;
						InfoText.gameObject.SetActive(true);

						Ship zetShip_sys = zetShip.GetComponent<Ship>();
						// Grows 3.2 per second while aimed at; the value lives on the ship, so
						// progress carries over.
						zetShip_sys.ZoomInfoRevelation += 3.2f*Time.deltaTime;

						string InfoSTR = string.Empty;
						// Another human ship with a name longer than one character shows that
						// name; any other ship shows its localized type name.
						if (zetShip_sys.is_AI == false && zetShip_sys.is_Me == false && zetShip_sys.MultiplayerName.Length > 1) InfoSTR = zetShip_sys.MultiplayerName + "\n"; else InfoSTR = H_Localization.GetTextLang(zetShip_sys.ParamsLink.NameLang, string.Empty) + "\n";
						
						// The stages sit at 1 to 7 times reveal_step. For example, a scan speed of
						// 2 gives a step of 0.2: stage 1 arrives after about 0.06 s and stage 7
						// after about 0.44 s.
						float reveal_step = ConfigPanel.__ScanSpeed * 0.1f;
						if (zetShip_sys.ZoomInfoRevelation > reveal_step) 
						{
							// Faction indexes 0 to 299 fold into a 0 to 99 key, so 105 and 205
							// both use "fracName5"; other ships get only a blank line.
							if (zetShip_sys.FlagsArray.Length > 0 && zetShip_sys.FracIndex >= 0 && zetShip_sys.FracIndex < 300)
							{
								if (zetShip_sys.FracIndex < 100)
								{
									InfoSTR = InfoSTR + H_Localization.GetTextLang("fracName" + zetShip_sys.FracIndex.ToString(), string.Empty) + "\n\n";
								}
								else if (zetShip_sys.FracIndex < 200)
								{
									InfoSTR = InfoSTR + H_Localization.GetTextLang("fracName" + (zetShip_sys.FracIndex-100).ToString(), string.Empty) + "\n\n";
								}
								else if (zetShip_sys.FracIndex < 300)
								{
									InfoSTR = InfoSTR + H_Localization.GetTextLang("fracName" + (zetShip_sys.FracIndex-200).ToString(), string.Empty) + "\n\n";
								}
							} else
							{
								InfoSTR = InfoSTR + "\n";
							}

							if (zetShip_sys.MyMarker != null)
							{
								zetShip_sys.MyMarker.transform.GetChild(0).gameObject.SetActive(true);
								zetShip_sys.MyMarker.transform.GetChild(1).gameObject.SetActive(true);
								zetShip_sys.MyMarker.transform.GetChild(2).gameObject.SetActive(true);
								zetShip_sys.MyMarker.transform.GetChild(3).gameObject.SetActive(true);
							}

						}

						string HP_string = string.Empty;
						// Characters 0 to 5 of __ScanPARAMS turn on HP, defence, shot count,
						// precision, artefacts and goods; each needs '1' at its index.
						if (ConfigPanel.__ScanPARAMS[0] == '1')
						{
							int HP_parus = 0;

							// Towers have no sail or crew HP lines, and negative HP shows as 0.
							if (zetShip_sys.IsTower == false) 
							{
								HP_parus = zetShip_sys.parus_HP.Get();
								if (HP_parus < 0) HP_parus = 0;

								HP_string = HP_string + H_Localization.GetTextLang("_ParuHP", string.Empty) + " " + HP_parus.ToString() + "\n";
							}

							int HP_team = 0;
							if (zetShip_sys.IsTower == false) 
							{
								HP_team = zetShip_sys.team_HP.Get();
								if (HP_team < 0) HP_team = 0;

								HP_string = HP_string + H_Localization.GetTextLang("_TeamHP", string.Empty) + " " + HP_team.ToString() + "\n";
							}
							
							int HP_case = zetShip_sys.case_HP.Get();
							if (HP_case < 0) HP_case = 0;
							HP_string = HP_string + H_Localization.GetTextLang("_CaseHP", string.Empty) + " " + HP_case.ToString() + "\n";
						}
						
						string DEF_string = string.Empty;
						if (ConfigPanel.__ScanPARAMS[1] == '1')
						{
							DEF_string = DEF_string + H_Localization.GetTextLang("_Def_case", string.Empty) + " " + zetShip_sys.DefenceCase.ToString() + "\n";
							if (zetShip_sys.IsTower == false) 
							{
								DEF_string = DEF_string + H_Localization.GetTextLang("_Def_pars", string.Empty) + " " + zetShip_sys.DefenceParus.ToString() + "\n";
								DEF_string = DEF_string + H_Localization.GetTextLang("_Def_team", string.Empty) + " " + zetShip_sys.DefenceTeam.ToString() + "\n";
							}
						}

						string ShootPoints_string = string.Empty;
						if (ConfigPanel.__ScanPARAMS[2] == '1')
						{
							if (zetShip_sys.ParamsLink != null) 
							{
								ShootPoints_string = ShootPoints_string + H_Localization.GetTextLang("_CanonsShootCount", string.Empty) + " " + zetShip_sys.ParamsLink.Base_Shoot_count.ToString() + "\n";
							} else
							{
								ShootPoints_string = ShootPoints_string + H_Localization.GetTextLang("_CanonsShootCount", string.Empty) + " " + zetShip_sys.MyShootPointCount.ToString() + "\n";
							}
						}

						string Precission_string = string.Empty;
						if (ConfigPanel.__ScanPARAMS[3] == '1')
						{
							if (zetShip_sys.ParamsLink != null) 
							{
								Precission_string = Precission_string + H_Localization.GetTextLang("_Shoot_Precis", string.Empty) + " " + zetShip_sys.ParamsLink.Base_Precission.ToString() + "\n";
							} else
							{
								Precission_string = Precission_string + H_Localization.GetTextLang("_Shoot_Precis", string.Empty) + " " + zetShip_sys.ShootPrecission_z.ToString() + "%\n";
							}
						}

						string Artefact_string = string.Empty;
						if (ConfigPanel.__ScanPARAMS[4] == '1')
						{
							// These hold only a marker that the section is enabled; the content
							// appears as icons, not text.
							Artefact_string = "is";
						}

						string Goods_string = string.Empty;
						if (ConfigPanel.__ScanPARAMS[5] == '1')
						{
							Goods_string = "is";
						}

						InfoText_goods.gameObject.SetActive(false);

						// Each stage adds the first section still pending, in the order HP,
						// defence, shots, precision, artefacts, goods, then clears it so it is not
						// added twice. With only defence and goods enabled, defence appears past 2
						// steps and goods past 3.
						if (zetShip_sys.ZoomInfoRevelation > 2 * reveal_step) 
						{
							if (HP_string.Length > 0)
							{
								InfoSTR = InfoSTR + HP_string;
								HP_string = string.Empty;
							}
							else if (DEF_string.Length > 0)
							{
								InfoSTR = InfoSTR + DEF_string;
								DEF_string = string.Empty;
							}
							else if (ShootPoints_string.Length > 0)
							{
								InfoSTR = InfoSTR + ShootPoints_string;
								ShootPoints_string = string.Empty;
							}
							else if (Precission_string.Length > 0)
							{
								InfoSTR = InfoSTR + Precission_string;
								Precission_string = string.Empty;
							}
							else if (Artefact_string.Length > 0)
							{
								InfoText_artef.SetActive(true);
								Artefact_string = string.Empty;
							}
							else if (Goods_string.Length > 0)
							{
								InfoText_goods.SetActive(true);
								Goods_string = string.Empty;
							}
						}
						
						if (zetShip_sys.ZoomInfoRevelation > 3 * reveal_step) 
						{
							if (DEF_string.Length > 0)
							{
								InfoSTR = InfoSTR + DEF_string;
								DEF_string = string.Empty;
							}
							else if (ShootPoints_string.Length > 0)
							{
								InfoSTR = InfoSTR + ShootPoints_string;
								ShootPoints_string = string.Empty;
							}
							else if (Precission_string.Length > 0)
							{
								InfoSTR = InfoSTR + Precission_string;
								Precission_string = string.Empty;
							}
							else if (Artefact_string.Length > 0)
							{
								InfoText_artef.SetActive(true);
								Artefact_string = string.Empty;
							}
							else if (Goods_string.Length > 0)
							{
								InfoText_goods.SetActive(true);
								Goods_string = string.Empty;
							}
						}
						
						if (zetShip_sys.ZoomInfoRevelation > 4 * reveal_step) 
						{
							if (ShootPoints_string.Length > 0)
							{
								InfoSTR = InfoSTR + ShootPoints_string;
								ShootPoints_string = string.Empty;
							}
							else if (Precission_string.Length > 0)
							{
								InfoSTR = InfoSTR + Precission_string;
								Precission_string = string.Empty;
							}
							else if (Artefact_string.Length > 0)
							{
								InfoText_artef.SetActive(true);
								Artefact_string = string.Empty;
							}
							else if (Goods_string.Length > 0)
							{
								InfoText_goods.SetActive(true);
								Goods_string = string.Empty;
							}

							// Past 4 steps, ships with faction index 100 or more are marked as
							// having weak areas spotted, and marker child 5 is shown.
							if (zetShip_sys.FracIndex >= 100)
							{
								zetShip_sys.Spoted_weak_areas = true;

								if (zetShip_sys.MyMarker != null)
								{
									zetShip_sys.MyMarker.transform.GetChild(5).gameObject.SetActive(true);
								}
							}
						}
						
						if (zetShip_sys.ZoomInfoRevelation > 5 * reveal_step) 
						{
							if (Precission_string.Length > 0)
							{
								InfoSTR = InfoSTR + Precission_string;
								Precission_string = string.Empty;
							}
							else if (Artefact_string.Length > 0)
							{
								InfoText_artef.SetActive(true);
								Artefact_string = string.Empty;
							}
							else if (Goods_string.Length > 0)
							{
								InfoText_goods.SetActive(true);
								Goods_string = string.Empty;
							}
						}
						
						if (zetShip_sys.ZoomInfoRevelation > 6 * reveal_step) 
						{
							if (Artefact_string.Length > 0)
							{
								InfoText_artef.SetActive(true);
								Artefact_string = string.Empty;
							}
							else if (Goods_string.Length > 0)
							{
								InfoText_goods.SetActive(true);
								Goods_string = string.Empty;
							}
						}

						if (zetShip_sys.ZoomInfoRevelation > 7 * reveal_step) 
						{
							if (Goods_string.Length > 0)
							{
								InfoText_goods.SetActive(true);
								Goods_string = string.Empty;
							}
						}

						if (InfoText_artef.activeSelf)
						{
							// One icon per filled artefact slot up to ArtefactsLimit, so
							// ArtefOutput needs at least that many images.
							for (int i = 0; i < zetShip_sys.ArtefactsLimit; i++) {
								if (zetShip_sys.ArtefactTovar[i] != null)
								{
									ConfigPanel.SetIconTovar(zetShip_sys.ArtefactTovar[i], ArtefOutput[i],true);
									ArtefOutput[i].gameObject.SetActive(true);
								}
							}
						} else
						{
							for (int i = 0; i < 4; i++) {
								ArtefOutput[i].gameObject.SetActive(false);
							}
						}

						if (InfoText_goods.activeSelf && zetShip_sys.LootLink != null)
						{
							int j = 0;
							// At most 5 loot icons, only for slots LootSolver allows: an index of
							// 0 or more is a TowarsList child, -1 the piastre icon, and -2 the
							// gold icon, shown only with gold enabled.
							for (int i = 0; i < zetShip_sys.LootLink.TowarIndex.Length; i++) {
								if (j < 5 && zetShip_sys.LootSolver[i] == true) 
								{
									if (zetShip_sys.LootLink.TowarIndex[i] >= 0) 
									{
										Tovar Trans = ConfigPanel.Singleton.TowarsList.GetChild(zetShip_sys.LootLink.TowarIndex[i]).GetComponent<Tovar>();
										
										ConfigPanel.SetIconTovar(Trans, GoodsOutput[j], true);
										GoodsOutput[j].gameObject.SetActive(true);
										
										j++;
									} 
									else if (zetShip_sys.LootLink.TowarIndex[i] == -1) 
									{
										GoodsOutput[j].sprite = H_Notify.singletone.Piastr_Icon;
										GoodsOutput[j].gameObject.SetActive(true);
										
										j++;
									}
									else if (zetShip_sys.LootLink.TowarIndex[i] == -2 && H_Core.ENABLED_GOLD == true) 
									{
										GoodsOutput[j].sprite = H_Notify.singletone.Gold_Icon;
										GoodsOutput[j].gameObject.SetActive(true);
										
										j++;
									}
								}
							}
						} else
						{
							for (int i = 0; i < 5; i++) {
								GoodsOutput[i].gameObject.SetActive(false);
							}
						}


						InfoText.text = InfoSTR;
						// Ends the loop, so only the first ship that passes gets the readout this
						// frame.
						break;
					} else
					{
						// Any non-matching ship checked before the match hides everything, and the
						// match then shows it again; if no ship matches, the readout stays hidden.
						InfoText.gameObject.SetActive(false);
						InfoText_artef.SetActive(false);
						InfoText_goods.SetActive(false);
						for (int i = 0; i < 4; i++) {
							ArtefOutput[i].gameObject.SetActive(false);
						}

						for (int i = 0; i < 5; i++) {
							GoodsOutput[i].gameObject.SetActive(false);
						}

						ArtefOutput[0].gameObject.SetActive(false);
						ArtefOutput[1].gameObject.SetActive(false);
						ArtefOutput[2].gameObject.SetActive(false);
						ArtefOutput[3].gameObject.SetActive(false);

						GoodsOutput[0].gameObject.SetActive(false);
						GoodsOutput[1].gameObject.SetActive(false);
						GoodsOutput[2].gameObject.SetActive(false);
						GoodsOutput[3].gameObject.SetActive(false);
						GoodsOutput[4].gameObject.SetActive(false);
					}
				}
			}

			// No other active ship exists, so the loop hid nothing and the readout is hidden here.
			if (AtLeastShipExist == false)
			{
				InfoText.gameObject.SetActive(false);
				InfoText_artef.SetActive(false);
				InfoText_goods.SetActive(false);
				for (int i = 0; i < 4; i++) {
					ArtefOutput[i].gameObject.SetActive(false);
				}
				
				for (int i = 0; i < 5; i++) {
					GoodsOutput[i].gameObject.SetActive(false);
				}
				
				ArtefOutput[0].gameObject.SetActive(false);
				ArtefOutput[1].gameObject.SetActive(false);
				ArtefOutput[2].gameObject.SetActive(false);
				ArtefOutput[3].gameObject.SetActive(false);
				
				GoodsOutput[0].gameObject.SetActive(false);
				GoodsOutput[1].gameObject.SetActive(false);
				GoodsOutput[2].gameObject.SetActive(false);
				GoodsOutput[3].gameObject.SetActive(false);
				GoodsOutput[4].gameObject.SetActive(false);
			}
		}
	}
}
