/*
 * Fires broadside volleys from one ship at the first target on its left and right sides, then
 * tears the ship's scene objects down when it is destroyed. CTRL_Shoot chooses the ball prefab
 * from the Tovar's index and runs the same steps for each side. For each side it gates the shot,
 * sets the volley size, builds a precision percentage, records player statistics and sends a
 * network call. It then passes the result to FillCanonBalls, which creates the balls and sums the
 * expected damage. DesroyObj runs from OnDestroy and removes the linked and child objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class Ship : MonoBehaviour{

	//***************************************************************************************

	public int CTRL_Shoot(Tovar CanonTovar, bool LeftBort = true, bool RightBort = true, float Prec_mul = 1, bool SendMultiplayer = true, float MultiplayerPrecission = -1, int ShootCount = -1)
	{
		// An out-of-range index returns 0 before either side is checked. CanonBall_pref is a
		// shared field that FillCanonBalls reads later, so it must be set before any volley is
		// filled.
		if(CanonTovar._UnvrsalSysIndex < T_Core.MySelf.AllSnarTypeList.Length)
		{
			CanonBall_pref = T_Core.MySelf.AllSnarTypeList[CanonTovar._UnvrsalSysIndex];
		}
		else
		{
			return 0;
		}

		// The left side sets 1 and the right side sets -1. If both sides fire, the right side's -1
		// overwrites the left side's 1. If neither side fires, the result stays 0.
		int ShootResult = 0; // 0 - ferror	1 - success 	-1 - no side
	

		// The left side fires only if it has a first target that is not defeated and whose
		// FracIndex differs from this ship's by more than 50.
		if(LeftBort && Telegraph_LEFT.MyTargets[0] != null && !Telegraph_LEFT.MyTargets[0].DEFEATED &&  Mathf.Abs(Telegraph_LEFT.MyTargets[0].FracIndex - FracIndex) > 50)
		{
			// The cooldown is set before the boarding check, so it still applies when that check
			// returns 0.
			telegrCulldownL = 7;

			// If any left target is the ship this one is boarding with, the whole call returns 0
			// and no ball is created.
			if(UnderAbordage != null)
				{
					for(int i=0; i < Telegraph_LEFT.MyTargets.Length; i++ )
						if(Telegraph_LEFT.MyTargets[i] == UnderAbordage)
						{
							return 0;
						}
				}

			if(is_Me)
			{
				NewControlling.NoShootsYet = false;
				T_Core.MySelf.PutTeamScreem(transform.position);
				NewControlling.SelectedAmunition_indexDEC = NewControlling.SelectedAmunition_index;
			}

			// An explicit ShootCount takes priority over the player's config, then ParamsLink,
			// then MyShootPointCount. The ParamsLink branch leaves ZalpLeftMAX unchanged.
			if(ShootCount != -1)
			{
				ZalpLeft =  ZalpLeftMAX =  ShootCount;
			}
			else
			if(is_Me)
				ZalpLeft =  ZalpLeftMAX =  ConfigPanel.__CanonsShootCount;
			else
			if(ParamsLink != null)
				ZalpLeft = ParamsLink.Base_Shoot_count;
			else
				ZalpLeft =  ZalpLeftMAX =  MyShootPointCount;


			ZalpLeft_CANON_TOVAR = CanonTovar;

			int TrirueOffset = 0;

			// Towers skip the angle penalty, so TrirueOffset stays 0 for them.
			if(!Telegraph_LEFT.MyTargets[0].IsTower)
			{

				float TargetsDir = Telegraph_LEFT.MyTargets[0].Ship_RotationCurr;
				float MeDir = Ship_RotationCurr;
				float MeDir_Bort = Ship_RotationCurr - H_math.PI;

				int TargetOffset = 0;
				int TargetOffsetBORT = 0;


				// Each of the four calls that returns nonzero adds to the penalty. The first three
				// add 5 each and the last adds 15, so each sum runs from 0 to 30.
				float angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir, TargetsDir, 0.2617994f);
				if(angl != 0) TargetOffset += 5; // from nose
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir, TargetsDir, 0.61086524f);
				if(angl != 0) TargetOffset += 5; // from nose
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir, TargetsDir, 0.87266463f);
				if(angl != 0) TargetOffset += 5; // from nose
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir, TargetsDir, 1.9198622f);
				if(angl != 0) TargetOffset += 15; // front


				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir_Bort, TargetsDir, 0.2617994f);
				if(angl != 0) TargetOffsetBORT += 5; // from nose
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir_Bort, TargetsDir, 0.61086524f);	
				if(angl != 0) TargetOffsetBORT += 5; // front
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir_Bort, TargetsDir, 0.87266463f);
				if(angl != 0) TargetOffsetBORT += 5; // front
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir_Bort, TargetsDir, 1.9198622f);
				if(angl != 0) TargetOffsetBORT += 15; // perpendicular


				TrirueOffset = 0;

				// The second check compares the bow/stern sum with a value that has already been
				// divided. For example, TargetOffset 30 gives 10, and then TargetOffsetBORT 15 is
				// greater than 10, so the final value is 5.
				if(TargetOffset > TrirueOffset)
					TrirueOffset = TargetOffset / 3; // 3 winrate
				
				if(TargetOffsetBORT > TrirueOffset)
					TrirueOffset = TargetOffsetBORT / 3; // 3 winrate
			}

			if(is_Me) // statistic - ball == point shoot precission
			{
				Journal.Stat_Canonballs += ZalpLeft;

				if(CanonTovar._damage_TYPE == 1)
				{
					Journal.SNAKE_pois_canonb += ZalpLeft;
				}

				if(CanonTovar._damage_parus > CanonTovar._damage_case && CanonTovar._damage_parus > CanonTovar._damage_team)
				{
					Journal.SPIDER_knipp_canonb += ZalpLeft;
				}
			}


			// Zone 0 adds 20 and zone 2 subtracts 20. For example, ShootPrecission_z 60 with
			// offset 10 gives 70 in zone 0, 50 in zone 1 and 30 in zone 2.
			if(is_Me)
			{
				if(Telegraph_LEFT.MyTargZone[0] == 0) // работаем в данной вилке 0!
				{
					ZalpLeft_Precission =  ShootPrecission_z - TrirueOffset + 20;
				}
				else
				if(Telegraph_LEFT.MyTargZone[0] == 1)
				{
					ZalpLeft_Precission =  ShootPrecission_z - TrirueOffset;
				}
				else
				{
					// Any zone other than 0 or 1 lands here. Only zone 2 sets a new base; any
					// other zone keeps the value left from the previous volley. Every such zone
					// adds to HAWK_far_shoot and gets the +20 once Journal.hawk reaches 100.
					if(Telegraph_LEFT.MyTargZone[0] == 2)
					{
						ZalpLeft_Precission =  ShootPrecission_z - TrirueOffset - 20;
					}

					Journal.HAWK_far_shoot += ZalpLeft;

					if(Journal.hawk >= 100)
					{
						ZalpLeft_Precission += 20;
					}

				}
			}
			else
			{
				// For a ship that is not the player, a zone outside 0 to 2 leaves
				// ZalpLeft_Precission as it was before this call.
				if(Telegraph_LEFT.MyTargZone[0] == 0) // работаем в данной вилке 0!
				{
					ZalpLeft_Precission = (ShootPrecission_z ) - TrirueOffset + 20;
				}
				else
					if(Telegraph_LEFT.MyTargZone[0] == 1)
					{
						ZalpLeft_Precission = (ShootPrecission_z ) - TrirueOffset;
					}
					else
						if(Telegraph_LEFT.MyTargZone[0] == 2)
						{
							ZalpLeft_Precission = (ShootPrecission_z) - TrirueOffset - 20;
						}
			}


			// The target's _PrecissionOnUs is read as a percentage. For example, 50 × 0.01 × 80
			// gives 40. If the target is neither the player nor has a ParamsLink, the value is not
			// scaled.
			if(Telegraph_LEFT.MyTargets[0].is_Me)
				{
					ZalpLeft_Precission = ZalpLeft_Precission * 0.01f * ConfigPanel.__PrecissionOnUs;
				}
				else
				if(Telegraph_LEFT.MyTargets[0].ParamsLink != null)
				{
					ZalpLeft_Precission = ZalpLeft_Precission * 0.01f * Telegraph_LEFT.MyTargets[0].ParamsLink._PrecissionOnUs;
				}

			ZalpLeft_Precission *= Prec_mul;

			ZalpLeft_Precission *= WeatherController.WEA_PrecissinOffset;
			

			// A positive MultiplayerPrecission replaces all of the computed value, including the
			// weather and Prec_mul factors. The default -1 keeps the computed value.
			if(MultiplayerPrecission > 0)
				ZalpLeft_Precission = MultiplayerPrecission;


			if(is_Me)
			{
				// This adds the rounded share of the volley given by the precision. For example, 6
				// balls at 50 add 3.
				Journal.Stat_CanonballsMiss += Mathf.RoundToInt(ZalpLeft * 0.01f * ZalpLeft_Precission);
			}

			TargetLeft = Telegraph_LEFT.MyTargets[0].gameObject;

			// The bell plays only when the shared timer is at or below zero, and the timer is then
			// reset to 7, so volleys that follow close together stay silent.
			if(Telegraph_LEFT.MyTargets[0].is_Me)
			{
				if(T_Core.AlarmBellT <= 0)
				{
					T_Core.AlarmBellT =  7;
					H_Sound_Music.PlayClipAt(T_Core.MySelf.AlarmBell, Telegraph_LEFT.MyTargets[0].transform.position, UnityEngine.Random.Range(0.18f, 0.23f));
				}
			}



			ShootResult = 1;

			// The network call sends the precision after all the factors above and the volley
			// size, not the base values.
			if(SendMultiplayer && Telegraph_LEFT != null)
				H_Network.ShootRPC_call_Left(UniqueID, Telegraph_LEFT.MyTargets[0].UniqueID, CanonTovar._SysIndex, Telegraph_LEFT.MyTargZone[0], ZalpLeft_Precission, ZalpLeft);


			int realDamageDeal = 0;
			Ship target = TargetLeft.GetComponent<Ship>();

			// The damage comes from FillCanonBalls and only drives the popup. It is shown only to
			// the player, and only when it is above zero.
			FillCanonBalls(canonBallsLeft, ZalpLeft, ZalpLeft_Precission, ZalpLeft_CANON_TOVAR, target, out realDamageDeal);

			if (is_Me && realDamageDeal > 0)
			{
				ShowDamageDeal(realDamageDeal, target.MyMarker.transform);
			}
		}


		// Unlike the left side, this condition also checks that the telegraph itself is not null.
		if (RightBort && Telegraph_RIGHT != null && Telegraph_RIGHT.MyTargets[0] != null && !Telegraph_RIGHT.MyTargets[0].DEFEATED && Mathf.Abs(Telegraph_RIGHT.MyTargets[0].FracIndex - FracIndex) > 50)
		{
			telegrCulldownR = 7;

			if(UnderAbordage != null)
				{
					for(int i=0; i < Telegraph_RIGHT.MyTargets.Length; i++ )
						if(Telegraph_RIGHT.MyTargets[i] == UnderAbordage)
						{
							// This return also drops a 1 already set by the left side, even though
							// the left volley has already been filled.
							return 0;
						}
				}

			if(is_Me)
			{
				NewControlling.NoShootsYet = false;
				T_Core.MySelf.PutTeamScreem(transform.position);
				NewControlling.SelectedAmunition_indexDEC = NewControlling.SelectedAmunition_index;
			}

			if(ShootCount != -1)
			{
				ZalpRight =  ZalpRightMAX =  ShootCount;
			}
			else
			if(is_Me)
				ZalpRight =  ZalpRightMAX =  ConfigPanel.__CanonsShootCount;
			else
				if(ParamsLink != null)
					ZalpRight = ParamsLink.Base_Shoot_count;
				else
					ZalpRight =  ZalpRightMAX =  MyShootPointCount;



			ZalpRight_CANON_TOVAR = CanonTovar;

			int TrirueOffset = 0;


			if(!Telegraph_RIGHT.MyTargets[0].IsTower)
			{

				float TargetsDir = Telegraph_RIGHT.MyTargets[0].Ship_RotationCurr;
				float MeDir = Ship_RotationCurr;
				float MeDir_Bort = Ship_RotationCurr - H_math.PI;

				int TargetOffset = 0;
				int TargetOffsetBORT = 0;


				float angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir, TargetsDir, 0.2617994f);
				if(angl != 0) TargetOffset += 5; // from nose
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir, TargetsDir, 0.61086524f);
				if(angl != 0) TargetOffset += 5; // from nose
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir, TargetsDir, 0.87266463f);
				if(angl != 0) TargetOffset += 5; // from nose
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir, TargetsDir, 1.9198622f);
				if(angl != 0) TargetOffset += 15; // front


				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir_Bort, TargetsDir, 0.2617994f);
				if(angl != 0) TargetOffsetBORT += 5; // from nose
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir_Bort, TargetsDir, 0.61086524f);	
				if(angl != 0) TargetOffsetBORT += 5; // front
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir_Bort, TargetsDir, 0.87266463f);
				if(angl != 0) TargetOffsetBORT += 5; // front
				angl = H_math.AngularInterpol_RAD_noTimeFactor(MeDir_Bort, TargetsDir, 1.9198622f);
				if(angl != 0) TargetOffsetBORT += 15; // perpendicular


				TrirueOffset = 0;

				if(TargetOffset > TrirueOffset)
					TrirueOffset = TargetOffset / 3; // 3 winrate
				
				if(TargetOffsetBORT > TrirueOffset)
					TrirueOffset = TargetOffsetBORT / 3; // 3 winrate
			}


			if(is_Me)
			{
				Journal.Stat_Canonballs += ZalpRight;

				if(CanonTovar._damage_TYPE == 1)
					Journal.SNAKE_pois_canonb += ZalpRight;

				if(CanonTovar._damage_parus > CanonTovar._damage_case && CanonTovar._damage_parus > CanonTovar._damage_team)
				{
					Journal.SPIDER_knipp_canonb += ZalpRight;
				}
			}

			// This is the same precision ladder as the left side, except that HAWK_far_shoot and
			// the hawk bonus apply only to zone 2.
			if(is_Me)
			{
				if(Telegraph_RIGHT.MyTargZone[0] == 0)
				{
					ZalpRight_Precission =  ShootPrecission_z - TrirueOffset + 20;
				}
				else
				if(Telegraph_RIGHT.MyTargZone[0] == 1)
				{
					ZalpRight_Precission =  ShootPrecission_z - TrirueOffset;
				}
				else
				if(Telegraph_RIGHT.MyTargZone[0] == 2)
				{
					ZalpRight_Precission =  ShootPrecission_z - TrirueOffset - 20;
					Journal.HAWK_far_shoot += ZalpRight;

					if(Journal.hawk >= 100)
					{
						ZalpRight_Precission += 20;
					}
				}

			}
			else
			{
				if(Telegraph_RIGHT.MyTargZone[0] == 0)
				{
					ZalpRight_Precission = (ShootPrecission_z) - TrirueOffset + 20;
				}
				else
					if(Telegraph_RIGHT.MyTargZone[0] == 1)
					{
						ZalpRight_Precission = (ShootPrecission_z) - TrirueOffset;
					}
					else
						if(Telegraph_RIGHT.MyTargZone[0] == 2)
						{
							ZalpRight_Precission = (ShootPrecission_z) - TrirueOffset - 20;
						}
			}


			if(Telegraph_RIGHT.MyTargets[0].is_Me)
			{
				ZalpRight_Precission = ZalpRight_Precission * 0.01f * ConfigPanel.__PrecissionOnUs;
			}
			else
				if(Telegraph_RIGHT.MyTargets[0].ParamsLink != null)
				{
					ZalpRight_Precission = ZalpRight_Precission * 0.01f * Telegraph_RIGHT.MyTargets[0].ParamsLink._PrecissionOnUs;
				}

			ZalpRight_Precission *= Prec_mul;

			ZalpRight_Precission *= WeatherController.WEA_PrecissinOffset;

			if(MultiplayerPrecission > 0)
				ZalpRight_Precission = MultiplayerPrecission;


			if(is_Me)
			{
				Journal.Stat_CanonballsMiss += Mathf.RoundToInt(ZalpRight * 0.01f * ZalpRight_Precission);
			}

			TargetRight = Telegraph_RIGHT.MyTargets[0].gameObject;

			if(Telegraph_RIGHT.MyTargets[0].is_Me)
			{
				if(T_Core.AlarmBellT <= 0)
				{
					T_Core.AlarmBellT =  7;
					H_Sound_Music.PlayClipAt(T_Core.MySelf.AlarmBell, Telegraph_RIGHT.MyTargets[0].transform.position, UnityEngine.Random.Range(0.18f, 0.23f));
				}
			}


			// Setting -1 here means the right side's result is the one returned whenever both
			// sides fire.
			ShootResult = -1;

			if(SendMultiplayer && Telegraph_RIGHT != null)
				H_Network.ShootRPC_call_Right(UniqueID, Telegraph_RIGHT.MyTargets[0].UniqueID, CanonTovar._SysIndex, Telegraph_RIGHT.MyTargZone[0], ZalpRight_Precission, ZalpRight);


			int realDamageDeal = 0;
			Ship target = TargetRight.GetComponent<Ship>();

			FillCanonBalls(canonBallsRight, ZalpRight, ZalpRight_Precission, ZalpRight_CANON_TOVAR, target, out realDamageDeal);

			if (is_Me && realDamageDeal > 0)
			{
				ShowDamageDeal(realDamageDeal, target.MyMarker.transform);
			}
		}

		return ShootResult;
	}

	/// <summary>
	/// Clears and refills the side's list with zalpCount new balls. Each ball rolls against the
	/// precision as a percentage chance to hit, and damageDeal adds the case damage of every hit.
	/// The damage is summed when the balls are created.
	/// </summary>
	private void FillCanonBalls(List<CanonBall> canonBallsCollection, int zalpCount, float zalpPrecission, Tovar canonTovar, Ship target, out int damageDeal)
	{
		canonBallsCollection.Clear();
		damageDeal = 0;

		for (int i = 0; i < zalpCount; i++)
		{
			// Each ball is created from the prefab set by CTRL_Shoot and left inactive.
			CanonBall SingleBall = GameObject.Instantiate(CanonBall_pref).GetComponent<CanonBall>();
			SingleBall.gameObject.SetActive(false);

			SingleBall.Owner = this;
			SingleBall.CanonTovar = canonTovar;
			float RandPrecission		= zalpPrecission;

			// The player gets +15 against a target whose weak areas are spotted. BlindTimer then
			// overrides this, and everything else, with a flat 3.
			if(is_Me && target.Spoted_weak_areas)
			{
				RandPrecission += 15;
			}

			if(BlindTimer > 0)
			{
				RandPrecission = 3;
			}

			// A roll above the precision sends the ball to the water at the target. A precision of
			// 100 or more therefore always hits, and 0 or less nearly always misses.
			if(UnityEngine.Random.Range(0f, 100f) > RandPrecission)
			{ // Water
				SingleBall.FlyTo = target.transform;
				SingleBall.ToWater = true;
			}
			else
			{ // Hard
				// A hit aims at a random child of MyShootTargets, so that transform needs at least
				// one child. The integer Range excludes its upper bound, so every child can be
				// picked.
				Transform PointListParent = target.MyShootTargets;
				SingleBall.FlyTo			= PointListParent.GetChild(UnityEngine.Random.Range(0, PointListParent.childCount)).transform;
				SingleBall.FlyToMiss		= SingleBall.FlyTo.position;
				SingleBall.target			= target.gameObject;
				SingleBall.targetAsShip		= target;
				SingleBall.ToWater			= false;

				damageDeal += target.GetDmgCaseWithDefence(SingleBall.DamageCase);
			}

			canonBallsCollection.Add(SingleBall);
		}
	}

	private void ShowDamageDeal(int damageDeal, Transform parent)
	{
		// Shows the number in red, offset from the marker by (0, 30, -75).
		H_Message.ShowPopupMessage(damageDeal.ToString(), Color.red, parent, new Vector3(0, 30, -75));
	}

	/// <summary>
	/// Destroys the telegraphs, marker, boarding objects, ropes, decor and every child of this
	/// GameObject, and refreshes the ship list. Each reference is null-checked, so a ship missing
	/// any of these parts is still handled.
	/// </summary>
	public void DesroyObj()
	{
		if(Telegraph_LEFT != null)
		{ Destroy(Telegraph_LEFT.gameObject); }
		
		if(Telegraph_RIGHT != null)
		{ Destroy(Telegraph_RIGHT.gameObject); }

		if(MyMarker != null)
		{ Destroy(MyMarker); }
		
		// RecalcShipList runs between the marker and boarding removals.
		RecalcShipList();

		if (BoardingMAIN != null)
		{ Destroy(BoardingMAIN.gameObject); }


		// Unity's Destroy takes effect later, so childCount does not shrink during this loop and
		// every index stays valid.
		for(int i=0; i < gameObject.transform.childCount; i++)
		{
			Destroy(gameObject.transform.GetChild(i).gameObject);
		}


		if(Ropes != null)
		{
			Destroy(Ropes.gameObject);
		}

		if(RopesAditional != null)
		{
			Destroy(RopesAditional.gameObject);
		}

		if(CanonsCuted != null)
		{
			Destroy(CanonsCuted.gameObject);
		}
		
		if(RopesBoarding != null)
		{
			Destroy(RopesBoarding.gameObject);
		}

		if(WaterSplashBlock != null)
		{
			Destroy(WaterSplashBlock.gameObject);
		}

		if(BoardingArea1 != null)
		{
			Destroy(BoardingArea1.gameObject);
		}

		if(BoardingArea2 != null)
		{
			Destroy(BoardingArea2.gameObject);
		}

		if(FirstPerson != null)
		{
			Destroy(FirstPerson.gameObject);
		}

		if(NotFirstPerson != null)
		{
			Destroy(NotFirstPerson.gameObject);
		}

		if(PirateOnShip != null)
		{
			Destroy(PirateOnShip.gameObject);
		}

		// Each decor array may be null, and so may any entry in it; both cases are skipped.
		if(Decor_NOSE != null)
		{
			for(int i=0; i < Decor_NOSE.Length; i++)
				if(Decor_NOSE[i] != null)
				{
					Destroy(Decor_NOSE[i].gameObject);
				}
		}
		
		if(Decor_BORT != null)
		{
			for(int i=0; i < Decor_BORT.Length; i++)
				if(Decor_BORT[i] != null)
				{
					Destroy(Decor_BORT[i].gameObject);
				}
		}

		if(Decor_AURA != null)
		{
			for(int i=0; i < Decor_AURA.Length; i++)
				if(Decor_AURA[i] != null)
				{
					Destroy(Decor_AURA[i].gameObject);
				}
		}

		if(Decor_WATR != null)
		{
			for(int i=0; i < Decor_WATR.Length; i++)
				if(Decor_WATR[i] != null)
				{
					Destroy(Decor_WATR[i].gameObject);
				}
		}

		if(Decor_PTCH != null)
		{
			for(int i=0; i < Decor_PTCH.Length; i++)
				if(Decor_PTCH[i] != null)
				{
					Destroy(Decor_PTCH[i].gameObject);
				}
		} 

		// This forces a full garbage collection every time a ship is torn down.
		GC.Collect();
	}


	void OnDestroy()
	{
		DesroyObj();
	}

	/// <summary>
	/// Sets layer 1 on every descendant by recursing into each child. The transform passed in keeps
	/// its own layer.
	/// </summary>
	void changeLayer(Transform go)
	{
		for(int i=0; i < go.childCount; i++)
			{
				go.GetChild(i).gameObject.layer = 1;
				changeLayer(go.GetChild(i).transform); // repeat all
			}

	}
}
