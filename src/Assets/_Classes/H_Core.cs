using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;


public class H_Core : MonoBehaviour
{
	public static float MainGameplayTime { get { return mainGameplayTimeInSave + mainGameplayTimeSession - mainGameplayTimeSessionLastSaved; } }
	private static float mainGameplayTimeInSave = 0f, mainGameplayTimeSessionLastSaved = 0f, mainGameplayTimeSession = 0f;

	public static void GetReplaceChar() {
		string com1 = "12.2455";
		string com2 = "12,2456";
		float testFloat1, testFloat2;

		if (float.TryParse(com1, out testFloat1)) {
			if (testFloat1 < 13f) {
				rep_it = ',';
				rep_on = '.';
			}
		}
		if (float.TryParse(com2, out testFloat2)) {
			if (testFloat2 < 13f) {
				rep_it = '.';
				rep_on = ',';
			}
		}

		Debug.Log("replace " + rep_it + " on " + rep_on);
	}

	public Texture TelegraphNormal = null;
	public Texture TelegraphHide = null;

	public static bool HaveGogSaves = false;

	public delegate void H_delegate();



	public static event System.Action UserSlowMoChanged = delegate { };


	public static bool decreaseXPonStart = false;

	public static bool HaveSaves = false;
	public static int_z[] ARR_case_HP = new int_z[10];
	public static int_z[] ARR_parus_HP = new int_z[10];


	public static char rep_it = ',';
	public static char rep_on = '.';

	private static string defPathForSaves = "/default";

	public static bool DEV_MODE = false;
	public static bool CHEATS = false;
	public static bool isTutorEnabled = true;
	public static bool PC_AS_IOS = true;
	public static bool I_AM_WELROVAN = false;
	public static bool ENABLED_GOLD = false;
	public static bool Main_Gameplay = false;
	public static bool WasHack = true;
	public static bool Pause = false;
	public static float TF = 0.017f;
	private static float PrevTime = 0f;

	public static float SystemSlowMo = 1f;
	public static float UserSlowMo = 1f;

	public H_Localization linker = null;

	public static bool IsLogoSceneFinished = false;

	public static H_Core Singletoon;
	private static AudioSource[] tempSounds;

	public GameObject TutorialGAMEOBJECT;
	public GameObject WheelGAMEOBJECT;
	public GameObject CheatsPanel;
	public GameObject CheatsPanel2;



	public static void SetSlowMo(float TargetTimeScale) {
		tempSounds = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

		UserSlowMo = TargetTimeScale;
		UserSlowMoChanged();
	}

	public void SetSlowMo_nonstatc(float TargetTimeScale) {
		UserSlowMo = TargetTimeScale;
		UserSlowMoChanged();
	}



	void Awake() {
		Singletoon = this;


		AdvCnfg.Respoun_X = 0f;
		AdvCnfg.Respoun_Y = 0f;
		AdvCnfg.Respoun_Map = -1;
		for (int i = 0; i < ARR_case_HP.Length; i++) {
			ARR_case_HP[i] = new int_z(10000);
			ARR_parus_HP[i] = new int_z(10000);
		}
		for (int i = 0; i < H_Achieves.AchValue.Length; i++) {
			H_Achieves.AchValue[i] = new int_z(0);
		}
		H_Achieves.AchValue[29].Set(-1);

		for (int i = 0; i < Boarding.TrophyCounter.Length; i++) {
			Boarding.TrophyCounter[i] = new int_z(0);
		}
		for (int i = 0; i < 9; i++) {
			Fractions.Frac2Player[i] = new int_z(0);
		}
		ConfigPanel.Gold = new int_z(0);
		ConfigPanel.Piastr = new int_z(0);
		NewGlobalMap.Year = new int_z(0);
		NewGlobalMap.Month = new int_z(0);
		NewGlobalMap.Day = new int_z(0);
		ConfigPanel.Deposite = new int_z(0);
		Skills.RepairVal = new int_z(0);
		Skills.RepairLim = new int_z(0);
		Skills.HealChnc = new int_z(0);
		Skills.HealAuto = new int_z(0);
		Skills.ShootDstn = new int_z(0);
		Skills.ShootPrec = new int_z(0);
		Skills.ArtefEnerg = new int_z(0);
		Skills.ArtefPower = new int_z(0);
		Skills.SailManeur = new int_z(0);
		Skills.SailSpeed = new int_z(0);
		Skills.AbordDef = new int_z(0);
		Skills.AbordDmg = new int_z(0);
		Journal.Stat_Distance_Passed = new int_z(0);
		Journal.Stat_Done_Qwests = new int_z(0);
		Journal.Stat_Done_Legends = new int_z(0);
		Journal.Stat_SummarGold = new int_z(0);
		Journal.Stat_SummarTrade = new int_z(0);
		Journal.Stat_Canonballs = new int_z(0);
		Journal.Stat_CanonballsMiss = new int_z(0);
		Journal.Stat_Kills = new int_z(0);
		Journal.Stat_Lose = new int_z(0);
		Journal.Stat_Abordaged = new int_z(0);
		Journal.Stat_Abordaged_fail = new int_z(0);
		Journal.Stat_Escape = new int_z(0);
		Journal.Stat_Kills_Towers = new int_z(0);
		Journal.Stat_Kills_Monstr = new int_z(0);

		Journal.HAWK_far_shoot = new int_z(0);
		Journal.RAM_hits = new int_z(0);
		Journal.SPIDER_knipp_canonb = new int_z(0);
		Journal.SNAKE_pois_canonb = new int_z(0);

		NewGlobalMap.CurrentMapNumber = 0;

		for (int i = 0; i < ConfigPanel.Singleton.AllSlots_New.Length; i++) {
			ConfigPanel.Singleton.AllSlots_eqindx[i] = new int_z(-1);
			ConfigPanel.Singleton.AllSlots_New[i].BuyedPerkSlot = true;

			for (int w = 0; w < ConfigPanel.Singleton.AllSlots_eqindx.Length; w++) {
				if (ConfigPanel.Singleton.AllSlots_New[w].MyPerkLink_1 == ConfigPanel.Singleton.AllSlots_New[w].Auto_InedxNumber ||
					ConfigPanel.Singleton.AllSlots_New[w].MyPerkLink_2 == ConfigPanel.Singleton.AllSlots_New[w].Auto_InedxNumber) {
					if (ConfigPanel.Singleton.AllSlots_New[w].EquipType != AWE_global.SlotType.Officer_Abordage &&
						ConfigPanel.Singleton.AllSlots_New[w].EquipType != AWE_global.SlotType.Officer_Canon &&
						ConfigPanel.Singleton.AllSlots_New[w].EquipType != AWE_global.SlotType.Officer_Parus) {
						ConfigPanel.Singleton.AllSlots_New[i].BuyedPerkSlot = false;
					}
				}
			}
		}

		for (int i = 0; i < ConfigPanel.Unvrs_item_Towar.Length; i++) {
			ConfigPanel.Unvrs_item_Towar[i] = new int_z(0);
			ConfigPanel.Unvrs_item_Count[i] = new int_z(0);
			ConfigPanel.Unvrs_item_Where[i] = new int_z(0);
		}


	}

	public static void GLOBAL_SAVE(bool save_settings, bool save_base, bool save_map,
	                              bool save_quests) {
		if (save_culldown_1sec <= 0) {
			save_culldown_1sec = 1f;
			H_InterfacePresetup.singletone.Loader.SetActive(true);

			if (save_settings) {

				StreamWriter TO_SAVESETTINGS = File.CreateText(Application.persistentDataPath + "/nw_settings.save");
				TO_SAVESETTINGS.WriteLine(H_profile.singletone.PlayName.text);
				TO_SAVESETTINGS.WriteLine(H_Localization.LANG);

				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.Cam.value);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.CamCinemat.value);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.LockCursorInWindow.isOn);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.MapSpd.value);
				TO_SAVESETTINGS.WriteLine(H_Settings.VolumeMus);
				TO_SAVESETTINGS.WriteLine(H_Settings.VolumeSnd);
				TO_SAVESETTINGS.WriteLine(!H_Settings.singletone.Autoshoot.isOn);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.CamFallow.isOn);
				TO_SAVESETTINGS.WriteLine(!H_Settings.singletone.ClickToSwim.isOn);
				TO_SAVESETTINGS.WriteLine(H_input.Difficulty);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.InvX.isOn);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.InvY.isOn);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.InvZoom.isOn);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.TouchCntrl.isOn);
				TO_SAVESETTINGS.WriteLine(false);
				TO_SAVESETTINGS.WriteLine(H_input.WaterQuality);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.UIsize.value);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.Wheel.isOn);
				TO_SAVESETTINGS.WriteLine(H_Menu.WasAskTutor);
				TO_SAVESETTINGS.WriteLine(H_Menu.WasAskDifficulty);

				for (int i = 0; i < H_Settings.singletone.KeysArray.Length; i++) {
					TO_SAVESETTINGS.WriteLine(H_Settings.singletone.KeysArray[i]);
				}
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.TV3D_render.isOn);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.EyeDst.value);
				TO_SAVESETTINGS.WriteLine(H_Settings.singletone.AddDepth.value);
				TO_SAVESETTINGS.WriteLine(QualitySettings.antiAliasing);

				TO_SAVESETTINGS.WriteLine(H_Network.MUL_AUTOFIND);
				TO_SAVESETTINGS.WriteLine(H_Network.MUL_OPEN_GAME);
				TO_SAVESETTINGS.WriteLine(H_Network.MUL_ALL_ALLAY);
				TO_SAVESETTINGS.WriteLine(H_Network.RegionSaved);

				TO_SAVESETTINGS.WriteLine(TUT.TUT_shooting);
				TO_SAVESETTINGS.WriteLine(TUT.TUT_town_go);
				TO_SAVESETTINGS.WriteLine(TUT.TUT_team_main);
				TO_SAVESETTINGS.WriteLine(TUT.TUT_team_toverna);
				TO_SAVESETTINGS.WriteLine(TUT.TUT_team_upgrade);
				TO_SAVESETTINGS.WriteLine(TUT.TUT_swimming);
				TO_SAVESETTINGS.WriteLine(TUT.TUT_journal);
				TO_SAVESETTINGS.WriteLine(TUT.TUT_battle_event);
				TO_SAVESETTINGS.WriteLine(TUT.TUT_market);
				TO_SAVESETTINGS.WriteLine(TUT.step);

				TO_SAVESETTINGS.Close();
			}
			if (save_base) {
				if (!TUT.TUT_enabled) {
					StreamWriter TO_SAVE0 = File.CreateText(Application.persistentDataPath + "/nw_save0.save");
					TO_SAVE0.WriteLine(AdvCnfg.Respoun_X);
					TO_SAVE0.WriteLine(AdvCnfg.Respoun_Y);
					TO_SAVE0.WriteLine(AdvCnfg.Respoun_Map);

					Skills.RepairVal.Save(TO_SAVE0);
					Skills.RepairLim.Save(TO_SAVE0);
					Skills.HealChnc.Save(TO_SAVE0);
					Skills.HealAuto.Save(TO_SAVE0);
					Skills.ShootDstn.Save(TO_SAVE0);
					Skills.ShootPrec.Save(TO_SAVE0);
					Skills.ArtefEnerg.Save(TO_SAVE0);
					Skills.ArtefPower.Save(TO_SAVE0);
					Skills.SailManeur.Save(TO_SAVE0);
					Skills.SailSpeed.Save(TO_SAVE0);
					Skills.AbordDef.Save(TO_SAVE0);
					Skills.AbordDmg.Save(TO_SAVE0);

					TO_SAVE0.WriteLine(ConfigPanel.__ArtefMagicCUR);
					TO_SAVE0.WriteLine(AdvCnfg.LastVisitedTown);

					for (int i = 0; i < Boarding.TrophyCounter.Length; i++) {
						Boarding.TrophyCounter[i].Save(TO_SAVE0);
					}

					NewGlobalMap.Year.Save(TO_SAVE0);
					NewGlobalMap.Month.Save(TO_SAVE0);
					NewGlobalMap.Day.Save(TO_SAVE0);

					ConfigPanel.Deposite.Save(TO_SAVE0);
					TO_SAVE0.WriteLine(NewGlobalMap.DayProc);
					TO_SAVE0.WriteLine(NewGlobalMap.CurrentMapNumber);
					ConfigPanel.Gold.Save(TO_SAVE0);
					ConfigPanel.Piastr.Save(TO_SAVE0);

					for (int w = 0; w < ARR_case_HP.Length; w++) {
						ARR_case_HP[w].Save(TO_SAVE0);
						ARR_parus_HP[w].Save(TO_SAVE0);
					}

					Journal.HAWK_far_shoot.Save(TO_SAVE0);
					Journal.RAM_hits.Save(TO_SAVE0);
					Journal.SPIDER_knipp_canonb.Save(TO_SAVE0);
					Journal.SNAKE_pois_canonb.Save(TO_SAVE0);

					Journal.Stat_Distance_Passed.Save(TO_SAVE0);
					Journal.Stat_Done_Qwests.Save(TO_SAVE0);
					Journal.Stat_Done_Legends.Save(TO_SAVE0);
					Journal.Stat_SummarGold.Save(TO_SAVE0);
					Journal.Stat_SummarTrade.Save(TO_SAVE0);
					Journal.Stat_Canonballs.Save(TO_SAVE0);
					Journal.Stat_CanonballsMiss.Save(TO_SAVE0);
					Journal.Stat_Kills.Save(TO_SAVE0);
					Journal.Stat_Lose.Save(TO_SAVE0);
					Journal.Stat_Abordaged.Save(TO_SAVE0);
					Journal.Stat_Abordaged_fail.Save(TO_SAVE0);
					Journal.Stat_Escape.Save(TO_SAVE0);
					Journal.Stat_Kills_Towers.Save(TO_SAVE0);
					Journal.Stat_Kills_Monstr.Save(TO_SAVE0);

					H_Achieves.AchValue[28].Set((100 - (int)NewControlling.singletone.Morale.value));
					H_Achieves.AchValue[29].Set(NewControlling.SelectedAmunition_index);

					for (int i = 0; i < H_Achieves.AchValue.Length; i++) {
						H_Achieves.AchValue[i].Save(TO_SAVE0);
					}
					for (int i = 0; i < 9; i++) {
						Fractions.Frac2Player[i].Save(TO_SAVE0);
					}

					for (int i = 0; i < ConfigPanel.Singleton.AllSlots_eqindx.Length; i++) {
						ConfigPanel.Singleton.AllSlots_eqindx[i].Save(TO_SAVE0);

						if (ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_1 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber ||
							ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_2 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber) {
							if (ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Abordage &&
								ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Canon &&
								ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Parus) {
								TO_SAVE0.WriteLine(ConfigPanel.Singleton.AllSlots_New[i].BuyedPerkSlot);
							}
						}
					}

					for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++) {
						ConfigPanel.Unvrs_item_Count[i].Save(TO_SAVE0);
						ConfigPanel.Unvrs_item_Towar[i].Save(TO_SAVE0);
						ConfigPanel.Unvrs_item_Where[i].Save(TO_SAVE0);
					}

					TO_SAVE0.WriteLine(NewControlling.AccumTeamPay);

					float mainGameplayTimeSave = MainGameplayTime;
					mainGameplayTimeInSave = mainGameplayTimeSave;
					mainGameplayTimeSessionLastSaved = mainGameplayTimeSession;
					TO_SAVE0.WriteLine(mainGameplayTimeSave);

					TO_SAVE0.Close();
				}
			}

			if (save_map) {
				if (!TUT.TUT_enabled && NewGlobalMap.singletone != null && NewGlobalMap.FogOfWar.Length > 30 && Main_Gameplay) {
					StreamWriter TO_SAVE10 = File.CreateText(Application.persistentDataPath + "/nw_save1" + (NewGlobalMap.CurrentMapNumber).ToString() + ".save");
					TO_SAVE10.WriteLine(NewGlobalMap.singletone.ShipPointVirtual.x);
					TO_SAVE10.WriteLine(NewGlobalMap.singletone.ShipPointVirtual.z);

					int i2 = 0;
					for (int i = 0; i < 16; i++)
						for (int j = 0; j < 32; j++) {
							TO_SAVE10.WriteLine(NewGlobalMap.FogOfWar[i2].color.a);
							i2++;
						}

					TO_SAVE10.Close();
				}
			}

			if (save_quests) {
				if (!TUT.TUT_enabled) {
					StreamWriter TO_SAVE2 = File.CreateText(Application.persistentDataPath + "/nw_save2.save");
					foreach (NewEvent item in Events.Singletone.NewEventsList) {
						item.EXE.Save(TO_SAVE2);
						item.ENABLE.Save(TO_SAVE2);
						item.DaysTo_Block.Save(TO_SAVE2);
						item.DaysTo_Unblock.Save(TO_SAVE2);
						TO_SAVE2.WriteLine(item.NewQwestInJournal);
						for (int act = 0; act < item.SCR.Length; act++) {
							if (item.SCR[act].param_int_save != null) {
								item.SCR[act].param_int_save.Save(TO_SAVE2);
							}
							if (item.SCR[act].param_journ_save != null) {
								item.SCR[act].param_journ_save.Save(TO_SAVE2);
							}
							if (item.SCR[act].param_bool.Length > 0) {
								for (int j = 0; j < item.SCR[act].param_bool.Length; j++) {
									TO_SAVE2.WriteLine(item.SCR[act].param_bool[j]);
								}
							}
						}
					}

					foreach (NewEvent item in Events.Singletone.NewEventsList) {
						TO_SAVE2.WriteLine(item.ShowOnMap);
					}
					TO_SAVE2.Close();
				}
			}
		}
	}

	void OnApplicationPause( bool pause )
	{
		if(pause)
		{
			GLOBAL_SAVE(true, true, true, true);
		}
	}

	public static void ResetTutor(){
		decreaseXPonStart = true;

		NewGlobalMap.singletone.ShipPointVirtual = new Vector3(-0.13f, 0, -0.13f);
		Transform shipPoint = NewGlobalMap.singletone.ShipPoint;
		Transform selection = NewGlobalMap.singletone.MySelection;
		Vector3 forVector3 = new Vector3(-0.13f, 0, -0.13f);
		shipPoint.position = forVector3;
		NewGlobalMap.singletone.ShipPointVirtual = forVector3 = forVector3;
		selection.position = forVector3;
		TUT.TUT_town_enabled = false;
		TUT.TUT_town_go = false;
		TUT.TUT_team_enabled = false;
		TUT.TUT_mail = false;
		TUT.TUT_team_main = false;
		TUT.TUT_team_toverna = false;
		TUT.TUT_team_upgrade = false;
		TUT.TUT_swimming_enabled = false;
		TUT.TUT_swimming = false;
		TUT.TUT_journal_enabled = false;
		TUT.TUT_journal = false;
		TUT.TUT_market_enabled = false;
		TUT.TUT_market = false;
		TUT.TUT_battle_event = false;
		MapLoader.singletone.LOAD_MAP(0);
	}

	public static void STARTER_CHEAT() {
		H_Menu.WasAskTutor = false;
		H_Menu.WasAskDifficulty = false;

		for (int i = 0; i < ConfigPanel.Singleton.AllSlots_eqindx.Length; i++) {
			ConfigPanel.Singleton.AllSlots_eqindx[i].Set(-1);
		}

		for (int i = 0; i < H_Achieves.AchValue.Length; i++) {
			H_Achieves.AchValue[i] = new int_z(0);
		}

		for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++) {
			ConfigPanel.Unvrs_item_Count[i].Set(0);
			ConfigPanel.Unvrs_item_Towar[i].Set(0);
			ConfigPanel.Unvrs_item_Where[i].Set(0);
		}

		for (int i = 0; i < ARR_case_HP.Length; i++) {
			ARR_case_HP[i].Set(10000);
			ARR_parus_HP[i].Set(10000);
		}

		if (TowarStartSetup_Load.singletone.StartType.Length > 0) {
			for (int i = 0; i < TowarStartSetup_Load.singletone.StartType.Length; i++) {
				ConfigPanel.AddTovarUNIVERSAL(TowarStartSetup_Load.singletone.StartType[i], TowarStartSetup_Load.singletone.StartCount[i], 0, true, false);
			}
		}

		H_Localization.LANG = -1;
		H_profile.singletone.PlayName.text = "-";
		ConfigPanel.Gold.Set(AdvCnfg.Starter_GOL);
		ConfigPanel.Piastr.Set(AdvCnfg.Starter_PIA);
		NewGlobalMap.Year.Set(AdvCnfg.Starter_YEAR);
		NewGlobalMap.Month.Set(AdvCnfg.Starter_MNTH);
		NewGlobalMap.Day.Set(AdvCnfg.Starter_DAY);
		ConfigPanel.Deposite.Set(0);

		Journal.HAWK_far_shoot.Set(0);
		Journal.RAM_hits.Set(0);
		Journal.SPIDER_knipp_canonb.Set(0);
		Journal.SNAKE_pois_canonb.Set(0);

		Journal.Stat_Distance_Passed.Set(0);
		Journal.Stat_Done_Qwests.Set(0);
		Journal.Stat_Done_Legends.Set(0);
		Journal.Stat_SummarGold.Set(0);
		Journal.Stat_SummarTrade.Set(0);
		Journal.Stat_Canonballs.Set(0);
		Journal.Stat_CanonballsMiss.Set(0);
		Journal.Stat_Kills.Set(0);
		Journal.Stat_Lose.Set(0);
		Journal.Stat_Abordaged.Set(0);
		Journal.Stat_Abordaged_fail.Set(0);
		Journal.Stat_Escape.Set(0);
		Journal.Stat_Kills_Towers.Set(0);
		Journal.Stat_Kills_Monstr.Set(0);


		Skills.RepairVal.Set(0);
		Skills.RepairLim.Set(0);
		Skills.HealChnc.Set(0);
		Skills.HealAuto.Set(0);
		Skills.ShootDstn.Set(0);
		Skills.ShootPrec.Set(0);
		Skills.ArtefEnerg.Set(0);
		Skills.ArtefPower.Set(0);
		Skills.SailManeur.Set(0);
		Skills.SailSpeed.Set(0);
		Skills.AbordDef.Set(0);
		Skills.AbordDmg.Set(0);

		for (int i = 0; i < 9; i++) {
			Fractions.Frac2Player[i].Set(UnityEngine.Random.Range(-50, 50));
		}

		foreach (NewEvent item in Events.Singletone.NewEventsList) {
			item.EXE.Set(0);
			if (item.StartEnablingByDefault)
				item.ENABLE.Set(1);
			else
				item.ENABLE.Set(0);
			item.DaysTo_Block.Set(0);
			item.DaysTo_Unblock.Set(0);
			item.NewQwestInJournal = false;
			for (int act = 0; act < item.SCR.Length; act++) {
				if (item.SCR[act].param_int_save != null) {
					item.SCR[act].param_int_save.Set(item.SCR[act].BasicPriceSave);
				}
				if (item.SCR[act].param_journ_save != null) {
					item.SCR[act].param_journ_save.Set(0);
				}
				if (item.SCR[act].param_bool.Length > 0) {
					for (int j = 0; j < item.SCR[act].param_bool.Length; j++) {
						if (item.SCR[act].cmd != 41 && item.SCR[act].cmd != 42)
						{
							item.SCR[act].param_bool[j] = false;
						}
					}
				}
			}
		}

		int i2 = 0;
		for (int i = 0; i < 16; i++)
			for(int j = 0; j < 32; j++) {
				Color cl = NewGlobalMap.FogOfWar[i2].color;
				cl.a = 1f;
				NewGlobalMap.FogOfWar[i2].color = cl;
				i2++;
			}

	}

	public static void STRICT_LOAD(bool LoadTutor, bool LoadReset)
	{
		H_delegate ForPass2 = delegate() {

			Events.Singletone.FightBAR_icon[0].GetComponent<Button>().interactable = false;
			Events.Singletone.FightBAR_auto[0].SetActive(false);
			Events.Singletone.FightBAR_appearTARG[0] = -145f;
			Events.Singletone.FightBAR_icon[1].GetComponent<Button>().interactable = false;
			Events.Singletone.FightBAR_auto[1].SetActive(false);
			Events.Singletone.FightBAR_appearTARG[1] = -145f;
			Events.Singletone.FightBAR_icon[2].GetComponent<Button>().interactable = false;
			Events.Singletone.FightBAR_auto[2].SetActive(false);
			Events.Singletone.FightBAR_appearTARG[2] = -145f;
			Events.FightBAR_cnt = 0;
			Events.Singletone.FightBAR_Delegate[0] = delegate() {
			};
			Events.Singletone.FightBAR_Delegate[1] = delegate() {
			};
			Events.Singletone.FightBAR_Delegate[2] = delegate() {
			};
			Events.Singletone.FightBAR_DelegateAuto[0] = delegate() {
			};
			Events.Singletone.FightBAR_DelegateAuto[1] = delegate() {
			};
			Events.Singletone.FightBAR_DelegateAuto[2] = delegate() {
			};


			if (LoadTutor) {
				TUT.TUT_enabled = true;
				TUT.proc = 0;
				if (TUT.newTUT) {
					TUT.proc = 111;
					TUT.step = 0;
					TUT.nextStep = true;
				}
				H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
				T_Core.MyShip.transform.rotation = Quaternion.Euler(0, 122, 0);
				T_Core.MyShip.Ship_RotationCurr360 = 122f;
			}
			NewGlobalMap.singletone.ClearOpenWorld();

			if (H_Core.Main_Gameplay) {
				Pause = false;
				UnityEngine.Object[] cldurs = FindObjectsOfType(typeof(Cloth));
				for (int i = 0; i < cldurs.Length; i++) {
					Cloth cldower = (Cloth)cldurs[i];
					cldower.enabled = true;
				}
			}
			if (TUT.TUT_enabled && !LoadTutor) {
				TUT.singletone.ExitTutorial();
			}

			if (LoadReset) {
				PROCREATE_FILES(true);
			}

			GLOBAL_LOAD(false, true, false, true);
			if (H_Core.Main_Gameplay) {
				MapLoader.singletone.LOAD_MAP(NewGlobalMap.CurrentMapNumber);
			}

			if (LoadReset) {
				ResetTutor();
				H_Settings.singletone.SettingsWindow.SetActive(false);
				H_Menu.singletone.Menu.SetActive(true);
				H_Menu.singletone.MM_ResumeOrPause(false);

				if (H_Core.Main_Gameplay) {
					H_Menu.singletone.Menu.SetActive(false);
				}
			}

			if (H_Core.Main_Gameplay) {
				NEW_UI_aditional.singletne.UI_InfoBar.SetActive(true);
			}

			NewGlobalMap.AnyMapMovement = false;
			NewGlobalMap.ClearMapTrack();

			NewGlobalMap.singletone.RefreshDate();

			NewGlobalMap.FallowShip = true;
			Events.LockFightInOpenWorld = 0;
			PointOnMap.ClickedTown = false;

			NewGlobalMap.AnyMapMovement = true;

			Events.InTown = false;
			Events.InTown_serv_repair = false;
			Events.InTown_serv_reconfig = false;
			Events.InTown_serv_storage = false;
			Events.InTown_serv_market = false;
			Events.InTown_serv_OFFER = 1f;
			Events.InTown_SAVEINDEX = -1;
			Events.InTown_serv_tabern = false;


			if (H_Core.Main_Gameplay && !NewGlobalMap.MapShowed) {
				if (H_input.MouseMoveCam_ON) {
					H_input.MouseMoveCam_ON = false;
					H_Settings.singletone.zoomCam.Rot_By_MouseMove = false;
					H_Settings.singletone.zoomCam.Rot_By_MouseMove_lock_cursor = false;
					H_Settings.singletone.mainCam.Rot_By_MouseMove = false;
					H_Settings.singletone.mainCam.Rot_By_MouseMove_lock_cursor = false;
					H_input.Show_Cursor();
					if (H_Settings.singletone.LockCursorInWindow.isOn) {
						Cursor.lockState = CursorLockMode.Confined;
					} else {
						Cursor.lockState = CursorLockMode.None;
					}
				}
				NewControlling.SetZoom(false);
				H_camera.ChangeCamera("H_Camera_Map");
				NewGlobalMap.MapShowed = true;
				NewGlobalMap.MapTargetShowed = true;

				if (UnityEngine.Random.Range(0, 100) > 50) {
					H_Sound_Music.playTrack(2);
				} else {
					H_Sound_Music.playTrack(11);
				}
				T_Core.MyShip.GetComponent<Collider>().enabled = false;
				T_Core.MyShip.GetComponent<Rigidbody>().isKinematic = true;
				NewGlobalMap.singletone.gameObject.SetActive(true);
				if (T_Core.MyShip.DEFEATED) T_Core.HEAL_SHIP(false);
				foreach (GameObject shp in Ship.ShipsArray) {
					if (shp != T_Core.MyShip.gameObject && !shp.GetComponent<Ship>().IsTower) {
						Destroy(shp);
					}
				}
			}

			if (H_Core.Main_Gameplay) {
				ConfigPanel.Singleton.AvailableQwestsCounter.gameObject.SetActive(false);
				ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);

				Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false);

				Transform selection = NewGlobalMap.singletone.MySelection;
				Vector3 shipPosition = new Vector3(NewGlobalMap.singletone.ShipPointVirtual.x, 0, NewGlobalMap.singletone.ShipPointVirtual.z);
				NewGlobalMap.singletone.ShipPoint.position = shipPosition;
				selection.position = shipPosition;
				NewGlobalMap.OpenWrldLastCrd = NewGlobalMap.singletone.ShipPoint.position * NewGlobalMap.SCALE_COORD;
				T_Core.MyShip.transform.position = NewGlobalMap.OpenWrldLastCrd;
				Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false);

				Events.Singletone.Refresh_small_icons(null);
			}

			if (TUT.TUT_shooting && !TUT.TUT_town_go && NewGlobalMap.MapShowed) {
				TUT.TUT_town_enabled = true;

				TUT.proc = 1000;
				TUT.step = 0f;
				H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
			} else {
				H_InterfacePresetup.singletone.NewTutorial.SetActive(TUT.TUT_enabled);
			}



			if (LoadReset) {
				for (int i = 0; i < H_Achieves.AchValue.Length; i++) {
					H_Achieves.AchValue[i].Set(H_Settings.saveAchieves[i].Get());
				}

				float timeZero = 0f;
				mainGameplayTimeSessionLastSaved = timeZero;
				mainGameplayTimeSession = timeZero;
				mainGameplayTimeInSave = timeZero;
				GLOBAL_SAVE(false, true, false, false);
			}



			if (UI_Equip.isNewEquip) {
				ConfigPanel.Singleton.SelectorCONFIG.SetActive(false);
				ConfigPanel.Singleton.HideArtefConfig();
			}


		} ;
		H_blackScreen.CallBlackScreen(ForPass2);
	}

	public static void GLOBAL_LOAD(bool load_settings, bool load_base, bool load_map,
	                               bool load_quests) {
		if (!IsLogoSceneFinished) {
			return;
		}
		Debug.Log("GLOBAL LOAD from NW!");
		if (T_Core.MyShip == null) {
			T_Core.MySelf.InitShipAsPlayer(0, -(UnityEngine.Random.Range(1, 49999999)),
			                               ConfigPanel.FlagIndex, ConfigPanel.FracIndex, 0, 0, 180, true, false, 0f, false);
		}

		if (load_settings) {
			StreamReader TO_LOAD_SETTINGS = File.OpenText(Application.persistentDataPath + "/nw_settings.save");
			H_profile.singletone.PlayName.text = TO_LOAD_SETTINGS.ReadLine();
			H_Localization.LANG = int.Parse(TO_LOAD_SETTINGS.ReadLine());

			H_Settings.singletone.Cam.value = float.Parse(TO_LOAD_SETTINGS.ReadLine().Replace(rep_it, rep_on));
			H_Settings.singletone.CamCinemat.value = int.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Settings.singletone.LockCursorInWindow.isOn = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Settings.singletone.MapSpd.value = float.Parse(TO_LOAD_SETTINGS.ReadLine().Replace(rep_it, rep_on));
			H_Settings.VolumeMus = float.Parse(TO_LOAD_SETTINGS.ReadLine().Replace(rep_it, rep_on));
			H_Settings.VolumeSnd = float.Parse(TO_LOAD_SETTINGS.ReadLine().Replace(rep_it, rep_on));
			Settings_mobile.singletone.MusToggle.isOn = H_Settings.VolumeMus > 0;
			Settings_mobile.singletone.SndToggle.isOn = H_Settings.VolumeSnd > 0;
			H_Settings.singletone.Autoshoot.isOn = !bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Settings.singletone.CamFallow.isOn = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Settings.singletone.ClickToSwim.isOn = !bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_input.Difficulty = float.Parse(TO_LOAD_SETTINGS.ReadLine().Replace(rep_it, rep_on));
			H_Settings.singletone.InvX.isOn = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Settings.singletone.InvY.isOn = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Settings.singletone.InvZoom.isOn = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Settings.singletone.TouchCntrl.isOn = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
#if !UNITY_EDITOR && !UNITY_STANDALONE
			H_Settings.singletone.TouchCntrl.isOn = true;

#endif
			bool isMobile = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_input.WaterQuality = int.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Settings.singletone.UIsize.value = int.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Settings.singletone.WheelInGame.SetActive(bool.Parse(TO_LOAD_SETTINGS.ReadLine()));
			H_Settings.singletone.Wheel.isOn = H_Settings.singletone.WheelInGame.activeSelf;
			H_Menu.WasAskTutor = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Menu.WasAskDifficulty = bool.Parse(TO_LOAD_SETTINGS.ReadLine());

			for (int i = 0; i < H_Settings.singletone.KeysArray.Length; i++) {
				H_Settings.singletone.KeysArray[i] = int.Parse(TO_LOAD_SETTINGS.ReadLine());
			}


			H_Settings.singletone.TV3D_render.isOn = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Settings.singletone.EyeDst.value = float.Parse(TO_LOAD_SETTINGS.ReadLine().Replace(rep_it, rep_on));
			H_Settings.singletone.AddDepth.value = float.Parse(TO_LOAD_SETTINGS.ReadLine().Replace(rep_it, rep_on));
			QualitySettings.antiAliasing = int.Parse(TO_LOAD_SETTINGS.ReadLine());

			H_Network.MUL_AUTOFIND = bool.Parse(TO_LOAD_SETTINGS.ReadLine());

			H_Network.MUL_OPEN_GAME = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Network.MUL_ALL_ALLAY = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			H_Network.RegionSaved = int.Parse(TO_LOAD_SETTINGS.ReadLine());

			TUT.TUT_shooting = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			TUT.TUT_town_go = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			TUT.TUT_team_main = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			if (TUT.TUT_team_main)
				TUT.TUT_mail = true;
			TUT.TUT_team_toverna = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			TUT.TUT_team_upgrade = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			TUT.TUT_swimming = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			TUT.TUT_journal = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			TUT.TUT_battle_event = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			TUT.TUT_market = bool.Parse(TO_LOAD_SETTINGS.ReadLine());
			TUT.step = float.Parse(TO_LOAD_SETTINGS.ReadLine());

			TO_LOAD_SETTINGS.Close();


		}

		if (load_base) {
			StreamReader TO_LOAD1;
			if (TUT.TUT_enabled)
				TO_LOAD1 = File.OpenText(Application.persistentDataPath + "/nw_save01.save");
			else
				TO_LOAD1 = File.OpenText(Application.persistentDataPath + "/nw_save0.save");

			AdvCnfg.Respoun_X = float.Parse(TO_LOAD1.ReadLine().Replace(rep_it, rep_on));
			AdvCnfg.Respoun_Y = float.Parse(TO_LOAD1.ReadLine().Replace(rep_it, rep_on));
			AdvCnfg.Respoun_Map = int.Parse(TO_LOAD1.ReadLine());


			Skills.RepairVal.Load(TO_LOAD1);
			Skills.RepairLim.Load(TO_LOAD1);
			Skills.HealChnc.Load(TO_LOAD1);
			Skills.HealAuto.Load(TO_LOAD1);
			Skills.ShootDstn.Load(TO_LOAD1);
			Skills.ShootPrec.Load(TO_LOAD1);
			Skills.ArtefEnerg.Load(TO_LOAD1);
			Skills.ArtefPower.Load(TO_LOAD1);
			Skills.SailManeur.Load(TO_LOAD1);
			Skills.SailSpeed.Load(TO_LOAD1);
			Skills.AbordDef.Load(TO_LOAD1);
			Skills.AbordDmg.Load(TO_LOAD1);

			ConfigPanel.__ArtefMagicCUR = int.Parse(TO_LOAD1.ReadLine());
			AdvCnfg.LastVisitedTown = TO_LOAD1.ReadLine();

			for (int i = 0; i < Boarding.TrophyCounter.Length; i++) {
				Boarding.TrophyCounter[i].Load(TO_LOAD1);
			}


			NewGlobalMap.Year.Load(TO_LOAD1);
			NewGlobalMap.Month.Load(TO_LOAD1);
			NewGlobalMap.Day.Load(TO_LOAD1);

			ConfigPanel.Deposite.Load(TO_LOAD1);
			NewGlobalMap.DayProc = float.Parse(TO_LOAD1.ReadLine().Replace(rep_it, rep_on));
			NewGlobalMap.CurrentMapNumber = int.Parse(TO_LOAD1.ReadLine());
			ConfigPanel.Gold.Load(TO_LOAD1);
			ConfigPanel.Piastr.Load(TO_LOAD1);

			for (int i = 0; i < ARR_case_HP.Length; i++) {
				ARR_case_HP[i].Load(TO_LOAD1);
				ARR_parus_HP[i].Load(TO_LOAD1);
			}

			Journal.HAWK_far_shoot.Load(TO_LOAD1);
			Journal.RAM_hits.Load(TO_LOAD1);
			Journal.SPIDER_knipp_canonb.Load(TO_LOAD1);
			Journal.SNAKE_pois_canonb.Load(TO_LOAD1);

			Journal.Stat_Distance_Passed.Load(TO_LOAD1);
			Journal.Stat_Done_Qwests.Load(TO_LOAD1);
			Journal.Stat_Done_Legends.Load(TO_LOAD1);
			Journal.Stat_SummarGold.Load(TO_LOAD1);
			Journal.Stat_SummarTrade.Load(TO_LOAD1);
			Journal.Stat_Canonballs.Load(TO_LOAD1);
			Journal.Stat_CanonballsMiss.Load(TO_LOAD1);
			Journal.Stat_Kills.Load(TO_LOAD1);
			Journal.Stat_Lose.Load(TO_LOAD1);
			Journal.Stat_Abordaged.Load(TO_LOAD1);
			Journal.Stat_Abordaged_fail.Load(TO_LOAD1);
			Journal.Stat_Escape.Load(TO_LOAD1);
			Journal.Stat_Kills_Towers.Load(TO_LOAD1);
			Journal.Stat_Kills_Monstr.Load(TO_LOAD1);
			Journal.singletone.Recalc_Reputation();

			for (int i = 0; i < H_Achieves.AchValue.Length; i++) {
				H_Achieves.AchValue[i].Load(TO_LOAD1);
			}
			for (int i = 0; i < 9; i++) {
				Fractions.Frac2Player[i].Load(TO_LOAD1);
			}
			for (int i = 0; i < ConfigPanel.Singleton.AllSlots_eqindx.Length; i++) {
				ConfigPanel.Singleton.AllSlots_eqindx[i].Load(TO_LOAD1);
				ConfigPanel.Singleton.AllSlots_New[i].BuyedPerkSlot = true;
				if (ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_1 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber ||
					ConfigPanel.Singleton.AllSlots_New[i].MyPerkLink_2 == ConfigPanel.Singleton.AllSlots_New[i].Auto_InedxNumber) {
					if (ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Abordage &&
						ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Canon &&
						ConfigPanel.Singleton.AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Parus) {
						ConfigPanel.Singleton.AllSlots_New[i].BuyedPerkSlot = bool.Parse(TO_LOAD1.ReadLine());
					}
				}
			}

			for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++) {
				ConfigPanel.Unvrs_item_Count[i].Load(TO_LOAD1);
				ConfigPanel.Unvrs_item_Towar[i].Load(TO_LOAD1);
				ConfigPanel.Unvrs_item_Where[i].Load(TO_LOAD1);
			}

			NewControlling.SelectedAmunition_index = H_Achieves.AchValue[29].Get();

			NewControlling.singletone.Morale.value = (100 - H_Achieves.AchValue[28].Get());
			int NewControllingIntPars;
			if (Int32.TryParse(TO_LOAD1.ReadLine(), out NewControllingIntPars)) {
				NewControlling.AccumTeamPay = NewControllingIntPars;
			}
			NewControlling.singletone.TeamPayment.text = NewControlling.AccumTeamPay.ToString();
			NewControlling.singletone.ChangeMorale(0, 0, 0);


			float.TryParse(TO_LOAD1.ReadLine(), out mainGameplayTimeInSave);
			TO_LOAD1.Close();
		}

		float forMapX = 0;
		float forMapZ = 0;

		if (load_map) {
			StreamReader TO_LOAD10;
			string file0Exist = string.Empty;
			if (TUT.TUT_enabled) {
				file0Exist = File.ReadAllText(Application.persistentDataPath + "/nw_save20.save");
			} else {
				file0Exist =
					File.ReadAllText(Application.persistentDataPath + "/nw_save1" + (NewGlobalMap.CurrentMapNumber).ToString() +
					                 ".save");
			}
			if (file0Exist.Length > 1) {
				if (TUT.TUT_enabled) {
					TO_LOAD10 = File.OpenText(Application.persistentDataPath + "/nw_save20.save");
				} else {
					TO_LOAD10 =
						File.OpenText(Application.persistentDataPath + "/nw_save1" +
						              (NewGlobalMap.CurrentMapNumber).ToString() + ".save");
				}

				forMapX = float.Parse(TO_LOAD10.ReadLine().Replace(rep_it, rep_on));
				forMapZ = float.Parse(TO_LOAD10.ReadLine().Replace(rep_it, rep_on));



				int fog_i = 0;
				for (int i = 0; i < 16; i++)
					for (int j = 0; j < 32; j++) {
						float LOADED_TEXT = 1f;
						LOADED_TEXT = float.Parse(TO_LOAD10.ReadLine().Replace(rep_it, rep_on));
						NewGlobalMap.FogOfWar[fog_i].color = new Color(0.882f, 0.862f, 0.862f, LOADED_TEXT);
						NewGlobalMap.FogOfWar[fog_i].gameObject.SetActive(NewGlobalMap.FogOfWar[fog_i].color.a >
						                                                   0f);
						fog_i++;
					}

				fog_i = 0;
				for (int i = 0; i < 16; i++)
					for (int j = 0; j < 32; j++) {
						if (fog_i != 0 && fog_i != 511) {
							NewGlobalMap.FogOfWar[fog_i].color =
								(NewGlobalMap.FogOfWar[fog_i - 1].color +
								 NewGlobalMap.FogOfWar[fog_i + 1].color) * 0.5f;
							NewGlobalMap.FogOfWar[fog_i].gameObject.SetActive(NewGlobalMap.FogOfWar[fog_i].color.a >
							                                                   0f);
						}


						fog_i++;
					}

				TO_LOAD10.Close();
			} else {
				if (NewGlobalMap.CurrentMapNumber == 0) {
					forMapX = -0.1086863f;
					forMapZ = -0.1626346f;
				} else if (NewGlobalMap.CurrentMapNumber == 1) {
					forMapX = -2.07f;
					forMapZ = -0.36f;
				} else if (NewGlobalMap.CurrentMapNumber == 2) {
					forMapX = 0.6837712f;
					forMapZ = -1.041618f;
				} else {
					forMapX = 0;
					forMapZ = 0;
				}
				int fog_i = 0;
				for (int i = 0; i < 16; i++)
					for (int j = 0; j < 32; j++) {
						NewGlobalMap.FogOfWar[fog_i].color = new Color(0.882f, 0.862f, 0.862f, 1f);
						NewGlobalMap.FogOfWar[fog_i].gameObject.SetActive(true);
						fog_i++;
					}
			}
		}

		if (load_quests) {
			StreamReader TO_LOAD2;
			if (TUT.TUT_enabled)
				TO_LOAD2 = File.OpenText(Application.persistentDataPath + "/nw_save21.save");
			else
				TO_LOAD2 = File.OpenText(Application.persistentDataPath + "/nw_save2.save");

			foreach (NewEvent item in Events.Singletone.NewEventsList)
			{
				item.EXE.Load(TO_LOAD2);
				item.ENABLE.Load(TO_LOAD2);
				item.DaysTo_Block.Load(TO_LOAD2);
				item.DaysTo_Unblock.Load(TO_LOAD2);
				item.NewQwestInJournal = bool.Parse(TO_LOAD2.ReadLine());
				for (int act = 0; act < item.SCR.Length; act++) {
					if (item.SCR[act].visualComponent != null && act > item.EXE.Get()) {
						item.SCR[act].visualComponent.SetActive(false);
					}
					if (item.SCR[act].param_int_save != null) {
						item.SCR[act].param_int_save.Load(TO_LOAD2);
					}
					if (item.SCR[act].param_journ_save != null) {
						item.SCR[act].param_journ_save.Load(TO_LOAD2);
					}
					if (item.SCR[act].param_bool.Length > 0) {
						for (int j = 0; j < item.SCR[act].param_bool.Length; j++) {
							item.SCR[act].param_bool[j] = bool.Parse(TO_LOAD2.ReadLine());
						}
					}
				}
			}

			foreach (NewEvent item in Events.Singletone.NewEventsList) {
				bool showOnMap;
				if (!Boolean.TryParse(TO_LOAD2.ReadLine(), out showOnMap)) {
					showOnMap = true;
				}
				item.ShowOnMap = showOnMap;
			}
			TO_LOAD2.Close();
		}

		if (load_settings || load_base || load_quests) {
			if (H_Localization.LANG == -1) {
				H_Localization.LANG = 0;
				if (Application.systemLanguage == SystemLanguage.French) {
					H_Localization.LANG = 3;
				} else if (Application.systemLanguage == SystemLanguage.German) {
					H_Localization.LANG = 2;
				} else if (Application.systemLanguage == SystemLanguage.Spanish) {
					H_Localization.LANG = 0;
				} else if (Application.systemLanguage == SystemLanguage.Ukrainian) {
					H_Localization.LANG = 1;
				} else if (Application.systemLanguage == SystemLanguage.Russian) {
					H_Localization.LANG = 1;
				}
			}

			Singletoon.linker.SetLang(H_Localization.LANG);

			ConfigPanel.CalculateShipParametrs(true, true);

			H_profile.SENDPlayerName = H_Localization.AntiBlackword(H_profile.singletone.PlayName.text);



			H_UI_Resizer.singletone.CallFixedUpdate();
			if (H_Settings.singletone.LockCursorInWindow.isOn) {
				Cursor.lockState = CursorLockMode.Confined;
			} else {
				Cursor.lockState = CursorLockMode.None;
			}
			H_camera.Stereo3D = H_Settings.singletone.TV3D_render.isOn;
			H_camera.Stereo3D_eyeDst = H_Settings.singletone.EyeDst.value;
			H_camera.Stereo3D_depth = H_Settings.singletone.AddDepth.value;
			H_camera.Stereo3D_splitVertical = H_Settings.singletone.TV3D_render.isOn;
			if (H_Settings.singletone.EyeDst != null) {
				H_Settings.singletone.EyeDst.interactable = H_camera.Stereo3D;
			}
			if (H_Settings.singletone.AddDepth != null) {
				H_Settings.singletone.AddDepth.interactable = H_camera.Stereo3D;
			}
			if (H_camera.CurCamera != null) {
				H_camera.CurCamera.ResetStereo3D();
			}
			H_Settings.singletone.Snd.value = H_Settings.VolumeSnd;
			H_Settings.singletone.Mus.value = H_Settings.VolumeMus;
			H_Settings.singletone.SetGlobalVolumeGame();
			H_Settings.singletone.SetGlobalVolumeMusic();


			ConfigPanel.Singleton.GoldOutput.text = ConfigPanel.Gold.Get().ToString();
			ConfigPanel.Singleton.PiastrOutput.text = ConfigPanel.Piastr.Get().ToString();
			ConfigPanel.Singleton.RefreshPiastrMobile();
			ConfigPanel.Singleton.RefreshXpPointsMobile();

			T_Core.MyShip.case_HP.Set(ARR_case_HP[T_Core.MyShip.CaseIndex].Get());
			T_Core.MyShip.parus_HP.Set(ARR_parus_HP[T_Core.MyShip.CaseIndex].Get());

			int NewGlobalMapint = (int)(NewGlobalMap.DayProc);
			NewGlobalMap.singletone.Timer.text = NewGlobalMapint.ToString("0") + ":00";
		}

		if (load_map) {
			if (decreaseXPonStart) {
				forMapX = 0.13f;
				forMapZ = 0.13f;
			}
			Transform selection = NewGlobalMap.singletone.MySelection;
			Vector3 newPosition = new Vector3(forMapX, 0, forMapZ);
			NewGlobalMap.singletone.ShipPoint.position = newPosition;
			NewGlobalMap.singletone.ShipPointVirtual = newPosition = newPosition;
			selection.position = newPosition;
		}

		if (!HaveSaves && !TUT.TUT_enabled) {
			GLOBAL_SAVE(true, true, true ,true);
		}

		if (decreaseXPonStart) {
			int XPval = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex);
			ConfigPanel.ChangeXpPoints(-XPval, false);
			decreaseXPonStart = false;
		}
	}

	private static string GetStarterSavePath(int index) {
		return index == -1 ? "StarterSave/Mobile_settings" : "StarterSave/Mobile_save" + index;
	}

	public static void PROCREATE_FILES(bool ResetSaves = false)
	{
		Debug.Log("PROCREATE RUN");
		if (!ResetSaves) {
			if (!File.Exists(Application.persistentDataPath + "/nw_settings.save")) {
				if (File.Exists(Application.persistentDataPath + "/settings.save")) {
					Debug.Log("COPY FILES");
					File.Copy(Application.persistentDataPath + "/settings.save", Application.persistentDataPath +
					          "/nw_settings.save");

					File.Copy(Application.persistentDataPath + "/save0.save", Application.persistentDataPath + "/nw_save0.save");

					File.Copy(Application.persistentDataPath + "/save2.save", Application.persistentDataPath + "/nw_save2.save");

					File.Copy(Application.persistentDataPath + "/save10.save", Application.persistentDataPath +
					          "/nw_save10.save");
					File.Copy(Application.persistentDataPath + "/save11.save", Application.persistentDataPath +
					          "/nw_save11.save");
					File.Copy(Application.persistentDataPath + "/save12.save", Application.persistentDataPath +
					          "/nw_save12.save");


					File.Copy(Application.persistentDataPath + "/save01.save", Application.persistentDataPath +
					          "/nw_save01.save");

					File.Copy(Application.persistentDataPath + "/save21.save", Application.persistentDataPath +
					          "/nw_save21.save");
					File.Copy(Application.persistentDataPath + "/save20.save", Application.persistentDataPath +
					          "/nw_save20.save");

					HaveSaves = true;

				} else {
					Debug.Log("CREATE FILES");

					decreaseXPonStart = true;
					HaveSaves = false;

					var tempSettingsSavePath = GetStarterSavePath(-1);
					TextAsset TypeWritten_0 = Resources.Load(tempSettingsSavePath) as TextAsset;
					File.WriteAllText(Application.persistentDataPath + "/nw_settings.save", TypeWritten_0.text);

					var tempSettingsSave0Path = GetStarterSavePath(0);
					TextAsset TypeWritten_1 = Resources.Load(tempSettingsSave0Path) as TextAsset;
					File.WriteAllText(Application.persistentDataPath + "/nw_save0.save", TypeWritten_1.text);

					var tempSettingsSave2Path = GetStarterSavePath(2);
					TextAsset TypeWritten_2 = Resources.Load(tempSettingsSave2Path) as TextAsset;
					File.WriteAllText(Application.persistentDataPath + "/nw_save2.save", TypeWritten_2.text);

					var tempSettingsSave10Path = GetStarterSavePath(10);
					TextAsset TypeWritten_3 = Resources.Load(tempSettingsSave10Path) as TextAsset;
					File.WriteAllText(Application.persistentDataPath + "/nw_save10.save", TypeWritten_3.text);

					var tempSettingsSave11Path = GetStarterSavePath(11);
					TextAsset TypeWritten_4 = Resources.Load(tempSettingsSave11Path) as TextAsset;
					File.WriteAllText(Application.persistentDataPath + "/nw_save11.save", TypeWritten_4.text);

					var tempSettingsSave12Path = GetStarterSavePath(12);
					TextAsset TypeWritten_5 = Resources.Load(tempSettingsSave12Path) as TextAsset;
					File.WriteAllText(Application.persistentDataPath + "/nw_save12.save", TypeWritten_5.text);


					TextAsset TypeWritten_01 = Resources.Load("StarterSave/Tutor_save0") as TextAsset;
					File.WriteAllText(Application.persistentDataPath + "/nw_save01.save", TypeWritten_01.text);

					TextAsset TypeWritten_21 = Resources.Load("StarterSave/Tutor_save2") as TextAsset;
					File.WriteAllText(Application.persistentDataPath + "/nw_save21.save", TypeWritten_21.text);

					TextAsset TypeWritten_201 = Resources.Load("StarterSave/Tutor_save10") as TextAsset;
					File.WriteAllText(Application.persistentDataPath + "/nw_save20.save", TypeWritten_201.text);
				}
			} else {
				HaveSaves = true;
			}
		} else {
			Debug.Log("RESET FILES");
			var tempSettingsSave0Path = GetStarterSavePath(0);
			TextAsset TypeWritten_1 = Resources.Load(tempSettingsSave0Path) as TextAsset;
			File.WriteAllText(Application.persistentDataPath + "/nw_save0.save", TypeWritten_1.text);

			var tempSettingsSave2Path = GetStarterSavePath(2);
			TextAsset TypeWritten_2 = Resources.Load(tempSettingsSave2Path) as TextAsset;
			File.WriteAllText(Application.persistentDataPath + "/nw_save2.save", TypeWritten_2.text);

			var tempSettingsSave10Path = GetStarterSavePath(10);
			TextAsset TypeWritten_3 = Resources.Load(tempSettingsSave10Path) as TextAsset;
			File.WriteAllText(Application.persistentDataPath + "/nw_save10.save", TypeWritten_3.text);

			var tempSettingsSave11Path = GetStarterSavePath(11);
			TextAsset TypeWritten_4 = Resources.Load(tempSettingsSave11Path) as TextAsset;
			File.WriteAllText(Application.persistentDataPath + "/nw_save11.save", TypeWritten_4.text);

			var tempSettingsSave12Path = GetStarterSavePath(12);
			TextAsset TypeWritten_5 = Resources.Load(tempSettingsSave12Path) as TextAsset;
			File.WriteAllText(Application.persistentDataPath + "/nw_save12.save", TypeWritten_5.text);


		}

	}



	void Start()
	{
		if (!CHEATS) {
			Destroy(CheatsPanel);
			Destroy(CheatsPanel2);
		}

		PrevTime = Time.realtimeSinceStartup;
		TF = 0.016f;
#if !UNITY_EDITOR && !UNITY_STANDALONE
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
#else
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
#endif

		IsLogoSceneFinished = true;
		PROCREATE_FILES();
		GLOBAL_LOAD(true, true, false, true);



		if (H_input.WaterQuality == 0 || H_input.WaterQuality == 1) {
			T_Core.MySelf.SingletoneMobile.ChangeQuality(H_input.WaterQuality);
			T_Core.MySelf.SingletonePC.gameObject.SetActive(false);
			T_Core.MySelf.SingletoneMobile.gameObject.SetActive(true);
		} else {
			T_Core.MySelf.SingletonePC.ChangeQuality(1);
			H_input.WaterQuality = 2;
			T_Core.MySelf.SingletonePC.gameObject.SetActive(true);
			T_Core.MySelf.SingletoneMobile.gameObject.SetActive(false);
		}

	}

	private static float save_culldown_1sec = 0;
	void LateUpdate() {
		if (save_culldown_1sec > 0) {
			save_culldown_1sec -= TF;
			if (save_culldown_1sec <= 0) {
				H_InterfacePresetup.singletone.Loader.SetActive(false);
			}
		}

		TF = Time.realtimeSinceStartup - PrevTime;
		PrevTime = Time.realtimeSinceStartup;

		if (TF > 0.05f) {
			TF = 0.05f;
		} else if (TF < 0.001f) {
			TF = 0.001f;
		}

		float prevSlowMo = SystemSlowMo;

		if (Pause || TUT.TutPause) {
			if (SystemSlowMo != 0.0001f) {
				H_math.FadeTF(ref SystemSlowMo, 0.0001f, 1f);
				Time.timeScale = SystemSlowMo;
			}
		}

		else if (SystemSlowMo != UserSlowMo) {
			if (TUT.TUT_enabled && TUT.newTUT_visual2) {
				H_math.FadeTF(ref SystemSlowMo, UserSlowMo, 2f);
			} else {
				H_math.FadeTF(ref SystemSlowMo, UserSlowMo, 1f);
			}
			Time.timeScale = SystemSlowMo;
		}

		if (H_Core.Main_Gameplay && !Pause && !TUT.TUT_enabled)
			mainGameplayTimeSession += Time.unscaledDeltaTime;
	}
}
