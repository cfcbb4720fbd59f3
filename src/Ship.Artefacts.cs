/*
 * Handles a ship's artefact casts and the one-time defeat of a tower. RunArtefact reads the
 * artefact kind from the item in the chosen slot. For the local player it also checks energy, then
 * scales the effect by power * 0.01. It then either sets a timed effect value on this ship or acts
 * on one of the three target ships, and then optionally broadcasts the cast and charges energy and
 * cooldown. CheckForDestroing_TOWER fires once hull HP reaches zero. It advances matching event
 * script counters, rolls loot and applies kill stats, morale, faction and XP changes, then
 * switches the tower to its damaged and burning look.
 */
using UnityEngine;

public partial class Ship : MonoBehaviour  {

	
	//==================================
	// ARTEFACTS
	//==================================

 public void RunArtefact(int SlotActivation,  float power, Ship OctoTrg, Ship MeteorFlashMortarMnogostwTrg, Ship FlameThrowTrg, bool AnyEnemyFar, bool SendNetwork)
 {

	// _UNVERSAL stays 0 for a negative slot or an empty item, and 0 skips the whole switch below.
	int _UNVERSAL = 0;
	if(SlotActivation >=0 && ArtefactTovar[SlotActivation] != null) { _UNVERSAL = ArtefactTovar[SlotActivation]._UnvrsalSysIndex; }
   
	// A failed target check or a lack of energy clears this flag, and that stops both the network
	// broadcast and the energy and cooldown charge at the end.
	bool CASTING_TRUE = true;
	if(is_Me){
 
	// For the local player the incoming power argument is replaced by the item's magic power plus
	// its perk bonus, so a base of 120 with a perk of 30 gives power 150; remote ships keep the
	// power they were called with.
	int EnergyCost = ArtefactTovar[SlotActivation]._ArtefEnergyCost + ConfigPanel.Artef_perk_EnCost[SlotActivation];
	power = ArtefactTovar[SlotActivation]._ArtefMagicPow + ConfigPanel.Artef_perk_Power[SlotActivation];
     
	 // Only the local player is checked for energy; when it is short, no effect runs and nothing
	 // is sent or charged.
	 if(ConfigPanel.__ArtefMagicCUR < EnergyCost) { CASTING_TRUE = false; }
     }

	// KOEF turns power into a multiplier: power 150 gives 1.5, and every effect below scales by
	// it.
	float KOEF =  power *0.01f;


	 if(CASTING_TRUE && _UNVERSAL >= 1)
	 {
	    // Kinds 8, 9, 10 and 12 skip the generic slot effect because they drive particle systems
	    // on the slot object themselves.
	    if(_UNVERSAL !=8 && _UNVERSAL !=9 && _UNVERSAL !=10 && _UNVERSAL !=12) {
	    SetArtefactPFX_ON(SlotActivation);
        }
		
		
		 switch (_UNVERSAL)
          {
		//==######========= 1 2 3

		case 1: // Щит
		// Added rather than assigned, so repeated casts stack: with KOEF 1.5 each cast adds 7.5.
		Artef_Shld += 5 * KOEF;
        break;

		case 2: // ЧИНИТЬ
		// Stacks like the shield; KOEF 1.5 adds 3.75 per cast.
		Artef_Heal += 2.5f * KOEF;
	    H_Sound_Music.PlayClipAt(T_Core.MySelf.Healer, transform.position, 0.6f, 2, 12);
		// The repair effect is spawned at the origin and then attached to this ship through
		// attachto.
		GameObject Hobj_H2 = Instantiate(T_Core.MySelf.FastRepair_Pref, new Vector3(0,0,0), Quaternion.Euler(270, 0, 0)) as GameObject;
	     MyHealer = Hobj_H2.GetComponent<FxTexTrans>();
		 MyHealer.attachto = gameObject;
		 MyHealer.Alpha = 0.3f;
		 MyHealer.GBcolors = 0f;
		break;

		case 3: // ПЕРЕзАРЯДКА
		// Assigned rather than added, so a recast replaces the previous reload value instead of
		// stacking.
		Artef_Reload = 3f * KOEF;
	
		GameObject Hobj_H3 = Instantiate(T_Core.MySelf.FastRELOADER_Pref, new Vector3(0,0,0), Quaternion.Euler(270, 0, 0)) as GameObject;
	     MyReload = Hobj_H3.GetComponent<FxTexTrans>();
		 MyReload.attachto = gameObject;
		 MyReload.Alpha = 0.3f;
		 MyReload.GBcolors = 0f;
	  	break;


		//==#############========= 4
		case 4: // ОСЬМИНОГ
		 // The octopus needs a target ship; with none, the cast fails below.
		 if( OctoTrg != null) {
		GameObject OctoInThis = Instantiate(T_Core.MySelf.Octopus, OctoTrg.transform.position, H_math.ZeroAngle) as GameObject;
        OctoTrg.OctoOnMe = OctoInThis.GetComponent<Octopus>();
		 OctoTrg.OctoOnMe.AttachTo = OctoTrg.gameObject;
			  T_Core.MySelf.PutSinkinFast(OctoTrg.transform.position);
			  OctoTrg.OctoOnMe.GoAway = 4f * KOEF;
			  // The hit damage is fixed at 40/40/30 and does not scale with KOEF; only GoAway
			  // scales.
			  OctoTrg.DamageShip(40,40,30,0, true, is_Me);
			  OctoTrg.lastHitedBy = this;
			  Artef_Octo = 1;
	            } else {
		        // Only the local player is notified, with a too-far message when an enemy exists
		        // out of range and a no-target message otherwise.
		        if(is_Me) { if(AnyEnemyFar) { H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar",false, true, false); }
				else {  H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg",false, true, false); }
	            }
		  	    // On failure the effect value is set to 0.01 instead of the 1 used on success.
		  	    Artef_Octo = 0.01f;
			    CASTING_TRUE = false;
		  		}
		  break;

///#### ПАФОС
		//==######========= 5 6 7

		case 5: //=== ТАРАК  delay
		 // The camera position is only a default and is replaced whenever a target exists.
		 Vector3 Magic_Trg_Metr_endPos = H_camera.CurCamera.transform.position;
		 if(MeteorFlashMortarMnogostwTrg != null) {
		   Artef_Meteor = 1;
		   
		    Magic_Trg_Metr_endPos = MeteorFlashMortarMnogostwTrg.transform.position;
			if(MeteorFlashMortarMnogostwTrg.GetComponent<Rigidbody>() != null) {
				// The strike point leads the target by 3.9 seconds of velocity, close to the 3.7 s
				// damage start. A velocity of (2,0,1) moves it by (7.8,0,3.9), and y is then
				// flattened to 0.
				Magic_Trg_Metr_endPos += MeteorFlashMortarMnogostwTrg.GetComponent<Rigidbody>().velocity * 3.9f;
			}
		    Magic_Trg_Metr_endPos.y = 0;

			GameObject Hobj_Metr = Instantiate(T_Core.MySelf._Telegraph, Magic_Trg_Metr_endPos, H_math.ZeroAngle) as GameObject;
		 

            // Marks a circle of size 1 that deals damage from 3.7 s to 5.3 s after spawning, once
            // every 0.75 s.
            Hobj_Metr.GetComponent<Telegraph>().SetParams_Circle (1f);
        	Hobj_Metr.GetComponent<Telegraph>().StartVisiblity = true;
            Hobj_Metr.GetComponent<Telegraph>().WithDamage = true;
            Hobj_Metr.GetComponent<Telegraph>().DmgStartAfterSec = 3.7f;
        	Hobj_Metr.GetComponent<Telegraph>().DmgEndAfterSec = 5.3f;
        	Hobj_Metr.GetComponent<Telegraph>().DmgFrecSec = 0.75f;
		  	
			Hobj_Metr.GetComponent<Telegraph>().DmgFromMe = is_Me;
			var TOVXX = ArtefactTovar[SlotActivation];
            // Item damage is scaled and rounded: a case damage of 50 with KOEF 1.5 gives 75.
            Hobj_Metr.GetComponent<Telegraph>().DmgCase = Mathf.RoundToInt(TOVXX._damage_case * KOEF);
        	Hobj_Metr.GetComponent<Telegraph>().DmgPars = Mathf.RoundToInt(TOVXX._damage_parus* KOEF);
        	Hobj_Metr.GetComponent<Telegraph>().DmgTeam = Mathf.RoundToInt(TOVXX._damage_team* KOEF);

            // Three meteors spawn diagonally above the telegraph at offsets of 11, 13 and 15 on
            // every axis. Each is jittered by up to 0.4 per axis.
            float FAL = 4f;
            Vector3 DirLENGTH = Hobj_Metr.transform.position + new Vector3(FAL+7,FAL+7,FAL+7) + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f));
            Instantiate(T_Core.MySelf.Meteor, DirLENGTH, H_math.ZeroAngle);
		    DirLENGTH = Hobj_Metr.transform.position + new Vector3(FAL+9,FAL+9,FAL+9) + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f));
            Instantiate(T_Core.MySelf.Meteor, DirLENGTH, H_math.ZeroAngle);
		    DirLENGTH = Hobj_Metr.transform.position + new Vector3(FAL+11,FAL+11,FAL+11) + new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f), Random.Range(-0.4f, 0.4f));
            Instantiate(T_Core.MySelf.Meteor, DirLENGTH, H_math.ZeroAngle);
	            } else {
		        if(is_Me) { if(AnyEnemyFar) { H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar",false, true, false); }
				else {  H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg",false, true, false); }
	             }
		  	    Artef_Meteor = 0.01f;
			    CASTING_TRUE = false;
		     }
		  break;

		
		case 6: //==== ВСПЫШКА
		 // The flash needs both a target and an active rain event.
		 if(MeteorFlashMortarMnogostwTrg != null  && Events.RAIN)  {
		   Artef_Flash = 1;
		    T_Core.MySelf.PutFlash(MeteorFlashMortarMnogostwTrg.transform.position);
			T_Core.MySelf.PutEpicWaterSplash(MeteorFlashMortarMnogostwTrg.transform.position, 1.2f);
			var TOVXX = ArtefactTovar[SlotActivation];
            
			// Unlike the meteor, the flash applies its scaled damage at once and credits this ship
			// as the last hitter.
			MeteorFlashMortarMnogostwTrg.DamageShip(Mathf.RoundToInt(TOVXX._damage_case * KOEF),
			                        Mathf.RoundToInt(TOVXX._damage_parus * KOEF),
			                        Mathf.RoundToInt(TOVXX._damage_team * KOEF) ,0, true, is_Me);
			MeteorFlashMortarMnogostwTrg.lastHitedBy = this;
	            } else {
		        // Both notifications can show together when it is not raining and there is also no
		        // target.
		        if(is_Me) { if(!Events.RAIN) { H_Notify.AddNotify(H_Notify.singletone.No_rain,3, false, "notf_rain",false, true, false); }
				
				         if(MeteorFlashMortarMnogostwTrg == null ) {
				         if(AnyEnemyFar) { H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar",false, true, false); }
				         else { H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg",false, true, false); }
					    }
		          }
		  	    Artef_Flash = 0.01f;
			    CASTING_TRUE = false;
		     }
	     break;

		case 7: // УСКОРЕНИЕ
		  // Assigned, not stacked: KOEF 1.5 sets 3.375.
		  Artef_speedUP = 2.25f * KOEF;
	      break;

		//==$$$#########========= 8 9

		case 8: // Мортира
		 if(MeteorFlashMortarMnogostwTrg != null ) {
		 
		 // The delayed attack object carries the target, the owner and the scaled damage, and
		 // applies them once Timer runs out. The mortar uses a centre hit and a 2.1 to 2.2 s
		 // flight.
		 GameObject Attak = Instantiate(T_Core.MySelf.DelayAttak);
		 var DelA = Attak.GetComponent <DelayDamageProc>();
		 DelA.TargetShip = MeteorFlashMortarMnogostwTrg;
		 DelA.OwnerShip = this;
		 DelA.MiddleHit = true;
		 
		  var TOVXX = ArtefactTovar[SlotActivation];
		 DelA.DAMAGE_case = Mathf.RoundToInt(TOVXX._damage_case * KOEF);
		 DelA.DAMAGE_parus = Mathf.RoundToInt(TOVXX._damage_parus* KOEF);
		 DelA.DAMAGE_team = Mathf.RoundToInt(TOVXX._damage_team* KOEF);
		 
		 DelA.Timer = Random.Range(2.1f, 2.2f);
		 
		 Transform TowerRotator = ArtefactGO[SlotActivation].transform;
		 // Converts the 2D bearing on the XZ plane from radians to degrees; a bearing of PI/2
		 // gives 90.
		 float RAD = H_math.GetAngle2D(this.transform.position.x , this.transform.position.z , MeteorFlashMortarMnogostwTrg.transform.position.x , MeteorFlashMortarMnogostwTrg.transform.position.z) / H_math.PI * 180;
		 // The mortar turns its slot object locally, with the bearing in the X component and fixed
		 // 90 and -90 on the others.
		 TowerRotator.localRotation = Quaternion.Euler(RAD, 90, -90);
		 
		  if(is_Me) { H_camera.ShakeOnce(7);	 }
		 
		  // Random.Range with ints excludes the upper bound, so one of the first four shooting
		  // clips is chosen.
		  H_Sound_Music.PlayClipAt(T_Core.MySelf.CustomShooting[Random.Range(0, 4)], TowerRotator.position, Random.Range(0.55f, 0.95f), 1, 12);
	      H_light.PutLight(TowerRotator.position, 0.5f, Random.Range(9, 14), new Color(0.9f, 0.4f, 0f, 1)); 
	
	      // Every child of the slot object is expected to carry a ParticleSystem; each one emits 5
	      // particles.
	      for(int i=0; i<TowerRotator.childCount; i++)
	      {
		    TowerRotator.GetChild(i).GetComponent<ParticleSystem>().Emit(5);
	       }
	      }
		  else {
		        if(is_Me) { if(AnyEnemyFar) { H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar",false, true, false); }
				else {  H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg",false, true, false); }
	            }
			    CASTING_TRUE = false;
		  }
	  break;

		case 9: // Огнеплюй
		 if(MeteorFlashMortarMnogostwTrg != null ) {
		 var Attak = Instantiate(T_Core.MySelf.DelayAttak);
		 var DelA = Attak.GetComponent <DelayDamageProc>();
		 DelA.TargetShip = MeteorFlashMortarMnogostwTrg;
		 DelA.OwnerShip = this;
		 DelA.MiddleHit = false;
		 
		 var TOVXX = ArtefactTovar[SlotActivation];
		 DelA.DAMAGE_case = Mathf.RoundToInt(TOVXX._damage_case * KOEF);
		 DelA.DAMAGE_parus = Mathf.RoundToInt(TOVXX._damage_parus* KOEF);
		 DelA.DAMAGE_team = Mathf.RoundToInt(TOVXX._damage_team* KOEF);
		 
		 // The flame spit lands almost at once (0.1 to 0.2 s) and is not a centre hit.
		 DelA.Timer = Random.Range(0.1f, 0.2f);
		  
	     Transform TowerRotator = ArtefactGO[SlotActivation].transform;
		 H_Sound_Music.PlayClipAt(T_Core.MySelf.CustomShooting[5], TowerRotator.position, Random.Range(0.3f, 0.72f), 1, 12);
		 float RAD = H_math.GetAngle2D(this.transform.position.x , this.transform.position.z , MeteorFlashMortarMnogostwTrg.transform.position.x , MeteorFlashMortarMnogostwTrg.transform.position.z) / H_math.PI * 180;
		 // Unlike the mortar, this sets the world rotation as a yaw around Y.
		 TowerRotator.rotation = Quaternion.Euler(0, RAD, 0);
	
		  if(is_Me) { H_camera.ShakeRegular(8);	 }
		  H_light.PutLight(TowerRotator.position, 0.35f, Random.Range(8, 12), new Color(0.9f, 0.4f, 0f, 1)); 
		 // Starts at child 1, so child 0 emits nothing here.
		 for(int i=1; i<TowerRotator.childCount; i++)
	     {
		  TowerRotator.GetChild(i).GetComponent<ParticleSystem>().Emit(2);
	     }
		 } else {
		 if(is_Me) { if(AnyEnemyFar) { H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar",false, true, false); }
				else {  H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg",false, true, false); }
	            }
			    CASTING_TRUE = false;
		 }
         break;
 
		//==FLAME$$$#########========= 10 11


		case 10: // Огнемет
		 // FlameCache is stored even when the cast then fails for lack of a target.
		 FlameCache = ArtefactGO[SlotActivation].transform;
		 if(FlameThrowTrg != null) {
			   FlameThisShip = FlameThrowTrg;
               T_Core.MySelf.PutFlamethrower(this.transform.position);
		       
			   for(int i=0; i<FlameCache.childCount; i++)
	           {
		       // An emission rate of 10 switches the flame particles on.
		       FlameCache.GetChild(i).GetComponent<ParticleSystem>().emissionRate = 10;
	           }
		       // Set only on success; KOEF 1.5 gives 2.25.
		       Artef_Flamethrow = 1.5f * KOEF;
		       
		 } else {
		        if(is_Me) { if(AnyEnemyFar) { H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar",false, true, false); }
				else {  H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg",false, true, false); }
	            }
			    CASTING_TRUE = false;
		  }
	     break;

		case 11: // Тракториль
		 // Needs no target; MagnCache keeps the slot transform for later use by other ship code.
		 Artef_magnetto = 5f * KOEF;
		 MagnCache = ArtefactGO[SlotActivation].transform;
	     break;

		//==MINE$$$#########========= 12

		case 12: // Мина
		 Transform random_Posx = ArtefactGO[SlotActivation].transform;
		 // The mine is dropped 0.4 units from the slot object, on the opposite side of the
		 // direction given by Ship_RotationCurr minus H_math.PI05, on the XZ plane.
		 T_Core.MySelf.PutMine(random_Posx.position
		                        + new Vector3(H_math.RADsin(Ship_RotationCurr - H_math.PI05), 0, H_math.RADcos(Ship_RotationCurr - H_math.PI05)) * -0.4f,
								gameObject, KOEF);
		 // The light and the single particle from child 0 mark the drop point.
		 H_light.PutLight(random_Posx.position, 0.3f, Random.Range(4, 6), new Color(0.8f, 0.1f, 0f, 1));
	     random_Posx.GetChild(0).GetComponent<ParticleSystem>().Emit(1);
	     break;

		//==ROTOR$$$#########========= 13
		case 13: // винт
		 Artef_Rotor = 2.5f * KOEF;
		 // The slot object's first child must carry H_AnimRotation.
		 PropellerCache = ArtefactGO[SlotActivation].transform.GetChild(0).GetComponent<H_AnimRotation>();
	     break;

		//==FREEZ$$$#########========= 14
		case 14: // Заморозка

		 Vector3 Magic_Trg_Freez_endPos = H_camera.CurCamera.transform.position;
		 if(MeteorFlashMortarMnogostwTrg != null  )  {
		   // The freeze leads the target by 3.5 s, uses a circle of 1.5, and deals damage from 1.5
		   // s to 6.5 s every 0.3 s.
		   Artef_Freez = 3.5f * KOEF;
		    Magic_Trg_Freez_endPos = MeteorFlashMortarMnogostwTrg.transform.position;
			if(MeteorFlashMortarMnogostwTrg.GetComponent<Rigidbody>() != null) {
				Magic_Trg_Freez_endPos += MeteorFlashMortarMnogostwTrg.GetComponent<Rigidbody>().velocity * 3.5f;
			}
		    Magic_Trg_Freez_endPos.y = 0;
			
			GameObject Hobj_Freez = Instantiate(T_Core.MySelf._Telegraph, Magic_Trg_Freez_endPos, H_math.ZeroAngle) as GameObject;
		 

            Hobj_Freez.GetComponent<Telegraph>().SetParams_Circle (1.5f);
        	Hobj_Freez.GetComponent<Telegraph>().StartVisiblity = true;
            Hobj_Freez.GetComponent<Telegraph>().WithDamage = true;
            Hobj_Freez.GetComponent<Telegraph>().DmgStartAfterSec = 1.5f;
        	Hobj_Freez.GetComponent<Telegraph>().DmgEndAfterSec = 6.5f;
        	Hobj_Freez.GetComponent<Telegraph>().DmgFrecSec = 0.3f;
		    Hobj_Freez.GetComponent<Telegraph>().DmgFromMe = is_Me;
			var TOVXX = ArtefactTovar[SlotActivation];
            Hobj_Freez.GetComponent<Telegraph>().DmgCase =  Mathf.RoundToInt(TOVXX._damage_case * KOEF);
        	Hobj_Freez.GetComponent<Telegraph>().DmgPars =  Mathf.RoundToInt(TOVXX._damage_parus* KOEF);
        	Hobj_Freez.GetComponent<Telegraph>().DmgTeam =  Mathf.RoundToInt(TOVXX._damage_team* KOEF);
			
		  	// The delegate captures Hobj_Freez, so when damage starts the ice rain and its sound
		  	// appear wherever the telegraph is at that moment.
		  	Hobj_Freez.GetComponent<Telegraph>().DmgStartAditionalFunc = delegate ()
			{
            var Meteor_foring_position = Hobj_Freez.transform.position;

            Instantiate(T_Core.MySelf.IceRain, Meteor_foring_position, Quaternion.Euler(90,0,0));
		    H_Sound_Music.PlayClipAt(T_Core.MySelf.IceRainSound, Meteor_foring_position, 1, 3, 25);
		    
			};
	            } else {
		        if(is_Me) { if(AnyEnemyFar) { H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar",false, true, false); }
				else {  H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg",false, true, false); }
	             }
		  	    Artef_Freez = 0.01f;
			    CASTING_TRUE = false;
		     }
		  break;


		//==POISON$$$#########========= 15
		case 15: // Отрава
		 // This default position is never read after assignment in this case.
		 Vector3 Magic_Trg_Poison_endPos = H_camera.CurCamera.transform.position;

		 if(MeteorFlashMortarMnogostwTrg != null  )  {
		   Artef_Poison = 3.5f * KOEF;
		    
            // Both timers are added to the target, so casts stack; KOEF 1.5 adds 4.5 s of poison
            // and 5.25 s of blindness.
            MeteorFlashMortarMnogostwTrg.PoisonTimer += 3f * KOEF;
			MeteorFlashMortarMnogostwTrg.BlindTimer += 3.5f * KOEF;
	            } else {
		        if(is_Me) { if(AnyEnemyFar) { H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar",false, true, false); }
				else {  H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg",false, true, false); }
	            }
		  	    Artef_Poison = 0.01f;
			    CASTING_TRUE = false;
		     }
		  break;


		//==OctoKraken$$$#########========= 16
		case 16: // Кракен
		 if( OctoTrg != null) {
		GameObject OctoInThis = Instantiate(T_Core.MySelf.Octopus, OctoTrg.transform.position, H_math.ZeroAngle) as GameObject;
        OctoTrg.OctoOnMe = OctoInThis.GetComponent<Octopus>();
		 OctoTrg.OctoOnMe.AttachTo = OctoTrg.gameObject;
			  T_Core.MySelf.PutSinkinFast(OctoTrg.transform.position);
			  OctoTrg.OctoOnMe.GoAway = 4f * KOEF;
			  // Same flow as the octopus, but with higher fixed damage of 45/45/35.
			  OctoTrg.DamageShip(45,45,35,0, true, is_Me);
			  OctoTrg.lastHitedBy = this;
			  Artef_OctoKraken = 1;
	            } else {
		        if(is_Me) { if(AnyEnemyFar) { H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_toofar",false, true, false); }
				else {  H_Notify.AddNotify(H_Notify.singletone.No_targ, 3, false, "notf_notarg",false, true, false); }
	            }
		  	    Artef_OctoKraken = 0.01f;
			    CASTING_TRUE = false;
		  		}
		  break;

          } //SWITCH	 
     } //**IF

	//---------------------------------
	//---------------------------------
	//---------------------------------
	//---------------------------------

	   if(SendNetwork && CASTING_TRUE)
	   {
		   // 50777 is sent in place of an ID for any target that is null.
		   int octo_index = 50777;
		   int mettiorOrMortar = 50777;
		   int flame_ID = 50777;
		   if(OctoTrg != null) { octo_index = OctoTrg.UniqueID; }
		   if(MeteorFlashMortarMnogostwTrg != null) { mettiorOrMortar = MeteorFlashMortarMnogostwTrg.UniqueID; }
		   if(FlameThrowTrg != null) { flame_ID = FlameThrowTrg.UniqueID; }
		   
		   // For the local player this sends the recomputed power, so receivers get the same KOEF.
		   H_Network.singletone.ArtefCaller(UniqueID, SlotActivation, power, octo_index, mettiorOrMortar, flame_ID);
	   }
		
	   if(is_Me && CASTING_TRUE)
	   {
        // Recomputes the cost with the same formula used in the energy check above.
        var EnergyCost = ArtefactTovar[SlotActivation]._ArtefEnergyCost + ConfigPanel.Artef_perk_EnCost[SlotActivation];
        ConfigPanel.__ArtefMagicCUR -= EnergyCost;
        // Cooldown is a tenth of the summed cooldown values, with a floor of 0.5: 30 + (-5) gives
        // 2.5, while a sum of 3 gives 0.3, which is raised to 0.5.
        ConfigPanel.ArtefactACTIVATION[SlotActivation] =  (ArtefactTovar[SlotActivation]._ArtefCulldown + ConfigPanel.Artef_perk_Culldown[SlotActivation]) * 0.1f;
        if(ConfigPanel.ArtefactACTIVATION[SlotActivation] < 0.5f) { ConfigPanel.ArtefactACTIVATION[SlotActivation] = 0.5f; }
	    // Turns on this slot's cooldown indicator, then lets the controller recheck which
	    // artefacts can be used.
	    NewControlling.singletone.Artefact_reload_culldown[SlotActivation].enabled = true;
		NewControlling.singletone.CheckArtefactEnabing();
	   }

    }
	//==================================
	// ARTEFACTS END
	//==================================

	//--------------------------------------------------
	//--------------------------------------------------
	//--------------------------------------------------
	//--------------------------------------------------

	public void CheckForDestroing_TOWER()
    {

     // Runs only while sinkin is 0; setting it to -0.05 just below stops later calls from
     // repeating the defeat.
     if(case_HP.Get() <= 0 && sinkin == 0) 
        {
		 DEFEATED = true;
         sinkin = -0.05f;
        
		if(MyMarker != null) { Destroy(MyMarker); }


		// For each enabled event, the script walks forward from its current step. It stops at the
		// first step marked DO or WAIT; a WAIT on the current step itself is stepped over, so the
		// steps after it are still scanned.
		foreach(NewEvent N_EVZ in Events.Singletone.NewEventsList)
		{
		 if(N_EVZ.ENABLE.Get() == 1)
		 {
		  var cur_exe = N_EVZ.EXE.Get();
		  for(var a=cur_exe;a<N_EVZ.SCR.Length;a++)
		  {
		   if((a == cur_exe && !N_EVZ.SCR[a].WAIT) || a != cur_exe )
		   { 
		    if(N_EVZ.SCR[a].DO || N_EVZ.SCR[a].WAIT)
		    {
             break;
		     }
		    //========
		    if(N_EVZ.SCR[a].cmd == 29)
		    {
		 	// A param of -1 matches any fraction; on a match, the command 29 counter goes up by
		 	// one and the scan of that event stops.
		 	if(N_EVZ.SCR[a].param_int[0] == -1 || ParamsLink.Fraction == N_EVZ.SCR[a].param_int[0]) { N_EVZ.SCR[a].param_int_save += 1;    break; }
			}
		   }
		  }
		 }
		}

        //=================
		if(lastHitedBy == T_Core.MyShip && LootLink != null)
			{
				  for(int i=0;i<LootLink.TowarIndex.Length;i++) 
				  {
                    // LootSolver decides per entry whether it drops at all.
                    if(LootSolver[i]) {
			        // The search bonus is a percent of the rolled amount: 20 with a bonus of 25
			        // gives 20 + 5 = 25.
			        int CurAmnt = Mathf.RoundToInt(Random.Range(LootLink.TowarMin[i], LootLink.TowarMax[i]));
					CurAmnt += Mathf.RoundToInt(CurAmnt / 100f * ConfigPanel.__LootSearching);
			        // Index -2 means gold when gold is enabled, otherwise 13 times as many
			        // piastres; -1 means piastres; any other index selects a child of TowarsList.
			        if(LootLink.TowarIndex[i] == -2) { if(H_Core.ENABLED_GOLD) { ConfigPanel.ChangeGold(CurAmnt); H_Notify.AddNotify(H_Notify.singletone.Gold_Icon , 5, false, "+" + CurAmnt.ToString() + " "); } else { ConfigPanel.ChangePiastr(CurAmnt*13, true); } }
			        else  if(LootLink.TowarIndex[i] == -1) { ConfigPanel.ChangePiastr(CurAmnt, true); }
			        else {
				          Tovar CurTov = ConfigPanel.Singleton.TowarsList.GetChild(LootLink.TowarIndex[i]).GetComponent<Tovar>();
				          ConfigPanel.AddTovarUNIVERSAL(LootLink.TowarIndex[i], CurAmnt, 0, false, true); 
                          // The final flag is true only for Flag or Fraction items.
                          H_Notify.AddNotify(ConfigPanel.GetIconTovar(CurTov), 5, false, "+" + CurAmnt.ToString() + " " , CurTov._Type == AWE_global.SlotType.Flag || CurTov._Type == AWE_global.SlotType.Fraction);
			             }
				        }
				  }//*FOR
			}


        
		// Kill stats, morale and faction changes apply only to towers whose faction differs from
		// the player's.
		if(FracIndex != T_Core.MyShip.FracIndex) {
		 // More than one shoot point counts as a tower; otherwise it is counted as a monster kill
		 // with a larger morale gain.
		 if(MyShootPoints.childCount > 1) { 
		 //======= НЕ МОНСТР

		   if(lastHitedBy == T_Core.MyShip) 
		   {
		     Journal.Stat_Kills_Towers += 1;
		     NewControlling.singletone.ChangeMorale(7, 5, 3);
		   if(FracIndex >= 0 )
		   {
			   // A player faction equal to the tower's, or to the tower's minus 100 or 200, counts
			   // as the same side, and the player's own faction then takes the combined penalty.
			   if(T_Core.MyShip.FracIndex == FracIndex || T_Core.MyShip.FracIndex == FracIndex-100 || T_Core.MyShip.FracIndex == FracIndex-200)
			   { 
		         if(lastHitedBy == T_Core.MyShip) { Fractions.ChangeFrac2Player(T_Core.MyShip.FracIndex, -(AdvCnfg.frac_points+AdvCnfg.frac_points_allay)); }
			   } else {
		         if(lastHitedBy == T_Core.MyShip)
				 {
	              Fractions.ChangeFrac2Player(FracIndex, -AdvCnfg.frac_points);
				  // Fraction 1 is excluded from the ally bonus.
				  if(FracIndex != 1) { Fractions.ChangeFrac2Player(T_Core.MyShip.FracIndex, AdvCnfg.frac_points_allay); }
	             }
			   }
           }

		  }
		 //========================
		  //********! НЕ МОНСТР
		 } else {
		 Journal.Stat_Kills_Monstr += 1;
		 NewControlling.singletone.ChangeMorale(40, 35, 30);
		 //========= ЭТО - МОНСТР
		 }
		
		// Nested inside the faction check, so XP is granted locally and sent over the network only
		// for towers of another faction.
		if(lastHitedBy == T_Core.MyShip && ParamsLink.XP_and_POP > 0)
		{
		 ConfigPanel.ChangeXpPoints(ParamsLink.XP_and_POP, true);
		 H_Network.singletone.GainXP_call(ParamsLink.XP_and_POP);
		}
		
		}
		  //=================

		 
		 if(DestructibleHolder != null) { DestructibleHolder.GetComponent<MeshFilter>().mesh = Damaged_Tower; }
		 // Both the explosion and the fire start only when the ship has a fire effect.
		 if(MyFirePFX != null) { T_Core.MySelf.PutEpicBoom(MyFirePFX.transform.position); }
         
	     if(MyFirePFX != null)
		 {
        FireOnShip = true;
		IsFireOnShip = true;
		MyFireSound.Play();
		MyFireSound.volume = 0.97f;
		// UnfireAuto gets 20; other ship code is expected to use it to end the fire.
		UnfireAuto = 20f;
		MyFirePFX.enableEmission = true;
		 }
		 
		// Refreshes the damage view after the fire flags are set.
		RefreshShipDamageView();
		if(DecorativeMagicTowerFX1 != null) { DecorativeMagicTowerFX1.enableEmission = false; }
		if(DecorativeMagicTowerFX2 != null) { DecorativeMagicTowerFX2.enableEmission = false; }
		if(DecorativeMagicTowerFX3 != null) { DecorativeMagicTowerFX3.enableEmission = false; }
		if(Telegraph_LEFT != null) {
	    Telegraph_LEFT.SetVisible(false);
       }
	     }


    } //****** FUNC

}
