/*
 * Runs the tavern screen, where crewmen left in town can be taken back aboard and new crewmen can
 * be hired. Tavern crew are counted from the same goods slots as the ship crew, but under the
 * town's save index; crew aboard use save index 0. The panel shares the static crewman click event
 * with the ship panel and handles only the InTavern and Hirable states. Its back action switches
 * back to the ship panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TeamManageTavernMobile : BaseMonoBehaviour
{
	[SerializeField]
	private TeamManageShipMobile teamManageShipMobile;
	[SerializeField]
	private CrewmanShipMobile[] teamInTavern;
	[SerializeField]
	private CrewmanShipMobile[] teamHirable;

	private void OnEnable()
	{
		CrewmanShipMobile.ActionButtonClicked += CrewmanOnActionButtonClicked;
		RefreshHirable();
		RefreshTeamInTavern();	
		// This is the back action that undoes the switch made by
		// TeamManageShipMobile.TavernButtonClick.
		ConfigPanel.Singleton.PushBackActionMobile(() => { gameObject.SetActive(false); teamManageShipMobile.gameObject.SetActive(true); });
	}

	private void OnDisable()
	{
		CrewmanShipMobile.ActionButtonClicked -= CrewmanOnActionButtonClicked;
	}

	private void CrewmanOnActionButtonClicked(CrewmanShipMobile crewman)
	{
		if (crewman.State == CrewmanShipMobile.States.InTavern
			|| crewman.State == CrewmanShipMobile.States.Hirable)
		{
			// Both retrieving and hiring need a free place, which is the team maximum minus the
			// current total crew.
			int freeTeamPlaces = ConfigPanel.__TeamMAX - ConfigTeamMobile.Instance.TotalCount;
			if (freeTeamPlaces <= 0) { H_Message.ShowMessage("full_team", "ok", null); return; }
			switch (crewman.State)
			{
				case CrewmanShipMobile.States.InTavern:
					// Converts the 1-based rank into an array index.
					int newRank = crewman.Rank - 1;
					int saveIndex = Events.InTown_SAVEINDEX;
					int oldIndex = -1;
					// Takes the crewman from the first of the sail, boarding and cannon slots that
					// has any count in the town store.
					if (ConfigPanel.GetTowarCountUNIVERSAL(ConfigTeamMobile.Instance.ParuIndexes[newRank], saveIndex) > 0)
						oldIndex = ConfigTeamMobile.Instance.ParuIndexes[newRank];
					else if (ConfigPanel.GetTowarCountUNIVERSAL(ConfigTeamMobile.Instance.AboardIndexes[newRank], saveIndex) > 0)
						oldIndex = ConfigTeamMobile.Instance.AboardIndexes[newRank];
					else if (ConfigPanel.GetTowarCountUNIVERSAL(ConfigTeamMobile.Instance.CanonIndexes[newRank], saveIndex) > 0)
						oldIndex = ConfigTeamMobile.Instance.CanonIndexes[newRank];
					ConfigPanel.DecTowarUNIVERSAL(oldIndex, 1, saveIndex);
					// Retrieved crewmen always go aboard in the boarding slot of the same rank.
					int newIndex = ConfigTeamMobile.Instance.AboardIndexes[newRank];
					ConfigPanel.AddTovarUNIVERSAL(newIndex, 1, 0, false, true);
					RefreshTeamInTavern();
					break;
				case CrewmanShipMobile.States.Hirable:
					var rankTowAr = new Tovar[] {
						TowarListLoad.TEAM_rank_C1,
						TowarListLoad.TEAM_rank_C2,
						TowarListLoad.TEAM_rank_C3,
						TowarListLoad.TEAM_rank_C4,
					};
					// Prices come from C1..C4, indexed by rank minus one.
					Tovar rankTow = rankTowAr[crewman.Rank - 1];
					if (ConfigPanel.PiastrEnought(Mathf.RoundToInt((float)rankTow._Price.Get()), true))
					{
						int someNewIndex = -1;
                        bool isAboardMoved = false;
                        bool isCanonMoved = true;
                        bool isParusMoved = false;

                        // Picks the same deck as a heal, but without the boarding override: the
                        // lower valid efficiency wins, and cannons are the default.
                        float effectivePars = 1000.0f;

                        if (ConfigPanel.Efective_Parus < effectivePars)
                            if (ConfigPanel.Efective_Parus >= 0.01f)
                                effectivePars = ConfigPanel.Efective_Parus;

                        if (ConfigPanel.Efective_Case < effectivePars)
                            if (ConfigPanel.Efective_Case >= 0.01f)
                                effectivePars = ConfigPanel.Efective_Case;

	                    if (ConfigPanel.Efective_Parus.Equals(effectivePars))
	                    {
	                        isParusMoved = true;
	                        isCanonMoved = false;
	                        isAboardMoved = false;	
	                    }
	                    else
	                    {
		                    if (ConfigPanel.Efective_Case.Equals(effectivePars))
		                    {
			                    isParusMoved = false;
			                    isCanonMoved = true;
			                    isAboardMoved = false;
		                    }
	                    }

                        if (isAboardMoved)
                            someNewIndex = ConfigTeamMobile.Instance.AboardIndexes[crewman.Rank - 1];
                        else if (isParusMoved)
                            someNewIndex = ConfigTeamMobile.Instance.ParuIndexes[crewman.Rank - 1];
                        else if (isCanonMoved)
                            someNewIndex = ConfigTeamMobile.Instance.CanonIndexes[crewman.Rank - 1];
                     
                        // Money is taken only after PiastrEnought has passed; the new crewman is
                        // then added to the ship store.
                        ConfigPanel.ChangePiastr(-Mathf.RoundToInt((float)rankTow._Price.Get()), true);
                        ConfigPanel.AddTovarUNIVERSAL(someNewIndex, 1, 0, false, false);
						H_Sound_Music.PlayClipAt(ConfigPanel.Singleton.BuySound, Vector3.zero, 0.6f, 3.0f, 25.0f);
						ConfigTeamMobile.Instance.Refresh();
					}
					break;
			}
		}
	}

	private void RefreshHirable()
	{
		if (Events.Singletone != null && Events.InTown_serv_tabern)
		{
			// Flags for ranks P2, P3 and P4, set when the town's sale list contains them.
			bool[] hirable = new bool[3];
			for (int i = 0; i < Events.InTown_sale_list.Length; i++)
			{
				if (Events.InTown_sale_list[i] == TowarListLoad.TEAM_rank_P2) hirable[0] = true;
				if (Events.InTown_sale_list[i] == TowarListLoad.TEAM_rank_P3) hirable[1] = true;
				if (Events.InTown_sale_list[i] == TowarListLoad.TEAM_rank_P4) hirable[2] = true;
			}
			// Slot 0 is always shown in a tavern town; slots 1 to 3 follow the flags and show
			// their price from HirePrices at the same index.
			CrewmanShipMobile c = teamHirable[0];
			c.gameObject.SetActive(true);
			for (int i = 0; i < hirable.Length; i++)
			{
				CrewmanShipMobile crewman = teamHirable[i + 1];
				if (hirable[i])
				{
					crewman.gameObject.SetActive(true);
					crewman.ActionButtonText = ConfigTeamMobile.Instance.HirePrices[i + 1].Get().ToString();					
				}
				else
				{
					crewman.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			for (int i = 0; i < teamHirable.Length; i++)
			{
				CrewmanShipMobile crewman = teamHirable[i];
				crewman.gameObject.SetActive(false);
			}
		}
	}

	private void RefreshTeamInTavern()
	{
		ConfigTeamMobile.Instance.Refresh();
		int savIndex = Events.InTown_SAVEINDEX;
		// Starts at index 1, so only ranks 2 to 5 are listed, which matches OnTavernDropped not
		// storing rank 1. Each row sums the sail, boarding and cannon counts held in the town
		// store.
		for (int rank = 1; rank < 5; rank++)
		{
			int count = ConfigPanel.GetTowarCountUNIVERSAL(ConfigTeamMobile.Instance.ParuIndexes[rank], savIndex)
				+ ConfigPanel.GetTowarCountUNIVERSAL(ConfigTeamMobile.Instance.AboardIndexes[rank], savIndex)
				+ ConfigPanel.GetTowarCountUNIVERSAL(ConfigTeamMobile.Instance.CanonIndexes[rank], savIndex);
			CrewmanShipMobile crewman = teamInTavern[rank - 1];
			if (count > 0)
			{
				crewman.Count = count;
				crewman.gameObject.SetActive(true);
			}else crewman.gameObject.SetActive(false);
		}
	}
}
