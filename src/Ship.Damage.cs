/*
 * Keeps a ship's damage state and its visible results in step. DamageShip applies incoming case,
 * sail and crew damage, and adds tutorial and crew HP floors for the player's ship. For the player
 * it also turns accumulated damage into lost crew ranks, wounded items and morale drops, then
 * recomputes debuff flags and status timers. It finishes by calling RefreshShipDamageView, which
 * maps HP ratios to discrete damage meshes, sail materials and smoke. ResetMyArtefacts separately
 * rebuilds artefact models for slots whose id changed, using WasArtefactOnBoard as the last
 * applied state.
 */
using UnityEngine;
using System;

public partial class Ship : MonoBehaviour {

	/// <summary>
	/// Only slots where WasArtefactOnBoard differs from ArtefactOnBoard are rebuilt, so call this
	/// after changing ArtefactOnBoard; unchanged slots keep their existing model.
	/// </summary>
	public void ResetMyArtefacts(){
		for (int ai = 0; ai < ArtefactsLimit; ai++) {
			if (WasArtefactOnBoard [ai] != ArtefactOnBoard[ai]) {
				// Id 0 means an empty slot. Otherwise the first TowarsList child of artefact type
				// with the same _UnvrsalSysIndex is cached; if none matches, ArtefactTovar keeps
				// its previous value.
				if (ArtefactOnBoard [ai] != 0) {
					for(int it=0;it<ConfigPanel.Singleton.TowarsList.childCount;it++){
						Tovar CurTovar=ConfigPanel.Singleton.TowarsList.GetChild(it).GetComponent<Tovar> ();
						if(CurTovar._Type==AWE_global.SlotType.Artefact && CurTovar._UnvrsalSysIndex==ArtefactOnBoard [ai]){
							ArtefactTovar[ai]=CurTovar;
							break;
						}
					}
				}
				// DestroyImmediate removes the old model within this frame, before the replacement
				// is spawned at the same point.
				if (ArtefactGO [ai] != null) {
					DestroyImmediate(ArtefactGO [ai]);
					ArtefactGO [ai] = null;
				}
				
				// Recorded before spawning, so the slot is not retried on the next call even when
				// ArtefactPlacingGO is null and nothing spawns.
				WasArtefactOnBoard [ai] = ArtefactOnBoard [ai];
				if (ArtefactOnBoard [ai] != 0 && ArtefactPlacingGO!=null) {
					// Ids start at 1 while the prefab array is zero-based, so id 3 uses
					// Pref_Artefacts[2]. Child ai of ArtefactPlacingGO gives the slot position,
					// and parenting to MyVisualTransform makes the model move with the ship.
					ArtefactGO [ai] = (GameObject)Instantiate (T_Core.MySelf.Pref_Artefacts [ArtefactOnBoard [ai] - 1], ArtefactPlacingGO.GetChild (ai).position, MyTransform.rotation);
					ArtefactGO [ai].transform.parent = MyVisualTransform;
				}
			}
		}
		NewControlling.singletone.CheckArtefactEnabing ();
	}

	/// <summary>
	/// _case, _parus and _team are raw damage amounts; _type adds an extra effect, where 4 and 5
	/// act only when FromUs is true.
	/// </summary>
	public void DamageShip(int _case,int _parus,int _team, int _type=0, bool RefreshView=true, bool FromUs=false){
		// The player's ship in town returns before anything else runs, including the view refresh.
		if(is_Me && Events.InTown)return;
		// HP changes only happen while SyncTime is negative or on towers. The _type 4/5 handling,
		// lastHitedBy and the refresh below still run otherwise.
		if ( SyncTime < 0 || IsTower) {
			// The fire roll uses HP from before this hit. Below 35% of max case HP, Range(0,100)
			// yields 0..99, so values 0..19 give a 20% chance.
			if(_case>0)
				if (case_HP.Get () < Max_HP_case.Get () * 0.35f) {
					if (UnityEngine.Random.Range (0, 100) < 20) {
						FireOnShip = true;
					}
				}
			int _Case = GetDmgCaseWithDefence(_case);
			int _Parus = GetDmgParusWithDefence(_parus);
			int _Team = GetDmgTeamWithDefence(_team);

			if (is_Me) {
				case_HP -= _Case;
				parus_HP -= _Parus;
				team_HP -= _Team;
				// Before tutorial step 152, case and sail HP never stay under 55% of max; with max
				// 200 they are raised back to 110.
				if (TUT.TUT_enabled) {
					if(TUT.proc<152){
						if (case_HP.Get () < Max_HP_case.Get () * 0.55f)
							case_HP.Set(Mathf.RoundToInt(Max_HP_case.Get () * 0.55f));
						if (parus_HP.Get () < Max_HP_parus.Get () * 0.55f)
							parus_HP.Set(Mathf.RoundToInt(Max_HP_parus.Get () * 0.55f));
					}
				}
				// Written after the tutorial clamp so the H_Core copies match the ship; crew HP is
				// not stored here.
				H_Core.ARR_case_HP [CaseIndex].Set(case_HP.Get ());
				H_Core.ARR_parus_HP [CaseIndex].Set(parus_HP.Get ());
				// The 15% crew floor applies only when this hit dealt crew damage; with max 40
				// crew HP the floor is RoundToInt(6) = 6.
				if (_Team != 0)
					if (team_HP.Get () < Max_HP_team.Get () * 0.15f) {
						team_HP.Set(Mathf.RoundToInt (Max_HP_team.Get () * 0.15f));
					}

				// The accumulators collect reduced damage across hits and persist between calls;
				// the cascade below drains them.
				ConfigPanel.DamageAccumP += _Parus;
				ConfigPanel.DamageAccumC += _Case;
				if (!TUT.TUT_enabled) {
					// Ranks C1..C5 are checked in order, and each fires at most once per call. A
					// rank fires when accumulated case damage exceeds 8 times its _CaseHP and one
					// is owned. For example, _CaseHP 10 gives threshold 80, and an accumulator of
					// 95 drops to 15.
					int k = 8;
					int HealChanceIncr=Skills.HealChnc.Get() * 5;
					if (ConfigPanel.DamageAccumC > TowarListLoad.TEAM_rank_C1._CaseHP * k)
						if (ConfigPanel.GetTowarCountUNIVERSAL (TowarListLoad.TEAM_rank_C1._SysIndex, 0) >= 1) {
							ConfigPanel.DecTowarUNIVERSAL (TowarListLoad.TEAM_rank_C1._SysIndex, 1, 0);
							ConfigPanel.DamageAccumC -= TowarListLoad.TEAM_rank_C1._CaseHP * k;
							H_Notify.AddNotify (ConfigPanel.GetIconTovar (TowarListLoad.TEAM_rank_C1), 3.0f, false, "-1 ");

						// A wounded item is added when the roll exceeds PercentKill minus 5 per
						// HealChnc level. With PercentKill 60 and HealChnc 2 the cutoff is 50, so
						// rolls 51..99 give 49%. Without braces only the AddTovar call is
						// conditional, and the morale change always follows.
						if(UnityEngine.Random.Range (0, 100)>AdvCnfg.PercentKill - HealChanceIncr)
							ConfigPanel.AddTovarUNIVERSAL (TowarListLoad.TEAM_rank_Wund1._SysIndex, 1, 0, false, false);
							NewControlling.singletone.ChangeMorale (-1, -1, -1);

						}
					if (ConfigPanel.DamageAccumC > TowarListLoad.TEAM_rank_C2._CaseHP * k)
						if (ConfigPanel.GetTowarCountUNIVERSAL (TowarListLoad.TEAM_rank_C2._SysIndex, 0) >= 1) {
							ConfigPanel.DecTowarUNIVERSAL (TowarListLoad.TEAM_rank_C2._SysIndex, 1, 0);
							ConfigPanel.DamageAccumC -= TowarListLoad.TEAM_rank_C2._CaseHP * k;
							H_Notify.AddNotify (ConfigPanel.GetIconTovar (TowarListLoad.TEAM_rank_C2), 3.0f, false, "-1 ");
							if(UnityEngine.Random.Range (0, 100)>AdvCnfg.PercentKill- HealChanceIncr)
								ConfigPanel.AddTovarUNIVERSAL (TowarListLoad.TEAM_rank_Wund2._SysIndex, 1, 1, false, false);
							NewControlling.singletone.ChangeMorale (-1, -1, -2);
						}
					if (ConfigPanel.DamageAccumC > TowarListLoad.TEAM_rank_C3._CaseHP * k)
						if (ConfigPanel.GetTowarCountUNIVERSAL (TowarListLoad.TEAM_rank_C3._SysIndex, 0) >= 1) {
							ConfigPanel.DecTowarUNIVERSAL (TowarListLoad.TEAM_rank_C3._SysIndex, 1, 0);
							ConfigPanel.DamageAccumC -= TowarListLoad.TEAM_rank_C3._CaseHP * k;
							H_Notify.AddNotify (ConfigPanel.GetIconTovar (TowarListLoad.TEAM_rank_C3), 3.0f, false, "-1 ");
							if(UnityEngine.Random.Range (0, 100)>AdvCnfg.PercentKill- HealChanceIncr)
								ConfigPanel.AddTovarUNIVERSAL (TowarListLoad.TEAM_rank_Wund3._SysIndex, 1, 0, false, false);
							NewControlling.singletone.ChangeMorale (-1, -1, -2);
						}
					if (ConfigPanel.DamageAccumC > TowarListLoad.TEAM_rank_C4._CaseHP * k)
						if (ConfigPanel.GetTowarCountUNIVERSAL (TowarListLoad.TEAM_rank_C4._SysIndex, 0) >= 1) {
							ConfigPanel.DecTowarUNIVERSAL (TowarListLoad.TEAM_rank_C4._SysIndex, 1, 0);
							ConfigPanel.DamageAccumC -= TowarListLoad.TEAM_rank_C4._CaseHP * k;
							H_Notify.AddNotify (ConfigPanel.GetIconTovar (TowarListLoad.TEAM_rank_C4), 3.0f, false, "-1 ");
							if(UnityEngine.Random.Range (0, 100)>AdvCnfg.PercentKill- HealChanceIncr)
								ConfigPanel.AddTovarUNIVERSAL (TowarListLoad.TEAM_rank_Wund4._SysIndex, 1, 0, false, false);
							NewControlling.singletone.ChangeMorale (-1, -2, -2);
						}
					if (ConfigPanel.DamageAccumC > TowarListLoad.TEAM_rank_C5._CaseHP * k)
						if (ConfigPanel.GetTowarCountUNIVERSAL (TowarListLoad.TEAM_rank_C5._SysIndex, 0) >= 1) {
							ConfigPanel.DecTowarUNIVERSAL (TowarListLoad.TEAM_rank_C5._SysIndex, 1, 0);
							ConfigPanel.DamageAccumC -= TowarListLoad.TEAM_rank_C5._CaseHP * k;
							H_Notify.AddNotify (ConfigPanel.GetIconTovar (TowarListLoad.TEAM_rank_C5), 3.0f, false, "-1 ");
							if(UnityEngine.Random.Range (0, 100)>AdvCnfg.PercentKill- HealChanceIncr)
								ConfigPanel.AddTovarUNIVERSAL (TowarListLoad.TEAM_rank_Wund5._SysIndex, 1, 0, false, false);
							NewControlling.singletone.ChangeMorale (-1, -2, -3);
						}

					// Sail ranks P1..P5 follow the same pattern against 8 times _ParuHP, using the
					// same wounded items and morale steps as the case ranks.
					if (ConfigPanel.DamageAccumP > TowarListLoad.TEAM_rank_P1._ParuHP * k)
						if (ConfigPanel.GetTowarCountUNIVERSAL (TowarListLoad.TEAM_rank_P1._SysIndex, 0) >= 1) {
							ConfigPanel.DecTowarUNIVERSAL (TowarListLoad.TEAM_rank_P1._SysIndex, 1, 0);
							ConfigPanel.DamageAccumP -= TowarListLoad.TEAM_rank_P1._ParuHP * k;
							H_Notify.AddNotify (ConfigPanel.GetIconTovar (TowarListLoad.TEAM_rank_P1), 3.0f, false, "-1 ");
							if(UnityEngine.Random.Range (0, 100)>AdvCnfg.PercentKill- HealChanceIncr)
								ConfigPanel.AddTovarUNIVERSAL (TowarListLoad.TEAM_rank_Wund1._SysIndex, 1, 0, false, false);
							NewControlling.singletone.ChangeMorale (-1, -1, -1);
						}
					if (ConfigPanel.DamageAccumP > TowarListLoad.TEAM_rank_P2._ParuHP * k)
						if (ConfigPanel.GetTowarCountUNIVERSAL (TowarListLoad.TEAM_rank_P2._SysIndex, 0) >= 1) {
							ConfigPanel.DecTowarUNIVERSAL (TowarListLoad.TEAM_rank_P2._SysIndex, 1, 0);
							ConfigPanel.DamageAccumP -= TowarListLoad.TEAM_rank_P2._ParuHP * k;
							H_Notify.AddNotify (ConfigPanel.GetIconTovar (TowarListLoad.TEAM_rank_P2), 3.0f, false, "-1 ");
							if(UnityEngine.Random.Range (0, 100)>AdvCnfg.PercentKill- HealChanceIncr)
								ConfigPanel.AddTovarUNIVERSAL (TowarListLoad.TEAM_rank_Wund2._SysIndex, 1, 0, false, false);
							NewControlling.singletone.ChangeMorale (-1, -1, -2);
						}
					if (ConfigPanel.DamageAccumP > TowarListLoad.TEAM_rank_P3._ParuHP * k)
						if (ConfigPanel.GetTowarCountUNIVERSAL (TowarListLoad.TEAM_rank_P3._SysIndex, 0) >= 1) {
							ConfigPanel.DecTowarUNIVERSAL (TowarListLoad.TEAM_rank_P3._SysIndex, 1, 0);
							ConfigPanel.DamageAccumP -= TowarListLoad.TEAM_rank_P3._ParuHP * k;
							H_Notify.AddNotify (ConfigPanel.GetIconTovar (TowarListLoad.TEAM_rank_P3), 3.0f, false, "-1 ");
							if(UnityEngine.Random.Range (0, 100)>AdvCnfg.PercentKill- HealChanceIncr)
								ConfigPanel.AddTovarUNIVERSAL (TowarListLoad.TEAM_rank_Wund3._SysIndex, 1, 0, false, false);
							NewControlling.singletone.ChangeMorale (-1, -1, -2);
						}
					if (ConfigPanel.DamageAccumP > TowarListLoad.TEAM_rank_P4._ParuHP * k)
						if (ConfigPanel.GetTowarCountUNIVERSAL (TowarListLoad.TEAM_rank_P4._SysIndex, 0) >= 1) {
							ConfigPanel.DecTowarUNIVERSAL (TowarListLoad.TEAM_rank_P4._SysIndex, 1, 0);
							ConfigPanel.DamageAccumP -= TowarListLoad.TEAM_rank_P4._ParuHP * k;
							H_Notify.AddNotify (ConfigPanel.GetIconTovar (TowarListLoad.TEAM_rank_P4), 3.0f, false, "-1 ");
							if(UnityEngine.Random.Range (0, 100)>AdvCnfg.PercentKill- HealChanceIncr)
								ConfigPanel.AddTovarUNIVERSAL (TowarListLoad.TEAM_rank_Wund4._SysIndex, 1, 0, false, false);
							NewControlling.singletone.ChangeMorale (-1, -2, -2);
						}
					if (ConfigPanel.DamageAccumP > TowarListLoad.TEAM_rank_P5._ParuHP * k)
						if (ConfigPanel.GetTowarCountUNIVERSAL (TowarListLoad.TEAM_rank_P5._SysIndex, 0) >= 1) {
							ConfigPanel.DecTowarUNIVERSAL (TowarListLoad.TEAM_rank_P5._SysIndex, 1, 0);
							ConfigPanel.DamageAccumP -= TowarListLoad.TEAM_rank_P5._ParuHP * k;
							H_Notify.AddNotify (ConfigPanel.GetIconTovar (TowarListLoad.TEAM_rank_P5), 3.0f, false, "-1 ");
							if(UnityEngine.Random.Range (0, 100)>AdvCnfg.PercentKill- HealChanceIncr)
								ConfigPanel.AddTovarUNIVERSAL (TowarListLoad.TEAM_rank_Wund5._SysIndex, 1, 0, false, false);
							NewControlling.singletone.ChangeMorale (-1, -2, -3);
						}
				}

			} else {
				// Other ships get no tutorial floor, no H_Core write and no crew cascade, only the
				// crew HP floor.
				case_HP -= _Case;
				parus_HP -= _Parus;
				team_HP -= _Team;
				if (_Team != 0)
					if (team_HP.Get () < Max_HP_team.Get () * 0.15f) {
						team_HP.Set(Mathf.RoundToInt (Max_HP_team.Get () * 0.15f));
					}
			}
			// Recomputed from current HP on every applied hit. Reload is below 50% case, slow
			// below 60% sails, and freeze below 15%, so freeze always implies slow.
			debuf_C_reload = case_HP.Get () < Max_HP_case.Get () * 0.5f;
			debuf_P_slow = parus_HP.Get () < Max_HP_parus.Get () * 0.6f;
			debuf_P_freez = parus_HP.Get () < Max_HP_parus.Get () * 0.15f;
			if (is_Me) {
				if(debuf_C_reload)H_Notify.AddNotify (H_Notify.singletone.Debuf_reload, 7f, true, "notf_reload");
				// The freeze notice takes precedence over slow, while the reload notice is
				// independent of both.
				if (debuf_P_freez)
					H_Notify.AddNotify (H_Notify.singletone.Freez, 7f, true, "notf_freez");
				else if (debuf_P_slow)
					H_Notify.AddNotify (H_Notify.singletone.Slower, 7f, true, "notf_slow");
			}

			// Timers accumulate across hits. Type 1 from the player adds 1 instead of 0.5 once
			// Journal.snake reaches 100.
			if (_type != 0) {
				if (_type == 1) {
					if (FromUs){
						if(Journal.snake>=100)
							PoisonTimer += 1;
						else PoisonTimer += 0.5f;
					}else
						PoisonTimer += 0.5f;
				}else if (_type == 2) {
					BlindTimer += 0.7f;
				}else if(_type == 3){FireOnShip = true;}
			}

		}
		// Outside the SyncTime gate, so these run even when no damage was applied.
		if (_type != 0) {
			if (_type == 4&& FromUs) {
				// Adds one charge, and rolls 76..99 (24%) add a second; the total is capped at
				// __ArtefMagicMax.
				ConfigPanel.__ArtefMagicCUR += 1;
				if (UnityEngine.Random.Range (0, 100) > 75) {
					ConfigPanel.__ArtefMagicCUR += 1;
				}
				if (ConfigPanel.__ArtefMagicCUR > ConfigPanel.__ArtefMagicMax)
					ConfigPanel.__ArtefMagicCUR = ConfigPanel.__ArtefMagicMax;
				NewControlling.singletone.CheckArtefactEnabing ();
			}else if(_type == 5&& FromUs){
				// Heals the player's own ship, not this one. Case (+5) and crew (+1) are only
				// raised while above zero, sails always get +2, and all three are then clamped to
				// their maxima.
				if(T_Core.MyShip.case_HP.Get()>0)
					T_Core.MyShip.case_HP += 5;
				if(T_Core.MyShip.team_HP.Get()>0)
					T_Core.MyShip.team_HP += 1;
				T_Core.MyShip.parus_HP += 2;
				if(T_Core.MyShip.case_HP.Get()>T_Core.MyShip.Max_HP_case.Get())
						T_Core.MyShip.case_HP.Set(T_Core.MyShip.Max_HP_case.Get());
				if(T_Core.MyShip.parus_HP.Get()>T_Core.MyShip.Max_HP_parus.Get())
					T_Core.MyShip.parus_HP.Set(T_Core.MyShip.Max_HP_parus.Get());
				if(T_Core.MyShip.team_HP.Get()>T_Core.MyShip.Max_HP_team.Get())
					T_Core.MyShip.team_HP.Set(T_Core.MyShip.Max_HP_team.Get());
				
				// Storing and recomputing debuffs here keeps the player's ship consistent without
				// a damage pass on it.
				H_Core.ARR_case_HP [T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.case_HP.Get ());
				H_Core.ARR_parus_HP [T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.parus_HP.Get ());
				T_Core.MyShip.debuf_C_reload = T_Core.MyShip.case_HP.Get () < T_Core.MyShip.Max_HP_case.Get () * 0.5f;
				T_Core.MyShip.debuf_P_slow = T_Core.MyShip.parus_HP.Get () < T_Core.MyShip.Max_HP_parus.Get () * 0.6f;
				T_Core.MyShip.debuf_P_freez = T_Core.MyShip.parus_HP.Get () < T_Core.MyShip.Max_HP_parus.Get () * 0.15f;
				// Once sails are out of freeze range, both boarding areas are hidden; nothing here
				// enables them.
				if(!T_Core.MyShip.debuf_P_freez){T_Core.MyShip.BoardingArea1.SetActive (false);T_Core.MyShip.BoardingArea2.SetActive (false);}
			}
		}

		// Only non-player ships record the player as their last attacker.
		if(!is_Me && FromUs)
			lastHitedBy=T_Core.MyShip;
		// Passing false skips the visual update, so callers can refresh once after several hits.
		if(RefreshView)
			RefreshShipDamageView ();
	}

	/// <summary>
	/// Static snapshots by tag that are not updated automatically; rebuild them after ships of that
	/// tag are added or removed.
	/// </summary>
	public static void RecalcShipList(){ShipsArray=GameObject.FindGameObjectsWithTag ("Ship");}
	public static void RecalcMapShipList(){MapShipsArray=GameObject.FindGameObjectsWithTag ("MapShip");}

	/// <summary>
	/// Converts HP ratios to discrete stages and touches scene objects only when a stage changes.
	/// Towers skip everything except the smoke check.
	/// </summary>
	public void RefreshShipDamageView(){
		if (!IsTower) {
			// The case stage runs 0..6, and each lower stage enables one more Damages object. For
			// 50/120, ratio times 6 is 2.5, which Mathf.RoundToInt rounds to even as 2, so
			// Damages[0..3] are active.
			NewTexCase = Mathf.Clamp (Mathf.RoundToInt ((float)case_HP.Get () / (float)Max_HP_case.Get () * 6), 0, 6);
			if (CurTexCase != NewTexCase) {
				CurTexCase = NewTexCase;
				Damages [0].SetActive (NewTexCase<6);
				Damages [1].SetActive (NewTexCase<5);
				Damages [2].SetActive (NewTexCase<4);
				Damages [3].SetActive (NewTexCase<3);
				Damages [4].SetActive (NewTexCase<2);
				Damages [5].SetActive (NewTexCase<1);
			}

			// CurTexTeam is only updated when max crew HP is nonzero. PercentHP maps the ratio
			// into 0.1..1.0, so half crew gives 0.55.
			NewTexTeam = Mathf.RoundToInt (Mathf.Clamp ((float)team_HP.Get () / (float)Max_HP_team.Get () * 3, 0, 3));
			if (CurTexTeam != NewTexTeam && AllowOffixerSprite) {
				if (Max_HP_team.Get () == 0) {
					Officers1.gameObject.SetActive (false);
				} else {
					if (!Officers1.gameObject.activeSelf)
						Officers1.gameObject.SetActive (true);
					Officers1.PercentHP = Mathf.Clamp01 ((float)team_HP.Get () / (float)Max_HP_team.Get ()) * 0.9f + 0.1f;
					CurTexTeam = NewTexTeam;
				}
			}
			// The sail stage runs 0..2, and ParusesDamage[2 - stage] is used, so full sails pick
			// index 0 and destroyed sails index 2.
			NewTexPrs1 = Mathf.RoundToInt ((float)parus_HP.Get () / (float)Max_HP_parus.Get () * 2);
			NewTexPrs1 = Mathf.Clamp (NewTexPrs1, 0, 2);
			if (CurTexPrs1 != NewTexPrs1) {
				CurTexPrs1 = NewTexPrs1;
				if (ParusesRenderer) {
					ParusesRenderer.material = ParusesDamage [2 - NewTexPrs1];

					// The herb detail texture is reapplied because the material was just replaced.
					ParusesRenderer.material.SetTexture ("_DetailAlbedoMap", ConfigPanel.Singleton.HerbListIconsAsTextures [HerbIndex]);
				}
				// The scroll offset is taken from Ship_CurrentSpeed at the moment the stage
				// changes. The player's first-person view scales it by a further 0.47.
				float spd = 0.85f * Ship_CurrentSpeed;
				if (is_Me) {
					spd = 0.85f * Ship_CurrentSpeed;
				}
				if (is_Me && Auto_camera.FirstPerson) {
					if (ParusesRenderer) {
						ParusesRenderer.material.SetTextureOffset ("_MainTex", new Vector2 (0f, -0.85f + spd * 0.47f));
						ParusesRenderer.material.SetTextureOffset ("_DetailAlbedoMap", new Vector2 (0f, -0.85f + spd * 0.47f));
					}
				}else{
					if (ParusesRenderer) {
						ParusesRenderer.material.SetTextureOffset("_MainTex", new Vector2(0f,-0.85f+spd));
						ParusesRenderer.material.SetTextureOffset("_DetailAlbedoMap", new Vector2(0f,-0.85f+spd));
					}
				}
				
			}
		
			// Runs on every refresh of a non-tower ship, whether or not any stage changed.
			SetHerb(HerbIndex);
		}
	
		// Applies to towers as well: smoke emits while case HP is below 60% of max.
		if (MySmokePFX != null)
			MySmokePFX.enableEmission=(case_HP.Get () < Max_HP_case.Get () * 0.6f);
	}
}
