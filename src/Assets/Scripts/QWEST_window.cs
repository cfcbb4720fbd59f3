/*
 * Runs a town window that shows the player's standing with the fraction holding the current town,
 * lists that fraction's quests and offers fraction-specific services. CallWindow fills the window
 * and stores the town's fraction in the `fraction` field. It marks each quest button as available,
 * locked, taken or cooling down by scanning Events.Singletone.NewEventsList. Run_QWEST relies on
 * that stored fraction to build the event ID it enables, and sets CallWindow as the result
 * window's accept action so the window can reopen afterwards. CALL_SPEC dispatches on an integer
 * code and changes ship, crew, bank, ammo or reputation state held in ConfigPanel, Fractions and
 * T_Core.
 */
using UnityEngine;
using UnityEngine.UI;

public class QWEST_window : MonoBehaviour
{
	public static QWEST_window singletone;
	public GameObject MyWindow;
	public Text Frac_describe;
	public Text Frac_specialization;
	public Image FlagOnTop;
	public Text ReputatoionText;
	public Text ReputatoionPoints;
	public Slider ReputatoionBar;
	/// <summary>
	/// qwests_titles, qwests_buttons and qwests_available are parallel arrays indexed by quest
	/// number. CallWindow loops over qwests_titles.Length and uses the same index in the other two,
	/// so those must be at least as long.
	/// </summary>
	public Text[] qwests_titles;
	public Button[] qwests_buttons;
	public Text[] qwests_available;
	/// <summary>
	/// CallWindow reads indices 0 to 8 of this array, so it needs at least nine entries; any entry
	/// may be null and is then skipped.
	/// </summary>
	public GameObject[] Fraction_spec_button;
	public Sprite Fraction_spec_button_img;
	public HelpContentData HelpData;
	public Slider Artef_energy;
	public Text Bank_output;

	/// <summary>
	/// Stays -1 until CallWindow runs; Run_QWEST builds its event ID from this value, so it expects
	/// CallWindow to have filled the window first.
	/// </summary>
	int fraction = -1;

	/// <summary>
	/// Number is the zero-based button index, while IDs are one-based: fraction 3 and Number 0 give
	/// "Frac_3_1", the same key CallWindow uses for that button's title.
	/// </summary>
	public void Run_QWEST(int Number)
	{
		string ID = "Frac_" + fraction.ToString() + "_" + (Number + 1).ToString();

		bool isInList = false;

		for (int i = 0; i < Events.Singletone.NewEventsList.Length; i++)
		{
			if (Events.Singletone.NewEventsList[i].ID == ID)
			{
				// The window is hidden before the event starts; when a PirateAnimation exists it
				// is shown and the camera switches to "CameraNPC".
				MyWindow.SetActive(false);
				if (PirateAnimation.singletone!=null)
				{
					PirateAnimation.singletone.gameObject.SetActive (true);
					H_camera.ChangeCamera("CameraNPC");
				}
				
				// Setting ENABLE to 1 is what CallWindow later reads as "taken"; EXE and debug_EXE
				// are cleared before the event is handed to NEW_DisablingEnablingEventsPoint.
				Events.Singletone.NewEventsList[i].ENABLE.Set(1);
				Events.Singletone.NewEventsList[i].EXE.Set(0);
				Events.Singletone.NewEventsList[i].debug_EXE = 0;
				// Because MyWindow was just hidden, accepting the result window makes CallWindow
				// take its reopen branch rather than its close branch.
				M_Event_ResultWin.singletone.OnAcceptAction = CallWindow;
				Events.Singletone.NEW_DisablingEnablingEventsPoint(Events.Singletone.NewEventsList[i], false,true);

				isInList = true;
				// Only the first event with a matching ID is used.
				break;
			}
		}
		if (isInList)
		{
			// Gives the button the same "Taken" state CallWindow would show, without a full
			// refresh.
			qwests_buttons[Number].interactable = false;
			qwests_available[Number].text = H_Localization.GetTextLang("Taken", string.Empty);
			ConfigPanel.Singleton.CountAvailableQwests();
		}
		else
		{
			H_Message.ShowMessage("No such qwest in events list:\n" + ID, "ok", null);
		}
	}

	/// <summary>
	/// Each code runs one service: 0, 1, 2, 3, 5, 55, 6, 7 or 8. Any other value falls through the
	/// else-if chain and does nothing.
	/// </summary>
	public void CALL_SPEC(int func)
	{
		if(func == 0)
		{

			// Hull and sail HP are only ever raised, to at least 70% of their maximum, never
			// lowered. Example: max 250 and current 100 becomes RoundToInt(175) = 175, while a
			// current 200 is left as it is.
			if(T_Core.MyShip.case_HP.Get() < T_Core.MyShip.Max_HP_case.Get() * 0.7f)
			{
				T_Core.MyShip.case_HP.Set(Mathf.RoundToInt(T_Core.MyShip.Max_HP_case.Get() * 0.7f));
			}

			if(T_Core.MyShip.parus_HP.Get() < T_Core.MyShip.Max_HP_parus.Get() * 0.7f)
			{
				T_Core.MyShip.parus_HP.Set(Mathf.RoundToInt(T_Core.MyShip.Max_HP_parus.Get() * 0.7f));
			}
			
			// Copies the repaired values into the H_Core arrays at the ship's CaseIndex, so both
			// stores hold the same HP.
			H_Core.ARR_case_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.case_HP.Get());
			H_Core.ARR_parus_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.parus_HP.Get());
			
			ConfigPanel.CalculateShipParametrs(true,true);
			Services_Repair.singletone.ProgerssbarChanging();

			// The ammo count is summed over two storages, index 0 and Events.Town_Event.SaveIndex.
			// Any top-up goes into storage 0 only.
			int current_amo_pirates = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Free_ammo_pirates._SysIndex,0);
			current_amo_pirates += ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Free_ammo_pirates._SysIndex, Events.Town_Event.SaveIndex);

			// Tops the combined total up to 200: holding 150 adds 50. When the total is above 200,
			// the difference is negative and is passed on as it is.
			int dif_amo_pirates = 200 - current_amo_pirates;
			
			if(dif_amo_pirates != 0)
			{
				H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.Free_ammo_pirates), 5f, false,"+" + dif_amo_pirates.ToString() + " ",false,false,true);
				ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.Free_ammo_pirates._SysIndex,dif_amo_pirates,0);
			}

		}
		else 
		if(func == 1)
		{
			// Code 1 totals every crew item of ranks 2 to 5 across the A, C and P lines in storage
			// 0.
			int FULL_XP_PLUS = 0;

            int A2_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, 0);
            int A3_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex, 0);
            int A4_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex, 0);
            int A5_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex, 0);

            int C2_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex, 0);
            int C3_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex, 0);
            int C4_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C4._SysIndex, 0);
            int C5_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex, 0);

            int P2_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, 0);
            int P3_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, 0);
            int P4_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P4._SysIndex, 0);
            int P5_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, 0);

            FULL_XP_PLUS = A2_count + A3_count + A4_count + A5_count + C2_count + C3_count + C4_count + C5_count + P2_count + P3_count + P4_count + P5_count;


				// At least 12 such items are required; otherwise a message is shown and nothing is
				// removed.
				if(FULL_XP_PLUS < 12)
				{
					H_Message.ShowMessage("no_xp_team", "ok", null);
					return;
				}

				
					int decA2_count = 0;
					int decA3_count = 0;
					int decA4_count = 0;
					int decA5_count = 0;


					// count_xp is a budget of 9 items to remove, taken from the highest rank first
					// and, within a rank, in the order A, C, P. Each block clamps its count to the
					// remaining budget. Example: A5=4, P5=3, A4=5 removes 4 A5, 3 P5 and 2 A4,
					// after which the budget is 0 and every later block is skipped.
					int count_xp = 9;

					if(A5_count != 0 && count_xp != 0)
					{
						if (A5_count > count_xp) A5_count = count_xp;
						
						// decA5_count collects the removals of A5, C5 and P5 alike; the other dec
						// counters likewise collect their whole rank.
						decA5_count += A5_count;
						
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex, A5_count, 0);
						
						count_xp -= A5_count;
					}

					if(C5_count != 0 && count_xp != 0)
					{
						if (C5_count > count_xp) C5_count = count_xp;
						
						decA5_count += C5_count;
						
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex, C5_count, 0);
						
						count_xp -= C5_count;
					}

					if(P5_count != 0 && count_xp != 0)
					{
						if (P5_count > count_xp) P5_count = count_xp;
						
						decA5_count += P5_count;
						
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, P5_count, 0);
						
						count_xp -= P5_count;
					}



					if(A4_count != 0 && count_xp != 0)
					{
						if (A4_count > count_xp) A4_count = count_xp;

						decA4_count += A4_count;

						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex, A4_count, 0);
						
						count_xp -= A4_count;
					}

					if(C4_count != 0 && count_xp != 0)
					{
						if (C4_count > count_xp) C4_count = count_xp;
						
						decA4_count += C4_count;
						
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C4._SysIndex, C4_count, 0);
						
						count_xp -= C4_count;
					}
					
					if(P4_count != 0 && count_xp != 0)
					{
						if (P4_count > count_xp) P4_count = count_xp;
						
						decA4_count += P4_count;
						
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P4._SysIndex, P4_count, 0);
						
						count_xp -= P4_count;
					}



					if(A3_count != 0 && count_xp != 0)
					{
						if (A3_count > count_xp) A3_count = count_xp;
						
						decA3_count += A3_count;
						
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex, A3_count, 0);
						
						count_xp -= A3_count;
					}

					if(C3_count != 0 && count_xp != 0)
					{
						if (C3_count > count_xp) C3_count = count_xp;
						
						decA3_count += C3_count;
						
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex, C3_count, 0);
						
						count_xp -= C3_count;
					}
					
					if(P3_count != 0 && count_xp != 0)
					{
						if (P3_count > count_xp) P3_count = count_xp;
						
						decA3_count += P3_count;
						
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, P3_count, 0);
						
						count_xp -= P3_count;
					}



					if(A2_count != 0 && count_xp != 0)
					{
						if (A2_count > count_xp) A2_count = count_xp;
						
						decA2_count += A2_count;
						
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, A2_count, 0);
						
						count_xp -= A2_count;
					}

					if(C2_count != 0 && count_xp != 0)
					{
						if (C2_count > count_xp) C2_count = count_xp;
						
						decA2_count += C2_count;
						
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex, C2_count, 0);
						
						count_xp -= C2_count;
					}
					
					if(P2_count != 0 && count_xp != 0)
					{
						if (P2_count > count_xp) P2_count = count_xp;
						
						decA2_count += P2_count;
						
						ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, P2_count, 0);
						
						count_xp -= P2_count;
					}



				// One notification per rank shows the combined removal, always with the A-line
				// icon for that rank.
				if(decA2_count>0)H_Notify.AddNotify(TowarListLoad.TEAM_rank_A2.spriteIcon, 3.7f, false,"-" + decA2_count,false, true);
				if(decA3_count>0)H_Notify.AddNotify(TowarListLoad.TEAM_rank_A3.spriteIcon, 3.7f, false,"-" + decA3_count,false, true);
				if(decA4_count>0)H_Notify.AddNotify(TowarListLoad.TEAM_rank_A4.spriteIcon, 3.7f, false,"-" + decA4_count,false, true);
				if(decA5_count>0)H_Notify.AddNotify(TowarListLoad.TEAM_rank_A5.spriteIcon, 3.7f, false,"-" + decA5_count,false, true);




				// With integer arguments Random.Range excludes its upper bound, so the roll is 1
				// to 99 and 10 of those 99 values give a find.
				if(Random.Range(1,100) <= 10)
				{
					H_Message.ShowMessage("found_something", "ok", null);

					Tovar found_artef = null;
					
					// Draws random children of TowarsList until one has the Artefact slot type.
					// The integer Random.Range excludes childCount - 1, so the last child is never
					// drawn.
					while(true)
					{
						int count = Random.Range(0,ConfigPanel.Singleton.TowarsList.childCount - 1);
						Tovar tov = ConfigPanel.Singleton.TowarsList.GetChild(count).GetComponent<Tovar>();
						
						if(tov._Type == AWE_global.SlotType.Artefact)
						{
							found_artef = tov;
							break;
						}
					}

					// The loop only exits through the break that assigns found_artef, so this
					// check passes whenever it is reached.
					if(found_artef!=null)
					{
						ConfigPanel.AddTovarUNIVERSAL(found_artef._SysIndex,1,0);
						H_Notify.AddNotify(found_artef.spriteIcon, 7f, false,"+1",false,false,true);
					}
				}
				else
				{
					H_Message.ShowMessage("nothing_found", "ok", null);
				}
		}
		else
		if(func==2)
		{
			// Code 2 refills artefact energy to its maximum and sets the slider to full to match.
			ConfigPanel.__ArtefMagicCUR = ConfigPanel.__ArtefMagicMax;
			Artef_energy.value = 1f;
			NewControlling.singletone.CheckArtefactEnabing();
		}
		else
		if(func == 3)
		{
			// Code 3 turns rank 1 and rank 2 crew of each line into rank 3 of the same line, one
			// for one. count_fixes is the total converted: A1=2 and C2=1 give 2 A3, 1 C3 and a
			// "+3" notification.
			int count_fixes = 0;

			int A1_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex ,0);
			if(A1_count >0)
			{
				count_fixes += A1_count;
				ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex ,A1_count,0);
				ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex ,A1_count,0,false,true);
			}

				// A1_count is reused as a scratch count for each source item in turn.
				A1_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex ,0);
				if(A1_count >0)
				{
					count_fixes += A1_count;
					ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex ,A1_count,0);
					ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex ,A1_count,0,false,true);
				}

			A1_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C1._SysIndex ,0);
			if(A1_count >0)
			{
				count_fixes += A1_count;
				ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C1._SysIndex ,A1_count,0);
				ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex ,A1_count,0,false,true);
			}

				A1_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex ,0);
				if(A1_count >0)
				{
					count_fixes += A1_count;
					ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex ,A1_count,0);
					ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex ,A1_count,0,false,true);
				}

			A1_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P1._SysIndex ,0);
			if(A1_count >0)
			{
				count_fixes += A1_count;
				ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P1._SysIndex ,A1_count,0);
				ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex ,A1_count,0,false,true);
			}

				A1_count = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex ,0);
				if(A1_count >0)
				{
					count_fixes += A1_count;
					ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex ,A1_count,0);
					ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex ,A1_count,0,false,true);
				}

			
			if(count_fixes == 0)
			{
				H_Message.ShowMessage("no_slabak", "ok", null);
			}
			else
			{
				// The notification uses the sprite of team_case[2], and the team screen is
				// refreshed only when something was converted.
				H_Notify.AddNotify(Team_managment_new.singletone.team_case[2].sprite, 3f, false, "+" + count_fixes.ToString(),false,false,true);
				Team_managment_new.singletone.Refresh();
			}
		}
		else
		if(func == 5)
		{
			// Code 5 deposits up to 1000 piastres without letting the deposit exceed 15000.
			// Example: 2500 piastres and a deposit of 14600 cap the amount at 1000, then at 15000
			// - 14600 = 400. A deposit already at 15000 gives 0, and nothing changes.
			int addingbank = ConfigPanel.Piastr.Get();
			
			if(addingbank > 1000) addingbank = 1000;
			
			if(ConfigPanel.Deposite.Get() + addingbank > 15000)
            {
                addingbank = 15000 - ConfigPanel.Deposite.Get();
            }

			if(addingbank != 0)
			{
				ConfigPanel.ChangePiastr(-addingbank);
				
				ConfigPanel.Deposite += addingbank;
				
				Bank_output.text =ConfigPanel.Deposite.Get().ToString();
			}
		}
		else
		if(func == 55)
		{
			// Code 55 withdraws up to 1000. With a deposit of 600, all 600 move back to piastres;
			// with 0, ChangePiastr is called with 0.
			int addingbank = ConfigPanel.Deposite.Get();
			
			if(addingbank > 1000) addingbank = 1000; //из банка взяли тыс
			
			ConfigPanel.ChangePiastr(addingbank);
			
			ConfigPanel.Deposite -= addingbank;
			
			Bank_output.text =ConfigPanel.Deposite.Get().ToString();
		}
		else
		if(func == 6)
		{
			// Code 6 is the same top-up as code 0, but for Free_ammo_dominion up to a combined 30
			// across both storages.
			int cur_r_pirates = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Free_ammo_dominion._SysIndex,0);
			cur_r_pirates += ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Free_ammo_dominion._SysIndex, Events.Town_Event.SaveIndex);

			int dif_r_pirates = 30-cur_r_pirates;
			
			if(dif_r_pirates != 0)
			{
				H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.Free_ammo_dominion), 5f, false,"+" + dif_r_pirates.ToString() + " ",false,false,true);
				ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.Free_ammo_dominion._SysIndex,dif_r_pirates,0);
			}
		}
		else
		if(func == 7)
		{
			// Code 7 picks a random fraction other than 1, 7 or 9 whose standing is below 950.
			// Random.Range(0,9) yields 0 to 8.
			int anotherfraction = -1;

			while(true)
			{
				anotherfraction = Random.Range(0,9);

				if(anotherfraction != 1 && anotherfraction != 7 && anotherfraction != 9 && Fractions.Frac2Player[anotherfraction].Get() < 950) break;

				// After a rejected pick, this scan checks whether any eligible fraction exists at
				// all. If none does, the result is -1 and the loop ends instead of retrying.
				bool noafr = true;

				for(int i = 0; i < 9; i++)
				{
					if(i != 1 && i != 7 && i != 9 && Fractions.Frac2Player[i].Get() < 950)
					{
						noafr = false;
						break;
					}
				}

				if(noafr == true)
				{
					anotherfraction = -1; break;
				}
			}

			// Charges 500 piastres only when a fraction was found and PiastrEnought(500, true)
			// passes. The chosen fraction gains 15 to 74 (upper bound excluded) and fraction 7
			// loses 5.
			if(anotherfraction != -1 && ConfigPanel.PiastrEnought(500, true))
			{
				Fractions.ChangeFrac2Player(anotherfraction,Random.Range(15,75));
				Fractions.ChangeFrac2Player(7,-5);
				ConfigPanel.ChangePiastr(-500, true);
			}
		}
		else
		if(func == 8)
		{
			// Code 8 converts wounded crew of ranks 1 to 5 into healthy crew of the same rank.
			// exe_funcs counts how many ranks were converted.
			int exe_funcs = 0;

			for(int i = 1; i <= 5; i++)
			{
				int wun_count = 0;
				int SysInd = -1;
				
				if(i == 1)SysInd = TowarListLoad.TEAM_rank_Wund1._SysIndex;
				if(i == 2)SysInd = TowarListLoad.TEAM_rank_Wund2._SysIndex;
				if(i == 3)SysInd = TowarListLoad.TEAM_rank_Wund3._SysIndex;
				if(i == 4)SysInd = TowarListLoad.TEAM_rank_Wund4._SysIndex;
				if(i == 5)SysInd = TowarListLoad.TEAM_rank_Wund5._SysIndex;

				if(SysInd != -1) wun_count = ConfigPanel.GetTowarCountUNIVERSAL(SysInd,0);

				

				if(wun_count != 0)
				{
					Tovar tower_new = null;

					bool Is_ABORD = false;
					// Cannon is the default line and is kept whenever none of the comparisons
					// below matches.
					bool Is_CANON = true;
					bool Is_PARUS = false;
					
					// min_propor starts at 1000 and takes the smaller of Efective_Parus and
					// Efective_Case, ignoring values under 0.01. Holding 1 to 4 boarding crew
					// overrides it with 70.
					float min_propor = 1000f;

					int count_abord_workers = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage,0);
					
					if(ConfigPanel.Efective_Parus < min_propor && ConfigPanel.Efective_Parus >= 0.01f)
					{
						min_propor = ConfigPanel.Efective_Parus;
					}
					if(ConfigPanel.Efective_Case < min_propor && ConfigPanel.Efective_Case >= 0.01f)
					{
						min_propor = ConfigPanel.Efective_Case;
					}

					if(count_abord_workers < 5 && count_abord_workers >= 1)
					{
						min_propor = 70f;
					}

					// The line is chosen by exact equality, tested in the order sail, hull, 70.
					// Example: Parus 0.4, Case 0.6 and no boarding crew give the P line. With 3
					// boarding crew, min_propor is 70, so the A line wins unless an efficiency
					// equals 70 exactly.
					if(ConfigPanel.Efective_Parus == min_propor)
					{
						Is_PARUS = true;
						Is_CANON = false;
						Is_ABORD = false;
					}
					else
					if(ConfigPanel.Efective_Case == min_propor)
					{
						Is_PARUS = false;
						Is_CANON = true;
						Is_ABORD = false;
					}
					else
					if(min_propor == 70f)
					{
						Is_PARUS = false;
						Is_CANON = false;
						Is_ABORD= true;
					}

					if(Is_ABORD)
					{
						if(i == 1) tower_new = TowarListLoad.TEAM_rank_A1;
						if(i == 2) tower_new = TowarListLoad.TEAM_rank_A2;
						if(i == 3) tower_new = TowarListLoad.TEAM_rank_A3;
						if(i == 4) tower_new = TowarListLoad.TEAM_rank_A4;
						if(i == 5) tower_new = TowarListLoad.TEAM_rank_A5;
					}
					else
					if(Is_PARUS)
					{
						if(i == 1) tower_new = TowarListLoad.TEAM_rank_P1;
						if(i == 2) tower_new = TowarListLoad.TEAM_rank_P2;
						if(i == 3) tower_new = TowarListLoad.TEAM_rank_P3;
						if(i == 4) tower_new = TowarListLoad.TEAM_rank_P4;
						if(i == 5) tower_new = TowarListLoad.TEAM_rank_P5;
					}
					else
					if(Is_CANON)
					{
						if(i == 1) tower_new = TowarListLoad.TEAM_rank_C1;
						if(i == 2) tower_new = TowarListLoad.TEAM_rank_C2;
						if(i == 3) tower_new = TowarListLoad.TEAM_rank_C3;
						if(i == 4) tower_new = TowarListLoad.TEAM_rank_C4;
						if(i == 5) tower_new = TowarListLoad.TEAM_rank_C5;
					}

					if(tower_new != null)
					{
						exe_funcs++;
						// The whole stack of this rank is moved: the healthy item is added before
						// the wounded one is removed.
						ConfigPanel.AddTovarUNIVERSAL(tower_new._SysIndex,wun_count,0);
						ConfigPanel.DecTowarUNIVERSAL(SysInd,wun_count,0);
						H_Notify.AddNotify(tower_new.spriteIcon, 3.7f, false,"+" + wun_count.ToString(),false,false,true);
					}
				}
			}

			// The team screen is refreshed only if at least one rank was converted; otherwise the
			// "no_wunded" message is shown.
			if(exe_funcs!=0)
				Team_managment_new.singletone.Refresh();
			else H_Message.ShowMessage("no_wunded", "ok", null);
		}
	}

	/// <summary>
	/// Works as a toggle, and only while a town event exists and the town UI is active. A hidden
	/// window is filled and shown; a visible one is closed through Call_BACK.
	/// </summary>
	public void CallWindow()
	{
		if(Events.Town_Event != null && NEW_UI_aditional.singletne.UI_town.activeSelf)
		{
			if(!MyWindow.activeSelf)
			{
                // Enters sub-window mode and moves the config selector onto buttonsCONFIG[2].
                ConfigPanel.Singleton.EnterSubWindow();

                
                ConfigPanel.Singleton.SelectorCONFIG.SetActive(true);
                ConfigPanel.Singleton.SelectorCONFIG.transform.position = 
					ConfigPanel.Singleton.buttonsCONFIG[2].transform.position;

				Artef_energy.value = (float)ConfigPanel.__ArtefMagicCUR / (float)ConfigPanel.__ArtefMagicMax;
				
				Bank_output.text = ConfigPanel.Deposite.Get().ToString();
				
				// This is the only place `fraction` is set, and Run_QWEST reads it.
				fraction = Events.InTownFortFraction;

				// Only the special-service button of the current fraction stays visible.
				for(int i = 0; i < 9; i++)
				{
					if(Fraction_spec_button[i] != null)
						Fraction_spec_button[i].SetActive( i == fraction);
				}
				
				Journal.singletone.Status_Refresh();

				Color col = Color.white;
				// The colour and the text use different bands. Example: -300 is below -250, so it
				// gets Col_ENEM, and since it is not below -500 the text is "frac_rate3".
				int cur_val = Fractions.Frac2Player[fraction].Get();

				
				if(cur_val < -750)col = Journal.singletone.Col_WARS;
				else
				if(cur_val < -250)col = Journal.singletone.Col_ENEM;
				else
				if(cur_val < 0)col = Journal.singletone.Col_NEUT;
				else
				if(cur_val < 500)col = Journal.singletone.Col_FRND;
				else
					col = Journal.singletone.Col_ALAY;

				Frac_describe.text = H_Localization.GetTextLang("frac_desc" + fraction.ToString(), string.Empty);
				Frac_specialization.text = H_Localization.GetTextLang("frac_spec" + fraction.ToString(), string.Empty);
				FlagOnTop.sprite = Journal.singletone.Status_Flags[fraction].sprite;
				
				// Eight text bands 250 wide, from below -750 up to 750 and above.
				if(cur_val < -750)ReputatoionText.text = H_Localization.GetTextLang("frac_rate1", string.Empty);
				else
				if(cur_val < -500)ReputatoionText.text = H_Localization.GetTextLang("frac_rate2", string.Empty);
				else
				if(cur_val < -250)ReputatoionText.text = H_Localization.GetTextLang("frac_rate3", string.Empty);
				else
				if(cur_val < 0)ReputatoionText.text = H_Localization.GetTextLang("frac_rate4", string.Empty);
				else
				if(cur_val < 250)ReputatoionText.text = H_Localization.GetTextLang("frac_rate5", string.Empty);
				else
				if(cur_val < 500)ReputatoionText.text = H_Localization.GetTextLang("frac_rate6", string.Empty);
				else
				if(cur_val < 750)ReputatoionText.text = H_Localization.GetTextLang("frac_rate7", string.Empty);
				else
					ReputatoionText.text = H_Localization.GetTextLang("frac_rate8", string.Empty);



				for(int i = 0; i < qwests_buttons.Length; i++)
				{
					// For fraction 1 every quest button is hidden, though titles and states are
					// still filled below.
					qwests_buttons[i].gameObject.SetActive(fraction!=1);
				}

				// Positive values get a leading "+"; zero shows "0" and negative values keep their
				// minus sign.
				if(cur_val>0)
				{
					ReputatoionPoints.text = "+" + cur_val.ToString();
				}
				else
				{
						ReputatoionPoints.text =  cur_val.ToString();
				}
				ReputatoionBar.value = cur_val;
				
				// Reaches the bar's fill Image through child 3 and then child 0, so the slider's
				// hierarchy must keep that layout.
				ReputatoionBar.transform.GetChild(3).GetChild(0).GetComponent<Image>().color = col;


				for(int i = 0; i < qwests_titles.Length; i++)
				{
					qwests_titles[i].text = H_Localization.GetTextLang("Frac_" + fraction.ToString() + "_" + (i + 1).ToString(), string.Empty);
					bool available = true;
					
					// Quests unlock in pairs by standing: indices 0-1 need at least -1000, 2-3
					// need 0, 4-5 need 250, 6-7 need 500 and 8-9 need 750. An index of 10 or more
					// stays available. A standing of 300 unlocks indices 0 to 5.
					if(i <= 1)
					{
						available = Fractions.Frac2Player[fraction].Get() >=-1000;
					}
					else
					if(i <= 3)
					{
						available = Fractions.Frac2Player[fraction].Get() >= 0;
					}
					else
					if(i <= 5)
					{
						available = Fractions.Frac2Player[fraction].Get() >= 250;
					}
					else
					if(i <= 7)
					{
						available = Fractions.Frac2Player[fraction].Get() >= 500;
					}
					else
					if(i <= 9)
					{
						available = Fractions.Frac2Player[fraction].Get() >= 750;
					}
					

					string ID = "Frac_" + fraction.ToString() + "_" + (i + 1).ToString();
					string ID_CULLDOWN = "Frac_" + fraction.ToString() + "_" + (i + 1).ToString() + "_culldown";

					bool takediedAlready = false;
					int day_block = -1;

					// A quest counts as taken when its own event is enabled, or when a "_culldown"
					// event with the same prefix is enabled. The latter also supplies
					// DaysTo_Block.
					for (int j = 0; j < Events.Singletone.NewEventsList.Length; j++)
					{
						if (Events.Singletone.NewEventsList[j].ID == ID && Events.Singletone.NewEventsList[j].ENABLE.Get() == 1)
						{
							takediedAlready = true;
							break;
						}
					}

					for (int j = 0; j < Events.Singletone.NewEventsList.Length; j++)
					{
						if (Events.Singletone.NewEventsList[j].ID == ID_CULLDOWN && Events.Singletone.NewEventsList[j].ENABLE.Get() == 1)
						{
							takediedAlready = true;
							day_block = Events.Singletone.NewEventsList[j].DaysTo_Block.Get();
							break;
						}
					}

					if(takediedAlready)
					{
						qwests_buttons[i].interactable = false;
						qwests_available[i].text = H_Localization.GetTextLang("Taken", string.Empty);

						// With at least one day left, the "BecomeIn" text replaces "Taken". Every
						// "#" in it becomes a newline and every "7" character becomes the day
						// count.
						if(day_block >= 1)
						{
							string txtav = H_Localization.GetTextLang("BecomeIn", string.Empty);
							txtav = txtav.Replace("#", "\n");
							txtav = txtav.Replace("7", day_block.ToString());
							qwests_available[i].text = txtav;
						}
					}
					else
					{
						qwests_buttons[i].interactable = available;
						if(available)qwests_available[i].text = H_Localization.GetTextLang("Available", string.Empty);
						else
						{
							// The locked label depends only on the index tier. Indices 0 to 3 show
							// "ForNeutral", even 0-1, which lock only below -1000.
							if(i <= 3)
							{
								qwests_available[i].text = H_Localization.GetTextLang("ForNeutral", string.Empty);
							}
							else
							if (i <= 5)
							{
								qwests_available[i].text = H_Localization.GetTextLang("ForBlago", string.Empty);
							}
							else
							if (i <= 7)
							{
								qwests_available[i].text = H_Localization.GetTextLang("ForDover", string.Empty);
							}
							else
							if (i <= 9)
							{
								qwests_available[i].text = H_Localization.GetTextLang("ForAllay", string.Empty);
							}
						}
					}
				}

				NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("conf_title_10", string.Empty));

				// The top alert is shown only when CountAvailableQwests returns more than zero.
				int AVAILABLE_QWESTS = ConfigPanel.Singleton.CountAvailableQwests();
				NEW_UI_aditional.singletne.UI_top_alert.gameObject.SetActive(AVAILABLE_QWESTS > 0);
				NEW_UI_aditional.singletne.UI_top_alert.GreenMarkerMobile();

				// Registers Call_BACK as the mobile back action, disables the back button and sets
				// this window's help data before the window appears.
				ConfigPanel.Singleton.PushBackActionMobile(ConfigPanel.Singleton.Call_BACK);
				ConfigPanel.Singleton.SetBackBtnInteractableMobile(false);
				ConfigPanel.Singleton.CurrentHelpDataMobile = HelpData;

				MyWindow.SetActive(true);
			}

			else
			{
				ConfigPanel.Singleton.Call_BACK();
			}
		}
		else
		{
			H_Message.ShowMessage("InTownElseJourn", "ok", null);
		}
	}

	/// <summary>
	/// Sets a fixed 1.3 scale and gives every non-null fraction button the same sprite.
	/// </summary>
	void Start()
	{
		this.gameObject.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
		//Для каждого королевства своя кнопка
		for (int i = 0; i < Fraction_spec_button.Length; i++)
		{
			if (Fraction_spec_button[i] != null)
			{
				Fraction_spec_button[i].GetComponent<Image>().sprite = Fraction_spec_button_img;
			}
		}
	}

	/// <summary>
	/// Hides the top alert that CallWindow may have shown, whenever this object is disabled.
	/// </summary>
	void OnDisable()
	{
		NEW_UI_aditional.singletne.UI_top_alert.gameObject.SetActive(false);

	}
}
