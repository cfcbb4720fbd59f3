/*
 * Runs a ship's per-frame water motion and defeat handling, and sets its flags, textures and
 * decor. CheckForDestroing_And_SWIM first reads the rigidbody speed. If DEFEATED was false at
 * entry, it checks HP and, on the frame defeat is set, hands out achievements, reputation, kill
 * stats, event counters and loot for another ship, or applies respawn, penalties and a save for
 * the player's own ship. Once DEFEATED it sinks the hull over sea-height samples, then destroys it
 * or shows the game-over map. While afloat it blends nine sea samples into a bobbing height and
 * tilt, then pushes the rigidbody with force and torque scaled by stats, debuffs and wind. The
 * Set* methods act only when the index changes, and the Find* methods scan ShipsArray by faction
 * gap and planar distance.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class Ship : MonoBehaviour {
	/// <summary>
	/// Refreshed each main-gameplay frame: true when TUT.TUT_enabled is off and TUT.TUTOR_woner_rmv
	/// is false; it gates achievements 61 and 63.
	/// </summary>
	bool tUT;

	/// <summary>
	/// Works in three stages in this order: defeat detection and its one-time results, the sinking
	/// branch, and the swimming block. The sinking branch runs only if DEFEATED was already true on
	/// entry, and swimming needs !DEFEATED. So on the frame defeat is set, neither motion block
	/// runs; sinking starts on the next call.
	/// </summary>
	public void CheckForDestroing_And_SWIM () {

		//Run anyway cause some e.x. pickups will call that while in defeated state
		Rigidbody MyRigid = gameObject.GetComponent<Rigidbody> ();
		if (MyRigid) {
			// Speed is the rigidbody's linear speed in world units per second, or 0 when the
			// object has no Rigidbody.
			Speed = MyRigid.velocity.magnitude;
		} else	Speed = 0;

		if (DEFEATED == false) {
			if (H_Core.Main_Gameplay) {
																		tUT = !TUT.TUT_enabled && TUT.TUTOR_woner_rmv == false;
				//Check for defeat
				if (case_HP.Get() <= 0) { 
					DEFEATED = true;
				} 
				// Team loss defeats a ship only if it has a team pool (Max_HP_team above 0) and
				// the fight UI is shown; with a zero maximum, only case_HP can end it.
				if (team_HP.Get() <= 0 && Max_HP_team.Get() > 0 && NEW_UI_aditional.singletne.UI_fight.activeSelf) {
					DEFEATED = true;
				}
				#region ACHIEVEMENTS

				//Refresh frac.icon
				if (FracIndex >= 100) {
					NewControlling.singletone.RefreshCamPanel ();
				}

				// Runs only on the defeat frame, for a non-player, non-AI ship whose last hit came
				// from the player's ship.
				if (DEFEATED && is_Me == false && lastHitedBy == T_Core.MyShip && is_AI == false) {
					Debug.Log ("CNT_BOARDING_ACHIEVE = "+H_Achieves.AchValue[11].Get().ToString());
					// Counter 11 climbs by one per such defeat while below requst[11]. With
					// requst[11] of 5, the fifth defeat raises it to 5; it is then overwritten
					// with 100 and achievement 11 unlocks.
					if (H_Achieves.AchValue [11].Get () < H_Achieves.requst [11]) {
						H_Achieves.AchValue [11] += 1; 
						if (H_Achieves.AchValue [11].Get() >= H_Achieves.requst [11]) {
							H_Achieves.AchValue [11].Set(100);
							H_Achieves.UnlockAchieve (11, true);
						}
					}
					if (!tUT) {
						// Whichever pool fell below 1 picks the achievement (61 for case_HP, 63
						// for team_HP); both unlock if both are empty.
						if(case_HP.Get() < 1)	H_Achieves.UnlockAchieve( 61 );
						if(team_HP.Get() < 1)	H_Achieves.UnlockAchieve( 63 );
					}
				}
				#endregion ACHIEVEMENTS
				//===================================================
				if (DEFEATED) {
					BoardingArea1.SetActive (false);
					BoardingArea2.SetActive (false);
					RefreshShipDamageView ();
					// A ship beaten through its team pool does not start sinking here. Otherwise
					// sinkin gets its first increment, and splash and explosion effects are placed
					// at the ship, the explosion 0.1 higher.
					if (team_HP.Get () <= 0 && Max_HP_team.Get () > 0) {
						
					} else {
						sinkin += 0.02f * Time.deltaTime;

						//Put SPLASH
						T_Core.MySelf.PutSinkin (MyTransform.position);
						T_Core.MySelf.PutEpicBoom (MyTransform.position + new Vector3 (0,0.1f,0));
					}
					//LOOT
					if (is_Me == false) {
						// AlreadyLooted limits the reputation, kill, event and checkpoint updates
						// below to one run per ship.
						if (AlreadyLooted == false) {
							//Change local frac reputation
							if (FracIndex >= 100) {
								// For faction indices of 100 or more, the player counts as the
								// same side when their FracIndex equals this one, or equals it
								// minus 100 or minus 200 (ship 205, player 5). A player kill then
								// only lowers reputation with ParamsLink.Fraction. Otherwise the
								// player also gains 69 with their own faction, unless
								// ParamsLink.Fraction is 1.
								if (T_Core.MyShip.FracIndex == FracIndex || T_Core.MyShip.FracIndex == FracIndex - 100 || T_Core.MyShip.FracIndex == FracIndex - 200) {
									if (lastHitedBy == T_Core.MyShip) {
										Fractions.ChangeFrac2Player (ParamsLink.Fraction, -69);//ParamsLink.Fraction!
									}
								} else {
									if (lastHitedBy == T_Core.MyShip) {
										Fractions.ChangeFrac2Player (ParamsLink.Fraction, -69);
										if (ParamsLink.Fraction != 1) {
											Fractions.ChangeFrac2Player (T_Core.MyShip.FracIndex, 69);
										}
									}
								}
							}

							//Kill Achieve			+1 kills
							if (lastHitedBy == T_Core.MyShip) {
								Journal.Stat_Kills += 1;
								// Only the player's kills add to Journal.Stat_Kills and morale.
								// Positive XP_and_POP is granted both locally and through
								// H_Network.
								NewControlling.singletone.ChangeMorale (10, 7, 5);
								if (ParamsLink.XP_and_POP > 0) {
									ConfigPanel.ChangeXpPoints (ParamsLink.XP_and_POP, true);
									H_Network.singletone.GainXP_call (ParamsLink.XP_and_POP);
								}
							}
							// For each enabled event script, scans forward from its current line
							// EXE and stops at the first line with DO or WAIT set; the current
							// line is skipped if its own WAIT is set. The first cmd 29 line whose
							// param_int[0] is -1 or equals this ship's ParamsLink.Fraction gets
							// its param_int_save raised by one, ending the scan.
							foreach (var i in Events.Singletone.NewEventsList) {
								if (i.ENABLE.Get () == 1) {
									int PerfomedLine = i.EXE.Get ();
									for (int j = PerfomedLine; j < i.SCR.Length; j++) {
										if ((j == PerfomedLine && i.SCR [j].WAIT == false) || j != PerfomedLine) {
											if (i.SCR [j].DO || i.SCR [j].WAIT) {
												break;
											} else {
												if (i.SCR[j].cmd == 29) { 
													if (i.SCR [j].param_int [0] == -1 || ParamsLink.Fraction == i.SCR [j].param_int [0]) {
														i.SCR [j].param_int_save += 1;
														break;
													}
												}
											} 
										} 
									}
								}
							}
							//WIN from CheckPoint
							if (InitedFromHere != null && InitedFromHere.ENABLE.Get () == 1) {
								// The checkpoint gets credit only if the line after its current
								// one exists and has cmd 7; the bounds check keeps PerfomedLine+1
								// inside SCR.
								int PerfomedLine = InitedFromHere.EXE.Get ();
								if (PerfomedLine+1 < InitedFromHere.SCR.Length && InitedFromHere.SCR [PerfomedLine+1].cmd == 7) {
									InitedFromHere.SCR [PerfomedLine+1].param_int_save += 1;
								}
							}
						}
						if (LootLink != null) {
							// Inside this branch is_Me is false, so loot drops only while
							// AlreadyLooted is false. Setting it here also blocks the reward block
							// above on later calls.
							if(is_Me || !AlreadyLooted) {
								AlreadyLooted = true;
								int randomizeAREA2 = 1;
								// The integer Random.Range excludes its upper bound, so the
								// scatter factor is 1–2 for CaseIndex 0–1, 2–3 for 2–3, 3–4 for
								// 4–5, and 4–5 for 6–8. Any other CaseIndex keeps 1.
								switch(ParamsLink.CaseIndex) {
									case(0):
									case(1):
									randomizeAREA2 = Random.Range (1, 3);
									break;
									case(2):
									case(3):
									randomizeAREA2 = Random.Range (2, 4);
									break;
									case(4):
									case(5):
									randomizeAREA2 = Random.Range (3, 5);
									break;
									case(6):
									case(7):
									case(8):
									randomizeAREA2 = Random.Range (4, 6);
									break;
								}
								int MakerData = 0;
								// Each slot marked in LootSolver drops a rounded random count
								// between TowarMin and TowarMax. Slots with TowarChance of 100 or
								// more add __LootSearching percent, e.g. 20 with 15 gives 20 + 3 =
								// 23. The pickup lands within ±0.25 of the ship, scaled by the
								// scatter factor.
								for (int PickInd = 0; PickInd < LootLink.TowarIndex.Length; PickInd++) {
									if (LootSolver[PickInd]) {
										int LootCount = Mathf.RoundToInt(Random.Range (LootLink.TowarMin [PickInd], LootLink.TowarMax [PickInd]));
										if (LootLink.TowarChance [PickInd] >= 100) {
											LootCount += Mathf.RoundToInt(LootCount/100f * ConfigPanel.__LootSearching);
										}
										MakerData++;
										// MakerData counts drops made so far; the fourth argument
										// turns true once that count exceeds the scatter factor,
										// e.g. with factor 2 the third and later pickups get true.
										T_Core.MySelf.Put_PickUp (
											MyTransform.position  + new Vector3 (Random.Range(-0.25f,0.25f),0,Random.Range(-0.25f,0.25f))*randomizeAREA2,
											LootLink.TowarIndex [PickInd],
											LootCount,
											MakerData>randomizeAREA2,
											null);
									}
								}	
							}
						}
					} else {
						// Defeat of the player's own ship: leaves first person, then optionally
						// moves to the respawn map and point.
						if (Auto_camera.FirstPerson) {
							H_camera.CurCamera.Exit_firstPerson ();
						}
						#region W8_FOR_LVL_LOAD 
						// W8_FOR_LVL_LOAD 
						if (AdvCnfg.Respoun_Map != -1) {
							// When the respawn map differs from the current one, the game saves
							// before LOAD_MAP. Respoun_X and Respoun_Y then become the marker's x
							// and z, written to both ShipPoint and ShipPointVirtual.
							if (AdvCnfg.Respoun_Map != NewGlobalMap.CurrentMapNumber) {
								H_Core.GLOBAL_SAVE (false, false, true, false);
								MapLoader.singletone.LOAD_MAP (AdvCnfg.Respoun_Map);
							}
							//TUT
							if (TUT.TUT_enabled && TUT.newTUT_visual2) {
								AdvCnfg.Respoun_X = -0.13f;
								AdvCnfg.Respoun_Y = -0.13f;
							}
							NewGlobalMap.singletone.ShipPoint.position = NewGlobalMap.singletone.ShipPointVirtual = new Vector3 (AdvCnfg.Respoun_X,0,AdvCnfg.Respoun_Y);	
						}
						#endregion
						//Stat_Lose
						AdvCnfg.RequirePortEnter = true;
						NewGlobalMap.AnyMapMovement = true;
						Journal.Stat_Lose += 1;
						NewControlling.singletone.ChangeMorale (-20, -30, -40);
						// The piastre loss is LosePiaPerc percent of the current amount, rounded:
						// 1000 at 10 percent loses 100.
						ConfigPanel.ChangePiastr (-Mathf.RoundToInt (ConfigPanel.Piastr.Get () * 0.01f * AdvCnfg.LosePiaPerc), true);
						//Check towar lost
						for (int i = 0; i < ConfigPanel.Unvrs_item_Count.Length; i++) {
							if (ConfigPanel.Unvrs_item_Count [i].Get () > 0 && ConfigPanel.Unvrs_item_Where [i].Get () == 0) {
								int GT = ConfigPanel.Unvrs_item_Towar [i].Get ();
								if (GT >= 0) {
									Tovar MyBuff = ConfigPanel.Singleton.TowarsList.GetChild (GT).GetComponent<Tovar> ();
									if (MyBuff._LostOnDefeat) {
										int TowarLoss = ConfigPanel.Unvrs_item_Count [i].Get () / 3;
										if (TowarLoss != 0) {
											ConfigPanel.DecTowarUNIVERSAL (GT, TowarLoss, 0);
											H_Notify.AddNotify (ConfigPanel.GetIconTovar (MyBuff), 10, false, (-TowarLoss).ToString ());
										}
									}
								}
							}
						}
						//Stop chasing
						NewGlobalMap.ClearMapTrack ();
						//SAve + EXIT
						H_Core.GLOBAL_SAVE (true, true, true, true);
					}
					//SINKIN END
				}
				//====================================================
			}
		} else {
		//SINKIN START!
			#region DEFEATED
			//Sinkin increase and sinkin!
			if (case_HP.Get () <= 0 || is_Me) {
				// Only a ship with case_HP at or below 0, or the player's own ship, keeps sinking
				// at 0.02 per second. A ship beaten only through its team keeps its current
				// sinkin.
				sinkin += (0.02f * Time.deltaTime);
			}

			//Position
			Vector3 Position = MyTransform.position;
			// Half-length grows 0.025 per CaseIndex: 0.45 at index 0, 0.65 at index 8. Probes sit
			// at the centre, ShipHeight+0.1 behind, ShipHeight ahead and 0.22 to each side.
			float ShipHeight = 0.45f + (ParamsLink.CaseIndex * 0.025f);

			Vector3 PointCenter = transform.position + Vector3.zero;
			Vector3 PointBack 	= PointCenter - (transform.forward * (ShipHeight+0.1f));
			Vector3 PointFront 	= PointCenter + (transform.forward * ShipHeight);
			Vector3 PointLeft 	= PointCenter - (transform.right * 0.22f);
			Vector3 PointRight 	= PointCenter + (transform.right * 0.22f);

			// Every water target is lowered by sinkin, so the hull settles lower as sinkin grows.
			height [0] = SeaHeightGrid.singletone.GetDepth_Point (PointCenter.x, PointCenter.z) + 0.025f - sinkin;
			height [1] = SeaHeightGrid.singletone.GetDepth_Point (PointBack.x, PointBack.z) + 0.025f - sinkin;
			height [2] = SeaHeightGrid.singletone.GetDepth_Point (PointFront.x, PointFront.z) + 0.025f - sinkin;
			height [3] = SeaHeightGrid.singletone.GetDepth_Point (PointLeft.x, PointLeft.z) + 0.025f - sinkin;
			height [4] = SeaHeightGrid.singletone.GetDepth_Point (PointRight.x, PointRight.z) + 0.025f - sinkin;

			// Each bounce entry is a spring: x is its height and y its velocity. Below its target
			// it accelerates up at 0.3 per second squared; above, down at 0.4. Crossing the target
			// cuts velocity to 60% or 30%, so the bob dies down over time.
			for (int w = 0; w < 5; w++) {
				if (bounce [w].x < height [w]) {
					bounce [w].y += Time.deltaTime * 0.3f;
					bounce [w].x += bounce [w].y * Time.deltaTime;
					if (bounce [w].x >= height [w]) {
						bounce [w].y *= 0.6f;
					}
				} else {
					bounce [w].y -= Time.deltaTime * 0.4f;
					bounce [w].x += bounce [w].y * Time.deltaTime;
					if (bounce [w].x < height [w]) {
						bounce [w].y *= 0.3f;
					}
				}
			}
			// Height is the plain mean of the five springs; the player's ship in first person sits
			// 0.035 higher.
			float needMid = (bounce [0].x + bounce [1].x + bounce [2].x + bounce [3].x + bounce [4].x) * 0.2f;
														if (Auto_camera.FirstPerson && is_Me) {
															needMid += 0.035f;
														}

			// Only y is replaced, so MovePosition keeps the ship's x and z.
			Position.y = needMid;

			MyRigid.MovePosition (Position);

			//ROTATION X
			float A = ShipHeight*2 + 0.1f;
			// Pitch comes from the ahead and behind springs, scaled by 0.6, across the full probe
			// span A, via H_math.GetAngle2D scaled by Rad2Deg.
			float BetaB = bounce [2].x * 0.6f;
			float BetaC = bounce [1].x * 0.6f;
			float angle1 = H_math.GetAngle2D (A, BetaB, 0, BetaC) * Mathf.Rad2Deg;
			WavesRotationX = angle1;

			//ROTATION Y
			float a = bounce [4].x*0.3f;
			float b = 0.44f;
			float c = bounce [3].x*0.3f;
			float angle = (H_math.GetAngle2D(a,b,c,0) * Mathf.Rad2Deg);

			// Roll uses the two side springs over a 0.44 base and is eased toward the new angle by
			// H_math.Flow, not set at once.
			H_math.Flow (ref WavesRotationY, angle, 1, 2, false);

			//Corection to steering
			if (ParamsLink.CaseIndex == 8) {
				WavesRotationX = 90;
				WavesRotationY = 0;
			}

			//Set visual
			float SinFloat = Mathf.Sin (Waves) * (Ship_CurrentSpeed + 0.3f);
			// The rocking amplitude grows with Ship_CurrentSpeed and has a 0.3 floor, so a stopped
			// ship still sways by ±0.3 on this axis.
			MyVisualTransform.localRotation = Quaternion.Euler (WavesRotationX + SinFloat, 0, SinFloat * 0.2f);

			// The sinking tilt grows with sinkin, times SinkinFront and SinkinLeft, times 20.
			MyNewVisualTransform.localRotation = Quaternion.Euler (
				sinkin * SinkinFront * 20,
				-sinkin * SinkinLeft * 20,
				-RotationAngular + WavesRotationY
			);

			//Destroing
			if (ParamsLink.CaseIndex == 8) { 
				// CaseIndex 8 is removed once sinkin passes 3.7 (0.85*2+2), about 185 seconds at
				// 0.02 per second. Other ships are removed past 0.85, about 42 seconds; the
				// player's ship triggers game over past 0.3.
				if (sinkin > 0.85f*2 + 2) {
					if (MyMarker != null) {
						Destroy (MyMarker);
					}
					Destroy (gameObject);
				}
			} else if ((is_Me && sinkin > 0.3f) || (is_Me == false && sinkin > 0.85f)) {
				if (is_Me) {
					#region GAME_OVER
					// With TUT.TUT_enabled, sinkin is reset to 0.3 on every crossing, so the
					// player's ship hovers at the limit instead of ending the game.
					if (TUT.TUT_enabled) {
						sinkin = 0.3f;
					} else {
						// The lambda runs as ShowMap's callback: it clears the open world, shows
						// the loser message and saves. Achievement 64 unlocks at once.
						H_Core.H_delegate OnMapReload = new H_Core.H_delegate (() => {
							NewGlobalMap.singletone.ClearOpenWorld ();
							H_Message.ShowMessage ("loser_text", "ok", null);
							H_Core.GLOBAL_SAVE (true, true, true, true);
						});
						NewGlobalMap.singletone.ShowMap (true, OnMapReload,true);
						H_Achieves.UnlockAchieve( 64 );
					}
					#endregion
				} else {
					if (MyMarker != null) {
						Destroy (MyMarker);
					}
					Destroy (gameObject);
				}
			}
			//==================
			#endregion
		}


		#region SWIMMING
		// Swimming runs only for a ship that is not defeated, while no battle-map UI is shown (or
		// the UI singleton is missing). It also resets any sinkin to 0.
		if(!DEFEATED && (NEW_UI_aditional.singletne == null || !NEW_UI_aditional.singletne.UI_BattleMap.activeSelf))
		{
			sinkin = 0;

			//Position
			Vector3 Position = MyTransform.position;
			float ShipHeight = 0.45f + (ParamsLink.CaseIndex * 0.025f);

			Vector3 PointCenter = transform.position + Vector3.zero;
			Vector3 PointBack 	= PointCenter - (transform.forward * (ShipHeight+0.1f));
			Vector3 PointFront 	= PointCenter + (transform.forward * ShipHeight);
			Vector3 PointLeft 	= PointCenter - (transform.right * 0.22f);
			Vector3 PointRight 	= PointCenter + (transform.right * 0.22f);

			// Four inner probes at half spacing: PointCenter2 lies half the behind distance back,
			// PointBack2 half the ahead distance forward, and the side pair sits 0.11 out.
			Vector3 PointCenter2 	= PointCenter 	- (transform.forward * (ShipHeight+0.1f)) * 0.5f;
			Vector3 PointBack2 	= PointCenter 		+ (transform.forward * ShipHeight) * 0.5f;
			Vector3 PointLeft2 	= PointCenter 		- (transform.right * 0.11f);
			Vector3 PointRight2 	= PointCenter 		+ (transform.right * 0.11f);

			height [0] = SeaHeightGrid.singletone.GetDepth_Point (PointCenter.x	,	PointCenter.z) + 0.025f;
			height [1] = SeaHeightGrid.singletone.GetDepth_Point (PointBack.x	,	PointBack.z) + 0.025f;
			height [2] = SeaHeightGrid.singletone.GetDepth_Point (PointFront.x	,	PointFront.z) + 0.025f;
			height [3] = SeaHeightGrid.singletone.GetDepth_Point (PointLeft.x	,	PointLeft.z) + 0.025f;
			height [4] = SeaHeightGrid.singletone.GetDepth_Point (PointRight.x	,	PointRight.z) + 0.025f;

			height [5] = SeaHeightGrid.singletone.GetDepth_Point (PointCenter2.x,	PointCenter2.z) + 0.025f;
			height [6] = SeaHeightGrid.singletone.GetDepth_Point (PointBack2.x	,	PointBack2.z) + 0.025f;
			height [7] = SeaHeightGrid.singletone.GetDepth_Point (PointLeft2.x	,	PointLeft2.z) + 0.025f;
			height [8] = SeaHeightGrid.singletone.GetDepth_Point (PointRight2.x	,	PointRight2.z) + 0.025f;

			// The same spring as in the sinking branch, over all nine probes.
			for (int w = 0; w < 9; w++) {
				if (bounce [w].x < height [w]) {
					bounce [w].y += Time.deltaTime * 0.3f;
					bounce [w].x += bounce [w].y * Time.deltaTime;
					if (bounce [w].x >= height [w]) {
						bounce [w].y *= 0.6f;
					}
				} else {
					bounce [w].y -= Time.deltaTime * 0.4f;
					bounce [w].x += bounce [w].y * Time.deltaTime;
					if (bounce [w].x < height [w]) {
						bounce [w].y *= 0.3f;
					}
				}
			}
			// The centre probe is left out; the other eight are averaged with the factor 0.125.
			float needMid = (bounce [1].x + bounce [2].x + bounce [3].x + bounce [4].x + bounce [5].x + bounce [6].x + bounce [7].x + bounce [8].x) * 0.125f;
			// The player's ship rides 0.035 higher while the skill UI is open, in first person, or
			// while boarding with the result panel hidden; && binds before ||.
			if ((NEW_UI_aditional.singletne != null && NEW_UI_aditional.singletne.UI_conf_skill.activeSelf)
					|| 	(Auto_camera.FirstPerson 
							|| UnderAbordage != null && !NewControlling.singletone.BoardingResult.activeSelf
					)
				) {
				if (is_Me) {
					needMid += 0.035f;
				}
			}
			//PINK to Folow YELLOW
			if (is_Me == false && UnderAbordage != null && UnderAbordage.is_Me && !NewControlling.singletone.BoardingResult.activeSelf){
				ChangeZwhileBoarding = BoardingMAIN._Crew[0].transform.position.y - UnderAbordage.BoardingMAIN._Crew[0].transform.position.y;
				if (ChangeZwhileBoarding < 0.005f) {
					Position.y += 0.01f * Time.deltaTime;
				} else if (ChangeZwhileBoarding > 0.005f) {
					Position.y -= 0.01f * Time.deltaTime;
				}
			} else {
				// Every other case eases smoothMID toward the wave mean and uses it as the height.
				H_math.Flow (ref smoothMID, needMid, 2, 3, false);
				Position.y = smoothMID;
			}


			MyRigid.MovePosition (Position);


//WaveRotation (x=XZ & y=ZX)
//roll
				float A = ShipHeight*2 + 0.1f;
				// Pitch blends the full bow–stern span with the half-span inner probes. Normally
				// their mean is used; in skill view or boarding it is (sum+180)/4. With angles 2
				// and 4 that gives 3 normally, or 46.5.
				float BetaB = bounce [2].x * 0.6f;
				float BetaC = bounce [1].x * 0.6f;
				float angleA = H_math.GetAngle2D (A, BetaB, 0, BetaC) * Mathf.Rad2Deg;
				float B = ShipHeight + 0.05f;
				float AlphaA = bounce [6].x * 0.6f;
				float AlphaC = bounce [5].x * 0.6f;
				float angleB = H_math.GetAngle2D (B, AlphaA, 0, AlphaC) * Mathf.Rad2Deg;
				if ((is_Me == true && ((NEW_UI_aditional.singletne != null && NEW_UI_aditional.singletne.UI_conf_skill.activeSelf) || (UnderAbordage != null && !NewControlling.singletone.BoardingResult.activeSelf))) || (UnderAbordage != null && UnderAbordage.is_Me && !NewControlling.singletone.BoardingResult.activeSelf)) {
					WavesRotationX = (angleA+angleB+180)*0.25f;
				} else {
					WavesRotationX = (angleA+angleB)*0.5f;
				}
					//ROTATION Y
					float a = bounce [4].x*0.3f;
					float b = 0.44f;
					float c = bounce [3].x*0.3f;
					float angle = (H_math.GetAngle2D(a,b,c,0) * Mathf.Rad2Deg);
					float a2 = bounce [8].x*0.3f;
					float b2 = 0.22f;
					float c2 = bounce [7].x*0.3f;
					float angle2 = (H_math.GetAngle2D(a2,b2,c2,0) * Mathf.Rad2Deg);
				if ((is_Me == true && ((NEW_UI_aditional.singletne != null && NEW_UI_aditional.singletne.UI_conf_skill.activeSelf) || (UnderAbordage != null && !NewControlling.singletone.BoardingResult.activeSelf))) || (UnderAbordage != null && UnderAbordage.is_Me && !NewControlling.singletone.BoardingResult.activeSelf)) {
					H_math.Flow (ref WavesRotationY, (angle+angle2)*0.5f, 1, 2, false);
				} else {
					H_math.Flow (ref WavesRotationY, (angle+angle2)*0.1f, 1, 2, false);
				}

			//Corection to steering
			if (ParamsLink.CaseIndex == 8) {
				WavesRotationX = 90;
				WavesRotationY = 0;
			}
			//Movement Speed
			float SPEED = Ship_CurrentSpeed;

			if (is_Me) {
				if (ConfigPanel.GRUZOPODJOMmul == 0 && NEW_UI_aditional.singletne != null && NEW_UI_aditional.singletne.UI_fight.activeSelf) {
					if (Journal.rabbit > 100) {
						SPEED *= (ConfigPanel.__Speed+3)*(0.7f + ConfigPanel.Efective_Parus*0.3f)*0.07f*0.2f;
					} else {
						SPEED *= ConfigPanel.__Speed*(0.7f + ConfigPanel.Efective_Parus*0.3f)*0.07f*0.2f;
					}
				} else {
					if (Journal.rabbit > 100) {
						SPEED *= (ConfigPanel.__Speed+3)*(0.7f + ConfigPanel.Efective_Parus*0.3f)*0.07f*ConfigPanel.GRUZOPODJOMmul;
					} else {
						SPEED *= ConfigPanel.__Speed*(0.7f + ConfigPanel.Efective_Parus*0.3f)*0.07f*ConfigPanel.GRUZOPODJOMmul;
					}
				}
			} else {
				SPEED *= ParamsLink.Base_Speed*0.07f;
			}

			// The debuffs stack by product: freeze with slow leaves 0.06 of the speed.
			if (debuf_P_freez) {
				SPEED *= 0.1f;
			}
			if (debuf_P_slow) {
				SPEED *= 0.6f;
			}



			//GLOBAL!!! SUPPER _!_!_!_!_!_!
			float crct = transform.position.x + NewGlobalMap.OFFSET.x + (transform.position.z + NewGlobalMap.OFFSET.z); 

			float addMINUS = 0;
			// The wind direction in degrees is the sum of the global x and z coordinates. wnf is 1
			// when the heading matches it and 0 when opposite, so addMINUS ranges from 0.6 to 1.1:
			// 90° off gives 0.85.
			float angle_current_wind = Mathf.DeltaAngle(Ship_RotationCurr360, crct);
			float wnf = (1f - (Mathf.Abs(angle_current_wind) / 180f));

			addMINUS = (1-wnf*0.5f) + 0.1f;
			
			if (is_Me) {
				// The player's wind factor is published on NewControlling, and the wind arrow
				// turns by the angle difference minus 180.
				NewControlling.Player_Wind_Affect_keeper = addMINUS;
				//WIND ARROW
				windArrowDirection.localRotation = Quaternion.Euler (0,angle_current_wind - 180,0);
			}


			// The thrust mode depends on state. With OctoOnMe it is ×5 force with turning ×0.8;
			// with Artef_speedUP it is ×64 force with turning ×10; otherwise ×25 force with
			// turning ×7.25. Force pushes along local −z, and no torque is applied while
			// UnderAbordage is set.
			if (OctoOnMe != null) {
				float ManeurTemp = Ship_RotationChange * (Ship_CurrentSpeed * 0.7f + 0.3f);
				if (is_Me) {
					ManeurTemp *= ConfigPanel.__Maneur*(0.5f + ConfigPanel.Efective_Parus*0.5f) * 0.1f;
				} else {
					ManeurTemp *= ParamsLink.Base_Maneur*0.1f;
				}
				ManeurTemp *= 0.8f;
				MyRigid.AddRelativeForce (0, 0, -SPEED * Time.deltaTime * 5f * addMINUS, ForceMode.VelocityChange);
				if (UnderAbordage == null) {
					MyRigid.AddRelativeTorque (0, ManeurTemp*Time.deltaTime, 0, ForceMode.VelocityChange);
				}
			} else {
				if (Artef_speedUP > 0) {
					float ManeurTemp = Ship_RotationChange * (Ship_CurrentSpeed * 0.7f + 0.3f);
					if (is_Me) {
						ManeurTemp *= ConfigPanel.__Maneur*(0.5f + ConfigPanel.Efective_Parus*0.5f) * 0.1f;
					} else {
						ManeurTemp *= ParamsLink.Base_Maneur*0.1f;
					}
					ManeurTemp *= 10;
					if (is_Me == false && debuf_P_freez) {
						ManeurTemp *= 0.3f;
					}
					MyRigid.AddRelativeForce (0, 0, -SPEED * Time.deltaTime * 64f * addMINUS, ForceMode.VelocityChange);
					if (UnderAbordage == null) {
						MyRigid.AddRelativeTorque (0, ManeurTemp*Time.deltaTime, 0, ForceMode.VelocityChange);
					}
				} else {
					float ManeurTemp = Ship_RotationChange * (Ship_CurrentSpeed * 0.7f + 0.3f);
					if (is_Me) {
						if (Journal.rabbit > 100) {
							ManeurTemp *= (ConfigPanel.__Maneur+2)*(0.5f + ConfigPanel.Efective_Parus*0.5f) * 0.1f;
						} else {
							ManeurTemp *= ConfigPanel.__Maneur*(0.5f + ConfigPanel.Efective_Parus*0.5f) * 0.1f;
						}
					} else {
						ManeurTemp *= ParamsLink.Base_Maneur*0.1f;
					}
					ManeurTemp *= 7.25f;
					if (is_Me == false && debuf_P_freez) {
						ManeurTemp *= 0.3f;
					}
					
					float TUT_SLOW = Time.deltaTime;
					// Under these TUT flags with SystemSlowMo at 1, a fixed 0.04 step replaces
					// deltaTime, so the push stays the same whatever the frame time.
					if(TUT.TUT_enabled && TUT.newTUT_visual2 && !TUT.TUT_shooting && H_Core.SystemSlowMo == 1) {
						TUT_SLOW = 0.04f;
					}
					MyRigid.AddRelativeForce (0, 0, -SPEED * TUT_SLOW  *25f * addMINUS, ForceMode.VelocityChange);
					if (UnderAbordage == null) {
						MyRigid.AddRelativeTorque (0, ManeurTemp*TUT_SLOW, 0, ForceMode.VelocityChange);
					}
				}
			}
			if (Artef_Rotor > 0 && UnderAbordage == null) {
				// Artef_Rotor adds a constant spin of 24·deltaTime per frame on top of steering,
				// unless boarding.
				MyRigid.AddRelativeTorque (0, 24f*Time.deltaTime, 0, ForceMode.VelocityChange);
			}

		

			// Heading is cached in degrees and radians; the checks keep the radian value in (0,
			// H_math.PI2], so a heading of exactly 0 becomes H_math.PI2.
			Ship_RotationCurr360 = MyTransform.rotation.eulerAngles.y;
			Ship_RotationCurr = Ship_RotationCurr360 / 180f * H_math.PI;
			//Fix it for LERP
			if (Ship_RotationCurr > H_math.PI2) {
				Ship_RotationCurr -= H_math.PI2;
			}
			if (Ship_RotationCurr <= 0) {
				Ship_RotationCurr += H_math.PI2;
			}
			if (Ship_RotationCurr > H_math.PI2) {
				Ship_RotationCurr -= H_math.PI2;
			}
			if (Ship_RotationCurr <= 0) {
				Ship_RotationCurr += H_math.PI2;
			}


			//Set visual
			float SinFloat = Mathf.Sin (Waves) * (Ship_CurrentSpeed + 0.3f);
			MyVisualTransform.localRotation = Quaternion.Euler (WavesRotationX + SinFloat, 0, SinFloat * 0.2f);

			// While afloat this transform carries only yaw, with no sinking tilt.
			MyNewVisualTransform.localRotation = Quaternion.Euler (0, 0,-RotationAngular + WavesRotationY);


		}
		#endregion


		// A defeated ship's marker is removed on every call, whichever branch ran.
		if(DEFEATED && MyMarker!=null) {
			Destroy (MyMarker);
		}
	}

	public void SetFlag(int index, bool frac) {
		// Flags change only with at least two shoot points, and only for a non-negative index that
		// differs from the stored one. Up to three 100s are removed for display, so 205 shows 5. A
		// faction change also updates the map marker's H_Flag children 3 and 4 for the player.
		// FlagsArray slot 1 shows the faction, all other slots the type flag.
		if (MyShootPoints.childCount > 1) {	// min 2 points for flag correcting!
			int AbsoluteIndex = index;
			if (AbsoluteIndex >= 100) { 
				AbsoluteIndex -= 100;
			}
			if (AbsoluteIndex >= 100) { 
				AbsoluteIndex -= 100;
			}
			if (AbsoluteIndex >= 100) { 
				AbsoluteIndex -= 100;
			}
			if ((frac == true && FracIndex != index) || (frac == false && FlagIndex != index)) {
				if (index >= 0) {
					//Set global anyway
					if (frac) {
						//Set frac index
						FracIndex = index;
					}
					//!!!!!!!!!!!!!!!!!!!!!!!!!! REFRESH LOCAL PLAYER FRACTION NOTE!
					if (frac && is_Me) {
						(NewGlobalMap.singletone.ShipPoint.GetChild (0).GetChild(3)).GetComponent<H_Flag>().SetFlag (index);
						(NewGlobalMap.singletone.ShipPoint.GetChild (0).GetChild(4)).GetComponent<H_Flag>().SetFlag (index);
					}
					if (!frac) {
						//Set type index
						FlagIndex = index;
					}
					for (int i = 0; i < FlagsArray.Length; i++) {
						//Set on native
						if (i == 1 && frac) {
							FlagsArray [i].SetFlag (AbsoluteIndex);
						} 
						else if (!frac && i != 1) {
							FlagsArray [i].SetFlag (AbsoluteIndex);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// A non-negative, changed index selects a texture from HerbListIconsAsTextures; it must be a
	/// valid entry there. The texture goes into the sail material's _DetailAlbedoMap.
	/// </summary>
	public void SetHerb(int index) {
		if(HerbIndex != index && index >= 0) {
			HerbIndex = index;
			if(ParusesRenderer) {
				ParusesRenderer.material.SetTexture ("_DetailAlbedoMap", ConfigPanel.Singleton.HerbListIconsAsTextures [index]);
			}
		}
	}
	/// <summary>
	/// The material from Ship_Cases_Mtrl goes on the renderer at child path 0/0/0 and on
	/// NotFirstPerson if present; the index must be valid for that array.
	/// </summary>
	public void SetCaseColor(int index) {
		if(CaseColor != index && index >= 0) {
			CaseColor = index;
			transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Renderer>().material = T_Core.MySelf.Ship_Cases_Mtrl[CaseColor];
			if (NotFirstPerson != null) {
				NotFirstPerson.GetComponent<Renderer>().material = T_Core.MySelf.Ship_Cases_Mtrl[CaseColor];
			}
		}
	}
	/// <summary>
	/// Only the entry equal to index is shown; an out-of-range index such as -1 hides them all. On
	/// non-player AI ships the other entries are destroyed, not just hidden.
	/// </summary>
	public void SetDecor_Aura(int index) {
		if (DecoInx_Aura != index) {
			for (int i = 0; i < Decor_AURA.Length; i++) {
				Decor_AURA [i].SetActive (	index == i 		);
				if (!is_Me && index != i && is_AI) {
					Destroy (Decor_AURA [i]);	//Save memory on AI GameObject
				}
			}
			DecoInx_Aura = index;
		}
	}
	/// <summary>
	/// Same scheme as SetDecor_Aura, applied to Decor_WATR and DecoInx_Watr.
	/// </summary>
	public void SetDecor_Water(int index) {
		if (DecoInx_Watr != index) {
			for (int i = 0; i < Decor_WATR.Length; i++) {
				Decor_WATR [i].SetActive (	index == i 		);
				if (!is_Me && index != i && is_AI) {
					Destroy (Decor_WATR [i]);
				}
			}
			DecoInx_Watr = index;
		}
	}
	/// <summary>
	/// Same scheme as SetDecor_Aura, applied to Decor_PTCH and DecoInx_Path.
	/// </summary>
	public void SetDecor_Patch(int index) { 
		if (DecoInx_Path != index) {
			for (int i = 0; i < Decor_PTCH.Length; i++) {
				Decor_PTCH [i].SetActive (	index == i 		);
				if (!is_Me && index != i && is_AI) {
					Destroy (Decor_PTCH [i]);
				}
			}
			DecoInx_Path = index;
		}
	}
	/// <summary>
	/// Same scheme as SetDecor_Aura, applied to Decor_BORT and DecoInx_Bort.
	/// </summary>
	public void SetDecor_Bort(int index) {
		if (DecoInx_Bort != index) {
			for (int i = 0; i < Decor_BORT.Length; i++) {
				Decor_BORT [i].SetActive (	index == i 		);
				if (!is_Me && index != i && is_AI) {
					Destroy (Decor_BORT [i]);
				}
			}
			DecoInx_Bort = index;
		}
	}
	/// <summary>
	/// Same scheme as SetDecor_Aura, applied to Decor_NOSE and DecoInx_Nose.
	/// </summary>
	public void SetDecor_Nose(int index) {
		if (DecoInx_Nose != index) {
			for (int i = 0; i < Decor_NOSE.Length; i++) {
				Decor_NOSE [i].SetActive (	index == i 		);
				if (!is_Me && index != i && is_AI) {
					Destroy (Decor_NOSE [i]);
				}
			}
			DecoInx_Nose = index;
		}
	}



	/// <summary>
	/// Enemies are ships whose FracIndex differs by more than 50. Each match closer than minDst
	/// lowers minDst, so the result is the closest one inside the starting range, or null. Escaped
	/// ships are skipped unless SearchEscaped is set, and towers unless AlsoSearchTowersAndForts is
	/// set. Defeated ships are always skipped, and octopused ones when IgnoreOctopused is set.
	/// </summary>
	public void FindNearesShip (bool AlsoSearchTowersAndForts, float minDst = 110, bool IgnoreOctopused = false, bool SearchEscaped = false) {
		NearestEnemyShip = null;
		foreach (GameObject i in ShipsArray) {
			if (i != gameObject && i.activeInHierarchy ) {
				Ship ship_Script = i.GetComponent <Ship>();
				if ((SearchEscaped || !ship_Script.ESC_SURREND)
					&& !ship_Script.DEFEATED 
					&& (Mathf.Abs (FracIndex - ship_Script.FracIndex) > 50) 
				    && ((!ship_Script.IsTower || AlsoSearchTowersAndForts) && (!IgnoreOctopused || ship_Script.OctoOnMe == null))
				) {
					float MyDST = H_math.FindDistance2D_opt (new Vector2 (MyTransform.position.x, MyTransform.position.z), new Vector2 (i.transform.position.x, i.transform.position.z));
					if (MyDST < minDst) {
						minDst = MyDST;
						NearestEnemyShip = ship_Script;
						NearestEnemyShip_dst = minDst;
					}
				}
			}
		}
	}
	/// <summary>
	/// Returns the first active non-tower ship, in ShipsArray order, that is at least minDst away,
	/// not the farthest; null if none is.
	/// </summary>
	public GameObject FindFarShip (float minDst = 110) {
		foreach (GameObject i in ShipsArray) {
			if (i != gameObject && i.activeInHierarchy  && i.GetComponent<Ship>().IsTower == false) {
				float MyDST = H_math.FindDistance2D_opt (new Vector2 (MyTransform.position.x, MyTransform.position.z), new Vector2 (i.transform.position.x, i.transform.position.z));
				if (MyDST >= minDst) {
					return i;
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Returns the first ship in array order within minDst, not the nearest, whose FracIndex
	/// differs by under 50 and which is non-AI, undefeated and not escaped. A gap of exactly 50
	/// counts as neither ally nor enemy.
	/// </summary>
	public Ship FindNearesAllay (float minDst = 110) {
		foreach (GameObject i in ShipsArray) {
			if (i != gameObject && i.activeSelf && Mathf.Abs (FracIndex - i.GetComponent<Ship>().FracIndex) < 50 && i.GetComponent<Ship>().is_AI == false && !i.GetComponent<Ship>().DEFEATED && !i.GetComponent<Ship>().ESC_SURREND) {
				float MyDST = H_math.FindDistance2D_opt (new Vector2 (MyTransform.position.x, MyTransform.position.z), new Vector2 (i.transform.position.x, i.transform.position.z));
				if (MyDST < minDst) {
					return i.GetComponent<Ship>();
				}
			}
		}
		return null;
	}
}
