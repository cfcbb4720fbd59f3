/*
 * Moves a cannonball from its spawn point toward a target transform along a shallow arc and
 * resolves the hit on arrival. Progress is measured as distance covered, so a moving target is
 * followed. A shielded target can stop the ball mid-flight or on arrival. Otherwise arrival
 * applies the Tovar's damages to the target ship and spawns effects and sound, while a water shot
 * only splashes.
 */
using UnityEngine;

public class CanonBall : MonoBehaviour {
	public Tovar CanonTovar;

	public Vector3 FlyFrom;
	public Transform FlyTo;
	public Vector3 FlyToMiss;
	public bool ToWater;
	public GameObject target;
	public Ship targetAsShip;

	public GameObject HitFX_layer1;
	public GameObject HitFX_layer2;
	public GameObject HitFX_layer3;
	
	/// <summary>
	/// dst is the straight-line distance from FlyFrom to the target's current position and is
	/// recomputed every frame. FlyProc is the distance already covered.
	/// </summary>
	float dst;
	float FlyProc;

	public Ship Owner;

	/// <summary>
	/// Towers take the largest of the three Tovar damages as hull damage. Other ships take only the
	/// hull value, and a null targetAsShip gives 0.
	/// </summary>
	public int DamageCase{
		get{
			if (targetAsShip)
				if (targetAsShip.IsTower)
					return Mathf.Max(CanonTovar._damage_case, CanonTovar._damage_parus, CanonTovar._damage_team);
				else
					return CanonTovar._damage_case;
			else
				return 0;
		}
	}


	void Start () {
		FlyFrom = transform.position;
		FlyProc = 0f;
	}

	void Update () {

		if (FlyTo == null)
			Destroy(gameObject);
		else{
			dst = H_math.FindDistance3D(FlyFrom, FlyTo.position);
			if (FlyProc < dst){
				// The ball moves 9.5 units per second, so a 19-unit shot lands after about 2
				// seconds.
				FlyProc += 9.5f * Time.deltaTime;
				if (FlyProc >= dst){
					// Water shots, or a ball below y 0, only splash. The bool passed is true when
					// Random.Range(0, 10) gives 7 to 9, which is 30% of calls.
					if (ToWater || transform.position.y < 0){
						T_Core.MySelf.PutSmallWaterSplash(FlyToMiss + new Vector3(0, 0.05f, 0), (Random.Range(0, 10) > 6));
					}
                    else if (target != null){

						Vector3 imTravelPosition = FlyFrom + ((FlyTo.position - FlyFrom) / dst) * FlyProc;
                        Vector3 shipPos = target.transform.position;

							// The shield is tested first: within 0.8 on both x and z and under 0.7
							// by FindDistance3D_opt, the ball hits the shield instead of the hull.
							// Outside the 0.8 box the damage branch runs.
							if (targetAsShip.Artef_Shld > 0 && Mathf.Abs(shipPos.x - imTravelPosition.x) < 0.8f && Mathf.Abs(shipPos.z - imTravelPosition.z) < 0.8f){
								float lenM = H_math.FindDistance3D_opt(shipPos, imTravelPosition);
								if (lenM < 0.7f){
									Vector3 Dir = shipPos - imTravelPosition;
									Dir = Dir.normalized * 0.77f;
									Dir.x *= 0.7f;
									Vector3 shieldpos = target.transform.position - Dir;
									Instantiate(T_Core.MySelf.HitFX_Shield, shieldpos, Quaternion.Euler(0, H_math.GetAngle2D(shieldpos.x, shieldpos.z, shipPos.x, shipPos.z) / H_math.PI * 180, 0));
									T_Core.MySelf.PutShieldHit(shieldpos);
									Destroy(gameObject);
								}
							}else{


							H_light.PutLight(FlyTo.position, 0.5f, Random.Range(9, 12), new Color(0.9f,0.4f,0f,1.0f));
							int savehp = targetAsShip.case_HP.Get ();
							
							if (CanonTovar != null){
								// Balls fired by the player use DamageCase and pass true as the
								// last flag. Towers then take hull damage only, and Journal.spider
								// above 100 doubles sail damage. Balls from other owners damage
								// towers only when the owner is AI.
								if (Owner.is_Me){
									if (targetAsShip.IsTower)
										targetAsShip.DamageShip(DamageCase, 0, 0, CanonTovar._damage_TYPE, true, true);
									else{
										if (Journal.spider > 100)
											targetAsShip.DamageShip(DamageCase, CanonTovar._damage_parus * 2, CanonTovar._damage_team, CanonTovar._damage_TYPE, true, true);
										else
											targetAsShip.DamageShip(DamageCase, CanonTovar._damage_parus, CanonTovar._damage_team, CanonTovar._damage_TYPE, true, true);
									}
								}
								else
                                if (!targetAsShip.IsTower || (targetAsShip.IsTower && Owner.is_AI))
									targetAsShip.DamageShip(CanonTovar._damage_case, CanonTovar._damage_parus, CanonTovar._damage_team, CanonTovar._damage_TYPE, true, false);
							}

							if (HitFX_layer1 != null)
								Instantiate(HitFX_layer1, FlyTo.position, H_math.ZeroAngle);
							// Layer 2 spawns when Random.Range(0, 20) gives 18 or 19 (10%). Layer
							// 3 spawns for 6 to 9 out of 0 to 9 (40%).
							if ((HitFX_layer2 != null) && (Random.Range(0, 20) > 17))
								Instantiate(HitFX_layer2, FlyTo.position, H_math.ZeroAngle);
							if ((HitFX_layer3 != null) && (Random.Range(0, 10) > 5))
								Instantiate(HitFX_layer3, FlyTo.position, H_math.ZeroAngle);

							targetAsShip.lastHitedBy = Owner;

							if (targetAsShip.is_Me) {
								H_camera.ShakeOnce(2f);
							}

							
							// play hit sound
							if (Random.Range(0, 10) > 5)
								H_Sound_Music.PlayClipAt(T_Core.MySelf.Hit[Random.Range(0, 5)], FlyTo.position, 1f,2.2f,15);
						}
					}

					// Every arrival ends with immediate destruction, whichever branch ran.
					if (gameObject != null) {
						DestroyImmediate (gameObject);	
					}

				}else{

					Vector3 cur_pos = Vector3.zero;
					if (ToWater)/// попадание в воду
						cur_pos = FlyFrom + ((FlyToMiss - FlyFrom) / dst) * FlyProc;
					else // прямое попадание
						cur_pos = FlyFrom + ((FlyTo.position - FlyFrom) / dst) * FlyProc;

					// The sine of π·FlyProc/dst is 0 at both ends and 1 midway. At the peak it
					// lifts y and pulls z back by dst·0.02, for example 0.2 for a 10-unit shot.
					cur_pos.z -= H_math.RADsin((H_math.PI / dst) * FlyProc) * dst * 0.02f;
					cur_pos.y += H_math.RADsin((H_math.PI / dst) * FlyProc) * dst * 0.02f;
					transform.position = cur_pos;


					// Mid-flight, the same shield test runs against the arced position, so a
					// shield can stop the ball before it arrives.
					if (target != null)
					if (!ToWater){

						Vector3 shipPos = target.transform.position;
						if ((targetAsShip.Artef_Shld > 0) && (Mathf.Abs(shipPos.x - cur_pos.x) < 0.8f) && (Mathf.Abs(shipPos.z - cur_pos.z) < 0.8f)){
							float lenM = H_math.FindDistance3D_opt(shipPos, cur_pos);
							if (lenM  < 0.7f){
								Vector3 Dir = shipPos - cur_pos;
								Dir = Dir.normalized * 0.77f;
								Dir.x *= 0.7f;
								Vector3 shieldpos = target.transform.position - Dir;
								Instantiate(T_Core.MySelf.HitFX_Shield, shieldpos, Quaternion.Euler(0, H_math.GetAngle2D(shieldpos.x, shieldpos.z, shipPos.x, shipPos.z) / H_math.PI * 180, 0));
								T_Core.MySelf.PutShieldHit(shieldpos);
								DestroyImmediate(gameObject);
							}
						}

					}

				}
			}
		}
	}
}
