/*
 * Runs the timed colossus attack at sea. While the player's ship is outside the central region,
 * AttackCount is armed with two attacks. Each countdown picks a random live non-tower ship, places
 * a telegraph near where that ship is heading and reports it over the network. After the telegraph
 * has shown for 3 seconds the colossus rises and rotates from 68 down past -125, with particles
 * and damage firing in set rotation windows. Opening the map or entering a town cancels the
 * attack.
 */
using UnityEngine;

public class ColossusAttack : MonoBehaviour {

	public AudioClip LeviAttack;

	public Transform MyCollosus;
	public Telegraph MyTelegraph;

	/// <summary>
	/// Counts the attacks left in the current phase. Region checks set it to 2, each finished
	/// attack lowers it by one, and a cancel sets it to 0.
	/// </summary>
	public static int AttackCount = 0;
	float TelegraphShowingBefore;

	public Camera[] MyCinematic;

	public float Collosus_Seconds_min;
	public float Collosus_Seconds_max;

	public Transform[] Mouth;
	public float Opening1, Opening2;

	float Rot = 68;
	bool AttackMe;

	public static float collosus_attack_timer; // этот таймер к атаке лвиафана
	
	
	
	void Awake () {
		MyCollosus.gameObject.SetActive(false);
		H_Network.SynchromizeIT_collosus = this;
		collosus_attack_timer = UnityEngine.Random.Range (Collosus_Seconds_min, Collosus_Seconds_max);
	}
	
	/// <summary>
	/// A telegraph starts only when no colossus is up and the win screen is hidden. Otherwise the
	/// countdown is pushed back by an extra 10 seconds.
	/// </summary>
	public void PutCollosus(Vector3 coord){
		if ((!MyCollosus.gameObject.activeSelf) && (!M_Event_ResultWin.singletone.MySelf.activeSelf))
		{
			transform.position = coord;
			MyTelegraph.SetVisible(true);
			TelegraphShowingBefore = 0;
		}else{
			// renew timer for "norm" attack
			collosus_attack_timer = UnityEngine.Random.Range (Collosus_Seconds_min, Collosus_Seconds_max) + 10;
		}
	}
	
	void Update () {
		if ((!NewGlobalMap.MapShowed) && (!Events.InTown)){
			// Beyond 381 on z or 760 on x (offset-corrected), two attacks are armed unless the
			// tutorial is on. A micro event blocks this except on map 2 below x 870, and on map 2
			// beyond x 870 the count is cleared.
			if ((Mathf.Abs(T_Core.MyShip.transform.position.z + NewGlobalMap.OFFSET.z) > 381)
			    || (Mathf.Abs(T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x) > 760)){
				if (!MicroEvent.ANY_MICRO_EVENT){
					if (!TUT.TUT_enabled){
						AttackCount = 2;
					}
				}else if (!TUT.TUT_enabled && NewGlobalMap.CurrentMapNumber == 2){
					if (T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x < 870){
						AttackCount = 2;
					}
				}
				if (NewGlobalMap.CurrentMapNumber == 2)
				if (T_Core.MyShip.transform.position.x + NewGlobalMap.OFFSET.x > 870){
					AttackCount = 0;
				}
			}else{
				if (MicroEvent.ANY_MICRO_EVENT)
					AttackCount = 0;
			}
			
			
			if (AttackCount > 0){
				
				// Rain and a random skybox from 0 to 3 start once, when an attack phase begins.
				if (!Events.RAIN){
					Events.RAIN = true;
					H_camera.CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = true;
					Events.TargetSkyBox = Random.Range(0, 4);
				}
				
				collosus_attack_timer -= Time.deltaTime;
				
				if ((collosus_attack_timer < 0) && (!MyTelegraph.GetVisiblity) && (!MyCollosus.gameObject.activeSelf))
				{
					// If the picked ship is null, a tower or defeated, nothing happens this frame;
					// the timer stays negative, so another pick is made next frame.
					int r = UnityEngine.Random.Range (0, Ship.ShipsArray.Length);
					
					
					if ((Ship.ShipsArray[r] != null) && (!Ship.ShipsArray[r].GetComponent<Ship>().IsTower) && (!Ship.ShipsArray[r].GetComponent<Ship>().DEFEATED)){
						AttackMe = Ship.ShipsArray[r].GetComponent<Ship>().is_Me;
						// The aim point is the ship's sea-level position, jittered by up to 0.9,
						// plus 4 times its velocity. A ship moving 1 unit/s along x is led by 4
						// units.
						Vector3 cap = new Vector3(Ship.ShipsArray[r].transform.position.x, 0.0f, Ship.ShipsArray[r].transform.position.z)
							+ new Vector3(UnityEngine.Random.Range(-0.9f, 0.9f), 0, UnityEngine.Random.Range(-0.9f, 0.9f))
								+ Ship.ShipsArray[r].GetComponent<Rigidbody>().velocity * 4.0f; 
						
						PutCollosus(cap);
							
						H_Network.CallCollosus(cap + NewGlobalMap.OFFSET, AttackCount);
					}
				}
				
			}
			
			// The telegraph must stay visible for 3 seconds before the colossus appears, and the
			// camera shakes meanwhile.
			if (MyTelegraph.GetVisiblity && (!MyCollosus.gameObject.activeSelf)){
				TelegraphShowingBefore += Time.deltaTime;
				
				H_camera.ShakeRegular(5);
				
				if (TelegraphShowingBefore > 3.0f){
					TelegraphShowingBefore = 0;
					MyCollosus.gameObject.SetActive(true);
					
					H_Sound_Music.PlayClipAt(LeviAttack, transform.position, 0.85f, 3,20);
					
					Opening1 = 380;
					Opening2 = 380;
					
					transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(-45, 45) + 90 
					                                      + H_math.GetAngle2D(transform.position.x, transform.position.z, H_camera.CurCamera.transform.position.x, H_camera.CurCamera.transform.position.z) / H_math.PI * 180, 0);
					Rot = 68;
					
					if (AttackMe && (!Auto_camera.Rakurs))
						if (UnityEngine.Random.Range(0, 100) < H_Settings.singletone.CamCinemat.value){
						Auto_camera.SetRakurs(MyCinematic[UnityEngine.Random.Range (0, MyCinematic.Length)], 3.2f, null);
					}
				}
			}
			
			// Even-indexed mouth parts follow Opening1 and odd ones Opening2. Both fade from 380
			// toward 332 at different rates.
			if (MyCollosus.gameObject.activeSelf){
				for (int r = 0; r < Mouth.Length; r++){
					Vector3 mrot = Mouth[r].localRotation.eulerAngles;
					if (r % 2 == 0)
						mrot.y = Opening1;
					else
						mrot.y = Opening2;
					Mouth[r].localRotation = Quaternion.Euler (mrot);
				}
				
				H_math.Fade(ref Opening1, 332, 19);
				H_math.Fade(ref Opening2, 332, 25);
				
				MyCollosus.localRotation = Quaternion.Euler (0, 0, Rot);
				// Rot falls 32 per second, so going from 68 to -125 takes about 6 seconds, and
				// each 10-wide window below lasts about 0.3 seconds.
				Rot -= 32 * Time.deltaTime;
				
				H_camera.ShakeRegular(8);
				
				if (Rot < 40 && Rot > 30){
					if (!transform.GetChild(6).GetComponent<ParticleSystem>().isPlaying)
						transform.GetChild(6).GetComponent<ParticleSystem>().Play();
				}
				
				if (Rot < 47 && Rot > 37){
					if (!transform.GetChild(7).GetComponent<ParticleSystem>().isPlaying)
						transform.GetChild(7).GetComponent<ParticleSystem>().Play();
				}
				
				if (Rot < -13 && Rot > -23){
					// The isPlaying check keeps the strike from repeating while that particle
					// system plays. The player's ship takes 325/150/125 and other ships take
					// 175/100/75.
					if (!transform.GetChild(3).GetComponent<ParticleSystem>().isPlaying){
						transform.GetChild(3).GetComponent<ParticleSystem>().Play();
						
						for (int r = 0; r < MyTelegraph.MyTargets.Length; r++){
							if (MyTelegraph.MyTargets[r] != null)
							{
								if (MyTelegraph.MyTargets[r].is_Me){
									// If the player's ship was the last hitter before the strike,
									// that attribution is put back after the damage call.
									bool iLastHitMyself = (MyTelegraph.MyTargets[r].lastHitedBy == T_Core.MyShip); 
									MyTelegraph.MyTargets[r].DamageShip(325, 150, 125, 0, true, false);
									if (iLastHitMyself)	MyTelegraph.MyTargets[r].lastHitedBy = T_Core.MyShip;
									
									if (T_Core.MyShip.case_HP.Get() <= 0){
										// Achievement 10 counts the player's deaths to this strike
										// and unlocks at the third.
										if (H_Achieves.AchValue[10].Get() < 3){
											H_Achieves.AchValue[10] += 1;
											if (H_Achieves.AchValue[10].Get() >= 3){
												H_Achieves.UnlockAchieve(10, true,false);
											}
										}
									}
									
									Fractions.ChangeFrac2Player(2,5);
									// 75% - дроп предмета
									if (UnityEngine.Random.Range(0, 100) < 75){
										ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.LeviatansClaw._SysIndex, 1, 0);
										H_Notify.AddNotify(ConfigPanel.GetIconTovar(TowarListLoad.LeviatansClaw),5, false, "+1 ",false,false,true);
									}
								}else
								{
									bool iLastHitMyself = (MyTelegraph.MyTargets[r].lastHitedBy == T_Core.MyShip);
									MyTelegraph.MyTargets[r].DamageShip(175, 100, 75, 0, true, false);
									if (iLastHitMyself)	MyTelegraph.MyTargets[r].lastHitedBy = T_Core.MyShip;
								}
								
								// Spin is pushed out of (-0.9, 0.9): 0.4 becomes 0.9 and -0.2
								// becomes -0.9, so its size is always between 0.9 and 1.3.
								float r3 = UnityEngine.Random.Range(-1.3f, 1.3f);
								if (r3 > 0 && r3 < 0.9) r3 = 0.9f;
								if (r3 <= 0 && r3 > -0.9) r3 = -0.9f;
								if (MyTelegraph.MyTargets[r].GetComponent<Rigidbody>() != null){
									MyTelegraph.MyTargets[r].GetComponent<Rigidbody>().AddForce((MyTelegraph.MyTargets[r].transform.position-MyTelegraph.transform.position).normalized, ForceMode.Impulse);
									MyTelegraph.MyTargets[r].GetComponent<Rigidbody>().AddTorque(new Vector3(0, r3 ,0), ForceMode.VelocityChange);
								}
								T_Core.MySelf.PutCollision((MyTelegraph.MyTargets[r].transform.position + MyTelegraph.transform.position) * 0.5f + new Vector3(0, 0.1f, 0));
							}
						}
					}
				}
				
				if (Rot < -34 && Rot > -44){
					if (!transform.GetChild(4).GetComponent<ParticleSystem>().isPlaying)
						transform.GetChild(4).GetComponent<ParticleSystem>().Play();
				}
				
				if (Rot < -64 && Rot > -74){
					if (!transform.GetChild(5).GetComponent<ParticleSystem>().isPlaying){
						transform.GetChild(5).GetComponent<ParticleSystem>().Play();
						MyTelegraph.SetVisible(false);
					}
				}
				
				// At the end of an attack, everything is hidden, Rot is reset, a fresh countdown
				// starts and one attack is used up.
				if (Rot < -125){
					MyTelegraph.SetVisible(false);
					Rot = 68;
					MyCollosus.gameObject.SetActive(false);
					collosus_attack_timer = UnityEngine.Random.Range (Collosus_Seconds_min, Collosus_Seconds_max);
					AttackCount -= 1;
				}
			}
		}else{
			// On the map or in town, any running attack is cancelled.
			if (AttackCount != 0){
				MyTelegraph.SetVisible(false);
				Rot = 68;
				MyCollosus.gameObject.SetActive(false);
				AttackCount = 0;
			}
		}
		
	}
}
