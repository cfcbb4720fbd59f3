/*
 * Sets up a ship or tower when it spawns and updates it each frame while it is alive. Awake resets
 * per-instance state, caches transforms, hides helper renderers and, for towers, finds ParamsLink
 * in the enemy ship list. Start runs after Awake and builds on its results. For non-player ships
 * it derives an ID, faction and defence values, strips the first-person objects and builds a
 * marker, artefacts and loot rolls; for the player's own ship (is_Me) it sets up the cockpit map,
 * compass and wind arrow. OnCollisionEnter applies ramming damage, LateUpdate keeps hulls upright
 * and aims the telegraphs and cannons, and OnEnable/OnDisable keep OnLanguageChanged subscribed so
 * the labels follow language changes.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public partial class Ship : MonoBehaviour 
{
	void Start() 
	{

		if (NotFirstPerson!=null)
		{
			NotFirstPerson.SetActive(false);
		}

		if (BoardingMAIN!=null)
		{
			// Moving BoardingMAIN up to the ship's parent means it stops following this ship's
			// transform from here on.
			BoardingMAIN.transform.parent = transform.parent;
		}

		// Ships without an ID build one from their position and heading, so the same placement
		// always gives the same ID.
		if (UniqueID==0 && !is_Me)
		{
			string CoordsString;

			// Worked example: x 12.34, z 5.67 and heading 90 give "12.34"+"5.67"+"90.0". Stripping
			// the signs, dots and commas (a comma can appear as the decimal separator) leaves
			// "1234567900".
			CoordsString = (transform.position.x+NewGlobalMap.OFFSET.x).ToString("0.00")+(transform.position.z+NewGlobalMap.OFFSET.z).ToString("0.00") + transform.rotation.eulerAngles.y.ToString("0.0");
			
			CoordsString = CoordsString.Replace("-",string.Empty); CoordsString = CoordsString.Replace(".",string.Empty); CoordsString = CoordsString.Replace(",",string.Empty);

			string NewCoodrsString = string.Empty;

			// When x is 0 or more, only even-indexed characters are kept; when x is negative, only
			// odd-indexed ones. For "1234567900" that keeps "13570", which the parse below halves
			// to 6785.
			for (int i = 0; i < CoordsString.Length; i++) 
			{
				if (i%2==0 && transform.position.x+NewGlobalMap.OFFSET.x>= 0)
				{
				}
				else if (i%2!=0 && transform.position.x+NewGlobalMap.OFFSET.x< 0)
				{
				}
				else
				{
					continue;
				}
				NewCoodrsString += CoordsString[i];
			}

			UniqueID = int.Parse(NewCoodrsString) / 2;
		}

		if (IsTower)
		{
			// For an in-town fort, the fort faction is used as the flag. FracIndex is pushed up by
			// 200 unless the player belongs to that faction and their standing with it is at least
			// -250.
			if (Events.InTownFortFraction!=-1)
			{
				FracIndex = Events.InTownFortFraction;

				FlagIndex = Events.InTownFortFraction;

				if (T_Core.MyShip.FracIndex == Events.InTownFortFraction)
				{
					if (Fractions.Frac2Player[T_Core.MyShip.FracIndex].Get()<-250)
					{
						FracIndex = FracIndex + 200;
					}
				}
				else
				{
					// Adding 200 moves FracIndex out of the below-100 range that
					// SetAllayOrEnemyView styles as ally.
					FracIndex = FracIndex + 200;
				}


			}
			else if (MyShootPoints.childCount > 1)
			{
				FracIndex = FlagIndex;
				

				if (TUT.TUT_enabled)
				{
					FracIndex = FracIndex + 100;
				}

			}
			else
			{
				// Towers with at most one shoot point get FracIndex 500 and no flag. Later in
				// Start the value is set to 500 again, so the quest +100 below does not last for
				// them.
				FracIndex = 500;
				FlagIndex = -1;
			}

			
			if (IsQwest)
			{
				FracIndex = FracIndex + 100;
			}

			// Random start values spread the towers' automatic reloads apart, so they do not all
			// fire on the same frame.
			AUTO_reload_left = Random.Range(-2f,12f);
			AUTO_reload_right = Random.Range(-2f,12f);

		}


		
		if (NotFirstPerson!=null)
		{
			NotFirstPerson.SetActive(true);
		}


		if (!is_Me)
		{
			if (Wheel!=null)
			{
				DestroyImmediate(Wheel.gameObject);
			}


			if (FirstPerson!=null)
			{
				DestroyImmediate(FirstPerson);
			}

			if (PirateOnShip!=null)
			{
				DestroyImmediate(PirateOnShip);
			}

			for (int i = 0; i < LeftRightDamageCamera.Length; i++) 
			{
				Destroy(LeftRightDamageCamera[i].gameObject);
			}


			if (IsTower)
			{
				if (MyShootPoints.childCount > 1)
				{
					// Towers with more than one shoot point keep the base defences. Single-point
					// towers scale their hull defence with the player's CaseIndex using integer
					// division: CaseIndex 3 gives Base_DefCase - 2 + 3 + 1 = Base_DefCase + 2.
					DefenceCase = ParamsLink.Base_DefCase;
					DefenceTeam = ParamsLink.Base_DefTeam;
					DefenceParus = ParamsLink.Base_DefParu;
				}
				else
				{
					DefenceCase = ParamsLink.Base_DefCase - 2 + T_Core.MyShip.CaseIndex + T_Core.MyShip.CaseIndex/2;
					DefenceTeam = ParamsLink.Base_DefTeam;
					DefenceParus = ParamsLink.Base_DefParu;
				}
			}
			else
			{

			// The defence budget grows with the player's hull bonuses and with any extra hull HP
			// above this ship's base. Both are taken from T_Core.MyShip, so the player's ship must
			// exist before any enemy ship starts.
			int CaseBonus = ConfigPanel.__Def_case + ConfigPanel.__Def_pars;
			int CaseHPBonus = T_Core.MyShip.case_HP.Get() - ParamsLink.Base_MaxHP_Case;

			// Default formula, which tutorials keep unchanged. Example: CaseIndex 4, CaseBonus 12
			// and CaseHPBonus 600 give 4+3+2+2+1 = 12. Difficulty 1 and 1.4 use steeper formulas
			// with smaller divisors.
			int SetUniversalDifficultBarrier = ParamsLink.CaseIndex + 3 + ParamsLink.CaseIndex/2 + CaseBonus/6 + CaseHPBonus/600;

			if (TUT.TUT_enabled)
			{

			}
			else if (H_input.Difficulty == 1f)
			{
				SetUniversalDifficultBarrier = ParamsLink.CaseIndex + 2 + ParamsLink.CaseIndex   + CaseBonus/5 + CaseHPBonus/450;
			}
			else if (H_input.Difficulty == 1.4f)
			{
				SetUniversalDifficultBarrier = ParamsLink.CaseIndex + 1 + ParamsLink.CaseIndex + ParamsLink.CaseIndex/3 + CaseBonus/5 + CaseHPBonus/300;
			}


			float Vz_Case = 0;
			float Vz_Are = 0;
			float Vz_Team = 0;
			// Random.Range with ints excludes the upper bound, so vv is 0 to 4 and the last branch
			// handles 4. Each branch splits the budget differently across hull, sails and crew.
			int vv = Random.Range(0,5);
			if (vv==0)
			{
				Vz_Team = 0.1f;
				Vz_Are = 0.3f;
				Vz_Case = 0.4f;
			}
			else if (vv==1)
			{
				Vz_Team = 0.3f;
				Vz_Are = 0.1f;
				Vz_Case = 0.3f;
			}
			else if (vv==2)
			{
				Vz_Team = 0;
				Vz_Are = 0.2f;
				Vz_Case = 0.6f;
			}
			else if (vv==3)
			{
				Vz_Team = 0.7f;
				Vz_Are = 0.1f;
				Vz_Case = 0;	
			}
			else if (vv>=4)
			{
				Vz_Team = 0.2f;
				Vz_Are = 0.2f;
				Vz_Case = 0.2f;
			}

			// With a budget of 12 and vv 2, this gives hull round(7.2) = 7, sails 0 and crew
			// round(12*0.5*0.2) = 1. Crew always receives half of its share.
			DefenceCase = Mathf.RoundToInt(SetUniversalDifficultBarrier*Vz_Case);
			DefenceParus = Mathf.RoundToInt(SetUniversalDifficultBarrier*Vz_Team);
			DefenceTeam = Mathf.RoundToInt(SetUniversalDifficultBarrier*0.5f*Vz_Are);

			// Each defence value is capped at 11.
			if (DefenceCase>11)
			{
				DefenceCase = 11;
			}
			if (DefenceParus>11)
			{
				DefenceParus = 11;
			}
			if (DefenceTeam>11)
			{
				DefenceTeam = 11;
			}

			}

		}
		else
		{



			if (Auto_camera.singletone!=null)
			{
				for (int i = 0; i < LeftRightDamageCamera.Length; i++) 
				{
					// The damage cameras take the main camera's culling mask, so they render the
					// same layers.
					LeftRightDamageCamera[i].cullingMask = Auto_camera.singletone.MainCamera.GetComponent<Camera>().cullingMask;
				}
			}
			OnLanguageChanged();


			ShowHide = -0.023f;
			// The cockpit map starts at the ShowHide height used here.
			MapFP.transform.localPosition = new Vector3(-0.0154f,ShowHide,0.01335f);

			// Only map numbers 0 to 2 have a small-map material; any other number keeps the
			// material already on MapFP.
			if (NewGlobalMap.CurrentMapNumber==0)
			{
				MapFP.GetComponent<Renderer>().material = T_Core.MySelf.MapSmall0;
			}
			else if (NewGlobalMap.CurrentMapNumber==1)
			{
				MapFP.GetComponent<Renderer>().material = T_Core.MySelf.MapSmall1;
			}
			else if (NewGlobalMap.CurrentMapNumber==2)
			{
				MapFP.GetComponent<Renderer>().material = T_Core.MySelf.MapSmall2;
			}
			
			windArrowDirection = Instantiate(NewControlling.singletone.WindArrowDirectionPrefab);
			// Passing false to SetParent makes the arrow take its prefab pose relative to
			// windArrowDirectionPlace.
			windArrowDirection.SetParent(windArrowDirectionPlace, false);
		}

		SetShipView (0);

		// Ships without parameters fall back to a shooting precision of 50.
		if (ParamsLink==null)
		{
			ShootPrecission_z = 50;
		}
		else
		{
			ShootPrecission_z = ParamsLink.Base_Precission;
		}


		// Each ship moves the positionAround angle on by 0.4 radians, wrapping at H_math.PI2, and
		// keeps the result as its own slot.
		positionAround = positionAround + 0.4f;if (positionAround>H_math.PI2){positionAround = positionAround - H_math.PI2;}
		
		mypositionAround = positionAround;


		if (IsTower)
		{
			
			
			
			if (MyShootPoints.childCount > 1)
			{
			}
			else
			{
				FracIndex = 500;
			}
			
			if (MyShootPoints.childCount > 1)
			{
				GameObject LeftTele;
				
				// Only towers with more than one shoot point get a left telegraph, placed at the
				// tower's position at water level (y = 0). Towers with fewer points still reach
				// the Telegraph_LEFT lines in LateUpdate that apply to non-towers only.
				LeftTele = Instantiate(T_Core.MySelf._Telegraph);
				Telegraph_LEFT = LeftTele.GetComponent<Telegraph>();
				
				Vector3 v33 = transform.position;v33.y = 0;
				
				LeftTele.transform.position = v33;
			}
			
		}
		
		

		if (is_Me)
		{
			HerbIndex = ConfigPanel.HerbIndex;

			// A player ship that starts defeated or with no hull HP has its defeat flag and
			// sinking cleared.
			if (T_Core.MyShip.DEFEATED || case_HP.Get()<=0)
			{
				T_Core.MyShip.DEFEATED = false;
				T_Core.MyShip.sinkin = 0;
			}
		}
		else
		{

			// Non-player ships get new int_z counters at full base HP from ParamsLink, so these
			// ships need ParamsLink set by this point.
			Max_HP_case = new int_z(ParamsLink.Base_MaxHP_Case,string.Empty);
			Max_HP_parus = new int_z(ParamsLink.Base_MaxHP_Paru,string.Empty);
			Max_HP_team = new int_z(ParamsLink.Base_MaxHP_Team,string.Empty);
			case_HP = new int_z(ParamsLink.Base_MaxHP_Case,string.Empty);
			parus_HP = new int_z(ParamsLink.Base_MaxHP_Paru,string.Empty);
			team_HP = new int_z(ParamsLink.Base_MaxHP_Team,string.Empty);

			if (ParamsLink.Fraction == 1 || TUT.TUT_enabled)
			{
				// Fraction 1 ships and tutorial ships get the -0.35 surrender values.
				AI_surrender_value = -0.35f;
				AI_surrender_value_team = -0.35f;
			}

			if (!is_Preview)
			{
				GameObject Marker;
				Marker = Instantiate(T_Core.MySelf.Marker);
				MyMarker = Marker;

				SetAllayOrEnemyView();

				if (IsTower)
				{
					// Marker children are addressed by index. Towers hide children 1 and 3 and
					// rescale child 2, so the marker prefab's child order must stay as it is.
					MyMarker.transform.GetChild (1).gameObject.SetActive(false);
					MyMarker.transform.GetChild (3).gameObject.SetActive(false);
					
					MyMarker.transform.GetChild (2).localScale = new Vector3(1.19f,2.9953f,1.837f);
					MyMarker.transform.GetChild (2).GetChild(1).gameObject.SetActive(false);
					MyMarker.transform.GetChild (2).GetChild(2).gameObject.SetActive(false);
				}
				
				MyMarker.transform.SetParent(transform);
				MyMarker.transform.localPosition = Vector3.zero;
				
				// Child 7 appears only for quest ships whose FracIndex is 100 or more.
				MyMarker.transform.GetChild (7).gameObject.SetActive(IsQwest && FracIndex >= 100);
				
				
				if (MyMarker.transform.GetChild (8).GetComponent<Text>()!=null)
				{
					MyMarkerLabel = MyMarker.transform.GetChild (8).GetComponent<Text>();
					
					// Only other human players, which are neither the local ship nor AI, show
					// their multiplayer name on the marker.
					if (!is_Me && !is_AI)
					{
						MyMarkerLabel.text = MultiplayerName;
						MyMarkerLabel.gameObject.SetActive(true);
					}
				}

			}
			
		}
		
		RefreshShipDamageView();
		
		SetDecor_Aura(DecoInx_Aura);
		SetDecor_Bort(DecoInx_Bort);
		SetDecor_Nose(DecoInx_Nose);
		SetDecor_Patch(DecoInx_Path);
		SetDecor_Water(DecoInx_Watr);
		RecalcShipList();

		if (is_Me)
		{
			// The player's hull goes to layer 1 before changeLayer walks its transform.
			gameObject.layer = 1;
			changeLayer(transform);
		}
		else if (MyNightLight!=null)
		{
			// Only the player's ship keeps its night light; on other ships it is destroyed and the
			// field is cleared.
			Destroy(MyNightLight.gameObject);
			MyNightLight = null;
		}
		



		if (MyNightLightsPFX!=null)
		{
			MyNightLightsPFX.enableEmission = false;
		}


		
		
		
		if (is_AI)
		{
			for (int i = 0; i < ArtefactsLimit; i++) 
			{
				
				if (IsTower)
				{
					
					// Towers roll only slot 0. Random.Range(0,100) > 40 passes for 41 to 99, a 59
					// in 100 chance, and the result is an index from 0 to 12.
					if (i==0 && Random.Range(0,100)>40)
					{
						ArtefactOnBoard[i] = Random.Range(0,13);
						
						// Indices in this list are turned into 0, which means no artefact.
						if (H_math.In(ArtefactOnBoard[i],new int[]{3,7,10,12,13}))
						{
							ArtefactOnBoard[i] = 0;
						}
						
						
						if (ArtefactOnBoard[i] != 0)
						{
							for (int j = 0; j < ConfigPanel.Singleton.TowarsList.childCount; j++) 
							{
								Tovar mrTw = ConfigPanel.Singleton.TowarsList.GetChild(j).GetComponent<Tovar>();
								
								if (mrTw._Type == AWE_global.SlotType.Artefact && mrTw._UnvrsalSysIndex == ArtefactOnBoard[i])
								{
									ArtefactTovar[i] = mrTw;
									// Setting j to 1000 ends the search at the first matching
									// goods entry.
									j = 1000;
								}

							}
							
						}
						
					}
					
				}
				else
				{

				// Ordinary AI ships copy each artefact slot from ParamsLink; an empty slot becomes
				// 0.
				if (ParamsLink.ArtefactOnBoard[i]!=null)
				{
					if (ParamsLink.CaseIndex <= 3 && Random.Range(0,100)<60)
					{
						ArtefactOnBoard[i] = ParamsLink.ArtefactOnBoard[i]._UnvrsalSysIndex;
						ArtefactTovar[i] = ParamsLink.ArtefactOnBoard[i];
					}
					else
					{
						ArtefactOnBoard[i] = ParamsLink.ArtefactOnBoard[i]._UnvrsalSysIndex;
						ArtefactTovar[i] = ParamsLink.ArtefactOnBoard[i];
					}
				}
				else
				{
					ArtefactOnBoard[i] = 0;
				}

				}
			}
			
			ResetMyArtefacts();
			
		}
		
		
		if (is_Me)
		{
			
			H_camera.CurCamera.Pan_As_Align_To_Object = CameraOffsetGO.transform;
			
		}

		
		if (LootLink!=null)
		{
			LootSolver = new bool[LootLink.TowarIndex.Length];
			
			for (int i = 0; i < LootLink.TowarIndex.Length; i++) 
			{
				// Each loot entry is rolled on its own. An entry drops when a 0-100 roll is at or
				// below its chance plus the LootSearching bonus in percentage points; a chance of
				// 30 with a bonus of 10 drops on rolls up to 40.
				LootSolver[i] = Random.Range(0f,100f)<=LootLink.TowarChance[i] + ConfigPanel.__LootSearching;
			}
		}
		

	}


	/// <summary>
	/// Recolours the marker by FracIndex: values below 100 get the blue ally style and the
	/// localised "ally" tag, and all other values get red.
	/// </summary>
	public void SetAllayOrEnemyView () 
	{		
		// A missing or destroyed marker counts as false here, so ships built without a marker,
		// such as previews, are skipped.
		if (!MyMarker) 
		{
			return;
		}
		if (!IsTower && FracIndex >= 100)
		{
			MyMarker.transform.GetChild(3).gameObject.SetActive(true);
		}
		else if (!IsTower && FracIndex < 100)
		{
			MyMarker.transform.GetChild(3).gameObject.SetActive(false);
			MyMarker.transform.GetChild(6).gameObject.SetActive(true);
			
			// Under child 6, only the text child stays visible; its image and first child are
			// hidden.
			MyMarker.transform.GetChild(6).GetComponent<Image>().enabled = false;
			MyMarker.transform.GetChild(6).GetChild(0).gameObject.SetActive(false);
			MyMarker.transform.GetChild(6).GetChild(1).gameObject.SetActive(true);
			MyMarker.transform.GetChild(6).GetChild(1).GetComponent<TextMesh>().text = H_Localization.GetTextLang("ally");
		}

		if (FracIndex < 100)
		{
			MyMarker.transform.GetChild (1).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32 (85, 208, 255, 155);	
			MyMarker.transform.GetChild (2).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32 (13, 88, 176, 144);
			MyMarker.transform.GetChild (3).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32 (68, 177, 255, 152);
		}
		else
		{
			MyMarker.transform.GetChild (3).GetChild(0).GetChild(0).GetComponent<Image>().color = new Color32 (210, 64, 54, 255);
			MyMarker.transform.GetChild (6).gameObject.SetActive(false);
		}
	}


	private void OnEnable()
    {
        // The handler is removed again in OnDisable, so a disabled ship does not receive language
        // events.
        H_Localization.LanguageChanged += OnLanguageChanged;
    }

    private void OnDisable()
    {
        H_Localization.LanguageChanged -= OnLanguageChanged;
    }

    /// <summary>
    /// Refreshes the localised compass letters on the player's ship and the "ally" tag on a
    /// non-tower marker whose FracIndex is below 100. Start calls it once for the player's ship to
    /// fill the compass.
    /// </summary>
    private void OnLanguageChanged()
    {
        if (is_Me)
        {
            // Compass must hold at least four labels, in the order north, south, west, east.
            Compass[0].text = H_Localization.GetTextLang("Nor");
            Compass[1].text = H_Localization.GetTextLang("Sou");
            Compass[2].text = H_Localization.GetTextLang("Wes");
            Compass[3].text = H_Localization.GetTextLang("Eas");
        }

        if (!IsTower && FracIndex < 100 && MyMarker != null)
        {
			MyMarker.transform.GetChild(6).GetChild(1).GetComponent<TextMesh>().text = H_Localization.GetTextLang("ally");
        }
    }

	void Awake()
	{
		if (NotFirstPerson!=null)
		{
			NotFirstPerson.SetActive(true);
		}
		
		debuf_C_reload = false;
		debuf_P_slow = false;
		debuf_P_freez = false;

		// Random timers stagger when ships first use artefacts and scan.
		ArtefUseTimer = Random.Range(5f,22f);
		AutoScanTimer = Random.Range(0f,3f);
		
		
		ESC_SURREND = false;
		RadialTarget = Random.Range(0f,H_math.PI2);
		
		MyTransform = transform;
		
		
		if (Location_Load.ReconfigCreatures.Length > 1)
		{
			// The pending config is taken once and then cleared, so the next ship to load does not
			// pick it up as well.
			Sys_config = Location_Load.ReconfigCreatures;
			
			Location_Load.ReconfigCreatures = string.Empty;
		}
		
		if (!IsTower)
		{
			
			// The visual root is the grandchild when there is one, and otherwise the first child.
			if (MyTransform.GetChild(0)!=null && MyTransform.GetChild(0).GetChild(0)!=null)
			{
				MyVisualTransform = MyTransform.GetChild(0).GetChild(0);
			}
			else
			{
				MyVisualTransform = MyTransform.GetChild(0);
			}

			MyNewVisualTransform = MyTransform.GetChild(0);

		}
		else
		{
			MyVisualTransform = MyTransform.GetChild(0);
			


			// Towers with a config look up their parameters by matching ID; otherwise they use the
			// entry with ID "SYS_fort_tow". If several entries match, the last one wins.
			if (Sys_config.Length > 1)
			{
				for (int i = 0; i < ShipListLoader.SingletoneEnemy.transform.childCount; i++)
				{
					if (ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>().ID == Sys_config)
					{
						ParamsLink = ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>();
						LootLink = ParamsLink.ShipLoot;
					}

				}
			}
			else //спец.случай для башен    //
			{
				for (int i = 0; i < ShipListLoader.SingletoneEnemy.transform.childCount; i++)
				{
					if (ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>().ID == "SYS_fort_tow")
					{
						ParamsLink = ShipListLoader.SingletoneEnemy.transform.GetChild(i).GetComponent<ShipParams>();
						LootLink = ParamsLink.ShipLoot;
					}
				}
			}
			
			
		}


		
		if (MyFirePFX!=null)
		{
			MyFirePFX.enableEmission = false;
			MySmokePFX.enableEmission = false;

            // The fire sound is only cached when fire effects exist; otherwise both effect fields
            // are set to null.
            MyFireSound = gameObject.GetComponent<AudioSource>();
		}
		else
		{
			MyFirePFX = null;
			MySmokePFX = null;
		}
		
		// Uses half the shoot point count; for example, 8 children give 4.
		MyShootPointCount = MyShootPoints.childCount/2;

		
		if (MyPoison!=null)
		{
			MyPoison.enableEmission = false;
		}
		
		if (MyBlindness!=null)
		{
			MyBlindness.enableEmission = false;
		}
		
		Ship_CurrentSpeed = 0;
		sinkin = 0;
		FireOnShip = false;
		IsFireOnShip = false;
		UnfireAuto = 0;
		UnfireInt = 0;


		
		MyShootTargets.gameObject.SetActive(true);
		MyShootPoints.gameObject.SetActive(true);
		
		if (ArtefactPlacingGO!=null)
		{
			ArtefactPlacingGO.gameObject.SetActive(true);
			
			
			// Placement markers, shoot targets and shoot points stay active for their transforms,
			// but their renderers are turned off so they are not drawn.
			for (int i = 0; i < ArtefactPlacingGO.childCount; i++) 
			{
				ArtefactPlacingGO.GetChild(i).GetComponent<Renderer>().enabled = false;
			}
		}
		
		
		for (int i = 0; i < MyShootTargets.childCount; i++) 
		{
			MyShootTargets.GetChild(i).GetComponent<Renderer>().enabled = false;
		}
		for (int i = 0; i < MyShootPoints.childCount; i++) 
		{
			MyShootPoints.GetChild(i).GetComponent<Renderer>().enabled = false;
		}
		
		
		// Random.Range(0,10) > 5 passes for 6 to 9, so each sinking tilt is applied with a 4 in 10
		// chance.
		if (Random.Range(0,10)>5)
		{
			SinkinLeft = -1.5f;
		}
		if (Random.Range(0,10)>5)
		{
			SinkinFront = -1f;
		}
		SinkinRotation = Random.Range(-0.5f,0.5f);
		
		
		
		// Wave speed is 0.65 + Num*0.15. Num is then increased and pulled back by 3 once it passes
		// 3, so 4 becomes 1.
		WavesSpeedIndivid = 0.65f + Num*0.15f;
		Waves = Num;
		Num++;if (Num>3){Num = Num - 3;}
		
        
	}
	

	void OnCollisionEnter (Collision collision) 
	{
        // The impact speed is capped at 0.25, so damage only happens for impacts between 0.18 and
        // 0.25, and camera shake for impacts above 0.08, peaking at 27.5.
        float magn = collision.relativeVelocity.magnitude;
        if (magn > 0.25f)
        {
            magn = 0.25f;
        }

        if (magn > 0.18f)
		{
            T_Core.MySelf.PutCollision(collision.contacts[0].point);

            // The player rams another ship only when not in a boarding action. Every such hit is
            // counted, but damage is dealt only once Journal.ram is above 100.
            if (is_Me && collision.collider.GetComponent<Ship>() != null && UnderAbordage == null)
            {
                Ship Shipp = collision.collider.GetComponent<Ship>();
                Journal.RAM_hits++;

                bool IsDestroyedAlready = Shipp.case_HP.Get() <= 0;


                if (Journal.ram > 100)
                {
                    // The rammed ship loses 14% of its maximum hull HP, capped at 140. Achievement
                    // 6 counts only a hit that takes a living ship to zero HP.
                    int val = Mathf.RoundToInt(Shipp.Max_HP_case.Get() * 0.14f);
                    if (val > 140)
                    {
                        val = 140;
                    }
                    Shipp.DamageShip(val, 0, 0, 0, true);
                    

                    if (!IsDestroyedAlready && Shipp.case_HP.Get() <= 0)
                    {
                        H_Achieves.AchValue[6]++;
                    }
                }
            }

			// Ships with CaseIndex 8 take an uncapped 14% of their own maximum hull HP per hit.
			// Other ships take 7% capped at 70, so a 1500 HP hull takes 70 instead of 105.
			if (ParamsLink.CaseIndex==8)
			{
				DamageShip(Mathf.RoundToInt(Max_HP_case.Get()*0.14f), 0, 0, 0, true);
			}
			else
            {
                bool IsDestroyedAlready = case_HP.Get() <= 0;

                int val = Mathf.RoundToInt(Max_HP_case.Get() * 0.07f);
				if (val > 70)
				{
					val = 70;
				}
				DamageShip(val, 0, 0, 0, true);

                if (!IsDestroyedAlready && case_HP.Get() <= 0)
                {
                    H_Achieves.AchValue[6]++;
                }
            }
		}

		if (magn>0.08f && is_Me)
		{
            H_camera.ShakeRegular(magn * 110);
        }
	}



	
	void LateUpdate () 
	{
		if (is_Preview)
		{
			return;
		}
		
		if (!IsTower)
		{
			
			AntibugTimer+= Time.deltaTime;
			
			// Once the timer passes 10 seconds, the check runs every frame. Because eulerAngles
			// range from 0 to 360, a small backward tilt reads as about 355 and also triggers the
			// reset of roll and pitch.
			if (AntibugTimer>10f)
			{
				float v1 = MyTransform.rotation.eulerAngles.x;
				float v2 = MyTransform.rotation.eulerAngles.y;
				float v3 = MyTransform.rotation.eulerAngles.z;
				
				if (Mathf.Abs(v1) > 10f || Mathf.Abs(v3) > 10f)
				{
					MyTransform.rotation = Quaternion.Euler(0, v2, 0);
				}
			}
			
			if (is_Me)
			{
				// The player's telegraphs follow the current left and right aim offsets. In first
				// person, they move forward in proportion to the height of the first-person view.
				Telegraph_LEFT.transform.localRotation = Quaternion.Euler(0,90+NewControlling.ShootRotationL,0);
				Telegraph_RIGHT.transform.localRotation = Quaternion.Euler(0,-90+NewControlling.ShootRotationR,0);
				
				Vector3 v333 = new Vector3(0.088f,0,0);
                if (Auto_camera.FirstPerson)
                {
                    v333.z = FirstPerson.transform.localPosition.y * 0.4f;
                }
				Telegraph_LEFT.transform.localPosition = v333;v333.x = -v333.x;
				Telegraph_RIGHT.transform.localPosition = v333;
				
				
				for (int i = 0; i < 4; i++) 
				{
					// Recoil offsets push a cannon sideways and are eased back toward 0 each
					// frame. Cannons 0 and 1 follow the right aim and cannons 2 and 3 the left.
					if (Otbros[i]!=0)
					{
						Canons[i].transform.localPosition = new Vector3(Otbros[i],0,0);
						
						H_math.Fade(ref Otbros[i],0,0.2f);
					}
					
					if (Auto_camera.FirstPerson)
					{
						if (i<2)
						{
							Canons[i].transform.localRotation = Quaternion.Euler(0, 0, NewControlling.ShootRotationR);
						}
						else
						{
							Canons[i].transform.localRotation = Quaternion.Euler(0, 0, NewControlling.ShootRotationL);
						}
					}
					
				}
			}
			else
			{
				// Telegraphs on other ships are placed in world space just above the hull, turned
				// 90 degrees either side of the ship's heading.
				Telegraph_LEFT.transform.position = transform.position + Vector3.up*0.05f;
				Telegraph_LEFT.transform.rotation = Quaternion.Euler(0,Ship_RotationCurr360+90,0);
				
				Telegraph_RIGHT.transform.position = transform.position + Vector3.up*0.05f;
				Telegraph_RIGHT.transform.rotation = Quaternion.Euler(0,Ship_RotationCurr360-90,0);
			}
		}

	}
}
