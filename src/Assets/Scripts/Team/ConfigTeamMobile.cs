/*
 * Central team state for the mobile crew screens, reached through the singleton base and through
 * the static singleton field set in OnEnable. Crewmen are stored as item counts: each of the
 * states Paru, Aboard, Canon and Wounded has five Tovar items, one per rank. Refresh sums those
 * counts into per-state totals for the title and the problem alert. Lookups map a rank and state
 * to a Tovar or its system index, and GetOfficersData scans the universal item arrays for officer
 * items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ConfigTeamMobile : SingletonMonoBehaviour<ConfigTeamMobile>
{
	public static ConfigTeamMobile singleton;

	[SerializeField]
	public TeamManageShipMobile teamManageShip;

	[SerializeField]
	public TeamManageTavernMobile teamManageTavern;

	[SerializeField]
	private Sprite addSprite;

	[SerializeField]
	private Sprite noOfficerSprite;

	public const int MaxRank = 5;

	public int ParuCount { get; private set; }

	public int AboardCount { get; private set; }

	public int CanonCount { get; private set; }

	public int WoundedCount { get; private set; }

	public int TotalCount
	{
		get
		{
			return this.ParuCount + this.AboardCount + this.CanonCount + this.WoundedCount;
		}
	}

	public int XpPoints
	{
		get
		{
			// Number of XP point items held; OnEnable starts the upgrade tutorial once this
			// reaches 2.
			return ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, 0);
		}
	}

	public Sprite AddSprite
	{
		get
		{
			return this.addSprite;
		}
	}

	public Sprite NoOfficerSprite
	{
		get
		{
			return this.noOfficerSprite;
		}
	}

	public Tovar[] ParuTovars
	{
		get
		{
			// Built anew on each get; index 0 is rank 1 and index 4 is rank 5.
			return new Tovar[]
			{
				TowarListLoad.TEAM_rank_P1,
				TowarListLoad.TEAM_rank_P2,
				TowarListLoad.TEAM_rank_P3,
				TowarListLoad.TEAM_rank_P4,
				TowarListLoad.TEAM_rank_P5
			};
		}
	}

	public Tovar[] AboardTovars
	{
		get
		{
			return new Tovar[]
			{
				TowarListLoad.TEAM_rank_A1,
				TowarListLoad.TEAM_rank_A2,
				TowarListLoad.TEAM_rank_A3,
				TowarListLoad.TEAM_rank_A4,
				TowarListLoad.TEAM_rank_A5
			};
		}
	}

	public Tovar[] CanonTovars
	{
		get
		{
			return new Tovar[]
			{
				TowarListLoad.TEAM_rank_C1,
				TowarListLoad.TEAM_rank_C2,
				TowarListLoad.TEAM_rank_C3,
				TowarListLoad.TEAM_rank_C4,
				TowarListLoad.TEAM_rank_C5
			};
		}
	}

	public Tovar[] WoundedTovars
	{
		get
		{
			return new Tovar[]
			{
				TowarListLoad.TEAM_rank_Wund1,
				TowarListLoad.TEAM_rank_Wund2,
				TowarListLoad.TEAM_rank_Wund3,
				TowarListLoad.TEAM_rank_Wund4,
				TowarListLoad.TEAM_rank_Wund5
			};
		}
	}

	public int[] ParuIndexes
	{
		get
		{
			return (from i in this.ParuTovars
			select i._SysIndex).ToArray<int>();
		}
	}

	public int[] AboardIndexes
	{
		get
		{
			return (from i in this.AboardTovars
			select i._SysIndex).ToArray<int>();
		}
	}

	public int[] CanonIndexes
	{
		get
		{
			return (from i in this.CanonTovars
			select i._SysIndex).ToArray<int>();
		}
	}

	public int[] WoundedIndexes
	{
		get
		{
			return (from i in this.WoundedTovars
			select i._SysIndex).ToArray<int>();
		}
	}

	public int_z[] HirePrices
	{
		get
		{
			// Indexed by rank minus one, with entries for ranks 1 to 4 only: rank 1 costs 0 and
			// rank 3 reads TEAM_rank_C3._Price; callers skip rank 5.
			return new int_z[]
			{
				new int_z(0, string.Empty),
				TowarListLoad.TEAM_rank_C2._Price,
				TowarListLoad.TEAM_rank_C3._Price,
				TowarListLoad.TEAM_rank_C4._Price
			};
		}
	}

	public Tovar GetCrewmanTovar(CrewmanShipMobile crewman)
	{
		return this.GetCrewmanTovar(crewman.Rank, crewman.State);
	}

	/// <summary>
	/// Returns the state's rank array entry at crewmanRank - 1, so rank 2 Aboard gives
	/// TEAM_rank_A2. Wounded and every other state return null, and a rank outside 1 to 5 throws on
	/// the index.
	/// </summary>
	public Tovar GetCrewmanTovar(int crewmanRank, CrewmanShipMobile.States crewmanState)
	{
		Tovar result = null;
		switch (crewmanState)
		{
		case CrewmanShipMobile.States.Paru:
			result = this.ParuTovars[crewmanRank - 1];
			break;
		case CrewmanShipMobile.States.Aboard:
			result = this.AboardTovars[crewmanRank - 1];
			break;
		case CrewmanShipMobile.States.Canon:
			result = this.CanonTovars[crewmanRank - 1];
			break;
		}
		return result;
	}

	public int GetCrewmanTovarIndex(CrewmanShipMobile crewman)
	{
		Tovar crewmanTovar = this.GetCrewmanTovar(crewman);
		// A null result, as for Wounded, becomes -1, which callers treat as no matching item.
		return (!crewmanTovar) ? -1 : crewmanTovar._SysIndex;
	}

	public int GetCrewmanTovarIndex(int crewmanRank, CrewmanShipMobile.States crewmanState)
	{
		Tovar crewmanTovar = this.GetCrewmanTovar(crewmanRank, crewmanState);
		return (!crewmanTovar) ? -1 : crewmanTovar._SysIndex;
	}

	private void OnEnable()
	{
		this.Refresh();
		this.teamManageShip.gameObject.SetActive(true);
		ConfigTeamMobile.singleton = this;
		if (Events.InTown)
		{
			// In town, an active team tutorial that has not finished its main part advances one
			// step; otherwise the tavern tutorial starts when the team is below __TeamMAX.
			if (TUT.TUT_team_enabled && !TUT.TUT_team_main)
			{
				TUT.step += 1f;
			}
			else if (!TUT.TUT_team_toverna && ConfigTeamMobile.singleton.TotalCount < ConfigPanel.__TeamMAX)
			{
				TUT.TUT_team_enabled = true;
				H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
				TUT.proc = 1000;
				TUT.step = 0f;
			}
		}
		if (!TUT.TUT_team_upgrade && this.XpPoints >= 2 && TUT.TUT_team_main)
		{
			TUT.TUT_team_enabled = true;
			H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
			TUT.proc = 1000;
			TUT.step = 0f;
		}
	}

	private void OnDisable()
	{
		NEW_UI_aditional.singletne.UI_top_alert.gameObject.SetActive(false);
		if (Events.InTown)
		{
			if (TUT.TUT_team_enabled)
			{
				TUT.TUT_team_enabled = false;
				H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
			}
			// Achievement 12 is unlocked once every listed tutorial flag is set, and only if its
			// stored value is not yet 1.
			if (TUT.TUT_shooting && TUT.TUT_town_go && TUT.TUT_team_main && TUT.TUT_team_toverna && TUT.TUT_team_upgrade && TUT.TUT_swimming && TUT.TUT_journal && TUT.TUT_market && TUT.TUT_battle_event && H_Achieves.AchValue[12].Get() != 1)
			{
				H_Achieves.AchValue[12].Set(1);
				H_Achieves.UnlockAchieve(12, true, false);
			}
			// Leaving the team screen after the main team tutorial starts the swimming tutorial if
			// it is not done.
			if (TUT.TUT_team_main && !TUT.TUT_swimming)
			{
				TUT.TUT_swimming_enabled = true;
				TUT.proc = 1000;
				TUT.step = 0f;
				H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
			}
		}
	}

	public void Refresh()
	{
		ConfigPanel.CalculateShipParametrs(true, true);
		this.ParuCount = 0;
		this.AboardCount = 0;
		this.CanonCount = 0;
		this.WoundedCount = 0;
		// Sums the five rank counts of each state; for example 3 rank 1 and 2 rank 2 Paru items
		// give ParuCount 5.
		for (int i = 0; i < 5; i++)
		{
			int towarCountUNIVERSAL = ConfigPanel.GetTowarCountUNIVERSAL(this.ParuIndexes[i], 0);
			this.ParuCount += towarCountUNIVERSAL;
			int towarCountUNIVERSAL2 = ConfigPanel.GetTowarCountUNIVERSAL(this.AboardIndexes[i], 0);
			this.AboardCount += towarCountUNIVERSAL2;
			int towarCountUNIVERSAL3 = ConfigPanel.GetTowarCountUNIVERSAL(this.CanonIndexes[i], 0);
			this.CanonCount += towarCountUNIVERSAL3;
			int towarCountUNIVERSAL4 = ConfigPanel.GetTowarCountUNIVERSAL(this.WoundedIndexes[i], 0);
			this.WoundedCount += towarCountUNIVERSAL4;
		}
		// The localized team label has its colon turned into a space and is followed by
		// total/maximum, such as 18/20.
		NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("team", string.Empty).Replace(':', ' ') + this.TotalCount + "/" + ConfigPanel.__TeamMAX);
		// A team below its maximum or with any wounded crewman shows both the panel marker and the
		// red top alert.
		bool hasTeamProblems = this.TotalCount < ConfigPanel.__TeamMAX || this.WoundedCount > 0;
		ConfigPanel.Singleton.AvailableTeamProblems.gameObject.SetActive(hasTeamProblems);
		Alert uI_top_alert = NEW_UI_aditional.singletne.UI_top_alert;
		uI_top_alert.gameObject.SetActive(hasTeamProblems);
		uI_top_alert.RedMarkerMobile();
	}

	public List<OfficerData> GetOfficersData(AWE_global.SlotType officerType)
	{
		// Collects officer items of officerType held at place 0, each paired with the AllSlots_New
		// position that equips it or -1; DeckStatsMobile compares that position with each slot's
		// Auto_InedxNumber.
		List<OfficerData> list = new List<OfficerData>();
		for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++)
		{
			int towarIndex = ConfigPanel.Unvrs_item_Towar[i].Get();
			int itemCount = ConfigPanel.Unvrs_item_Count[i].Get();
			int itemPlace = ConfigPanel.Unvrs_item_Where[i].Get();
			if (towarIndex >= 0)
			{
				if (itemCount >= 1)
				{
					if (itemPlace == 0)
					{
						Tovar tovar = ConfigPanel.Singleton.TowarsList.GetChild(towarIndex).GetComponent<Tovar>();
						if (tovar._Type == officerType)
						{
							int slotIndex = -1;
							for (int j = 0; j < ConfigPanel.Singleton.AllSlots_New.Length; j++)
							{
								int slotItemIndex = ConfigPanel.Singleton.AllSlots_eqindx[j].Get();
								if (slotItemIndex != -1)
								{
									// A slot matches only when its equipped item index points back
									// to this same entry i, so two items of the same Tovar stay
									// apart.
									if (ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[slotItemIndex].Get()).GetComponent<Tovar>() == tovar)
									{
										if (slotItemIndex == i)
										{
											slotIndex = j;
											break;
										}
									}
								}
							}
							list.Add(new OfficerData(tovar, i, slotIndex));
						}
					}
				}
			}
		}
		return list;
	}

	public void ClosePopupWindow()
	{
		// PopBackActionMobile yields a delegate that is invoked at once; CrewmanInfoWindowMobile
		// pushes one that hides its window.
		ConfigPanel.Singleton.PopBackActionMobile()();
	}
}
