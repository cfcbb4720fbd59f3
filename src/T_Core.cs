/*
 * Spawns and configures ship objects from prefabs, drops pickups and mines, and plays one-shot
 * effects with sound and camera shake at world positions. MySelf is the static handle to the
 * component; the network overload of InitShipAsPlayer sets MyShip for the local player.
 * InitShipAsPreview reads MyShip.ParamsLink, so a local ship must exist before a preview is built.
 * The shared static state is a set of cooldown timers (AlarmBellT, OneColisSound, TeamTimer).
 * Update counts these down each frame and gates sounds on them. Update also drives a seven-value
 * oscillation that it writes into PFX_Officers.angle.
 */
using UnityEngine;
using System;

public class T_Core : MonoBehaviour {
    public static int LAST_VALUE=222;
    public GameObject TownArea;
    public SeaWaterAnim SingletonePC;
    public SeaWaterAnim SingletoneMobile;
    public Material MapSmall0;
    public Material MapSmall1;
    public Material MapSmall2;
    public AudioClip[] BoardingShoot;
    public AudioClip BoardingFightBG;
    public AudioClip[] BoardingHit;
    public AudioClip[] BoardingSword;
    public AudioClip BoardingBottle;
    public AudioClip BoardingUP;
    public AudioClip BoardingDOWN;
    public Material[] AbRanks;

    public GameObject HPDamage;
    public static T_Core MySelf;
    public static Ship MyShip;
    public static Ship LastSpounedShip;

    public GameObject ChangeOrEquip_BTN_remote;
    public GameObject Buy_BTN_remote;
    public GameObject Buy_SELL_remote;
    public GameObject Buy_BTN_prem_remote;

    [Header("--------- SOUND EFFECTS ---------")]
    public AudioClip AlarmBell;
    /// <summary>
    /// Update counts this down by frame time and stops once it reaches zero or less; nothing in
    /// this class sets it.
    /// </summary>
    public static float AlarmBellT;
    /// <summary>
    /// Collision cooldown in seconds. PutCollision sets it to 3, and Update counts it down.
    /// </summary>
    static float OneColisSound;

    public GameObject _Telegraph;

    public GameObject Marker;
    /// <summary>
    /// Phase accumulator in radians for the officer oscillation, kept in [0, PI2) by Update.
    /// </summary>
    float Rotor1;
	public AudioClip[] Hit;

    public GameObject[] AllSnarTypeList;


    /// <summary>
    /// Crew-scream cooldown in seconds. PutTeamScreem adds 5 to it, and Update counts it down.
    /// </summary>
    static float TeamTimer;


    public Transform LootTable;
    public GameObject SinkinPFX_prefab;
    public GameObject EpicBoomPFX_prefab;
    public GameObject MiddleBoomPFX_prefab;
    public GameObject SmallBoomPFX_prefab;
    public GameObject CollidePFX_prefab;
    public GameObject EpicWaterSplash;
    public AudioClip WaterSplashSound;
    public GameObject SinkinFast;
    public AudioClip SinkinSound;
    public GameObject FastRepair_Pref;
    public GameObject FastRELOADER_Pref;
    
    
    [Header("--------- MISC ---------")]
    public GameObject Octopus;
    public GameObject Meteor;
    public GameObject Flash;
    public GameObject IceRain;
    public AudioClip[] FlashSnd;
    [Header("--------- SOUND EFFECTS2 ---------")]
    public AudioClip[] Shooting;
    public AudioClip[] CustomShooting;
    public AudioClip[] DeployingSails;
    public AudioClip[] BigExplose;
    public AudioClip[] TeamScreem;
    public AudioClip[] HitShip;
    public AudioClip[] WaterSplashes;
    public AudioClip magicShieldFX;


    public AudioClip IceRainSound;
    public GameObject HitFX_Shield;
    
    
    
    public AudioClip[] MiddleExplose;
    public AudioClip[] SmallHit;
    public AudioClip treashuresound;
    public AudioClip FlameThrower;//горелка
    public AudioClip Healer;
   

    public GameObject DelayAttak;
    public GameObject CatchCanonball;
    public GameObject SmallWaterSplash;
    public GameObject MinePrefab;

    /////////////////////////////////////////////////GAME STATIC CONTENT
    [Header("--------- GAME CONTENT ---------")]
    public GameObject[] Pref_Ranks;//префабы кораблей игроков
    public Sprite[] ShipIcons;//иконки кораблей игроков
    public int[] ShipDescribeLoc;//ключи кораблей игроков
    public GameObject[] Pref_Towers;//префабы попутных объектов
    public GameObject[] Pref_Artefacts;//префабы артефактов
    public GameObject[] Pref_PickUp;
    public Material[] Ship_Cases_Mtrl;//Материалы для кораблей игроков на карте
    
    /// <summary>
    /// Per-frame scratch values for the seven officer angles before they are rounded and clamped.
    /// </summary>
    private float[] angleF = new float[7];

   
    /// <summary>
    /// Chooses a prefab from Pref_PickUp. A negative TowarIndex always uses entry 0. Otherwise
    /// Random.Range(0, 100) on ints yields 0..99, and only 51..99 pass "&gt; 50", so entry 1 gets
    /// 49 of 100 rolls and entry 2 gets 51.
    /// </summary>
    public void Put_PickUp(Vector3 where, int TowarIndex, int counts, bool InPrevCoordInvisible=false, Transform ItParent=null)
    {
        // A phantom pickup reuses the position of the previous visible drop and ignores the passed
        // position. A visible drop records its position for the next phantom.
        if (InPrevCoordInvisible)
        {
            where = LastPickUpCrd;
        }
        else
        {
            LastPickUpCrd = where;
        }
        GameObject PickUpOBJ;
        if (TowarIndex < 0)
        {
            PickUpOBJ = Instantiate(Pref_PickUp[0], where, H_math.ZeroAngle) as GameObject;
        }
        else
            if (UnityEngine.Random.Range(0, 100) > 50)
        {
            PickUpOBJ = Instantiate(Pref_PickUp[1], where, H_math.ZeroAngle) as GameObject;
        }
        else
        {
            PickUpOBJ = Instantiate(Pref_PickUp[2], where, H_math.ZeroAngle) as GameObject;
        }
        // Only reparents when a parent is given; otherwise the pickup stays at the scene root.
        if (ItParent!=null) PickUpOBJ.transform.parent = ItParent;
        PickUpOBJ.GetComponent<PickUp>().Type = TowarIndex;
        PickUpOBJ.GetComponent<PickUp>().Count = counts;

        // A phantom keeps its PickUp data but hides its renderer and removes its first three
        // children. Destroy is deferred to the end of the frame, so GetChild indices stay stable
        // between these calls.
        if (InPrevCoordInvisible)//phantom
        {
            PickUpOBJ.GetComponent<Renderer>().enabled = false;
            Destroy(PickUpOBJ.transform.GetChild(0).gameObject);
            Destroy(PickUpOBJ.transform.GetChild(1).gameObject);
            Destroy(PickUpOBJ.transform.GetChild(2).gameObject);
        }

        // When LocaLoad is set, children 1 and 2 are removed from every pickup, phantom or not,
        // using the original child indices.
        if (LocaLoad)
        {
            Destroy(PickUpOBJ.transform.GetChild(1).gameObject);
            Destroy(PickUpOBJ.transform.GetChild(2).gameObject);
        }
        
    }
    /// <summary>
    /// Static switch read by Put_PickUp; nothing in this class changes it from false.
    /// </summary>
    public static bool LocaLoad = false;
    /// <summary>
    /// Position of the last non-phantom pickup, reused for phantom drops.
    /// </summary>
    Vector3 LastPickUpCrd;
    
    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, the heal runs when there is both no colossus
    /// attack and no aggro enemy, or when the ship is defeated, or when anywayDO is true.
    /// </summary>
    public static void HEAL_SHIP(bool anywayDO=false)
    {
        if (ColossusAttack.AttackCount <= 0 && NewControlling.EnemyInAGR == null || MyShip.DEFEATED || anywayDO)
        {
            MyShip.DEFEATED = false;
            MyShip.sinkin = 0;
            int MAXp = MyShip.Max_HP_parus.Get();
            int MAXc = MyShip.Max_HP_case.Get();


            //for avoid reset to minumum
            if (MyShip.case_HP.Get() < MAXc * 0.2f) { 
                MyShip.case_HP.Set(Mathf.RoundToInt(MAXc * 0.2f)); }
            if (MyShip.parus_HP.Get() < MAXp * 0.2f) { 
                MyShip.parus_HP.Set(Mathf.RoundToInt(MAXp * 0.2f)); }

            // Adds a fixed repair plus three times RepairVal while HP is under a limit of 50% plus
            // 10% per RepairLim level. Example: MAXc = 1000 and RepairLim = 2 give a 700 limit, so
            // a hull at 200 gets the bonus.
            if (MyShip.case_HP.Get() < MAXc * (0.5f + 0.1f * Skills.RepairLim.Get())) {
                MyShip.case_HP = MyShip.case_HP + ConfigPanel.__RepairCase + Skills.RepairVal.Get() * 3;
            }

            if (MyShip.parus_HP.Get() < MAXp * (0.5f + 0.1f * Skills.RepairLim.Get()))
            {
                MyShip.parus_HP = MyShip.parus_HP + ConfigPanel.__RepairPars + Skills.RepairVal.Get() * 3;

            }
            // Writes the healed values back into the per-hull arrays indexed by CaseIndex.
            // InitShipAsPlayer reads those arrays to restore HP when the local ship respawns.
            H_Core.ARR_case_HP[MyShip.CaseIndex].Set(MyShip.case_HP.Get());
            H_Core.ARR_parus_HP[MyShip.CaseIndex].Set(MyShip.parus_HP.Get());
            MyShip.team_HP.Set(MyShip.Max_HP_team.Get());
            // Recomputes debuffs from the new HP: reload below 50% hull, slow below 60% sails,
            // freeze below 15% sails. After the 20% floor, freeze stays clear for ordinary maxima
            // (MAXp = 1000 gives at least 200 against a 150 cutoff), so the boarding areas are
            // switched off.
            MyShip.debuf_C_reload = MyShip.case_HP.Get() < MAXc * 0.5f;
            MyShip.debuf_P_slow = MyShip.parus_HP.Get() < MAXp * 0.6f;
            MyShip.debuf_P_freez = MyShip.parus_HP.Get() < MAXp * 0.15f;
            if (!MyShip.debuf_P_freez) { MyShip.BoardingArea1.SetActive(false); MyShip.BoardingArea2.SetActive(false); }
            MyShip.RefreshShipDamageView();
        }
    }

    /// <summary>
    /// Builds a ship from a ShipParams config and returns it. This overload does not assign MyShip,
    /// even for the local player. normalize is the surrender fraction: 0 to 0.4 by default, 0 for
    /// flag 1 or quest ships, and 0.7 to 0.9 for flag 4.
    /// </summary>
    public Ship InitShipAsPlayer(ShipParams Config, int _UniqueID, int Flag, float SpounX, float SpounY, float Angle, bool isMy, bool isAI, float TargetSpped, bool isqwest, bool isQwestChangeTeam, int initialFracIndex, Loot Loot_Index = null)
    {
        // Lazy fallback for calls that arrive before Awake has set MySelf.
        if (MySelf == null) { MySelf = gameObject.GetComponent<T_Core>(); }
        float normalize = UnityEngine.Random.Range(0f, 0.4f);
        if (Flag == 1 || isqwest) normalize = 0; else if (Flag == 4) normalize = UnityEngine.Random.Range(0.7f, 0.9f);


        GameObject ShipGo = Instantiate(Pref_Ranks[Config.CaseIndex],
            new Vector3(SpounX, 0f, SpounY),
            Quaternion.Euler(0, Angle, 0))
            as GameObject;
        Ship NewShip = ShipGo.GetComponent<Ship>();
        NewShip.ParamsLink = Config;

        NewShip.CaseIndex = Config.CaseIndex;
        NewShip.InitialFracIndex = initialFracIndex;// used for display name under premium ship
        // Ships that are not the local player get fixed x offsets for nine bounce entries, so the
        // prefab's bounce array must hold at least nine.
        if (!isMy)
        {
            NewShip.bounce[0].x = -0.1f;
            NewShip.bounce[1].x = -0.05f;
            NewShip.bounce[2].x = -0.15f;
            NewShip.bounce[3].x = -0.1f;
            NewShip.bounce[4].x = -0.1f;
            NewShip.bounce[5].x = -0.1f;
            NewShip.bounce[6].x = -0.1f;
            NewShip.bounce[7].x = -0.1f;
            NewShip.bounce[8].x = -0.1f;
        }
        // Quest ships that switch sides are marked by shifting their flag value up by 100.
        if (isqwest && isQwestChangeTeam) Flag += 100;
        NewShip.IsQwest = isqwest;
        LastSpounedShip = NewShip;
        NewShip.UniqueID = _UniqueID;
        if (isMy)
        {
            NewShip.MyShootPoints.gameObject.SetActive(true);
            NewShip.MyShootTargets.gameObject.SetActive(true);
            NewShip.ArtefactPlacingGO.gameObject.SetActive(true);
        }
        else
        {
            // Remote ships drop the prefab's telegraphs and get fresh instances of _Telegraph.
            // DestroyImmediate removes the old objects before the fields are reassigned.
            if (NewShip.Telegraph_LEFT != null)
            {
                DestroyImmediate(NewShip.Telegraph_LEFT.gameObject); DestroyImmediate(NewShip.Telegraph_RIGHT.gameObject);
            }
            GameObject newTG = Instantiate(_Telegraph);
            NewShip.Telegraph_LEFT = newTG.GetComponent<Telegraph>();
            GameObject newTG2 = Instantiate(_Telegraph);
            NewShip.Telegraph_RIGHT = newTG2.GetComponent<Telegraph>();
        }
        NewShip.is_Me = isMy;
        NewShip.is_AI = isAI;
        // Surrender thresholds are scaled by base max HP. Example: Base_MaxHP_Case = 500 and
        // normalize = 0.3 give 150.
        NewShip.AI_surrender_value = Config.Base_MaxHP_Case * normalize;
        NewShip.AI_surrender_value_team = Config.Base_MaxHP_Team * normalize;

        if (!isMy)
        {
            NewShip.SetHerb(Config.Herb);
            // The first argument is a float, so the float overload runs and yields 1 to 15
            // seconds. This staggers the two broadside timers per AI ship.
            NewShip.AUTO_reload_left = UnityEngine.Random.Range(
                1f, 15)
                ; NewShip.AUTO_reload_right =
                UnityEngine.Random.Range(1f, 15f);
        }
        NewShip.SyncTime = 0;
        NewShip.DEFEATED = false;
        // Current and previous target pose are set equal, so the first sync starts from the spawn
        // point with no jump.
        NewShip.PrevMustBeHere =NewShip.MustBeHere = new Vector3(SpounX, 0f, SpounY);
        NewShip.PrevMustBeRotation =NewShip.MustBeRotation = Angle;
        NewShip.SetCaseColor(Config.CaseColor);
        if (Loot_Index == null) { NewShip.LootLink = Config.ShipLoot; } else { NewShip.LootLink = Loot_Index; }
        NewShip.UniqueID = _UniqueID;
        NewShip.SetFlag(Flag, false); NewShip.SetFlag(Flag, true);
        NewShip.Ship_CurrentSpeed = NewShip.Ship_TargetSpeed = TargetSpped;
        // Parameters are recalculated before the HP fields below are replaced with the config's
        // base values.
        ConfigPanel.CalculateShipParametrs(true, true);

        NewShip.SetDecor_Nose(Config.dcr_nose);
        NewShip.SetDecor_Bort( Config.dcr_bort);
        NewShip.SetDecor_Aura(Config.dcr_aura);
        NewShip.SetDecor_Water(Config.dcr_watr);
        NewShip.SetDecor_Patch(Config.dcr_ptch);

        // Current HP starts at full, equal to each base maximum.
        NewShip.Max_HP_case = new int_z(Config.Base_MaxHP_Case);
        NewShip.Max_HP_parus = new int_z(Config.Base_MaxHP_Paru);
        NewShip.Max_HP_team = new int_z(Config.Base_MaxHP_Team);
        NewShip.case_HP = new int_z(Config.Base_MaxHP_Case);
        NewShip.parus_HP = new int_z(Config.Base_MaxHP_Paru);
        NewShip.team_HP = new int_z(Config.Base_MaxHP_Team);
        return NewShip;
    }
   
    /// <summary>
    /// Network variant: the ship is built from a hull index rather than a config, and its
    /// ParamsLink comes from the enemy loader's "SYS_network" entry. The Flag value goes to
    /// SetFlag(false), and the separate Frac value goes to SetFlag(true).
    /// </summary>
    public void InitShipAsPlayer(int CaseView, int _UniqueID, int Flag, int Frac, float SpounX, float SpounY, float Angle, bool isMy, bool isAI, float TargetSpped,  bool isqwest, Loot Loot_Index = null)
    {
        // In the new tutorial's second visual stage, the hull index is forced to 5 whatever the
        // caller passed.
        if ((TUT.TUT_enabled) && TUT.newTUT && TUT.newTUT_visual2) CaseView = 5;
        float normalize = UnityEngine.Random.Range(0f, 0.4f);
        if (Flag == 1 || isqwest) normalize = 0; else if(Flag ==4) normalize = UnityEngine.Random.Range(0.7f, 0.9f);
        if (MySelf == null) { MySelf = gameObject.GetComponent<T_Core>(); }
        GameObject ShipGo=Instantiate(Pref_Ranks[CaseView], 
            new Vector3(SpounX, 0f, SpounY), 
            Quaternion.Euler(0, Angle, 0)) 
            as GameObject;
        Ship NewShip = ShipGo.GetComponent<Ship>();
        NewShip.CaseIndex = CaseView;
        NewShip.IsQwest = isqwest;
        LastSpounedShip=NewShip;
        if (!isMy)
        {
            NewShip.bounce[0].x = -0.1f;
            NewShip.bounce[1].x = -0.05f;
            NewShip.bounce[2].x = -0.15f;
            NewShip.bounce[3].x = -0.1f;
            NewShip.bounce[4].x = -0.1f;
            NewShip.bounce[5].x = -0.1f;
            NewShip.bounce[6].x = -0.1f;
            NewShip.bounce[7].x = -0.1f;
            NewShip.bounce[8].x = -0.1f;
        }

        for (int j = 0; j < ShipListLoader.SingletoneEnemy.transform.childCount; j++)
        {
            if (ShipListLoader.SingletoneEnemy.transform.GetChild(j).GetComponent<ShipParams>().ID == "SYS_network")
            {
                NewShip.ParamsLink  = ShipListLoader.SingletoneEnemy.transform.GetChild(j).GetComponent<ShipParams>();
                break;
            }
        }



        NewShip.UniqueID = _UniqueID;
        if (isMy)
        {
            NewShip.MyShootPoints.gameObject.SetActive(true);
            NewShip.MyShootTargets.gameObject.SetActive(true);
            NewShip.ArtefactPlacingGO.gameObject.SetActive(true);
        }
        else
        {
            if (NewShip.Telegraph_LEFT != null)
            {
                DestroyImmediate(NewShip.Telegraph_LEFT.gameObject); DestroyImmediate(NewShip.Telegraph_RIGHT.gameObject);
            }
            GameObject newTG = Instantiate(_Telegraph);
            NewShip.Telegraph_LEFT = newTG.GetComponent<Telegraph>();
            GameObject newTG2 = Instantiate(_Telegraph);
            NewShip.Telegraph_RIGHT = newTG2.GetComponent<Telegraph>();
        }
        NewShip.is_Me = isMy;
        NewShip.is_AI = isAI;
        // Here the surrender values are raw fractions rather than HP amounts, and the crew value
        // is half of the hull value.
        NewShip.AI_surrender_value = normalize;
        NewShip.AI_surrender_value_team = normalize*0.5f;

        if (!isMy)
        {
            NewShip.SetHerb(0);
            NewShip.AUTO_reload_left = UnityEngine.Random.Range(
                1f, 15)
                ; NewShip.AUTO_reload_right = UnityEngine.Random.Range(1f, 15f);
        }
        NewShip.SyncTime = 0;
        NewShip.DEFEATED = false;

        NewShip.PrevMustBeHere = NewShip.MustBeHere = new Vector3(SpounX, 0f, SpounY);
        NewShip.PrevMustBeRotation = NewShip.MustBeRotation = Angle;
        NewShip.SetCaseColor(2);
        // LootLink is set only when no loot is passed; a passed Loot_Index is not stored by this
        // overload.
        if (Loot_Index == null) { NewShip.LootLink = NewShip.ParamsLink.ShipLoot; }
        NewShip.SetFlag(Flag, false); NewShip.SetFlag(Frac, true);
        NewShip.Ship_CurrentSpeed = NewShip.Ship_TargetSpeed = TargetSpped;
        // The local ship becomes MyShip. Its maxima start at 100000, and current hull and sail HP
        // are restored from the per-hull arrays, before CalculateShipParametrs(true, false) runs.
        if (isMy) {
            MyShip = NewShip;
            NewShip.Max_HP_case = new int_z(100000);
            NewShip.Max_HP_parus = new int_z(100000);
            NewShip.Max_HP_team = new int_z(100000);
            NewShip.case_HP = new int_z(H_Core.ARR_case_HP[CaseView].Get());
            NewShip.parus_HP = new int_z(H_Core.ARR_parus_HP[CaseView].Get());
            NewShip.team_HP = new int_z(1000);

            ConfigPanel.CalculateShipParametrs(true, false);
        } else
        {
            // Remote network ships start with 100 in every HP field.
            NewShip.Max_HP_case = new int_z(100);
            NewShip.Max_HP_parus = new int_z(100);
            NewShip.Max_HP_team = new int_z(100);
            NewShip.case_HP = new int_z(100);
            NewShip.parus_HP = new int_z(100);
            NewShip.team_HP = new int_z(100);
        }
    }
    /// <summary>
    /// Builds a display-only ship for the item's hull index. It copies MyShip's ParamsLink, so
    /// MyShip must be set first. Telegraphs are removed and not replaced.
    /// </summary>
    public Ship InitShipAsPreview(Tovar shipTovar, Vector3 position, Quaternion rotation)
    {
        GameObject ShipGo = Instantiate(Pref_Ranks[shipTovar._UnvrsalSysIndex], 
            position, 
            rotation) 
            as GameObject;
        Ship ship = ShipGo.GetComponent<Ship>();
        ship.is_Preview = true;
        ship.CaseIndex = shipTovar._UnvrsalSysIndex;
        ship.ParamsLink = MyShip.ParamsLink;
        if (ship.Telegraph_LEFT != null)
        {
            Destroy(ship.Telegraph_LEFT.gameObject); Destroy(ship.Telegraph_RIGHT.gameObject);
        }
        ship.SetHerb(0);
        ship.SetCaseColor(2);
        ship.SetFlag(0, false); ship.SetFlag(0, true);
        ship.SetShipView(0);
        return ship;
    }
	
	/// <summary>
	/// Places a mine just below the water line and wires its owner, power and non-immortal state.
	/// Two splashes are jittered by up to 0.05 on x and z, and only the first plays a sound, so one
	/// splash sound is heard.
	/// </summary>
	public void PutMine(Vector3 whereSplash, GameObject owner, float power)
	{
		whereSplash.y=-0.01f;
		
		GameObject SplashPFX = Instantiate(MinePrefab, whereSplash, H_math.ZeroAngle) as GameObject;
        SplashPFX.GetComponent<MineOnWaves>().MyMine = owner;
        SplashPFX.GetComponent<MineOnWaves>().Immortal = false;
        SplashPFX.GetComponent<MineOnWaves>().ItPower = power;


        PutSmallWaterSplash(whereSplash + new Vector3(UnityEngine.Random.Range(-0.05f, 0.05f), 0, UnityEngine.Random.Range(-0.05f, 0.05f)), true);
        PutSmallWaterSplash(whereSplash + new Vector3(UnityEngine.Random.Range(-0.05f, 0.05f), 0, UnityEngine.Random.Range(-0.05f, 0.05f)), false);
	}
	
	public void PutSmallWaterSplash(Vector3 whereSplash, bool WithSound)
	{
		whereSplash.y=-0.01f;
		
		GameObject SplashPFX = Instantiate(SmallWaterSplash, whereSplash, H_math.ZeroAngle) as GameObject;

        // Int Random.Range(0, 2) returns 0 or 1, so only the first two splash clips are used.
        if (WithSound)H_Sound_Music.PlayClipAt(WaterSplashes[UnityEngine.Random.Range(0, 2)], whereSplash, 1f, 1.2f, 11f);
	}
    public void PutFlash(Vector3 whereFlash)
    {
        H_Sound_Music.PlayClipAt(FlashSnd[UnityEngine.Random.Range(0, 2)], whereFlash, 1.2f, 2.0f, 20f);
        // The -90 degree x rotation turns the flash prefab to face upward out of the water plane.
        // WeatherController.FlashLight then runs the scene-wide light pulse.
        GameObject flehs = Instantiate(Flash, whereFlash, Quaternion.Euler(-90f,0f,0f)) as GameObject;
        WeatherController.FlashLight(0.5f, 1f);
        


    }
    public void PutSinkin(Vector3 whereSinkin)
    {
        H_Sound_Music.PlayClipAt(SinkinSound, whereSinkin, 1.2f, 2f, 12f);
        // The sinking effect is lifted slightly above the water plane; PutSinkinFast differs only
        // in prefab and the last sound argument.
        whereSinkin.y = 0.03f;
        Instantiate(SinkinPFX_prefab, whereSinkin, H_math.ZeroAngle);
    }
    public void PutSinkinFast(Vector3 whereSinkin)
    {
        H_Sound_Music.PlayClipAt(SinkinSound, whereSinkin, 1.2f, 2f, 10f);
        whereSinkin.y = 0.03f;
        Instantiate(SinkinFast, whereSinkin, H_math.ZeroAngle);
    }
    public void PutEpicWaterSplash(Vector3 Where, float volume=1.2f)
   {
        H_Sound_Music.PlayClipAt(WaterSplashSound, Where, volume, 1.2f, 14f);
        
        // The splash is raised to a fixed height before spawning, and the camera gets a regular
        // shake of strength 12.
        Where.y = 0.048f;
        Instantiate(EpicWaterSplash, Where, H_math.ZeroAngle);
        H_camera.ShakeRegular(12);
    }
    public void PutEpicBoom(Vector3 whereBoom)
    {
        H_Sound_Music.PlayClipAt(BigExplose[UnityEngine.Random.Range(0, 2)], whereBoom, 1f, 1f, 12f);
        Instantiate(EpicBoomPFX_prefab, whereBoom, H_math.ZeroAngle);
        H_camera.ShakeRegular(12);
    }
    public void PutTeamScreem(Vector3 whereTeam)
   {
        // At most one crew scream per 5 seconds across all ships, because TeamTimer is static.
        // Adding 5 rather than assigning keeps any overshoot below zero, and the index range 0..4
        // needs at least five clips.
        if (TeamTimer<=0f)
        {
            TeamTimer += 5f;
            H_Sound_Music.PlayClipAt(TeamScreem[UnityEngine.Random.Range(0, 5)], whereTeam, 1.0f,
                1f, 12f);
        }
   }
    public void PutCatchCanonball( Vector3 whereit)
    {
        Instantiate(CatchCanonball, whereit, H_math.ZeroAngle);
    }
    public void PutShieldHit(Vector3 whereit)
    {
        // Volume is randomised between 0.8 and 1 so repeated shield hits do not sound identical.
        H_Sound_Music.PlayClipAt(magicShieldFX, whereit, UnityEngine.Random.Range(0.8f, 1f), 2, 12f);
    }
    public void GetTreashure()
    {
        // Played at the world origin rather than at a ship position.
        H_Sound_Music.PlayClipAt(treashuresound, Vector3.zero, 1f, 3, 10f);
    }
    public void PutMiddleBoom(Vector3 whereBoom)
    {
        Instantiate(MiddleBoomPFX_prefab, whereBoom, H_math.ZeroAngle);
        H_Sound_Music.PlayClipAt(MiddleExplose[UnityEngine.Random.Range(0, 2)], whereBoom, 1f,  
            1.2f, 12f);
        // Middle explosions combine a one-off shake of 4 with a regular shake of 10; small hits
        // use only a regular shake of 3.
        H_camera.ShakeOnce(4);
        H_camera.ShakeRegular(10);
    }
    public void PutSmallHit(Vector3 whereBoom)
    {
        Instantiate(SmallBoomPFX_prefab, whereBoom, H_math.ZeroAngle);
        H_Sound_Music.PlayClipAt(SmallHit[UnityEngine.Random.Range(0, 2)], whereBoom, 0.9f,
         1.2f, 10f);
        H_camera.ShakeRegular(3);
    }
    public void PutCollision(Vector3 whereColide)
    {
        // The 3-second static cooldown lets one collision effect through at a time. Int
        // Random.Range(0, 1) always returns 0, so the first HitShip clip is the one played.
        if (OneColisSound<=0f)
        {
            OneColisSound = 3f;
            Instantiate(CollidePFX_prefab, whereColide, H_math.ZeroAngle);
            H_Sound_Music.PlayClipAt(HitShip[UnityEngine.Random.Range(0, 1)], whereColide, 1f, 0.7f, 2f);
        }
    }
    public void PutFlamethrower(Vector3 whereit)
    {
        H_Sound_Music.PlayClipAt(FlameThrower, whereit, 1f, 2, 12f);
    }

	/// <summary>
	/// Maps faction name strings to indices: nine names give 0 to 8, "USA" gives 23, and any other
	/// string, including null, returns -1.
	/// </summary>
	public static int ParseFraction(string fractionName)
	{
		if(fractionName=="Пираты")return 0;
		if(fractionName=="Вернувшиеся")return 1;
		if(fractionName=="Искатели")return 2;
		if(fractionName=="Черное_пламя")return 3;
		if(fractionName=="Торговцы")return 4;
		if(fractionName=="Королевство")return 5;
		if(fractionName=="Доминион")return 6;
		if(fractionName=="Орден")return 7;
		if(fractionName=="Протекторат")return 8;
        if (fractionName == "USA") return 23;
        return -1;
	}
    void Awake()
    {
        // Registers the single shared instance that other code reaches through T_Core.MySelf.
        MySelf = this;
    }

    void Update()
    {
        // Each timer only counts down while positive, so it may end slightly below zero. The gates
        // in PutCollision and PutTeamScreem test for <= 0.
        if (AlarmBellT>0f)
        {
            AlarmBellT -= Time.deltaTime;
        }
        if (OneColisSound > 0f)
        {
            OneColisSound -= Time.deltaTime;
        }
        if (TeamTimer>0f)
        {
            TeamTimer -= Time.deltaTime;
        }
        Rotor1 += Time.deltaTime;
        // Wrapping Rotor1 by PI2 keeps the phase bounded during long sessions.
        if (Rotor1 > H_math.PI2) Rotor1 -= H_math.PI2;
        for (int i = 0; i < 7; i++)
        {
            // Each of the seven values uses the shared phase plus an offset of 35 per index,
            // scaled by 15. It is rounded and clamped to a window centred on i % 5. Example: for i
            // = 6, i % 5 = 1 gives [-2, 4]. PFX_Officers.angle must hold at least seven entries.
            angleF[i] = H_math.RADcos(Rotor1+i*35)*15f;
            PFX_Officers.angle[i] = Mathf.Clamp(Mathf.RoundToInt(angleF[i]), -3+i%5, 3+i%5);
        }
    }
}
