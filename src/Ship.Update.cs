/*
 * Runs the per-frame simulation for one ship instance, whether it is the local player's (is_Me),
 * AI-driven (is_AI), a remote copy, or a tower (IsTower). The order is: refresh night lights,
 * count down the player's artefact cooldowns, then count down every active artefact effect and
 * apply the ones that act each frame. It then picks the boarding side, runs a 0.1 s status tick,
 * runs AI artefact use and steering (or tower aiming), handles fire, and runs broadside reload,
 * aiming and shooting. It finishes by spawning volley balls, updating markers and interpolating
 * network sync. Two pulse fields, Artef_01_period and FireFreq, are reset to exactly 0 on their
 * tick, and later blocks act only in that frame.
 */
using UnityEngine;

public partial class Ship : MonoBehaviour
{
	private void Update()
	{
		// Preview instances return here, before any timer, effect, AI or sync step runs.
		if (is_Preview)
		{
			return;
		}
		// The lights are rechecked only once every 3 s through the WindFreq countdown, and only
		// while the global map is hidden.
		if (!NewGlobalMap.MapShowed)
		{
			WindFreq -= Time.deltaTime;
			if (WindFreq < 0f)
			{
				WindFreq = 3f;
				if (MyNightLightsPFX != null)
				{
					// The night window wraps past midnight: DayProc 22 or 5 turns lights on,
					// DayProc 12 turns them off.
					MyNightLightsPFX.enableEmission = (NewGlobalMap.DayProc > 20f || NewGlobalMap.DayProc < 8f);
				}
				if (is_Me && MyNightLight != null)
				{
					MyNightLight.enabled = (NewGlobalMap.DayProc > 20f || NewGlobalMap.DayProc < 8f);
				}
			}
		}
		if (is_Me)
		{
			// Player only: each of the first ArtefactsLimit slots runs its own cooldown, so
			// ConfigPanel.ArtefactACTIVATION and the cooldown labels need at least that many
			// entries.
			for (int i = 0; i < ArtefactsLimit; i++)
			{
				if (ConfigPanel.ArtefactACTIVATION[i] > 0f)
				{
					ConfigPanel.ArtefactACTIVATION[i] -= Time.deltaTime;
					// Above 1 s the label shows whole seconds, so 3.4 reads "3"; below that it
					// shows tenths, so 0.63 reads "0.6".
					if (ConfigPanel.ArtefactACTIVATION[i] > 1f)
					{
						NewControlling.singletone.Artefact_reload_culldown[i].text = ConfigPanel.ArtefactACTIVATION[i].ToString("0");
					}
					else
					{
						NewControlling.singletone.Artefact_reload_culldown[i].text = ConfigPanel.ArtefactACTIVATION[i].ToString("0.0");
					}
					// This runs in the same frame the timer crosses zero: the label hides and
					// CheckArtefactEnabing rechecks which artefact buttons are usable.
					if (ConfigPanel.ArtefactACTIVATION[i] <= 0f)
					{
						NewControlling.singletone.Artefact_reload_culldown[i].enabled = false;
						NewControlling.singletone.CheckArtefactEnabing();
					}
				}
			}
		}
		// The period builds up and is reset to exactly 0 once it passes 0.1 s. The heal and
		// flamethrower blocks below test == 0f, so their pulses happen only in that frame, about
		// ten times a second.
		Artef_01_period += Time.deltaTime;
		if (Artef_01_period > 0.1f)
		{
			Artef_01_period = 0f;
		}
		// Every countdown below follows the same pattern: decrement only while positive, and call
		// SetArtefactPFX_OFF with its own effect id once, in the frame it reaches zero or below.
		if (Artef_Shld > 0f)
		{
			Artef_Shld -= Time.deltaTime;
			if (Artef_Shld <= 0f)
			{
				SetArtefactPFX_OFF(1);
			}
		}
		// The heal timer counts down every frame, but HP is restored only on the 0.1 s pulse, only
		// while hull HP is not negative and only while the ship is not DEFEATED.
		if (Artef_Heal > 0f)
		{
			Artef_Heal -= Time.deltaTime;
			if (case_HP.Get() >= 0 && Artef_01_period == 0f && !DEFEATED)
			{
				// One pulse adds 7 hull, 5 sail and 2 crew points, and each value is then clamped
				// to its maximum. At ten pulses a second that is up to 70 hull per second.
				case_HP += 7;
				parus_HP += 5;
				team_HP += 2;
				if (case_HP.Get() > Max_HP_case.Get())
				{
					case_HP.Set(Max_HP_case.Get());
				}
				if (parus_HP.Get() > Max_HP_parus.Get())
				{
					parus_HP.Set(Max_HP_parus.Get());
				}
				if (team_HP.Get() > Max_HP_team.Get())
				{
					team_HP.Set(Max_HP_team.Get());
				}
				H_Core.ARR_case_HP[CaseIndex].Set(case_HP.Get());
				H_Core.ARR_parus_HP[CaseIndex].Set(parus_HP.Get());
				// The debuffs are recomputed from the healed values. For example, with
				// Max_HP_parus 200, sails under 120 set the slow debuff and sails under 30 set the
				// freeze debuff, while hull under half its maximum sets the reload debuff.
				debuf_C_reload = ((float)case_HP.Get() < (float)Max_HP_case.Get() * 0.5f);
				debuf_P_slow = (parus_HP.Get() < Max_HP_parus.Get() * 0.6f);
				debuf_P_freez = (parus_HP.Get() < Max_HP_parus.Get() * 0.15f);
				// Once healing lifts the sails out of the freeze range, both boarding areas are
				// hidden on non-tower ships.
				if (!debuf_P_freez && !IsTower)
				{
					BoardingArea1.SetActive(false);
					BoardingArea2.SetActive(false);
				}
				RefreshShipDamageView();
			}
			// The healer visual fades and flows every frame while the effect lasts, not only on
			// pulses.
			H_math.Fade(ref MyHealer.GBcolors, 1f, 0.7f);
			H_math.Flow(ref MyHealer.Alpha, 0.8f, 2, 3, false);
			if (Artef_Heal <= 0f)
			{
				SetArtefactPFX_OFF(2);
			}
		}
		// For ships that are neither is_Me nor is_AI, the 15% sail test is evaluated here every
		// frame, so the boarding block can start from either this result or debuf_P_freez.
		bool remoteSailsBroken = false;
		if (!is_Me && !is_AI)
		{
			remoteSailsBroken = (parus_HP.Get() < Max_HP_parus.Get() * 0.15f);
		}
		// While the tutorial is on, boarding is refused while crew is above half of maximum. The
		// division is integer: a maximum of 25 gives 12, so 13 crew blocks boarding.
		bool boardingAllowed = true;
		if (TUT.TUT_enabled && team_HP.Get() > Max_HP_team.Get() / 2)
		{
			boardingAllowed = false;
		}
		// This picks which of the two boarding areas is active. It needs a crippled non-tower ship
		// that is not already being boarded, with neither this ship nor the player's ship
		// DEFEATED.
		if (debuf_P_freez || remoteSailsBroken)
		{
			if (!IsTower && UnderAbordage == null && boardingAllowed && !DEFEATED && !T_Core.MyShip.DEFEATED)
			{
				float distToArea1 = 1000f;
				float distToArea2 = 1000f;
				// Both branches need FracIndex >= 100. Non-player ships measure against the
				// player's ship; the player's ship measures against NearestEnemyShip. Distances
				// are squared, which keeps the comparison order.
				if (!is_Me && FracIndex >= 100)
				{
					distToArea1 = (BoardingArea1.transform.position - T_Core.MyShip.transform.position).sqrMagnitude;
					distToArea2 = (BoardingArea2.transform.position - T_Core.MyShip.transform.position).sqrMagnitude;
				}
				else if (NearestEnemyShip != null && FracIndex >= 100)
				{
					distToArea1 = (BoardingArea1.transform.position - NearestEnemyShip.transform.position).sqrMagnitude;
					distToArea2 = (BoardingArea2.transform.position - NearestEnemyShip.transform.position).sqrMagnitude;
				}
				// 1000 works as a sentinel: if neither branch measured a distance, the areas keep
				// their current state.
				if (distToArea1 != 1000f)
				{
					// The area nearer to the opponent is enabled; a tie enables area 1.
					if (distToArea1 > distToArea2)
					{
						BoardingArea1.SetActive(false);
						BoardingArea2.SetActive(true);
					}
					else
					{
						BoardingArea1.SetActive(true);
						BoardingArea2.SetActive(false);
					}
				}
				// An open boarding result panel or a crew of zero hides both areas, overriding the
				// choice just made.
				if (NewControlling.singletone.BoardingResult.activeSelf || team_HP.Get() == 0)
				{
					BoardingArea1.SetActive(false);
					BoardingArea2.SetActive(false);
				}
			}
		}
		// The flamethrower re-aims FlameCache at its target every frame. The (bool) casts use
		// Unity's object test, which is false for null and for destroyed objects.
		if (Artef_Flamethrow > 0f)
		{
			Artef_Flamethrow -= Time.deltaTime;
			if ((bool)FlameThisShip)
			{
				// GetAngle2D returns radians on the x/z plane, and the next line converts them to
				// degrees for the Euler yaw: PI becomes 180.
				float angle2D = H_math.GetAngle2D(FlameCache.transform.position.x, FlameCache.transform.position.z, FlameThisShip.transform.position.x, FlameThisShip.transform.position.z);
				float y = angle2D / H_math.PI * 180f;
				FlameCache.rotation = Quaternion.Euler(0f, y, 0f);
				if (is_Me)
				{
					H_camera.ShakeRegular(4f);
				}
			}
			// Damage lands only on the 0.1 s pulse. Each pulse also sets the target's burn timer
			// to 7.7 s and marks this ship as its last attacker.
			if (Artef_01_period == 0f && (bool)FlameThisShip)
			{
				FlameThisShip.DamageShip(4, 10, 10, 0, true, is_Me);
				FlameThisShip.UnfireAuto = 7.7f;
				FlameThisShip.lastHitedBy = this;
			}
			// When the flamethrower ends, the target is set burning. Because its UnfireAuto is
			// already 7.7, the fire-start code later keeps that time and does not use the weather
			// default. The flame particles then stop emitting.
			if (Artef_Flamethrow <= 0f)
			{
				if ((bool)FlameThisShip)
				{
					FlameThisShip.FireOnShip = true;
				}
				// Every child of FlameCache must carry a ParticleSystem; otherwise GetComponent
				// returns null here.
				for (int j = 0; j < FlameCache.childCount; j++)
				{
					FlameCache.GetChild(j).GetComponent<ParticleSystem>().emissionRate = 0f;
				}
			}
		}
		// This timer decays at 1.2 times real time, so a value of 6 lasts 5 s.
		if (Artef_Reload > 0f)
		{
			Artef_Reload -= 1.2f * Time.deltaTime;
			// Both broadside reload accumulators gain 2 per second on top of the base increments
			// later in this method, which shortens the time to the reload threshold.
			AUTO_reload_left += 2f * Time.deltaTime;
			AUTO_reload_right += 2f * Time.deltaTime;
			H_math.Fade(ref MyReload.GBcolors, 0f, 0.7f);
			H_math.Flow(ref MyReload.Alpha, 0.8f, 2, 3, false);
			if (Artef_Reload <= 0f)
			{
				SetArtefactPFX_OFF(3);
			}
		}
		// These artefacts are only counted down here; the code below reads none of these timers.
		if (Artef_Octo > 0f)
		{
			Artef_Octo -= Time.deltaTime;
			if (Artef_Octo <= 0f)
			{
				SetArtefactPFX_OFF(4);
			}
		}
		if (Artef_OctoKraken > 0f)
		{
			Artef_OctoKraken -= Time.deltaTime;
			if (Artef_OctoKraken <= 0f)
			{
				SetArtefactPFX_OFF(16);
			}
		}
		if (Artef_Meteor > 0f)
		{
			Artef_Meteor -= Time.deltaTime;
			if (Artef_Meteor <= 0f)
			{
				SetArtefactPFX_OFF(5);
			}
		}
		if (Artef_Flash > 0f)
		{
			Artef_Flash -= Time.deltaTime;
			if (Artef_Flash <= 0f)
			{
				SetArtefactPFX_OFF(6);
			}
		}
		if (Artef_speedUP > 0f)
		{
			Artef_speedUP -= Time.deltaTime;
			if (Artef_speedUP <= 0f)
			{
				SetArtefactPFX_OFF(7);
			}
		}
		// The magnet scans every "cball" object each frame while active. It catches any ball
		// inside a 2.2 by 2.2 square on x/z centred on the ship, ignores height, and skips balls
		// fired by this ship. Every tagged object must have a CanonBall component.
		if (Artef_magnetto > 0f)
		{
			Artef_magnetto -= Time.deltaTime;
			float x = MyTransform.position.x;
			float z = MyTransform.position.z;
			GameObject[] cannonBalls = GameObject.FindGameObjectsWithTag("cball");
			foreach (GameObject ball in cannonBalls)
			{
				// For example, with the ship at x=10, z=4, a ball at (10.9, 3.2) is caught, but a
				// ball at (11.2, 4) is not.
				if (ball.transform.position.x > x - 1.1f && ball.transform.position.x < x + 1.1f && ball.transform.position.z > z - 1.1f && ball.transform.position.z < z + 1.1f)
				{
					CanonBall caughtBall = ball.GetComponent<CanonBall>();
					// Only the player is credited with one unit of the caught ball's goods type
					// and gets a camera shake; the light, particle and catch effects happen for
					// any ship.
					if (caughtBall.Owner != this)
					{
						if (is_Me)
						{
							ConfigPanel.AddTovarUNIVERSAL(caughtBall.CanonTovar._SysIndex, 1, 0, false, true);
							H_camera.ShakeRegular(3f);
						}
						H_light.PutLight(MagnCache.position, 0.35f, Random.Range(8, 12), new Color(0.3f, 0.5f, 0.8f, 1f));
						MagnCache.GetChild(1).GetComponent<ParticleSystem>().Emit(5);
						T_Core.MySelf.PutCatchCanonball(ball.transform.position);
						// DestroyImmediate removes the ball right away, so no other code sees it
						// this frame. The loop keeps going because it runs over the array fetched
						// earlier.
						Object.DestroyImmediate(ball.gameObject);
					}
				}
			}
			if (Artef_magnetto <= 0f)
			{
				SetArtefactPFX_OFF(11);
			}
		}
		// The propeller speed rises by 600 each frame, not scaled by deltaTime, and is capped at
		// 1000: from 0 it reaches the cap in two frames.
		if (Artef_Rotor > 0f)
		{
			Artef_Rotor -= Time.deltaTime;
			PropellerCache.SpeedZ += 600f;
			if (PropellerCache.SpeedZ > 1000f)
			{
				PropellerCache.SpeedZ = 1000f;
			}
			if (Artef_Rotor <= 0f)
			{
				SetArtefactPFX_OFF(13);
			}
		}
		if (Artef_Freez > 0f)
		{
			Artef_Freez -= Time.deltaTime;
			if (Artef_Freez <= 0f)
			{
				SetArtefactPFX_OFF(14);
			}
		}
		if (Artef_Poison > 0f)
		{
			Artef_Poison -= Time.deltaTime;
			if (Artef_Poison <= 0f)
			{
				SetArtefactPFX_OFF(15);
			}
		}
		// FireFreq is a second 0.1 s pulse. It is reset to exactly 0, so the fire-damage block
		// further down sees FireFreq == 0f only in the tick frame.
		FireFreq += Time.deltaTime;
		if (FireFreq > 0.1f)
		{
			// This specific AI setup takes an extra 0.37 off its artefact timer each tick, about
			// 3.7 s per second. It reads ArtefactOnBoard[0] and [1], so the array needs at least
			// two entries.
			if (FracIndex == 3 && ArtefactOnBoard[0] == 6 && ArtefactOnBoard[1] == 6 && is_AI)
			{
				ArtefUseTimer -= 0.37f;
			}
			FireFreq = 0f;
			// Officer sprites show only within 50 units of the current camera; the player's sprite
			// also stays hidden while its maximum crew is 0.
			if (Officers1 != null && AllowOffixerSprite)
			{
				float cameraDistance = H_math.FindDistance3D_opt(MyTransform.position, H_camera.CurCamera.transform.position);
				if (is_Me)
				{
					Officers1.gameObject.SetActive(cameraDistance < 50f && !(Max_HP_team.Get() == 0));
				}
				else
				{
					Officers1.gameObject.SetActive(cameraDistance < 50f);
				}
			}
			// Blind and poison timers lose 0.1 per tick, so they count in seconds. The player's
			// notification shows the rounded number of seconds left.
			if (BlindTimer > 0f)
			{
				BlindTimer -= 0.1f;
				if (is_Me)
				{
					H_Notify.AddNotify(H_Notify.singletone.Blinded, BlindTimer, true, Mathf.RoundToInt(BlindTimer).ToString() + H_Localization.GetTextLang("sec", string.Empty), false, true, false, -1, false);
				}
			}
			if (PoisonTimer > 0f)
			{
				PoisonTimer -= 0.1f;
				if (is_Me)
				{
					H_Notify.AddNotify(H_Notify.singletone.Poisoned, PoisonTimer, true, Mathf.RoundToInt(PoisonTimer).ToString() + H_Localization.GetTextLang("sec", string.Empty), false, true, false, -1, false);
				}
				// Poison drains one crew per tick, 10 per second, down to a floor of 15% of
				// maximum, rounded. With a maximum of 40 the floor is 6, and any crew value under
				// 6 is set to 6.
				team_HP -= 1;
				if ((float)team_HP.Get() < (float)Max_HP_team.Get() * 0.15f)
				{
					team_HP.Set(Mathf.RoundToInt((float)Max_HP_team.Get() * 0.15f));
				}
			}
			// A ship without the blindness or poison particle object has that timer zeroed on
			// every tick, after the decrement, so the effect never outlasts one tick on it.
			if (MyBlindness != null)
			{
				MyBlindness.enableEmission = (BlindTimer > 0f);
			}
			else
			{
				BlindTimer = 0f;
			}
			if (MyPoison != null)
			{
				MyPoison.enableEmission = (PoisonTimer > 0f);
			}
			else
			{
				PoisonTimer = 0f;
			}
		}
		// AI artefact use runs only when the ship has slots, no sync interpolation is running
		// (SyncTime < 0), it is not being boarded and its crew is not zero.
		if (is_AI)
		{
			if (ArtefactsLimit > 0 && SyncTime < 0f && UnderAbordage == null && team_HP.Get() != 0)
			{
				ArtefUseTimer -= Time.deltaTime;
				if (ArtefUseTimer < 0f)
				{
					// An empty slot (0) is skipped: the slot index wraps back to 0 after the last
					// slot, and the next check waits 2 to 4 s because the int Random.Range
					// excludes its upper bound.
					if (ArtefactOnBoard[ArtefUse] == 0)
					{
						ArtefUse++;
						if (ArtefUse >= ArtefactsLimit)
						{
							ArtefUse = 0;
						}
						ArtefUseTimer += Random.Range(2, 5);
					}
					else if (!DEFEATED)
					{
						// Each FindNearesShip call overwrites NearestEnemyShip, so each result is
						// copied out right away. NearestEnemyShip is left holding the 2.7-radius
						// result, which the steering code below then reads.
						FindNearesShip(false, 210f, true, true);
						Ship firstTarget = NearestEnemyShip;
						FindNearesShip(true, 210f, false, true);
						Ship secondTarget = NearestEnemyShip;
						FindNearesShip(true, 2.7f, false, true);
						Ship closeTarget = NearestEnemyShip;
						bool canUseArtefact = false;
						// Artefact 12 is held back while the sails are frozen; every other
						// artefact may run.
						if (ArtefactOnBoard[ArtefUse] == 12 && !debuf_P_freez)
						{
							canUseArtefact = true;
						}
						if (ArtefactOnBoard[ArtefUse] != 12)
						{
							canUseArtefact = true;
						}
						if (canUseArtefact)
						{
							// In a networked room only the master client starts AI artefacts,
							// passing true as the last argument. Offline, every AI runs them
							// locally with false.
							if (PhotonNetwork.inRoom)
							{
								if (PhotonNetwork.isMasterClient)
								{
									RunArtefact(ArtefUse, 100f, firstTarget, secondTarget, closeTarget, false, true);
								}
							}
							else
							{
								RunArtefact(ArtefUse, 100f, firstTarget, secondTarget, closeTarget, false, false);
							}
						}
						// The next use waits a fifth of the artefact's cooldown, so a cooldown of
						// 20 gives 4 s. Artef_Wait counts uses of the current slot.
						ArtefUseTimer = (float)ArtefactTovar[ArtefUse]._ArtefCulldown * 0.2f;
						Artef_Wait++;
						// Cooldowns of 30 or less (0.1 × 30 = 3) use a slot six times, adding 7 to
						// 16 s after the third use and 3 to 9 s after the sixth, then move on.
						// Longer cooldowns use a slot twice, adding 2 to 4 s after each use.
						if ((float)ArtefactTovar[ArtefUse]._ArtefCulldown * 0.1f <= 3f)
						{
							if (Artef_Wait == 3)
							{
								ArtefUseTimer += Random.Range(7, 17);
							}
							if (Artef_Wait == 6)
							{
								Artef_Wait = 0;
								ArtefUseTimer += Random.Range(3, 10);
								ArtefUse++;
								if (ArtefUse >= ArtefactsLimit)
								{
									ArtefUse = 0;
								}
							}
						}
						else
						{
							if (Artef_Wait == 1)
							{
								ArtefUseTimer += Random.Range(2, 5);
							}
							if (Artef_Wait == 2)
							{
								Artef_Wait = 0;
								ArtefUseTimer += Random.Range(2, 5);
								ArtefUse++;
								if (ArtefUse >= ArtefactsLimit)
								{
									ArtefUse = 0;
								}
							}
						}
					}
				}
			}
			// Steering runs only for living AI ships while the player's ship exists. Towers
			// instead rotate their left telegraph and fire from it.
			if (!DEFEATED && T_Core.MyShip != null)
			{
				if (!IsTower)
				{
					// Ships with FracIndex under 100 keep the wider 3.4 radius. Without an enemy
					// in play, the heading aims at a point on a ring of this radius around the
					// player's ship, at angle mypositionAround.
					float orbitRadius = 1.4f;
					if (FracIndex < 100)
					{
						orbitRadius = 3.4f;
					}
					float targetAngle = H_math.GetAngle2D(MyTransform.position.x, MyTransform.position.z, T_Core.MyShip.transform.position.x + H_math.RADsin(mypositionAround) * orbitRadius, T_Core.MyShip.transform.position.z + H_math.RADcos(mypositionAround) * orbitRadius);
					// The speed factor maps sail health from 0.2 to 1: no sails give 0.2, half
					// sails give 0.6, and full sails give 1.
					float sailFactor = (float)parus_HP.Get() / (float)Max_HP_parus.Get() * 0.8f + 0.2f;
					if (sailFactor > 1f)
					{
						sailFactor = 1f;
					}
					float enemyDistance = 0f;
					// A defeated target is dropped, and a new one is searched with an effectively
					// unlimited radius. enemyDistance then comes from NearestEnemyShip_dst, which
					// FindNearesShip leaves behind.
					if (NearestEnemyShip != null && NearestEnemyShip.DEFEATED)
					{
						NearestEnemyShip = null;
					}
					if (NearestEnemyShip == null)
					{
						FindNearesShip(true, 1111111f, false, false);
					}
					enemyDistance = NearestEnemyShip_dst;
					bool retreat = false;
					if (!ESC_SURREND)
					{
						// Surrender is considered only when AI_surrender_value is positive: hull
						// under that value, or crew under AI_surrender_value_team, triggers a
						// retreat.
						if (AI_surrender_value > 0f && ((float)case_HP.Get() < AI_surrender_value || (float)team_HP.Get() < AI_surrender_value_team))
						{
							retreat = true;
						}
						// The escape is latched once the retreating ship is more than 150 from its
						// enemy, or when NewControlling.EnemyInAGR is null. Nothing in this method
						// clears ESC_SURREND again.
						if ((retreat && NearestEnemyShip_dst > 150f) || (retreat && NewControlling.EnemyInAGR == null))
						{
							ESC_SURREND = true;
							if (MyMarker != null)
							{
								// The three marker images are greyed as (colour + 2·gray) × 0.25.
								// Pure red (1,0,0,1) becomes (0.5,0.25,0.25,0.75), so alpha drops
								// too.
								MyMarker.transform.GetChild(1).GetChild(0).GetChild(0)
									.GetComponent<UnityEngine.UI.Image>().color = (MyMarker.transform.GetChild(1).GetChild(0).GetChild(0)
									.GetComponent<UnityEngine.UI.Image>().color + Color.gray * 2f) * 0.25f;
								MyMarker.transform.GetChild(2).GetChild(0).GetChild(0)
									.GetComponent<UnityEngine.UI.Image>().color = (MyMarker.transform.GetChild(2).GetChild(0).GetChild(0)
									.GetComponent<UnityEngine.UI.Image>().color + Color.gray * 2f) * 0.25f;
								MyMarker.transform.GetChild(3).GetChild(0).GetChild(0)
									.GetComponent<UnityEngine.UI.Image>().color = (MyMarker.transform.GetChild(3).GetChild(0).GetChild(0)
									.GetComponent<UnityEngine.UI.Image>().color + Color.gray * 2f) * 0.25f;
							}
							if (FracIndex >= 100)
							{
								H_Notify.AddNotify(H_Notify.singletone.Escape, 5f, true, "notf_escape", false, false, false, -1, false);
							}
						}
					}
					// A latched escape forces retreat on every later frame, even after HP
					// recovers.
					if (ESC_SURREND)
					{
						retreat = true;
					}
					// A retreating ship, or one with no enemy, sails at its full sail-limited
					// speed. Its heading is the bearing to the player's ship turned by PI, a half
					// turn.
					if (retreat || NearestEnemyShip == null)
					{
						Ship_TargetSpeed = 1f * sailFactor;
						targetAngle = H_math.GetAngle2D(MyTransform.position.x, MyTransform.position.z, T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z) + H_math.PI;
					}
					else if (NearestEnemyShip != null)
					{
						// UniqueID % 3 gives each ship a fixed approach pattern, so ships in a
						// group do not all move the same way.
						int tactic = UniqueID % 3;
						// When the player is targeting this ship with frozen sails and no boarding
						// under way, an AI with over 80% crew heads straight for the player. It
						// slows to half speed within 20 and resets AutoScanTimer, which keeps the
						// obstacle scan from firing while it closes in.
						if (T_Core.MyShip.NearestEnemyShip == this && T_Core.MyShip.debuf_P_freez && (float)team_HP.Get() > (float)Max_HP_team.Get() * 0.8f && T_Core.MyShip.UnderAbordage == null)
						{
							if (T_Core.MyShip.NearestEnemyShip_dst < 20f)
							{
								AutoScanTimer = 0f;
								Ship_TargetSpeed = 0.5f * sailFactor;
							}
							else
							{
								Ship_TargetSpeed = 1f * sailFactor;
							}
							targetAngle = H_math.GetAngle2D(MyTransform.position.x, MyTransform.position.z, T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z);
						}
						else if (enemyDistance < Events.EnemyAgressiveArea_SQR)
						{
							// Pattern 0 turns to the negative side within 35 and approaches at
							// orbitRadius + 0.3; pattern 1 uses 40 and the positive side; pattern
							// 2 uses 36, the negative side and orbitRadius − 0.2 on the opposite
							// offset.
							if (tactic == 0)
							{
								if (enemyDistance < 35f)
								{
									Ship_TargetSpeed = 0.75f * sailFactor;
									targetAngle = H_math.GetAngle2D(MyTransform.position.x, MyTransform.position.z, NearestEnemyShip.transform.position.x, NearestEnemyShip.transform.position.z) - H_math.PI05 * 1.2f;
								}
								else
								{
									Ship_TargetSpeed = 1f * sailFactor;
									targetAngle = H_math.GetAngle2D(MyTransform.position.x, MyTransform.position.z, NearestEnemyShip.transform.position.x - H_math.RADsin(RadialTarget) * (orbitRadius + 0.3f), NearestEnemyShip.transform.position.z - H_math.RADcos(RadialTarget) * (orbitRadius + 0.3f));
								}
							}
							else if (tactic == 1)
							{
								if (enemyDistance < 40f)
								{
									Ship_TargetSpeed = 0.42f * sailFactor;
									targetAngle = H_math.GetAngle2D(MyTransform.position.x, MyTransform.position.z, NearestEnemyShip.transform.position.x, NearestEnemyShip.transform.position.z) + H_math.PI05 * 1.2f;
								}
								else
								{
									Ship_TargetSpeed = 1f * sailFactor;
									targetAngle = H_math.GetAngle2D(MyTransform.position.x, MyTransform.position.z, NearestEnemyShip.transform.position.x - H_math.RADsin(RadialTarget) * orbitRadius, NearestEnemyShip.transform.position.z - H_math.RADcos(RadialTarget) * orbitRadius);
								}
							}
							else if (tactic == 2)
							{
								if (enemyDistance < 36f)
								{
									Ship_TargetSpeed = 0.52f * sailFactor;
									targetAngle = H_math.GetAngle2D(MyTransform.position.x, MyTransform.position.z, NearestEnemyShip.transform.position.x, NearestEnemyShip.transform.position.z) - H_math.PI05 * 1.2f;
								}
								else
								{
									Ship_TargetSpeed = 1f * sailFactor;
									targetAngle = H_math.GetAngle2D(MyTransform.position.x, MyTransform.position.z, NearestEnemyShip.transform.position.x + H_math.RADsin(RadialTarget) * (orbitRadius - 0.2f), NearestEnemyShip.transform.position.z + H_math.RADcos(RadialTarget) * (orbitRadius - 0.2f));
								}
							}
							else if (tactic == 3)
							{
								if (enemyDistance < 40f)
								{
									Ship_TargetSpeed = 0.42f * sailFactor;
									targetAngle = H_math.GetAngle2D(MyTransform.position.x, MyTransform.position.z, NearestEnemyShip.transform.position.x, NearestEnemyShip.transform.position.z) + H_math.PI05 * 1.2f;
								}
								else
								{
									Ship_TargetSpeed = 1f * sailFactor;
									targetAngle = H_math.GetAngle2D(MyTransform.position.x, MyTransform.position.z, NearestEnemyShip.transform.position.x - H_math.RADsin(RadialTarget) * (orbitRadius + 0.3f), NearestEnemyShip.transform.position.z - H_math.RADcos(RadialTarget) * (orbitRadius + 0.3f));
								}
							}
						}
					}
					// angleDelta is the signed turn still needed toward targetAngle. Within ±0.2
					// rad the ship stops steering by heading.
					float currentRotation = Ship_RotationCurr;
					float angleDelta = H_math.AngularInterpol_RAD_noTimeFactor(currentRotation, targetAngle, 0.7f);
					// Every 1.5 s the obstacle scan runs. The remainder is kept by subtracting
					// 1.5, not resetting to zero, so the scan keeps a steady rhythm.
					AutoScanTimer += Time.deltaTime;
					if (AutoScanTimer > 1.5f)
					{
						AutoScanTimer -= 1.5f;
						int plusHits = 0;
						int minusHits = 0;
						Vector3 origin = transform.position;
						// The rays fan out in pairs at ±0.07, ±0.27, ±0.7 and ±1.3 rad around the
						// heading vector (−sin, 0, −cos). Their lengths are 7.4, 6, 4.5 and 2.3,
						// so narrow rays reach further than wide ones.
						Vector3 rayPlus1 = new Vector3(0f - H_math.RADsin(Ship_RotationCurr + 0.07f), 0f, 0f - H_math.RADcos(Ship_RotationCurr + 0.07f));
						Vector3 rayMinus1 = new Vector3(0f - H_math.RADsin(Ship_RotationCurr - 0.07f), 0f, 0f - H_math.RADcos(Ship_RotationCurr - 0.07f));
						Vector3 rayPlus2 = new Vector3(0f - H_math.RADsin(Ship_RotationCurr + 0.27f), 0f, 0f - H_math.RADcos(Ship_RotationCurr + 0.27f));
						Vector3 rayMinus2 = new Vector3(0f - H_math.RADsin(Ship_RotationCurr - 0.27f), 0f, 0f - H_math.RADcos(Ship_RotationCurr - 0.27f));
						Vector3 rayPlus3 = new Vector3(0f - H_math.RADsin(Ship_RotationCurr + 0.7f), 0f, 0f - H_math.RADcos(Ship_RotationCurr + 0.7f));
						Vector3 rayMinus3 = new Vector3(0f - H_math.RADsin(Ship_RotationCurr - 0.7f), 0f, 0f - H_math.RADcos(Ship_RotationCurr - 0.7f));
						Vector3 rayPlus4 = new Vector3(0f - H_math.RADsin(Ship_RotationCurr + 1.3f), 0f, 0f - H_math.RADcos(Ship_RotationCurr + 1.3f));
						Vector3 rayMinus4 = new Vector3(0f - H_math.RADsin(Ship_RotationCurr - 1.3f), 0f, 0f - H_math.RADcos(Ship_RotationCurr - 1.3f));
						if (H_Core.DEV_MODE)
						{
							Debug.DrawLine(origin, origin + rayPlus1 * 7.4f, Color.red);
							Debug.DrawLine(origin, origin + rayMinus1 * 7.4f, Color.green);
							Debug.DrawLine(origin, origin + rayPlus2 * 6f, Color.red);
							Debug.DrawLine(origin, origin + rayMinus2 * 6f, Color.green);
							Debug.DrawLine(origin, origin + rayPlus3 * 4.5f, Color.red);
							Debug.DrawLine(origin, origin + rayMinus3 * 4.5f, Color.green);
							Debug.DrawLine(origin, origin + rayPlus4 * 2.3f, Color.red);
							Debug.DrawLine(origin, origin + rayMinus4 * 2.3f, Color.green);
						}
						// Raycasts here use no layer mask, so any collider counts as a hit.
						if (Physics.Raycast(origin, rayPlus1, 7.4f))
						{
							plusHits++;
						}
						if (Physics.Raycast(origin, rayPlus2, 6f))
						{
							plusHits++;
						}
						if (Physics.Raycast(origin, rayPlus3, 4.5f))
						{
							plusHits++;
						}
						if (Physics.Raycast(origin, rayPlus4, 2.3f))
						{
							plusHits++;
						}
						if (Physics.Raycast(origin, rayMinus1, 7.4f))
						{
							minusHits++;
						}
						if (Physics.Raycast(origin, rayMinus2, 6f))
						{
							minusHits++;
						}
						if (Physics.Raycast(origin, rayMinus3, 4.5f))
						{
							minusHits++;
						}
						if (Physics.Raycast(origin, rayMinus4, 2.3f))
						{
							minusHits++;
						}
						// More hits on the plus side set a 2 s right alarm, and more on the minus
						// side set a left alarm. For example, plus 3 and minus 1 give a right
						// alarm.
						if (plusHits > minusHits)
						{
							AlarmSygnal_R_2sec = 2f;
							AlarmSygnal_L_2sec = 0f;
						}
						else if (plusHits < minusHits)
						{
							AlarmSygnal_L_2sec = 2f;
							AlarmSygnal_R_2sec = 0f;
						}
						else if (plusHits + minusHits > 0)
						{
							// On a tie with at least one hit, whichever alarm is currently larger
							// is renewed, with right winning ties. This keeps the ship from
							// flipping turn direction between scans.
							if (AlarmSygnal_L_2sec > AlarmSygnal_R_2sec)
							{
								AlarmSygnal_L_2sec = 2f;
								AlarmSygnal_R_2sec = 0f;
							}
							else
							{
								AlarmSygnal_L_2sec = 0f;
								AlarmSygnal_R_2sec = 2f;
							}
						}
					}
					// An active alarm overrides heading steering: the left alarm drives the turn
					// toward +1 and the right alarm toward −1, and the left alarm is checked
					// first. With no alarm and no turn needed, the turn relaxes toward 0 at the
					// faster rate 2.
					if (AlarmSygnal_L_2sec > 0f)
					{
						AlarmSygnal_L_2sec -= Time.deltaTime;
						H_math.Fade(ref Ship_RotationChange, 1f, 0.7f);
					}
					else if (AlarmSygnal_R_2sec > 0f)
					{
						AlarmSygnal_R_2sec -= Time.deltaTime;
						H_math.Fade(ref Ship_RotationChange, -1f, 0.7f);
					}
					else if (angleDelta < -0.2f)
					{
						H_math.Fade(ref Ship_RotationChange, -1f, 0.7f);
					}
					else if (angleDelta > 0.2f)
					{
						H_math.Fade(ref Ship_RotationChange, 1f, 0.7f);
					}
					else
					{
						H_math.Fade(ref Ship_RotationChange, 0f, 2f);
					}
				}
				else
				{
					// The tower's left reload builds at 1 per second and is compared with
					// ParamsLink.Base_Reload below.
					AUTO_reload_left += Time.deltaTime;
					// The search radius is the ammo distance plus base range, scaled by
					// DistanceEtalon. For example, (2 + 8) × 1.5 = 15.
					float range = 0f;
					if (ParamsLink.Amunition_case != null)
					{
						range = (float)(ParamsLink.Amunition_case._distance + ParamsLink.Base_Range) * AdvCnfg.DistanceEtalon;
					}
					else
					{
						range = (float)ParamsLink.Base_Range * AdvCnfg.DistanceEtalon;
					}
					// The radius is squared before the search: 15 becomes 225.
					range *= range;
					FindNearesShip(false, range, false, false);
					if (NearestEnemyShip != null)
					{
						// The telegraph yaw is converted from degrees to radians, eased toward the
						// enemy bearing plus PI, and written back in degrees.
						float telegraphAngle = Telegraph_LEFT.transform.rotation.eulerAngles.y / 180f * H_math.PI;
						float enemyAngle = H_math.GetAngle2D(transform.position.x, transform.position.z, NearestEnemyShip.transform.position.x, NearestEnemyShip.transform.position.z) + H_math.PI;
						H_math.AngularInterpol_RAD(ref telegraphAngle, enemyAngle, 0.4f);
						Telegraph_LEFT.transform.rotation = Quaternion.Euler(0f, telegraphAngle / H_math.PI * 180f, 0f);
					}
					else
					{
						H_math.Fade(ref PrecissionTime_LEFT, 0f, 0.7f);
					}
					// Firing needs a full reload and at least two shoot points. The telegraph is
					// shown only when the target is the player and the player's nearest-enemy
					// distance is under 180; otherwise a visible telegraph is hidden when the
					// target is not the player.
					if (AUTO_reload_left > ParamsLink.Base_Reload && MyShootPoints.childCount > 1)
					{
						if (Telegraph_LEFT.GetVisiblity || !(NearestEnemyShip == T_Core.MyShip) || !(T_Core.MyShip.NearestEnemyShip_dst < 180f))
						{
							if (Telegraph_LEFT.GetVisiblity && NearestEnemyShip != T_Core.MyShip)
							{
								Telegraph_LEFT.SetVisible(false);
							}
						}
						else
						{
							Telegraph_LEFT.SetVisible(true);
							Telegraph_LEFT.SetParams_Cone(((float)(ParamsLink.Amunition_case != null ? ParamsLink.Amunition_case._distance : 0) + ParamsLink.Base_Range) * AdvCnfg.DistanceEtalon, ParamsLink.Base_Width);
						}
						// Aim time grows to a 2 s cap, while the cone narrows from Base_Width to
						// 0.2 × Base_Width. At 1 s with width 10 the cone is 6.
						if (NearestEnemyShip != null)
						{
							PrecissionTime_LEFT += Time.deltaTime;
							if (PrecissionTime_LEFT > 2f)
							{
								PrecissionTime_LEFT = 2f;
							}
							if (Telegraph_LEFT != null && !Telegraph_LEFT.Circle)
							{
								Telegraph_LEFT.SetParams_Cone(((float)(ParamsLink.Amunition_case != null ? ParamsLink.Amunition_case._distance : 0) + ParamsLink.Base_Range) * AdvCnfg.DistanceEtalon, ParamsLink.Base_Width - PrecissionTime_LEFT * ParamsLink.Base_Width * 0.4f);
							}
							if (PrecissionTime_LEFT >= 2f)
							{
								// A nonzero result from CTRL_Shoot counts as a shot. The reload
								// debuff then restarts the reload at −5, adding 5 s before the
								// next shot.
								int shotResult = CTRL_Shoot(ParamsLink.Amunition_case, true, false, 1f, false, -1f, -1);
								if (shotResult != 0)
								{
									Telegraph_LEFT.SetVisible(false);
									if (debuf_C_reload)
									{
										AUTO_reload_left = -5f;
									}
									else
									{
										AUTO_reload_left = 0f;
									}
									PrecissionTime_LEFT = 0f;
								}
							}
						}
						else
						{
							H_math.Fade(ref PrecissionTime_LEFT, 0.25f, 0.7f);
						}
					}
				}
			}
		}
		// The burn timer counts down on every ship. The player's notification is re-sent only when
		// the rounded second changes, tracked in UnfireInt.
		if (UnfireAuto > 0f)
		{
			UnfireAuto -= Time.deltaTime;
			if (is_Me && Mathf.RoundToInt(UnfireAuto) != UnfireInt)
			{
				UnfireInt = Mathf.RoundToInt(UnfireAuto);
				H_Notify.AddNotify(H_Notify.singletone.Fire, UnfireAuto, true, Mathf.RoundToInt(UnfireInt).ToString() + H_Localization.GetTextLang("sec", string.Empty), false, true, false, -1, false);
			}
			if (UnfireAuto <= 0f)
			{
				FireOnShip = false;
			}
		}
		// In the first frame of a fire, IsFireOnShip latches and particles and sound start. If no
		// burn time is pending, the weather's fire time is used; a flamethrower's 7.7 s is kept.
		if (FireOnShip && MyFirePFX != null)
		{
			if (!IsFireOnShip)
			{
				IsFireOnShip = true;
				MyFirePFX.enableEmission = true;
				MyFireSound.Play();
				MyFireSound.volume = 0.97f;
				if (UnfireAuto <= 0f)
				{
					UnfireAuto = WeatherController.WEA_FireTime;
				}
			}
			// Fire damage lands only in the 0.1 s tick frame where FireFreq was reset. While the
			// global map is shown, the burn timer is set to 0.01 instead, which ends the fire on
			// the next frame.
			if (FireFreq == 0f)
			{
				if (!NewGlobalMap.MapShowed)
				{
					DamageShip(2, 2, 2, 0, true, false);
				}
				else
				{
					// Because this runs only while FireOnShip is set, burning ships take no damage
					// during map view.
					UnfireAuto = 0.01f;
				}
			}
		}
		else if (IsFireOnShip)
		{
			IsFireOnShip = false;
			if (MyFirePFX != null)
			{
				MyFirePFX.enableEmission = false;
			}
		}
		else if (MyFireSound != null && MyFireSound.isPlaying)
		{
			// After the fire ends, the first frame stops the particles. Later frames fade the
			// sound toward 0 at rate 0.15 and pause it once the volume equals 0.
			float volume = MyFireSound.volume;
			H_math.Fade(ref volume, 0f, 0.15f);
			MyFireSound.volume = volume;
			if (volume == 0f)
			{
				MyFireSound.Pause();
			}
		}
		// Sail HP is floored at 0 after everything that could lower it this frame.
		if (parus_HP.Get() < 0)
		{
			parus_HP.Set(0);
		}
		// While being boarded, the ship is pushed toward the boarding ship with a force of 0.3 ×
		// the offset, which grows with distance. Its target speed is held at 0, except while the
		// game is paused.
		if (UnderAbordage != null && !H_Core.Pause)
		{
			Vector3 pullDirection = UnderAbordage.transform.position - transform.position;
			if (gameObject.GetComponent<Rigidbody>() != null)
			{
				gameObject.GetComponent<Rigidbody>().AddForce(pullDirection * 0.3f, ForceMode.Force);
			}
			Ship_TargetSpeed = 0f;
		}
		// Only non-tower ships run this while the map is hidden. The else branch further down
		// handles towers and also any ship while the global map is shown.
		if (!IsTower && !NewGlobalMap.MapShowed)
		{
			// The base reload rate is 1 per second, and only while H_Core.Main_Gameplay is set.
			if (H_Core.Main_Gameplay)
			{
				AUTO_reload_left += Time.deltaTime;
				AUTO_reload_right += Time.deltaTime;
			}
			if (!DEFEATED && UnderAbordage == null)
			{
				if (is_Me)
				{
					// The tutorial changes the player's reload rate: the new tutorial adds 3 per
					// second and the older one adds 0.5.
					if (TUT.TUT_enabled)
					{
						if (TUT.newTUT)
						{
							AUTO_reload_left += 3f * Time.deltaTime;
							AUTO_reload_right += 3f * Time.deltaTime;
						}
						else
						{
							AUTO_reload_left += 0.5f * Time.deltaTime;
							AUTO_reload_right += 0.5f * Time.deltaTime;
						}
					}
					// The reload threshold is ReloadSpeed / (0.1 + 0.9 × Efective_Case). With
					// ReloadSpeed 6 it is 6 s at full efficiency, about 10.9 s at 0.5 and 60 s at
					// 0.
					if (AUTO_reload_left > ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f))
					{
						// The telegraph shows only with ammo selected and an enemy in range; the
						// normal texture marks it as ready.
						Telegraph_LEFT.SetVisible(NewControlling.SelectedAmunition != null && NewControlling.EnemyInAGR != null);
						if (NewControlling.SelectedAmunition != null && NewControlling.EnemyInAGR != null)
						{
							Telegraph_LEFT.GetComponent<MeshRenderer>().material.mainTexture = H_Core.Singletoon.TelegraphNormal;
						}
						// During sync interpolation (SyncTime ≥ 0) no aiming or shooting happens.
						if (SyncTime < 0f)
						{
							// The target zone is remembered so that FadePrecissionTime can decay
							// aim by the same zone's rule after the target leaves the cone.
							if (Telegraph_LEFT.MyTargets[0] != null)
							{
								myLastTargetZoneLeft = Telegraph_LEFT.MyTargZone[0];
								PrecissionTime_LEFT += GetPrecissionDelta(myLastTargetZoneLeft);
								if (PrecissionTime_LEFT > NewControlling.PrecissionShootTime)
								{
									PrecissionTime_LEFT = NewControlling.PrecissionShootTime;
								}
								// This block runs only for is_Me, so the autoshoot setting alone
								// decides, outside the tutorial. The shot also needs a valid ammo
								// index with stock above 0.
								if (PrecissionTime_LEFT >= NewControlling.PrecissionShootTime && (!is_Me || (!TUT.TUT_enabled && H_Settings.singletone.Autoshoot.isOn)))
								{
									int leftShot = 0;
									if (NewControlling.SelectedAmunition_index >= 0 && ConfigPanel.Unvrs_item_Count[NewControlling.SelectedAmunition_index].Get() > 0)
									{
										leftShot = CTRL_Shoot(NewControlling.SelectedAmunition, true, false, 1f, true, -1f, -1);
									}
									if (leftShot != 0)
									{
										// The cinematic camera fires with CamCinemat.value percent
										// chance (a roll of 0–99 below the value). It needs the
										// cooldown at zero and no input held; in the tutorial it
										// is forced at visual step 6. Left shots use camera angles
										// 0–3 and right shots use 4–7.
										if (Random.Range(0, 100) < H_Settings.singletone.CamCinemat.value || TUT.TUT_enabled)
										{
											if (NewControlling.cinematic_culldown <= 0f && ((!H_input.Down[0] && !H_input.Downed[0] && !H_input.Downed[1] && !TUT.TUT_enabled) || (TUT.TUT_enabled && TUT.newTUT_visual2 && TUT.step == 6f)))
											{
												if (Telegraph_LEFT.MyTargets[0].CameraOffsetGO != null)
												{
													Auto_camera.SetRakurs(LeftRightDamageCamera[Random.Range(0, 4)], 3f, Telegraph_LEFT.MyTargets[0].CameraOffsetGO.transform);
												}
												else
												{
													Auto_camera.SetRakurs(LeftRightDamageCamera[Random.Range(0, 4)], 3f, null);
												}
												NewControlling.cinematic_culldown = 0f;
											}
										}
										PrecissionTime_LEFT = 0f;
										if (debuf_C_reload)
										{
											AUTO_reload_left = -5f;
										}
										else
										{
											AUTO_reload_left = 0f;
										}
										Telegraph_LEFT.GetComponent<MeshRenderer>().material.mainTexture = H_Core.Singletoon.TelegraphHide;
									}
								}
							}
							else
							{
								FadePrecissionTime(ref PrecissionTime_LEFT, myLastTargetZoneLeft);
							}
						}
					}
					// The right broadside follows the same threshold, aim and shot rules as the
					// left, using its own timers and target zone.
					if (AUTO_reload_right > ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f))
					{
						Telegraph_RIGHT.SetVisible(NewControlling.SelectedAmunition != null && NewControlling.EnemyInAGR != null);
						if (NewControlling.SelectedAmunition != null && NewControlling.EnemyInAGR != null)
						{
							Telegraph_RIGHT.GetComponent<MeshRenderer>().material.mainTexture = H_Core.Singletoon.TelegraphNormal;
						}
						if (SyncTime < 0f)
						{
							if (Telegraph_RIGHT.MyTargets[0] != null)
							{
								myLastTargetZoneRight = Telegraph_RIGHT.MyTargZone[0];
								PrecissionTime_RIGHT += GetPrecissionDelta(myLastTargetZoneRight);
								if (PrecissionTime_RIGHT > NewControlling.PrecissionShootTime)
								{
									PrecissionTime_RIGHT = NewControlling.PrecissionShootTime;
								}
								if (PrecissionTime_RIGHT >= NewControlling.PrecissionShootTime && (!is_Me || (!TUT.TUT_enabled && H_Settings.singletone.Autoshoot.isOn)))
								{
									int rightShot = 0;
									if (NewControlling.SelectedAmunition_index >= 0 && ConfigPanel.Unvrs_item_Count[NewControlling.SelectedAmunition_index].Get() > 0)
									{
										rightShot = CTRL_Shoot(NewControlling.SelectedAmunition, false, true, 1f, true, -1f, -1);
									}
									if (rightShot != 0)
									{
										if (Random.Range(0, 100) < H_Settings.singletone.CamCinemat.value && NewControlling.cinematic_culldown <= 0f && !H_input.Down[0] && !H_input.Downed[0] && !H_input.Downed[1])
										{
											if (Telegraph_RIGHT.MyTargets[0].CameraOffsetGO != null)
											{
												Auto_camera.SetRakurs(LeftRightDamageCamera[Random.Range(4, 8)], 3f, Telegraph_RIGHT.MyTargets[0].CameraOffsetGO.transform);
											}
											else
											{
												Auto_camera.SetRakurs(LeftRightDamageCamera[Random.Range(4, 8)], 3f, null);
											}
											NewControlling.cinematic_culldown = 0f;
										}
										PrecissionTime_RIGHT = 0f;
										if (debuf_C_reload)
										{
											AUTO_reload_right = -5f;
										}
										else
										{
											AUTO_reload_right = 0f;
										}
										Telegraph_RIGHT.GetComponent<MeshRenderer>().material.mainTexture = H_Core.Singletoon.TelegraphHide;
									}
								}
							}
							else
							{
								FadePrecissionTime(ref PrecissionTime_RIGHT, myLastTargetZoneRight);
							}
						}
					}
				}
				else if (!TUT.Lock_enemy_shoot)
				{
					if (AI_Amunition == -1)
					{
						// Rolls 0–39 pick 0 (Amunition_case), 40–79 pick 1 (Amunition_paru) and
						// 80–99 pick 2 (Amunition_team), so the split is 40/40/20 percent.
						int ammoRoll = Random.Range(0, 100);
						AI_Amunition = 2;
						if (ammoRoll < 80)
						{
							AI_Amunition = 1;
						}
						if (ammoRoll < 40)
						{
							AI_Amunition = 0;
						}
						// If the picked ammo is null, AI_AmunitionDmg stays null and its distance
						// 0, so the cones use base range alone.
						AI_AmunitionDst = 0;
						AI_AmunitionDmg = null;
						if (ParamsLink != null)
						{
							if (AI_Amunition == 0 && ParamsLink.Amunition_case != null)
							{
								AI_AmunitionDmg = ParamsLink.Amunition_case;
								AI_AmunitionDst = ParamsLink.Amunition_case._distance;
							}
							else if (AI_Amunition == 1 && ParamsLink.Amunition_paru != null)
							{
								AI_AmunitionDmg = ParamsLink.Amunition_paru;
								AI_AmunitionDst = ParamsLink.Amunition_paru._distance;
							}
							else if (AI_Amunition == 2 && ParamsLink.Amunition_team != null)
							{
								AI_AmunitionDmg = ParamsLink.Amunition_team;
								AI_AmunitionDst = ParamsLink.Amunition_team._distance;
							}
							Telegraph_LEFT.SetParams_Cone(((float)AI_AmunitionDst + ParamsLink.Base_Range) * AdvCnfg.DistanceEtalon, ParamsLink.Base_Width);
							Telegraph_RIGHT.SetParams_Cone(((float)AI_AmunitionDst + ParamsLink.Base_Range) * AdvCnfg.DistanceEtalon, ParamsLink.Base_Width);
						}
					}
					// Telegraph visibility follows the same player-target and 180-distance rule as
					// towers. Aim time builds in real time only while a target sits in the cone,
					// and is reset to 0 whenever the cone is empty.
					if (ParamsLink != null && AUTO_reload_left > ParamsLink.Base_Reload)
					{
						if (Telegraph_LEFT.GetVisiblity || !(this == T_Core.MyShip.NearestEnemyShip) || !(T_Core.MyShip.NearestEnemyShip_dst < 180f))
						{
							if (Telegraph_LEFT.GetVisiblity && this != T_Core.MyShip.NearestEnemyShip)
							{
								Telegraph_LEFT.SetVisible(false);
							}
						}
						else
						{
							Telegraph_LEFT.SetVisible(true);
						}
						if (Telegraph_LEFT.MyTargets[0] != null)
						{
							PrecissionTime_LEFT += Time.deltaTime;
							if (PrecissionTime_LEFT > 1.5f)
							{
								// After 1.5 s of aim the AI fires its current ammo. A successful
								// shot re-rolls the ammo type with the same 40/40/20 split and
								// resizes both cones to the new range.
								int leftShot = CTRL_Shoot(AI_AmunitionDmg, true, false, 1f, true, -1f, -1);
								if (leftShot != 0)
								{
									Telegraph_LEFT.SetVisible(false);
									int ammoRoll = Random.Range(0, 100);
									AI_Amunition = 2;
									if (ammoRoll < 80)
									{
										AI_Amunition = 1;
									}
									if (ammoRoll < 40)
									{
										AI_Amunition = 0;
									}
									AI_AmunitionDst = 0;
									AI_AmunitionDmg = null;
									if (AI_Amunition == 0 && ParamsLink.Amunition_case != null)
									{
										AI_AmunitionDmg = ParamsLink.Amunition_case;
										AI_AmunitionDst = ParamsLink.Amunition_case._distance;
									}
									else if (AI_Amunition == 1 && ParamsLink.Amunition_paru != null)
									{
										AI_AmunitionDmg = ParamsLink.Amunition_paru;
										AI_AmunitionDst = ParamsLink.Amunition_paru._distance;
									}
									else if (AI_Amunition == 2 && ParamsLink.Amunition_team != null)
									{
										AI_AmunitionDmg = ParamsLink.Amunition_team;
										AI_AmunitionDst = ParamsLink.Amunition_team._distance;
									}
									PrecissionTime_LEFT = 0f;
									AUTO_reload_left = 0f;
									Telegraph_LEFT.SetParams_Cone(((float)AI_AmunitionDst + ParamsLink.Base_Range) * AdvCnfg.DistanceEtalon, ParamsLink.Base_Width);
									Telegraph_RIGHT.SetParams_Cone(((float)AI_AmunitionDst + ParamsLink.Base_Range) * AdvCnfg.DistanceEtalon, ParamsLink.Base_Width);
								}
							}
						}
						else
						{
							PrecissionTime_LEFT = 0f;
						}
					}
					if (ParamsLink != null && AUTO_reload_right > ParamsLink.Base_Reload)
					{
						if (Telegraph_RIGHT.GetVisiblity || !(this == T_Core.MyShip.NearestEnemyShip) || !(T_Core.MyShip.NearestEnemyShip_dst < 180f))
						{
							if (Telegraph_RIGHT.GetVisiblity && this != T_Core.MyShip.NearestEnemyShip)
							{
								Telegraph_RIGHT.SetVisible(false);
							}
						}
						else
						{
							Telegraph_RIGHT.SetVisible(true);
						}
						if (Telegraph_RIGHT.MyTargets[0] != null)
						{
							PrecissionTime_RIGHT += Time.deltaTime;
							if (PrecissionTime_RIGHT > 1.5f)
							{
								int rightShot = CTRL_Shoot(AI_AmunitionDmg, false, true, 1f, true, -1f, -1);
								if (rightShot != 0)
								{
									Telegraph_RIGHT.SetVisible(false);
									int ammoRoll = Random.Range(0, 100);
									AI_Amunition = 2;
									if (ammoRoll < 80)
									{
										AI_Amunition = 1;
									}
									if (ammoRoll < 40)
									{
										AI_Amunition = 0;
									}
									AI_AmunitionDst = 0;
									AI_AmunitionDmg = null;
									if (AI_Amunition == 0 && ParamsLink.Amunition_case != null)
									{
										AI_AmunitionDmg = ParamsLink.Amunition_case;
										AI_AmunitionDst = ParamsLink.Amunition_case._distance;
									}
									else if (AI_Amunition == 1 && ParamsLink.Amunition_paru != null)
									{
										AI_AmunitionDmg = ParamsLink.Amunition_paru;
										AI_AmunitionDst = ParamsLink.Amunition_paru._distance;
									}
									else if (AI_Amunition == 2 && ParamsLink.Amunition_team != null)
									{
										AI_AmunitionDmg = ParamsLink.Amunition_team;
										AI_AmunitionDst = ParamsLink.Amunition_team._distance;
									}
									PrecissionTime_RIGHT = 0f;
									if (debuf_C_reload)
									{
										AUTO_reload_right = -5f;
									}
									else
									{
										AUTO_reload_right = 0f;
									}
									Telegraph_LEFT.SetParams_Cone(((float)AI_AmunitionDst + ParamsLink.Base_Range) * AdvCnfg.DistanceEtalon, ParamsLink.Base_Width);
									Telegraph_RIGHT.SetParams_Cone(((float)AI_AmunitionDst + ParamsLink.Base_Range) * AdvCnfg.DistanceEtalon, ParamsLink.Base_Width);
								}
							}
						}
						else
						{
							PrecissionTime_RIGHT = 0f;
						}
					}
				}
				// Player HUD: aim fill is the aim time as a fraction of PrecissionShootTime, so
				// 0.75 of 1.5 fills half the target's precision image.
				if (is_Me && NewControlling.SelectedAmunition != null && NewControlling.EnemyInAGR != null)
				{
					// In the new tutorial before its shooting phase, the left fill is doubled, so
					// the image fills twice as fast.
					float leftFill = 1f / NewControlling.PrecissionShootTime * PrecissionTime_LEFT;
					if (Telegraph_LEFT.MyTargets[0] != null && Telegraph_LEFT.MyTargets[0].PrecisionImage != null)
					{
						if (TUT.TUT_enabled && TUT.newTUT && !TUT.TUT_shooting)
						{
							leftFill *= 2f;
						}
						if (Telegraph_LEFT.GetVisiblity && AUTO_reload_left > 0f)
						{
							Telegraph_LEFT.MyTargets[0].ChangeMyAimState(true);
						}
						if ((bool)lastLeftTarget && lastLeftTarget.UniqueID != Telegraph_LEFT.MyTargets[0].UniqueID)
						{
							lastLeftTarget.ChangeMyAimState(false);
						}
						lastLeftTarget = Telegraph_LEFT.MyTargets[0];
						lastLeftTarget.PrecisionImage.fillAmount = leftFill;
						// The shown precision is ShootPrecission_z × (0.3 + 0.7 × aim fraction),
						// using the player's ship timer. For example, 60 at half aim gives 60 ×
						// 0.65 = 39.
						float leftPrecision = ShootPrecission_z * (0.3f + 0.7f / NewControlling.PrecissionShootTime * T_Core.MyShip.PrecissionTime_LEFT);
						// Zone 0 adds 20. Zone 2 subtracts 20 unless Journal.hawk is at least 100.
						// Spotted weak areas add 15, so 39 in zone 0 with weak areas shows 74.
						if (Telegraph_LEFT.MyTargZone[0] == 0)
						{
							leftPrecision += 20f;
						}
						else if (Telegraph_LEFT.MyTargZone[0] == 2)
						{
							if (Journal.hawk < 100)
							{
								leftPrecision -= 20f;
							}
						}
						if (Telegraph_LEFT.MyTargets[0].Spoted_weak_areas)
						{
							leftPrecision += 15f;
						}
						// The number is written only while the telegraph is visible and the reload
						// is positive, so a −5 debuffed restart keeps the old text.
						if (Telegraph_LEFT.GetVisiblity && AUTO_reload_left > 0f)
						{
							Telegraph_LEFT.MyTargets[0].MyMarker.transform.GetChild(4).GetChild(1).GetComponent<TextMesh>().text = Mathf.RoundToInt(leftPrecision).ToString();
						}
					}
					else if ((bool)lastLeftTarget)
					{
						// When the target leaves the cone, the previous target still gets the
						// current fill through SetPrecisionOnLastTarget.
						SetPrecisionOnLastTarget(ref lastLeftTarget, leftFill);
					}
					float rightFill = 1f / NewControlling.PrecissionShootTime * PrecissionTime_RIGHT;
					if (Telegraph_RIGHT.MyTargets[0] != null && Telegraph_RIGHT.MyTargets[0].PrecisionImage != null)
					{
						if (Telegraph_RIGHT.GetVisiblity && AUTO_reload_right > 0f)
						{
							Telegraph_RIGHT.MyTargets[0].ChangeMyAimState(true);
						}
						if ((bool)lastRightTarget && lastRightTarget.UniqueID != Telegraph_RIGHT.MyTargets[0].UniqueID)
						{
							lastRightTarget.ChangeMyAimState(false);
						}
						lastRightTarget = Telegraph_RIGHT.MyTargets[0];
						lastRightTarget.PrecisionImage.fillAmount = rightFill;
						float rightPrecision = ShootPrecission_z * (0.3f + 0.7f / NewControlling.PrecissionShootTime * T_Core.MyShip.PrecissionTime_RIGHT);
						if (Telegraph_RIGHT.MyTargZone[0] == 0)
						{
							rightPrecision += 20f;
						}
						else if (Telegraph_RIGHT.MyTargZone[0] == 2)
						{
							if (Journal.hawk < 100)
							{
								rightPrecision -= 20f;
							}
						}
						if (Telegraph_RIGHT.MyTargets[0].Spoted_weak_areas)
						{
							rightPrecision += 15f;
						}
						if (Telegraph_RIGHT.GetVisiblity && AUTO_reload_right > 0f)
						{
							Telegraph_RIGHT.MyTargets[0].MyMarker.transform.GetChild(4).GetChild(1).GetComponent<TextMesh>().text = Mathf.RoundToInt(rightPrecision).ToString();
						}
					}
					else if ((bool)lastRightTarget)
					{
						SetPrecisionOnLastTarget(ref lastRightTarget, rightFill);
					}
				}
			}
			else
			{
				// Defeated or boarded ships hide both telegraphs every frame.
				Telegraph_LEFT.SetVisible(false);
				Telegraph_RIGHT.SetVisible(false);
			}
			// The turn rate is scaled by current speed, so a stopped ship does not turn however
			// hard it steers.
			H_math.Fade(ref RotationAngular, Ship_RotationChange * 4.9f * Ship_CurrentSpeed, 1.5f);
			// The wave phase advances at this ship's own speed and wraps at PI2, so its value
			// stays between 0 and PI2.
			Waves += WavesSpeedIndivid * Time.deltaTime;
			if (Waves > H_math.PI2)
			{
				Waves -= H_math.PI2;
			}
			// Destruction and swimming checks run every frame for non-tower ships while the map is
			// hidden.
			CheckForDestroing_And_SWIM();
			// Speed eases toward its target at a rate of a ±0.02 wave wobble + opening × 0.006 +
			// 0.01. For the player this is scaled by sail efficiency from 0.05 to 1: opening 5
			// with a zero wobble and full efficiency gives 0.04.
			if (is_Me)
			{
				if (Ship_CurrentSpeed != Ship_TargetSpeed)
				{
					H_math.Fade(ref Ship_CurrentSpeed, Ship_TargetSpeed, (H_math.RADsin(Waves * 4.5f) * 0.02f + ConfigPanel.__ParusOpening * 0.006f + 0.01f) * (0.05f + ConfigPanel.Efective_Parus * 0.95f));
				}
			}
			else if (ParamsLink.Base_Parus_Open != 0)
			{
				// AI ships use their own Base_Parus_Open instead of the player's sail setting and
				// efficiency.
				if (Ship_CurrentSpeed != Ship_TargetSpeed)
				{
					H_math.Fade(ref Ship_CurrentSpeed, Ship_TargetSpeed, H_math.RADsin(Waves * 4.5f) * 0.02f + (float)ParamsLink.Base_Parus_Open * 0.006f + 0.01f);
				}
			}
			else if (Ship_CurrentSpeed != Ship_TargetSpeed)
			{
				// Ships with no sail opening use a fixed 0.042 in place of the opening term.
				H_math.Fade(ref Ship_CurrentSpeed, Ship_TargetSpeed, H_math.RADsin(Waves * 4.5f) * 0.02f + 0.042f + 0.01f);
			}
			// The sail texture slides with speed: offset −0.85 + 0.85 × speed runs from −0.85 at
			// rest to 0 at full speed, or sits at 0 when AlwaysShowFullSails is set.
			float sailOpening = 0.85f * ((!AlwaysShowFullSails) ? Ship_CurrentSpeed : 1f);
			if (is_Me && Auto_camera.FirstPerson)
			{
				if ((bool)ParusesRenderer)
				{
					// First person scales the slide by 0.6, so full speed gives −0.34.
					ParusesRenderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.85f + sailOpening * 0.6f));
					ParusesRenderer.material.SetTextureOffset("_DetailAlbedoMap", new Vector2(0f, -0.85f + sailOpening * 0.6f));
				}
			}
			else if ((bool)ParusesRenderer)
			{
				ParusesRenderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.85f + sailOpening));
				ParusesRenderer.material.SetTextureOffset("_DetailAlbedoMap", new Vector2(0f, -0.85f + sailOpening));
			}
			// A volley fires one ball per step, with 0.04 to 0.16 s between balls, until ZalpLeft
			// reaches 0 or the target is cleared.
			if (ZalpLeft > 0 && TargetLeft != null)
			{
				ReloadBetweenSame_Left -= Time.deltaTime;
				if (ReloadBetweenSame_Left < 0f)
				{
					// ZalpLeft is decremented first and then indexes canonBallsLeft, so that pool
					// needs at least ZalpLeftMAX entries.
					ZalpLeft--;
					if (is_Me)
					{
						// Each player ball takes one unit of the selected ammo. When stock reaches
						// 0, the rest of the volley is cancelled, the selection is cleared and
						// both telegraphs hide.
						int ammoTowarIndex = ConfigPanel.Unvrs_item_Towar[NewControlling.SelectedAmunition_indexDEC].Get();
						Tovar tovar = null;
						if (ammoTowarIndex >= 0)
						{
							tovar = ConfigPanel.Singleton.TowarsList.GetChild(ammoTowarIndex).GetComponent<Tovar>();
						}
						if (tovar != null && ConfigPanel.DecTowarUNIVERSAL(ammoTowarIndex, 1, 0))
						{
							if (ConfigPanel.Unvrs_item_Count[NewControlling.SelectedAmunition_indexDEC].Get() <= 0)
							{
								ZalpLeft = 0;
								Sprite iconTovar = ConfigPanel.GetIconTovar(tovar);
								H_Notify.AddNotify(iconTovar, 7f, true, "notf_empty", false, true, false, -1, false);
								NewControlling.SelectedAmunition = null;
								NewControlling.SelectedAmunition_index = -1;
								Telegraph_RIGHT.SetVisible(false);
								Telegraph_LEFT.SetVisible(false);
							}
							NewControlling.singletone.UpdatemainPanel();
						}
					}
					ReloadBetweenSame_Left = Random.Range(0.04f, 0.16f);
					// Left-side balls leave from a random shoot point among the first
					// MyShootPointCount children; the right side uses the second half.
					Vector3 shotPosition = MyShootPoints.GetChild(Random.Range(0, MyShootPointCount)).transform.position;
					bool firstPersonShot = false;
					// In first person, the first two balls of a volley use fixed points
					// ShootPoint[2] and ShootPoint[3] and set their recoil.
					if (is_Me && Auto_camera.FirstPerson)
					{
						if (ZalpLeftMAX - 1 == ZalpLeft)
						{
							shotPosition = ShootPoint[2].transform.position;
							Otbros[2] = -0.54f;
							firstPersonShot = true;
						}
						else if (ZalpLeftMAX - 2 == ZalpLeft)
						{
							shotPosition = ShootPoint[3].transform.position;
							Otbros[3] = -0.54f;
							firstPersonShot = true;
						}
					}
					// To limit effects, the player plays sound on odd remaining counts and AI
					// ships on every third. With ZalpLeft 5 the player hears it and gets a muzzle
					// flash (5 % 3 = 2), while an AI gets only a flash.
					if ((is_Me && (ZalpLeft % 2 == 1 || firstPersonShot)) || (!is_Me && ZalpLeft % 3 == 1))
					{
						H_Sound_Music.PlayClipAt(T_Core.MySelf.Shooting[Random.Range(0, 4)], shotPosition, 1f, 1.5f, 15f);
					}
					if (is_Me && (ZalpLeft % 3 != 1 || firstPersonShot))
					{
						Object.Instantiate(Shoot, shotPosition, Quaternion.Euler(0f, Ship_RotationCurr360 + 90f, 0f));
					}
					else if (!is_Me && ZalpLeft % 2 == 1)
					{
						Object.Instantiate(Shoot, shotPosition, Quaternion.Euler(0f, Ship_RotationCurr360 + 90f, 0f));
					}
					H_light.PutLight(shotPosition, 0.5f, Random.Range(9, 14), new Color(0.3686f, 0.5098f, 0.745f, 1f));
					// The ball is reused from the pool: it is moved to the shot point, its
					// rotation is reset, and activating it launches it.
					CanonBall canonBall = canonBallsLeft[ZalpLeft];
					canonBall.transform.position = shotPosition;
					canonBall.transform.rotation = H_math.ZeroAngle;
					// A miss lands three quarters of the way from the muzzle to the target,
					// jittered by ±0.7 on x and z, at y −0.07. A muzzle at x 0 and a target at x 8
					// give a landing x of about 6.
					if (canonBallsLeft[ZalpLeft].ToWater)
					{
						Vector3 missPoint = TargetLeft.transform.position;
						missPoint = (missPoint * 3f + shotPosition) / 4f;
						missPoint.x += Random.Range(-0.7f, 0.7f);
						missPoint.y = -0.07f;
						missPoint.z += Random.Range(-0.7f, 0.7f);
						canonBall.FlyToMiss = missPoint;
					}
					// The ball is activated only after its position, rotation and miss point are
					// set.
					canonBall.gameObject.SetActive(true);
					if (is_Me)
					{
						H_camera.ShakeRegular(3f);
					}
				}
			}
			// The right volley mirrors the left: it uses canonBallsRight, ShootPoint[0] and [1] in
			// first person, and a muzzle yaw of −90 instead of +90.
			if (ZalpRight > 0 && TargetRight != null)
			{
				ReloadBetweenSame_Right -= Time.deltaTime;
				if (ReloadBetweenSame_Right < 0f)
				{
					ZalpRight--;
					if (is_Me)
					{
						int ammoTowarIndex = ConfigPanel.Unvrs_item_Towar[NewControlling.SelectedAmunition_indexDEC].Get();
						Tovar tovar = null;
						if (ammoTowarIndex >= 0)
						{
							tovar = ConfigPanel.Singleton.TowarsList.GetChild(ammoTowarIndex).GetComponent<Tovar>();
						}
						if (tovar != null && ConfigPanel.DecTowarUNIVERSAL(ammoTowarIndex, 1, 0))
						{
							if (ConfigPanel.Unvrs_item_Count[NewControlling.SelectedAmunition_indexDEC].Get() <= 0)
							{
								ZalpRight = 0;
								Sprite iconTovar = ConfigPanel.GetIconTovar(tovar);
								H_Notify.AddNotify(iconTovar, 7f, true, "notf_empty", false, true, false, -1, false);
								NewControlling.SelectedAmunition = null;
								NewControlling.SelectedAmunition_index = -1;
								Telegraph_RIGHT.SetVisible(false);
								Telegraph_LEFT.SetVisible(false);
							}
							NewControlling.singletone.UpdatemainPanel();
						}
					}
					ReloadBetweenSame_Right = Random.Range(0.04f, 0.16f);
					// Adding MyShootPointCount selects from the second half of the shoot points,
					// which belongs to the right side.
					Vector3 shotPosition = MyShootPoints.GetChild(Random.Range(0, MyShootPointCount) + MyShootPointCount).transform.position;
					bool firstPersonShot = false;
					if (is_Me && Auto_camera.FirstPerson)
					{
						if (ZalpRightMAX - 1 == ZalpRight)
						{
							shotPosition = ShootPoint[0].transform.position;
							Otbros[0] = -0.54f;
							firstPersonShot = true;
						}
						else if (ZalpRightMAX - 2 == ZalpRight)
						{
							shotPosition = ShootPoint[1].transform.position;
							Otbros[1] = -0.54f;
							firstPersonShot = true;
						}
					}
					if ((is_Me && (ZalpRight % 2 == 1 || firstPersonShot)) || (!is_Me && ZalpRight % 3 == 1))
					{
						H_Sound_Music.PlayClipAt(T_Core.MySelf.Shooting[Random.Range(0, 4)], shotPosition, 1f, 1.5f, 15f);
					}
					if (is_Me && (ZalpRight % 3 != 1 || firstPersonShot))
					{
						Object.Instantiate(Shoot, shotPosition, Quaternion.Euler(0f, Ship_RotationCurr360 - 90f, 0f));
					}
					else if (!is_Me && ZalpRight % 2 == 1)
					{
						Object.Instantiate(Shoot, shotPosition, Quaternion.Euler(0f, Ship_RotationCurr360 - 90f, 0f));
					}
					H_light.PutLight(shotPosition, 0.5f, Random.Range(9, 14), new Color(0.3686f, 0.5098f, 0.745f, 1f));
					CanonBall canonBall = canonBallsRight[ZalpRight];
					canonBall.transform.position = shotPosition;
					canonBall.transform.rotation = H_math.ZeroAngle;
					if (canonBallsRight[ZalpRight].ToWater)
					{
						Vector3 missPoint = TargetRight.transform.position;
						missPoint = (missPoint * 3f + shotPosition) / 4f;
						missPoint.x += Random.Range(-0.7f, 0.7f);
						missPoint.y = -0.07f;
						missPoint.z += Random.Range(-0.7f, 0.7f);
						canonBall.FlyToMiss = missPoint;
					}
					canonBall.gameObject.SetActive(true);
					if (is_Me)
					{
						H_camera.ShakeRegular(3f);
					}
				}
			}
		}
		else
		{
			// Runs for towers, and for every ship while the global map is shown. Only the left
			// volley is processed here, and balls are created new from CanonBall_pref instead of
			// taken from a pool.
			CheckForDestroing_TOWER();
			if (ZalpLeft > 0 && TargetLeft != null)
			{
				ReloadBetweenSame_Left -= Time.deltaTime;
				if (ReloadBetweenSame_Left < 0f)
				{
					ZalpLeft--;
					ReloadBetweenSame_Left = Random.Range(0.04f, 0.12f);
					// The shot point is chosen from all 2 × MyShootPointCount children, and balls
					// are spaced 0.04 to 0.12 s apart.
					Vector3 shotPosition = MyShootPoints.GetChild(Random.Range(0, MyShootPointCount + MyShootPointCount)).transform.position;
					// A ball fires only if its point is nearer to the target than the ship centre,
					// adjusted by 0.6 (+0.6 for towers, −0.6 otherwise).
					float pointDistance = H_math.FindDistance3D(shotPosition, TargetLeft.transform.position);
					float shipDistance = H_math.FindDistance3D(MyTransform.position, TargetLeft.transform.position);
					float shotAngle = H_math.GetAngle2D(TargetLeft.transform.position.x, TargetLeft.transform.position.z, MyTransform.position.x, MyTransform.position.z) / H_math.PI * 180f;
					// For example, a tower centre at 10 gives a limit of 10.6: a point at 10.3
					// fires, a point at 10.7 is skipped, and that ball is still used up.
					shipDistance = ((!IsTower) ? (shipDistance - 0.6f) : (shipDistance + 0.6f));
					if (shipDistance > pointDistance)
					{
						if (ZalpLeft % 2 == 1)
						{
							H_Sound_Music.PlayClipAt(T_Core.MySelf.Shooting[Random.Range(0, 4)], shotPosition, 1f, 1.5f, 14f);
						}
						Object.Instantiate(Shoot, shotPosition, Quaternion.Euler(0f, shotAngle, 0f));
						H_light.PutLight(shotPosition, 1.5f, Random.Range(12, 25), new Color(0.3686f, 0.5098f, 0.745f, 1f));
						// The ball is given its owner and ammo goods so that hits, and magnet
						// catches, can credit them.
						GameObject ballObject = (GameObject)Object.Instantiate(CanonBall_pref, shotPosition, H_math.ZeroAngle);
						CanonBall ball = ballObject.GetComponent<CanonBall>();
						ball.Owner = this;
						ball.CanonTovar = ZalpLeft_CANON_TOVAR;
						// Blindness overwrites the volley's precision with 3, and the lower value
						// stays for the rest of the volley.
						if (BlindTimer > 0f)
						{
							ZalpLeft_Precission = 3f;
						}
						// A roll of 0–99 above the precision misses: precision 70 misses on 71–99,
						// 29 values or 29%.
						if ((float)Random.Range(0, 100) > ZalpLeft_Precission)
						{
							Vector3 missPoint = TargetLeft.transform.position;
							missPoint = (missPoint * 3f + shotPosition) / 4f;
							missPoint.x += Random.Range(-0.7f, 0.7f);
							missPoint.y = -0.07f;
							missPoint.z += Random.Range(-0.7f, 0.7f);
							ball.FlyToMiss = missPoint;
							ball.FlyTo = TargetLeft.transform;
							ball.ToWater = true;
						}
						else
						{
							// A hit aims at a random child of the target's MyShootTargets, so
							// TargetLeft must carry a Ship component.
							Transform shootTargets = TargetLeft.GetComponent<Ship>().MyShootTargets;
							ball.FlyTo = shootTargets.GetChild(Random.Range(0, shootTargets.childCount)).transform;
							ball.FlyToMiss = ball.FlyTo.position;
							ball.target = TargetLeft;
							ball.targetAsShip = TargetLeft.GetComponent<Ship>();
							ball.ToWater = false;
						}
					}
				}
			}
		}
		// Marker sliders for every non-player ship: child 1 shows sails, 2 crew and 3 hull. Towers
		// show hull on slider 2 and zero the others.
		if (!is_Me && MyMarker != null)
		{
			// Each slider value is current HP over maximum HP, so 30 of 120 hull shows 0.25.
			if (IsTower)
			{
				MyMarker.transform.GetChild(1).GetComponent<UnityEngine.UI.Slider>().value = 0f;
				MyMarker.transform.GetChild(2).GetComponent<UnityEngine.UI.Slider>().value = (float)case_HP.Get() / (float)Max_HP_case.Get();
				MyMarker.transform.GetChild(3).GetComponent<UnityEngine.UI.Slider>().value = 0f;
			}
			else
			{
				MyMarker.transform.GetChild(1).GetComponent<UnityEngine.UI.Slider>().value = (float)parus_HP.Get() / (float)Max_HP_parus.Get();
				MyMarker.transform.GetChild(2).GetComponent<UnityEngine.UI.Slider>().value = (float)team_HP.Get() / (float)Max_HP_team.Get();
				MyMarker.transform.GetChild(3).GetComponent<UnityEngine.UI.Slider>().value = (float)case_HP.Get() / (float)Max_HP_case.Get();
			}
		}
		// The frame SyncTime equals exactly 0.5 records the current position and yaw as the start
		// of the interpolation.
		if (SyncTime == 0.5f && !NewGlobalMap.MapShowed)
		{
			PrevMustBeHere = transform.position;
			PrevMustBeRotation = transform.rotation.eulerAngles.y;
		}
		// SyncTime then fades toward −10, and the blocks that follow read the faded value.
		H_math.Fade(ref SyncTime, -10f, 0.5f);
		// While SyncTime ≥ 0, the factor 1 − 2 × SyncTime goes from 0 to 1 as SyncTime falls from
		// 0.5 to 0; at 0.25 the ship sits halfway between the recorded and target poses.
		if (SyncTime >= 0f && !NewGlobalMap.MapShowed)
		{
			telegrCulldownL -= Time.deltaTime;
			telegrCulldownR -= Time.deltaTime;
			if (!DEFEATED && telegrCulldownL <= 0f)
			{
				if (!Telegraph_LEFT.GetVisiblity && this == T_Core.MyShip.NearestEnemyShip && T_Core.MyShip.NearestEnemyShip_dst < 180f)
				{
					Telegraph_LEFT.SetVisible(true);
				}
				else if (Telegraph_LEFT.GetVisiblity && this != T_Core.MyShip.NearestEnemyShip)
				{
					Telegraph_LEFT.SetVisible(false);
				}
			}
			else if (Telegraph_LEFT.GetVisiblity && this != T_Core.MyShip.NearestEnemyShip)
			{
				Telegraph_LEFT.SetVisible(false);
			}
			if (!IsTower)
			{
				// Aim times are set to −1 and reloads to 0 on every sync frame, so non-tower ships
				// cannot shoot until sync finishes.
				PrecissionTime_LEFT = -1f;
				PrecissionTime_RIGHT = -1f;
				AUTO_reload_left = 0f;
				AUTO_reload_right = 0f;
				if (PrevMustBeRotation != MustBeRotation)
				{
					// Yaw is blended with LerpAngle, so it takes the short way across 0/360.
					float y = Mathf.LerpAngle(PrevMustBeRotation, MustBeRotation, 1f - SyncTime * 2f);
					transform.rotation = Quaternion.Euler(0f, y, 0f);
				}
				if (!DEFEATED && telegrCulldownR <= 0f)
				{
					if (!Telegraph_RIGHT.GetVisiblity && this == T_Core.MyShip.NearestEnemyShip && T_Core.MyShip.NearestEnemyShip_dst < 180f)
					{
						Telegraph_RIGHT.SetVisible(true);
					}
					else if (Telegraph_RIGHT.GetVisiblity && this != T_Core.MyShip.NearestEnemyShip)
					{
						Telegraph_RIGHT.SetVisible(false);
					}
				}
				else if (Telegraph_RIGHT.GetVisiblity && this != T_Core.MyShip.NearestEnemyShip)
				{
					Telegraph_RIGHT.SetVisible(false);
				}
				if (MustBeHere != PrevMustBeHere)
				{
					Rigidbody body = gameObject.GetComponent<Rigidbody>();
					if (body != null)
					{
						Vector3 bodyPosition = body.position;
						// A gap over 4 units snaps the start to the target, so the ship jumps
						// instead of sliding across the distance.
						if ((PrevMustBeHere - MustBeHere).magnitude > 4f)
						{
							PrevMustBeHere = MustBeHere;
						}
						// Only x and z are interpolated; height is kept from the rigidbody, and
						// MovePosition keeps the move within physics.
						Vector3 newPosition = PrevMustBeHere + (MustBeHere - PrevMustBeHere) * (1f - SyncTime * 2f);
						newPosition.y = bodyPosition.y;
						body.MovePosition(newPosition);
					}
				}
			}
		}
		// Once SyncTime has decayed to −9.9 or lower with the map hidden, a ship that is neither
		// is_Me nor is_AI is switched to is_AI. From the next frame this method runs the AI
		// branches for it.
		if (SyncTime <= -9.9f && !is_AI && !is_Me && !NewGlobalMap.MapShowed)
		{
			is_AI = true;
		}
	}
}
