/*
 * Switches a ship's visible parts between display modes by turning child objects on and off,
 * moving the boarding crew object onto the ship model, and, for the player's own ship, resetting
 * camera values. SetShipView handles the mode switch; after every mode, the player's ship
 * reapplies 3D camera settings, and preview ships hide their officers and decor. SetArtefactPFX_ON
 * and SetArtefactPFX_OFF toggle particle emission for each artefact slot and keep the state in
 * Artefact_ON_pfx, so the OFF call only touches slots that were switched on. ClearPFX_caller
 * clears the patch particle effect of T_Core.MyShip after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public partial class Ship : MonoBehaviour
{
	/// <summary>
	/// CMD picks the mode: -1 hides boarding and artefact objects, 0 to 3 follow the listed modes,
	/// and any other value skips all mode blocks. Only the trailing 3D-camera and preview steps run
	/// for every value.
	/// </summary>
	public void SetShipView(int CMD = 0)
	{
		// 0 -- Life
		// 1 -- Map
		// 2 -- Abordage
		// 3 -- Cutscene

		if(CMD == -1) // Unable all
		{
			// All-off mode moves the crew object back under the ship's parent and reopens the
			// officer sprite flag, but only if that crew object exists. It falls through to the
			// trailing steps, because -1 matches no later mode.
			if(RopesBoarding != null) RopesBoarding.SetActive(false);

			if(BoardingMAIN != null)
			{
				BoardingMAIN.gameObject.SetActive(false);
				BoardingMAIN.transform.parent = this.transform.parent;
			}
		
			if(FirstPerson != null) FirstPerson.SetActive(false);
			if(PirateOnShip != null) PirateOnShip.SetActive(false);
			
			if(BoardingMAIN != null) AllowOffixerSprite = true;

			for(int qw = 0; qw < ArtefactGO.Length; qw ++)
			{
				if(ArtefactGO[qw] != null) ArtefactGO[qw].SetActive(false);
			}
		}

		// LIFE mode
		if(CMD == 0)
		{
			if(Ropes != null) Ropes.SetActive(true);
			if(RopesAditional != null) RopesAditional.SetActive(true);
			if(CanonsCuted != null) CanonsCuted.SetActive(true);
			if(RopesBoarding != null) RopesBoarding.SetActive(false);
			
			// The crew model is shown in life mode only on the player's own ship and only when
			// H_input.WaterQuality is above zero. Otherwise the else branch detaches it.
			if(is_Me && (H_input.WaterQuality > 0))
			{
				AllowOffixerSprite = false;
				Officers1.gameObject.SetActive(false);
				
				if(BoardingMAIN != null)
				{
					BoardingMAIN.gameObject.SetActive(true);
					BoardingMAIN.enabled = false;
					BoardingMAIN.SetupIdleTeam();
					// Parenting under the first child of MyNewVisualTransform makes the crew
					// follow the visual hull. Position is reset to zero first, so a type index
					// with no case below keeps the origin.
					BoardingMAIN.transform.parent = MyNewVisualTransform.GetChild(0);
					BoardingMAIN.transform.localPosition = new Vector3(0,0,0);

					// The per-type checks are not exclusive, so the last match wins: with
					// CaseIndex 2 and ParamsLink.CaseIndex 5, the BATTLESHIP offset (0, 0,
					// -0.0988) overwrites the SLOOP one.
					if(CaseIndex == 2 || (ParamsLink != null && ParamsLink.CaseIndex == 2)) // SLOOP
					{
						BoardingMAIN.transform.localPosition = new Vector3(0,  0f,0.0066f);
					}
					if(CaseIndex == 3 || (ParamsLink != null && ParamsLink.CaseIndex == 3)) // MERCHANTMAN
					{
						BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0424f);
					}
					if(CaseIndex == 4 || (ParamsLink != null && ParamsLink.CaseIndex == 4)) // BRIG
					{
						BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0353f);
					}
					if(CaseIndex == 5 || (ParamsLink != null && ParamsLink.CaseIndex == 5)) // BATTLESHIP
					{
						BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0988f);
					}
					if(CaseIndex == 6 || (ParamsLink != null && ParamsLink.CaseIndex == 6)) // BARQUE
					{
						BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.099f);
					}
					if(CaseIndex == 7 || (ParamsLink != null && ParamsLink.CaseIndex == 7)) // GALEON
					{
						BoardingMAIN.transform.localPosition = new Vector3(0, -0.016f,-0.1664f);
					}
				

					BoardingMAIN.transform.localRotation = Quaternion.Euler(0,0,0);
				}
			}
			else
			{
				// Fallback for other ships or zero water quality: the crew is hidden, disabled and
				// returned to the ship's parent, and the officer sprite flag is set again.
				if(BoardingMAIN != null) BoardingMAIN.gameObject.SetActive(false);
				if(BoardingMAIN != null) BoardingMAIN.enabled = false;
				if(BoardingMAIN != null) BoardingMAIN.transform.parent = this.transform.parent;
				if(BoardingMAIN != null) AllowOffixerSprite = true;
			}


			if(NotFirstPerson != null) NotFirstPerson.SetActive(true);
			if(FirstPerson != null) FirstPerson.SetActive(false);
			// The steering wheel follows the Wheel toggle in settings, and only for the player's
			// ship.
			if(is_Me) NewControlling.singletone.shturwal.gameObject.SetActive(H_Settings.singletone.Wheel.isOn);
			if(PirateOnShip != null) PirateOnShip.SetActive(false);



			if(is_Me)
			{
				if(UnderAbordage != null)
				{
					// Zoom and its target are set to 2.2 only when UnderAbordage is set. Both are
					// written, so the camera does not ease back to an older target.
					H_camera.CurCamera.Zoom_targ = H_camera.CurCamera.Zoom = 2.2f;
				}

				H_camera.CurCamera.TARGposOfsX = 0f;
				H_camera.CurCamera.TARGposOfsY = 0f;
				H_camera.CurCamera.TARGposOfsZ = 0f;
				
				H_camera.CurCamera.randYkeep = 0f;
				H_camera.CurCamera.randXkeep = 0f;
				H_camera.CurCamera.randZkeep = 0f;
					
				H_camera.CurCamera.YrotOfs = 0f;
				H_camera.CurCamera.XrotOfs = 0f;
				H_camera.CurCamera.ZrotOfs = 0f;
				H_camera.CurCamera.Rot_Y = 0f;
				H_camera.CurCamera.Targ_Rot_Y = 0f;

				// Life mode re-enables the side decor renderers and aura emission that map and
				// boarding modes switch off.
				for (int i = 0; i < Decor_BORT.Length; i++)
				{
					if(Decor_BORT[i] != null)
						Decor_BORT[i].GetComponent<Renderer>().enabled = true;
				}
				
				for (int i = 0; i < Decor_AURA.Length; i++)
				{
					if(Decor_AURA[i] != null)
						Decor_AURA[i].GetComponent<ParticleSystem>().enableEmission = true;
				}
			}
			
			


			// Artefact objects come back in life mode after all-off or boarding mode hid them.
			for(int qw = 0; qw < ArtefactGO.Length; qw++)
			{
				if(ArtefactGO[qw] != null)
					ArtefactGO[qw].SetActive(true);
			}
		}
		else




		if(CMD == 1)
		{
			// Map mode shows first-person objects and MapFP, hides the third-person ones, and
			// hides the wheel for any ship. The crew is placed as an idle, disabled team just as
			// in life mode.
			if(RopesAditional != null) RopesAditional.SetActive(false);
			if(Ropes != null) Ropes.SetActive(true);
			if(MapFP != null) MapFP.gameObject.SetActive(true);
			if(CanonsCuted != null) CanonsCuted.SetActive(false);
			if(RopesBoarding != null) RopesBoarding.SetActive(false);
			if(NotFirstPerson != null) NotFirstPerson.SetActive(false);
			if(FirstPerson != null) FirstPerson.SetActive(true);
			NewControlling.singletone.shturwal.gameObject.SetActive(false);
			if(PirateOnShip != null) PirateOnShip.SetActive(false);
			// Officers1 is used without a null check here and in modes 2 and 3.
			Officers1.gameObject.SetActive(false);
			
			if(BoardingMAIN != null)
			{
				AllowOffixerSprite = false;
				BoardingMAIN.gameObject.SetActive(true);
				BoardingMAIN.enabled = false;
				BoardingMAIN.SetupIdleTeam();
				BoardingMAIN.transform.parent = MyNewVisualTransform.GetChild(0);
				BoardingMAIN.transform.localPosition = new Vector3(0,0,0);

				if(CaseIndex == 2 || (ParamsLink != null && ParamsLink.CaseIndex == 2)) // SLOOP
				{
					BoardingMAIN.transform.localPosition = new Vector3(0,  0f,0.0066f);
				}
				if(CaseIndex == 3 || (ParamsLink != null && ParamsLink.CaseIndex == 3)) // MERCHANTMAN
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0424f);
				}
				if(CaseIndex == 4 || (ParamsLink != null && ParamsLink.CaseIndex == 4)) // BRIG
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0353f);
				}
				if(CaseIndex == 5 || (ParamsLink != null && ParamsLink.CaseIndex == 5)) // BATTLESHIP
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0988f);
				}
				if(CaseIndex == 6 || (ParamsLink != null && ParamsLink.CaseIndex == 6)) // BARQUE
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.099f);
				}
				if(CaseIndex == 7 || (ParamsLink != null && ParamsLink.CaseIndex == 7)) // GALEON
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, -0.016f,-0.1664f);
				}

				BoardingMAIN.transform.localRotation = Quaternion.Euler(0,0,0);
			}
			
			for(int qw = 0; qw < ArtefactGO.Length; qw++)
			{
				if(ArtefactGO[qw] != null)
					ArtefactGO[qw].SetActive(true);
			}




			// Map mode hides side decor and stops aura emission. Stopping emission leaves existing
			// particles to finish.
			for (int i = 0; i < Decor_BORT.Length; i++)
			{
				if(Decor_BORT[i] != null)
					Decor_BORT[i].GetComponent<Renderer>().enabled = false;
			}
			
			for (int i = 0; i < Decor_AURA.Length; i++)
			{
				if(Decor_AURA[i] != null)
					Decor_AURA[i].GetComponent<ParticleSystem>().enableEmission = false;
			}
		}



		// To Abordage mode
		if(CMD == 2)
		{
			// Boarding mode swaps the normal rigging for the boarding ropes.
			if(RopesAditional != null) RopesAditional.SetActive(false);
			if(Ropes != null) Ropes.SetActive(false);
			if(CanonsCuted != null) CanonsCuted.SetActive(false);
			if(RopesBoarding != null) RopesBoarding.SetActive(true);
			
			if(BoardingMAIN != null)
			{
				BoardingMAIN.gameObject.SetActive(true);
				// Unlike the other modes, the crew component is left enabled here so the boarding
				// fight can run.
				BoardingMAIN.enabled = true;
				BoardingMAIN.transform.parent = MyNewVisualTransform.GetChild(0);
				BoardingMAIN.transform.localPosition = new Vector3(0,0,0);

				if(CaseIndex == 2 || (ParamsLink != null && ParamsLink.CaseIndex == 2)) // SLOOP
				{
					BoardingMAIN.transform.localPosition = new Vector3(0,  0f,0.0066f);
				}
				if(CaseIndex == 3 || (ParamsLink != null && ParamsLink.CaseIndex == 3)) // MERCHANTMAN
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0424f);
				}
				if(CaseIndex == 4 || (ParamsLink != null && ParamsLink.CaseIndex == 4)) // BRIG
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0353f);
				}
				if(CaseIndex == 5 || (ParamsLink != null && ParamsLink.CaseIndex == 5)) // BATTLESHIP
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0988f);
				}
				if(CaseIndex == 6 || (ParamsLink != null && ParamsLink.CaseIndex == 6)) // BARQUE
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.099f);
				}
				if(CaseIndex == 7 || (ParamsLink != null && ParamsLink.CaseIndex == 7)) // GALEON
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, -0.016f,-0.1664f);
				}

				BoardingMAIN.transform.localRotation = Quaternion.Euler(0,0,0);
			}
			
			if(NotFirstPerson != null) NotFirstPerson.SetActive(true);
			if(FirstPerson != null) FirstPerson.SetActive(false);
			if(is_Me) NewControlling.singletone.shturwal.gameObject.SetActive(false);
			if(PirateOnShip != null) PirateOnShip.SetActive(false);
			Officers1.gameObject.SetActive(false);
			
			if(BoardingMAIN != null) AllowOffixerSprite = false;
			
			// BeginBattle receives whether this is the player's ship. For other ships,
			// ChangeZwhileBoarding is also zeroed.
			if(BoardingMAIN != null){ BoardingMAIN.BeginBattle(is_Me); if(!is_Me) ChangeZwhileBoarding = 0f; }

			for (int i = 0; i < Decor_BORT.Length; i++)
			{
				if(Decor_BORT[i] != null)
					Decor_BORT[i].GetComponent<Renderer>().enabled = false;
			}
			
			for (int i = 0; i < Decor_AURA.Length; i++)
			{
				if(Decor_AURA[i] != null)
					Decor_AURA[i].GetComponent<ParticleSystem>().enableEmission = false;
			}


			
			for(int qw = 0; qw < ArtefactGO.Length; qw ++)
			{
				if(ArtefactGO[qw] != null) ArtefactGO[qw].SetActive(false);
			}
			// Both current and target speed are zeroed, so the ship stops at once instead of
			// slowing toward a target.
			Ship_CurrentSpeed = Ship_TargetSpeed = 0;

			if(is_Me)
			{
				// The sail control and speed icon are set to zero to match the stopped ship, and
				// the automatic camera is switched off.
				NewControlling.singletone.SetParusSpeed(0f);
				NewControlling.singletone.Set_spd_Icon(0);
				Auto_camera.singletone.enabled = false;
				
				// If the main camera is not the active one, it is switched in by name so the
				// settings below act on it.
				if(!Auto_camera.singletone.MainCamera.enabled)
					H_camera.ChangeCamera("H_Camera_Main");
				
				// The camera pans around the crew's CameraCentrate point.
				if(BoardingMAIN != null) H_camera.CurCamera.Pan_As_Align_To_Object = BoardingMAIN.CameraCentrate;

				// Zoom starts at 0.37, inside the 0.27 to 0.6 range, for a close view of the deck.
				H_camera.CurCamera.Zoom_min = 	0.27f;
				H_camera.CurCamera.Zoom       = 0.37f;
				H_camera.CurCamera.Zoom_max = 	0.6f;
				H_camera.CurCamera.Zoom_speed = 1;
				
				H_camera.CurCamera.Pan_align_offset = new Vector3(0f, 0.09f, 0f);
		
				// Position offsets, their targets and the random keep values are all zeroed. This
				// keeps leftover shake or offset from an earlier view out of the boarding view.
				H_camera.CurCamera.transform.localPosition = Vector3.zero;
				H_camera.CurCamera.posOfsX = 0f;
				H_camera.CurCamera.posOfsY = 0f;
				H_camera.CurCamera.posOfsZ = 0f;
				
				H_camera.CurCamera.ShakingAmplitude = 1f;
				
				H_camera.CurCamera.TARGposOfsX = 0f;
				H_camera.CurCamera.TARGposOfsY = 0f;
				H_camera.CurCamera.TARGposOfsZ = 0f;
				
				H_camera.CurCamera.randYkeep = 0f;
				H_camera.CurCamera.randXkeep = 0f;
				H_camera.CurCamera.randZkeep = 0f;
				
				H_camera.CurCamera.YrotOfs = 0f;
				H_camera.CurCamera.XrotOfs = 0f;
				H_camera.CurCamera.ZrotOfs = 0f;
				
				// Field of view is set to 42 degrees, and the X rotation limit values are set to
				// 30 and 20.
				H_camera.CurCamera.GetComponent<Camera>().fieldOfView = 42f;
				H_camera.CurCamera.Rot_Limit_X_direction = 30f;
				H_camera.CurCamera.Rot_Limit_X_value = 20f;
			}
		}
		


		// For Cutscene mode
		if(CMD == 3)
		{
			if(MapFP != null) MapFP.gameObject.SetActive(false);
			if(RopesAditional != null) RopesAditional.SetActive(false);
			if(Ropes != null) Ropes.SetActive(true);
			if(CanonsCuted != null) CanonsCuted.SetActive(false);
			if(RopesBoarding != null) RopesBoarding.SetActive(false);
			// Cutscene mode first readies the crew as an idle team, then the next block places it
			// on the hull with the same per-type offsets.
			if(BoardingMAIN != null)
			{
				AllowOffixerSprite = false;
				BoardingMAIN.gameObject.SetActive(true);
				BoardingMAIN.enabled = false;
				BoardingMAIN.SetupIdleTeam();
			}


			if(BoardingMAIN != null)
			{
				BoardingMAIN.gameObject.SetActive(true);
				BoardingMAIN.enabled = false;
				BoardingMAIN.transform.parent = MyNewVisualTransform.GetChild(0);
				BoardingMAIN.transform.localPosition = new Vector3(0,0,0);

				if(CaseIndex == 2 || (ParamsLink != null && ParamsLink.CaseIndex == 2)) // SLOOP
				{
					BoardingMAIN.transform.localPosition = new Vector3(0,  0f,0.0066f);
				}
				if(CaseIndex == 3 || (ParamsLink != null && ParamsLink.CaseIndex == 3)) // MERCHANTMAN
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0424f);
				}
				if(CaseIndex == 4 || (ParamsLink != null && ParamsLink.CaseIndex == 4)) // BRIG
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0353f);
				}
				if(CaseIndex == 5 || (ParamsLink != null && ParamsLink.CaseIndex == 5)) // BATTLESHIP
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.0988f);
				}
				if(CaseIndex == 6 || (ParamsLink != null && ParamsLink.CaseIndex == 6)) // BARQUE
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, 0f,-0.099f);
				}
				if(CaseIndex == 7 || (ParamsLink != null && ParamsLink.CaseIndex == 7)) // GALEON
				{
					BoardingMAIN.transform.localPosition = new Vector3(0, -0.016f,-0.1664f);
				}

				BoardingMAIN.transform.localRotation = Quaternion.Euler(0,0,0);
			}
			
			if(NotFirstPerson != null) NotFirstPerson.SetActive(false);
			if(FirstPerson != null) FirstPerson.SetActive(true);
			NewControlling.singletone.shturwal.gameObject.SetActive(false);
			// PirateOnShip is shown only in cutscene mode; every other mode hides it.
			if(PirateOnShip != null) PirateOnShip.SetActive(true);
			Officers1.gameObject.SetActive(false);
			
			// In cutscenes, side decor stays visible while aura emission is stopped.
			for (int i = 0; i < Decor_BORT.Length; i++)
			{
				if(Decor_BORT[i] != null)
					Decor_BORT[i].GetComponent<Renderer>().enabled = true;
			}
			
			for (int i = 0; i < Decor_AURA.Length; i++)
			{
				if(Decor_AURA[i] != null)
					Decor_AURA[i].GetComponent<ParticleSystem>().enableEmission = false;
			}
			
			for(int qw = 0; qw < ArtefactGO.Length; qw ++)
			{
				if(ArtefactGO[qw] != null) ArtefactGO[qw].SetActive(true);
			}
		}
		
		// Для 3D расчётов
		if(is_Me)
			H_camera.CurCamera.Set3Dsettings();

		// For PREVIEW in Shipyard etc
		if(is_Preview)
		{
			AllowOffixerSprite = false;
			Officers1.gameObject.SetActive(false);
			
			// Union removes duplicate objects across the five decor arrays, and null entries are
			// skipped. A preview ship thus shows only its hull and rigging.
			foreach(GameObject GO in Decor_AURA.Union(Decor_BORT).Union(Decor_NOSE).Union(Decor_PTCH).Union(Decor_WATR))
				if(GO != null) GO.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The 0.1 second wait comes before the clear. The index is read from T_Core.MyShip rather than
	/// this ship, and a negative DecoInx_Path means there is nothing to clear.
	/// </summary>
	IEnumerator ClearPatchPFX()
	{
		yield return new WaitForSeconds(0.1f);
		
		if(T_Core.MyShip.DecoInx_Path >= 0 && Decor_PTCH[T_Core.MyShip.DecoInx_Path] != null)
			Decor_PTCH[T_Core.MyShip.DecoInx_Path].GetComponent<ParticleSystem>().Clear();
	}
	public void ClearPFX_caller()
	{
		// Starting the coroutine by its name string lets StopCoroutine with the same string stop
		// it.
		StartCoroutine("ClearPatchPFX");
	}	

	/// <summary>
	/// indx must be a valid index in both ArtefactGO and Artefact_ON_pfx. The flag is set before
	/// emission starts so SetArtefactPFX_OFF will find this slot. Only direct children with a
	/// ParticleSystem are switched; deeper descendants are not.
	/// </summary>
	public void SetArtefactPFX_ON(int indx)
	{
		if(ArtefactGO[indx] != null)
		{
			Artefact_ON_pfx[indx] = true;
			
			Transform ST = ArtefactGO[indx].transform;
			
			for (int i = 0; i < ST.childCount; i++) 
			{
				if (ST.GetChild(i).GetComponent<ParticleSystem> () != null)
				{
					ST.GetChild(i).GetComponent<ParticleSystem> ().enableEmission = true;
				}
			}	
		}
	}
	
	/// <summary>
	/// TYPE is matched against each stocked artefact's _UnvrsalSysIndex across the first
	/// ArtefactsLimit slots. Every matching slot whose flag is on is switched off, so if slots 1
	/// and 3 hold the same type and only slot 3 is on, only slot 3 changes.
	/// </summary>
	public void SetArtefactPFX_OFF(int TYPE)
	{
		for(int qw = 0; qw < ArtefactsLimit; qw++)
		{
			if(ArtefactTovar[qw] != null && ArtefactTovar[qw]._UnvrsalSysIndex == TYPE && Artefact_ON_pfx[qw])
			{
				if(ArtefactGO != null)
				{
					for (int w = 0; w < ArtefactGO[qw].transform.childCount; w++) 
					{
						if (ArtefactGO[qw].transform.GetChild(w).GetComponent<ParticleSystem> () != null)
						{
							ArtefactGO[qw].transform.GetChild(w).GetComponent<ParticleSystem> ().enableEmission = false;
						}
					}
				}

				// Clearing the flag keeps a repeated OFF call for the same type from touching this
				// slot again until SetArtefactPFX_ON sets it.
				Artefact_ON_pfx[qw] = false;
			}
		}
	}
}
