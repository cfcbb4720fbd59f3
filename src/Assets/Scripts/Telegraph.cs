/*
 * Shows a ground marker for an area attack (a line, a cone or a circle) and applies timed damage
 * to the ships inside it. Start keeps only the child meshes the chosen shape needs and sizes the
 * marker through one of the SetParams methods. Every quarter second, Update refills MyTargets with
 * up to three ships found inside the shape and tags each with a distance zone. While the marker is
 * visible and WithDamage is set, DmgTimer drives the damage: a start delay, then repeated hits
 * every DmgFrecSec, then destruction or hiding after DmgEndAfterSec.
 */
using UnityEngine;

public class Telegraph : MonoBehaviour {
	
	public bool WithDamage;
	public float DmgTimer;
	public float	DmgStartAfterSec;
	public H_Core.H_delegate	DmgStartAditionalFunc;
	public float	DmgFrecSec;
	private float DmgFrecTimer;
	public float DmgEndAfterSec;
	public int	DmgCase;
	public int	DmgPars;
	public int	DmgTeam;
	public bool	DmgFromMe;
	
	public bool DmdDestroyAfter = true;
	public Ship[]	MyTargets = new Ship[3];
	public int[]	MyTargZone = new int[3];
	
	public bool Linear;
	public bool Cone;
	public float Radius;
	private float RadiusSqr;
	private float RadiusNoSqr;
	public float	WideGrad;
	private float WideRadians;
	public bool StartVisiblity;
	public bool GetVisiblity;
	private float	TimerScan;
	
	public Material Tel_Cone_One;
	public Material Tel_Cone_RAD;
	
	public GameObject Circle;
	public GameObject	Wide;
	public GameObject	Mid;
	public GameObject	Thin;
	
	void Start ()
	{
		// Non-linear shapes get their own copy of the radius material, so per-instance changes do
		// not affect other telegraphs that share it.
		if (!Linear) {
			Tel_Cone_RAD = Instantiate(Tel_Cone_RAD) as Material;
			if (Cone) {
				if (Circle!=null) DestroyImmediate(Circle);
				SetParams_Cone (Radius, WideGrad);
			} else {
				DestroyImmediate(Wide);
				DestroyImmediate (Mid);
				DestroyImmediate(Thin);
				SetParams_Circle (Radius);
			}
		} else {
			DestroyImmediate(Wide);
			DestroyImmediate (Mid);
			DestroyImmediate(Thin);
		}
		// GetVisiblity is first set to the opposite value because SetVisible does nothing when the
		// requested state already matches.
		GetVisiblity = !StartVisiblity; SetVisible(StartVisiblity);
	}
	
	public void SetVisible (bool Vis) {
		if (GetVisiblity!=Vis) {
			GetVisiblity = Vis;
			if (Linear) {
				if (Linear && MyTargets[0]!=null && MyTargets[0].MyMarker!=null) {MyTargets[0].ChangeMyAimState(false);}
				// For lines, the renderer stays enabled during combat and switches between the
				// normal and hidden textures; outside combat it is simply turned on or off.
				if (NewControlling.EnemyInAGR!=null || ColossusAttack.AttackCount>0) {
					GetComponent<Renderer>().enabled = true;
					if (Vis) {
						GetComponent<Renderer>().material.mainTexture = H_Core.Singletoon.TelegraphNormal;
					} else {
						GetComponent<Renderer>().material.mainTexture = H_Core.Singletoon.TelegraphHide;
					}
				} else GetComponent<Renderer>().enabled = Vis;
				for (int Ind=0; Ind<transform.childCount; Ind++) {
					transform.GetChild(Ind).GetComponent<SpriteRenderer>().enabled = Vis;
				}
			} else if (Cone) {
				Wide.GetComponent<Renderer>().enabled = Vis;
				Mid.GetComponent<Renderer>().enabled = Vis;
				Thin.GetComponent<Renderer>().enabled = Vis;
			} else {
				Circle.GetComponent<Renderer>().enabled = Vis;
			}
		}
	}
	
	public void SetParams_Circle (float _Radius) {
		Cone = false;
		Radius = _Radius;
		RadiusSqr = Radius*Radius;
		RadiusNoSqr = Radius;
		transform.localScale = new Vector3(Radius, 1, Radius);
		Circle.GetComponent<Renderer>().material = Tel_Cone_RAD;
	}
	
	public void SetParams_Cone (float _Radius, float WideGraduses) {
		WideGrad = WideGraduses;
		if (WideGrad<0.5f) WideGrad = 0.5f;
		// Two degrees are added to the cone's half-width as a margin; for example, WideGrad 30
		// gives 32/180·π ≈ 0.559 rad.
		WideRadians = (WideGrad+2)/180*H_math.PI;
		Radius = _Radius;
		RadiusNoSqr = Radius; RadiusSqr = RadiusNoSqr*RadiusNoSqr; 
		
		// One of three child meshes is chosen by the width band, and its texture is shifted
		// horizontally in proportion to WideGrad.
		if (WideGrad<16.52f) {
			Wide.SetActive(false); Mid.SetActive(false); Thin.SetActive(true);
			Thin.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.5f - WideGrad/69, 0));
		}
		else if (WideGrad<34.39f) {
			Wide.SetActive(false); Mid.SetActive(true); Thin.SetActive(false);
			Mid.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.5f - WideGrad/69, 0));
		}
		else {
			Wide.SetActive(true); Mid.SetActive(false); Thin.SetActive(false);
			Wide.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.5f - WideGrad/69, 0));
		}
		if (this!=null) transform.localScale = new Vector3(Radius, 1, Radius);
	}
	
	public void SetParams_Line (float _Range, float Wide) {
		// The width is scaled down by ten; for example, Wide 20 gives WideGrad 2, so the scan
		// accepts ships up to 1.3 to either side of the line.
		WideGrad = Wide*0.1f; Radius = _Range; RadiusNoSqr = Radius; RadiusSqr = RadiusNoSqr*RadiusNoSqr;
		transform.localScale = new Vector3(WideGrad, 2.7f, _Range);
	}
	
	// Update is called once per frame
	void Update () {
		TimerScan += Time.deltaTime;
		// Targets are rebuilt from scratch at most every 0.25 s, and at most three are kept, in
		// the order of Ship.ShipsArray.
		if (TimerScan>0.25f) {
			TimerScan = 0;
			
			if (Linear && MyTargets[0]!=null && MyTargets[0].MyMarker!=null) {MyTargets[0].ChangeMyAimState(false);}
			for (int lp=0; lp<3; lp++) {MyTargets[lp] = null; MyTargZone[lp] = 0;}
			
			int MyTargInd = 0;
			
			if (Linear) {
				if (GetVisiblity) {
					foreach (GameObject Lot in Ship.ShipsArray) {
						// Ships whose FracIndex differs from the player's by no more than 50 are
						// skipped, along with defeated ones.
						if (!Lot.GetComponent<Ship>().DEFEATED && Mathf.Abs(Lot.GetComponent<Ship>().FracIndex - T_Core.MyShip.FracIndex)>50) {
							
							float tx = Lot.transform.position.x - gameObject.transform.position.x;
							float tz = Lot.transform.position.z - gameObject.transform.position.z;
							
							// The offset is rotated into the marker's frame so that tx runs along
							// the line (0 to Radius) and tz runs across it.
							H_math.RotPointInLocalSpace_optSinCos(ref tx, ref tz, -gameObject.transform.rotation.eulerAngles.y*Mathf.Deg2Rad + H_math.PI05);
							
							if (tx>0 && tx<Radius && Mathf.Abs(tz)<WideGrad*0.5f+0.3f) {
								
								// Zones split the length into thirds; for example, with Radius 12,
								// tx 5 falls in zone 1.
								if (tx<Radius*0.333f) {
									MyTargZone[MyTargInd] = 0;
								}
								else if (tx<Radius*0.667f) {
									MyTargZone[MyTargInd] = 1;
								}
								else {
									MyTargZone[MyTargInd] = 2;
								}
								
								MyTargets[MyTargInd] = Lot.GetComponent<Ship>();
								MyTargInd ++;
								if (MyTargInd==3) break;
								
							}
						}
					}
				}
			} else if (Cone) {
				foreach (GameObject Lot in Ship.ShipsArray) {
					if (!Lot.GetComponent<Ship>().DEFEATED && Lot.GetComponent<Ship>().UnderAbordage!=T_Core.MyShip){
						
						float Dist = H_math.FindDistance2D(new Vector2(gameObject.transform.position.x, gameObject.transform.position.z), new Vector2(Lot.transform.position.x, Lot.transform.position.z));
						
						if (Dist<RadiusNoSqr && Dist>0.01f) {
							
							float Ang = H_math.GetAngle2D(Lot.transform.position.x, Lot.transform.position.z, gameObject.transform.position.x, gameObject.transform.position.z);
							// A ship counts only when this call returns exactly zero for the
							// bearing compared with the marker's heading within WideRadians.
							float AngDif = H_math.AngularInterpol_RAD_noTimeFactor(Ang, gameObject.transform.rotation.eulerAngles.y/180*H_math.PI, WideRadians);
							
							if (AngDif==0) {
								MyTargets[MyTargInd] = Lot.GetComponent<Ship>();
								// The factors 0.1667·2, ·4 and ·6 mark out thirds of the radius;
								// with Radius 12, Dist 9 is zone 2.
								if (Dist<Radius*0.1667f*2) {
									MyTargZone[MyTargInd] = 0;
								} else if (Dist<Radius*0.1667f*4) {
									MyTargZone[MyTargInd] = 1;
								} else if (Dist<Radius*0.1667f*6) {
									MyTargZone[MyTargInd] = 2;
								}
								MyTargInd ++;
								if (MyTargInd==3) break;
							}
						}
					}
				}
			} else {
				foreach (GameObject Lot in Ship.ShipsArray) {
					if (!Lot.GetComponent<Ship>().DEFEATED){
						
						float Dist = H_math.FindDistance2D_opt(new Vector2(gameObject.transform.position.x, gameObject.transform.position.z), new Vector2(Lot.transform.position.x, Lot.transform.position.z));
						
						// The value is compared against the squared radius that SetParams_Circle
						// stores.
						if (Dist<RadiusSqr) {

							MyTargets[MyTargInd] = Lot.GetComponent<Ship>();
							MyTargInd ++;
							if (MyTargInd==3) break;
						}
					}
				}
			}
		}
			
		
		if (WithDamage && GetVisiblity) {
			
			// This is captured before the increment, so DmgStartAditionalFunc runs only on the
			// frame DmgTimer first passes DmgStartAfterSec.
			bool DmgStartTogether = DmgTimer<=DmgStartAfterSec;
			
			DmgTimer += Time.deltaTime;
			if (DmgTimer>DmgStartAfterSec) {
				
				if (DmgStartTogether && DmgStartAditionalFunc!=null) DmgStartAditionalFunc();
				
				// DmgFrecTimer starts at 0, so the first hit lands on that same frame; later hits
				// follow every DmgFrecSec.
				DmgFrecTimer -= Time.deltaTime;
				
				if (DmgFrecTimer<0) {
					
					DmgFrecTimer = DmgFrecSec;
					
					for (int lp=0; lp<3; lp++) {
						if (MyTargets[lp]!=null) {
							MyTargets[lp].DamageShip(DmgCase, DmgPars, DmgTeam, 0, true, DmgFromMe);
							MyTargZone[lp] = 0;
						}
					}
				}
			}
			
			if (DmgTimer>DmgEndAfterSec) {
				if (DmdDestroyAfter) {
					Destroy(gameObject);
				} else {
					// When kept alive, the marker is hidden and both timers are reset, so the
					// delay starts over the next time it is shown.
					SetVisible(false);
					DmgTimer = 0;
					DmgFrecTimer = 0;
				}
			}
		}

		// The line marker's renderer is forced off when combat has ended or the player's ship is
		// defeated.
		if ((NewControlling.EnemyInAGR==null && ColossusAttack.AttackCount<=0) || T_Core.MyShip.DEFEATED) {
			if (GetComponent<Renderer>()!=null && GetComponent<Renderer>().enabled && Linear) GetComponent<Renderer>().enabled = false;
			
		}
	}
}
