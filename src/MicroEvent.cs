/*
 * Runs one step of a scripted event placed on the map. The step asks for a visit to this point,
 * for the defeat of the ships under it, or for both. Start scans the children once. It collects
 * target ships into ReqToKill, then hides or arms the circle, ships, gates and particles,
 * depending on whether MyEvent's current step (EXE) equals MyCMDindex and the event is enabled.
 * About every 1.1 seconds Update checks that again, spawns ShipSpoun ships near T_Core.MyShip,
 * clears the kill and visit checks as they are met, and then sets MyEvent.Answer_FORVARD. While a
 * visit is pending, a ring of 16 star sprites points toward this object.
 */
using UnityEngine;

public class MicroEvent : MonoBehaviour
{
/// <summary>
/// Starts above the 1.1 second threshold, so the first unpaused Update runs the full check at once.
/// </summary>
float UpdateStars = 3;
/// <summary>
/// StarsAlpha is the shown alpha of each star and StarsTargetAlpha the value it fades toward; index
/// i drives child i + 1 of Events.Singletone.StarsTransfor.
/// </summary>
float[] StarsAlpha = new float[16];
float[] StarsTargetAlpha = new float[16];


/// <summary>
/// This object's step is active only while this equals MyEvent.EXE.
/// </summary>
public int MyCMDindex = -1;
bool CHECK_VISIT;
bool CHECK_KILL;
/// <summary>
/// Static, so it is shared by every instance; any instance still checking raises it again on its
/// next 1.1 second tick.
/// </summary>
public static bool ANY_MICRO_EVENT = false;
public Ship[] ReqToKill = new Ship[0];


void OnDestroy()
{
ANY_MICRO_EVENT = false;
}



GameObject MyCircle;
public NewEvent MyEvent;

bool wasPassedQwest;
bool passedQwest;
bool EnabledQuest;
void Start()
{
EnabledQuest = MyEvent.ENABLE.Get() == 1;
// True whenever the current step differs from this one, whether the event has not reached it yet
// or has moved past it.
passedQwest = MyCMDindex != MyEvent.EXE.Get();
// Set to the opposite of passedQwest so that the first Update tick sees a change.
wasPassedQwest = !passedQwest;
for (int i = 0; i < transform.childCount; i++)
    {
    // If several children share this name, MyCircle ends up as the last one.
    if (transform.GetChild(i).name == "StarsTarget(Clone)")
        {
        MyCircle = transform.GetChild(i).gameObject;
        if(passedQwest || !EnabledQuest)
            {
            transform.GetChild(i).gameObject.SetActive(false);
            }
        else
            {
            CHECK_VISIT = true;
            }
        }

    // Only steps already behind the current one (index below EXE) open their gates and enable
    // particles; later steps stay closed.
    if (passedQwest && MyCMDindex < MyEvent.EXE.Get())
        {
        if (transform.GetChild(i).GetComponent<Gates>() != null)
            {

                transform.GetChild(i).GetComponent<Gates>().Opened=true;
            }

        if (transform.GetChild(i).GetComponent<ParticleSystem>() != null)
            {
                transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = true;
            }
        }

    // The array grows by one slot per target found. When the step is not active, a ship with at
    // most one shoot point is hidden, and a tower hides child 7 of its marker.
    if (transform.GetChild(i).GetComponent<Ship>() != null)
        {

        int n = ReqToKill.Length;
        System.Array.Resize<Ship>(ref ReqToKill, n + 1);
        ReqToKill[n] = transform.GetChild(i).GetComponent<Ship>();
        if (passedQwest || !EnabledQuest)
            {
            if(ReqToKill[n].MyShootPoints.childCount <= 1)
                {
                transform.GetChild(i).gameObject.SetActive(false);
                }

            if (ReqToKill[n].IsTower) { ReqToKill[n].MyMarker.transform.GetChild(7).gameObject.SetActive(false); }
            }
        else
            {
            CHECK_KILL = true;
            ReqToKill[n].IsQwest = true;
            if (ReqToKill[n].IsTower) { ReqToKill[n].MyMarker.transform.GetChild(7).gameObject.SetActive(true); }
            ReqToKill[n].MyMarker.gameObject.SetActive(true);
            // Clears flag param_int[1] of the current step's script entry and sets that value plus
            // 100; for example, 3 clears flag 3 and sets flag 103.
            ReqToKill[n].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1], false);
            ReqToKill[n].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1] + 100, true);

            }
        
        }
    else if (transform.GetChild(i).name == "UNICORN(Clone)")
        {

        int n = ReqToKill.Length;
        System.Array.Resize<Ship>(ref ReqToKill, n + 1);
        ReqToKill[n] = transform.GetChild(i).GetChild(3).GetComponent<Ship>();

        if (passedQwest || !EnabledQuest)
            {
            if (ReqToKill[n].MyShootPoints.childCount <= 1)
                {
                transform.GetChild(i).gameObject.SetActive(false);
                }

            if (ReqToKill[n].IsTower) { ReqToKill[n].MyMarker.transform.GetChild(7).gameObject.SetActive(false); }
            }
        else
            {
            CHECK_KILL = true;
            ReqToKill[n].IsQwest = true;
            if (ReqToKill[n].IsTower) { ReqToKill[n].MyMarker.transform.GetChild(7).gameObject.SetActive(true); }
            ReqToKill[n].MyMarker.gameObject.SetActive(true);
            ReqToKill[n].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1], false);
            ReqToKill[n].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1] + 100, true);

            }

        }
    }

// Refreshes the nearest-enemy lookups: radius 1800 into EnemyInVISION and radius 400 into
// EnemyInAGR.
if(CHECK_KILL)
    {
    T_Core.MyShip.FindNearesShip(false, 1800, false, true);
    NewControlling.EnemyInVISION = T_Core.MyShip.NearestEnemyShip;
    T_Core.MyShip.FindNearesShip(true, 400, false, true);
    NewControlling.EnemyInAGR = T_Core.MyShip.NearestEnemyShip;
    }

// The global flag is raised only by an active, enabled step that has something to check.
if(!passedQwest && EnabledQuest)
    {
    if(CHECK_VISIT || CHECK_KILL)
        {
        ANY_MICRO_EVENT = true;
        }
    }
}


void Update()
{
// While either map is open nothing advances, neither the tick timer nor the star fade.
if (NewGlobalMap.MapShowed || NewGlobalMap.MapTargetShowed) { return; }

UpdateStars += Time.deltaTime;

bool Change_ReqToKill = false;
// The heavy checks run at most about once every 1.1 seconds; the star fade at the end runs every
// frame.
if (UpdateStars >= 1.1f)
    {
    passedQwest = MyCMDindex != MyEvent.EXE.Get();
    EnabledQuest = MyEvent.ENABLE.Get() == 1;

    // The step has just become current and enabled: the circle and all targets come back,
    // including those Start had hidden.
    if (passedQwest != wasPassedQwest && !passedQwest && EnabledQuest)
        {
        if(MyCircle != null)
            {
            MyCircle.SetActive(true);
            CHECK_VISIT = true;
            }

        if(ReqToKill.Length > 0)
            {
            CHECK_KILL = true;
            for (int i = 0; i < ReqToKill.Length; i++)
                {
                // Unicorn targets also switch their parent back on, because Start hid the parent
                // rather than the ship.
                if (ReqToKill[i].ParamsLink.ID == "SYS_unicorn")
                    {
                    ReqToKill[i].gameObject.SetActive(true);
                    ReqToKill[i].transform.parent.gameObject.SetActive(true);
                    }
                else
                    {
                    ReqToKill[i].gameObject.SetActive(true);
                    }

                ReqToKill[i].IsQwest = true;
                if (ReqToKill[i].IsTower) { ReqToKill[i].MyMarker.transform.GetChild(7).gameObject.SetActive(true); }
                if (ReqToKill[i].MyMarker != null) 
                    { 
                    ReqToKill[i].MyMarker.gameObject.SetActive(true);
                    }

                // On reactivation only towers get the flag pair; Start set it on every target.
                if (ReqToKill[i].IsTower)
                    {
                    ReqToKill[i].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1], false);
                    ReqToKill[i].SetFlag(MyEvent.SCR[MyEvent.EXE.Get()].param_int[1] + 100, true);
                    }
                }

            Ship.RecalcShipList();
            T_Core.MyShip.FindNearesShip(false, 1800, false, true);
            NewControlling.EnemyInVISION = T_Core.MyShip.NearestEnemyShip;
            T_Core.MyShip.FindNearesShip(true, 400, false, true);
            NewControlling.EnemyInAGR = T_Core.MyShip.NearestEnemyShip;
            }


        }

  
    // Spawners fire only while this step is active.
    if (!passedQwest && EnabledQuest)
        {
        for (int i = 0; i < transform.childCount; i++)
            {
            ShipSpoun SS = transform.GetChild(i).GetComponent<ShipSpoun>();
            if (SS != null && !SS.AlreadySpouned)
                {
                // Distance is taken on the XZ plane. A spawner fires once T_Core.MyShip is within
                // 1500 units.
                float DIST = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z), new Vector2(transform.GetChild(i).position.x, transform.GetChild(i).position.z));
                if (DIST < 1500)
                    {                                                                   
                    ShipParams NewSP = null;
                    // Linear search by ID in which the first match wins; if none matches,
                    // AlreadySpouned stays false and the spawner is tried again next tick.
                    for (int j = 0; j < ShipListLoader.SingletoneEnemy.transform.childCount; j++)
                        {
                        if (ShipListLoader.SingletoneEnemy.transform.GetChild(j).GetComponent<ShipParams>().ID == SS.ShipID)
                            {
                            NewSP = ShipListLoader.SingletoneEnemy.transform.GetChild(j).GetComponent<ShipParams>();
                            break;
                            }
                        }
                    
                    if (NewSP != null)
                        {
                        float SelectToDice;
                       
                            {
                            int LevelToWrite = 0;
                            SelectToDice = 0;
                            // Allies are spawned with 0 and enemies with 0.6; only enemies are
                            // added to ReqToKill, but either kind sets Change_ReqToKill.
                            if(!SS.Allay)
                                SelectToDice = 0.6f;
                            T_Core.MySelf.InitShipAsPlayer(NewSP, LevelToWrite, NewSP.Fraction, transform.GetChild(i).position.x, transform.GetChild(i).position.z, transform.GetChild(i).rotation.eulerAngles.y,
                                  false, true, SelectToDice, !SS.Allay, !SS.Allay, NewSP.Fraction);
                            if (!SS.Allay)
                                {
                                int n = ReqToKill.Length;
                                System.Array.Resize<Ship>(ref ReqToKill, n + 1);
                                ReqToKill[n] = T_Core.LastSpounedShip;
                                }
                            Change_ReqToKill = true;
                            SS.AlreadySpouned = true;
                            }
                        }
                    }
                }            
            }

        if(Change_ReqToKill)
            {
            Ship.RecalcShipList();
            T_Core.MyShip.FindNearesShip(false, 1800, false, true);
            NewControlling.EnemyInVISION = T_Core.MyShip.NearestEnemyShip;
            T_Core.MyShip.FindNearesShip(true, 400, false, true);
            NewControlling.EnemyInAGR = T_Core.MyShip.NearestEnemyShip;
            }
        }
    

    // Stored so the next tick can detect when the step becomes current.
    wasPassedQwest = passedQwest;
    UpdateStars = 0;

    // Read before this tick clears any check. It is true only if a check was pending and no
    // ColossusAttack is running.
    bool WasNotQquest=((CHECK_KILL || CHECK_VISIT) && !(ColossusAttack.AttackCount > 0));


    if (CHECK_KILL)
        {
        ANY_MICRO_EVENT = true;
        bool ThereAreTarget=false;
        // The kill check ends once every entry is null or DEFEATED.
        for (int i = 0; i < ReqToKill.Length; i++)
            {          
            if(ReqToKill[i] != null && !ReqToKill[i].DEFEATED)
                {
                ThereAreTarget = true;
                }
            }

        if(!ThereAreTarget)
            {
            CHECK_KILL = false;
            }
        }

    if (CHECK_VISIT)
        {
        // Targets are rebuilt every tick, so only the current direction and its two neighbours
        // stay lit.
        for (int i = 0; i < 16; i++)
            {
            StarsTargetAlpha[i] = 0;
            }

        ANY_MICRO_EVENT = true;
        // The visit completes only when no kill targets remain, no enemy is within aggro range, no
        // ColossusAttack is running, and T_Core.MyShip is within 2 units.
        if (!CHECK_KILL && NewControlling.EnemyInAGR == null && !(ColossusAttack.AttackCount > 0))
            {
            float DIST = H_math.FindDistance2D_opt(new Vector2(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z), new Vector2(transform.position.x, transform.position.z));
            if (DIST < 2)
                {
                Destroy(MyCircle);
                // Sets every star to zero alpha and hides it at once, without fading, before the
                // gates open.
                for (int i = 0; i < 16; i++)
                    {
                    StarsAlpha[i] = StarsTargetAlpha[i] = 0;

                    Events.Singletone.StarsTransfor.GetChild(i + 1).gameObject.SetActive(StarsAlpha[i] > 0);
                    Events.Singletone.StarsTransfor.GetChild(i + 1).gameObject.GetComponent<Renderer>().material.SetColor("_Tint", new Color(0, 0, 0, StarsAlpha[i]));
                    }

                CHECK_VISIT = false;


                for (int i = 0; i < transform.childCount; i++)
                    {
                    if (transform.GetChild(i).GetComponent<Gates>() != null)
                        {
                        transform.GetChild(i).GetComponent<Gates>().Opened = true;
                        }

                    if (transform.GetChild(i).GetComponent<ParticleSystem>() != null)
                        {
                        transform.GetChild(i).GetComponent<ParticleSystem>().enableEmission = true;
                        }
                    }

                }
            }



        // The angle to this point, plus H_math.PI and divided by H_math.PI2, gives the star index.
        // For example, 0.97 gives RoundToInt(15.52) = 16, which wraps to star 0.
        float angel = (H_math.GetAngle2D(T_Core.MyShip.transform.position.x, T_Core.MyShip.transform.position.z, transform.position.x, transform.position.z) + H_math.PI) / H_math.PI2;

        // The two increments lift any value down to -2 into a non-negative range.
        if (angel < 0)
            angel++;
        if (angel < 0)
            angel++;
     
        int Y = Mathf.RoundToInt(angel * 16);
        if (Y >= 16) Y = 0;        
        // The target star gets 1.4 and each neighbour gets 0.22 unless it is already at 1 or more;
        // index 0 and index 15 wrap to each other.
        StarsTargetAlpha[Y] = 1.4f;

        if (Y - 1 == -1)
            {
            if (StarsTargetAlpha[15] < 1) StarsTargetAlpha[15] = 0.22f;
            }
        else
            {
            if (StarsTargetAlpha[Y - 1] < 1) StarsTargetAlpha[Y - 1] = 0.22f;
            }

        if (Y + 1 == 16)
            {
            if (StarsTargetAlpha[0] < 1) StarsTargetAlpha[0] = 0.22f;
            }
        else
            {
            if (StarsTargetAlpha[Y + 1] < 1) StarsTargetAlpha[Y + 1] = 0.22f;
            }

        }

    


    // Set when ships were spawned this tick and no check was pending at its start.
    if (!WasNotQquest && Change_ReqToKill)
        {
        MyEvent.Answer_FORVARD = true;
        }

    // Both checks were pending at the start of this tick and are now cleared, so the step counts
    // as done.
    if (WasNotQquest && !CHECK_KILL && !CHECK_VISIT)
        {
        ANY_MICRO_EVENT = false;

        MyEvent.Answer_FORVARD = true;
        // When the fight UI is hidden and no ColossusAttack is running, the ship is slowed to a
        // stop and the event point is switched off.
        if (!NEW_UI_aditional.singletne.UI_fight.activeSelf && ColossusAttack.AttackCount == 0)
            {
            NewControlling.singletone.Set_spd_Icon(0);
            T_Core.MyShip.Ship_CurrentSpeed = 0.6f;
            T_Core.MyShip.Ship_TargetSpeed = 0;
            Events.Singletone.NEW_DisablingEnablingEventsPoint(MyEvent, false, false);
            }
        }
    }



if(CHECK_VISIT)
    {
    for (int i = 0; i < 16; i++)
        {
        // Each star fades toward its target at rate 0.5 and is shown only while its alpha is above
        // zero.
        H_math.Fade(ref StarsAlpha[i], StarsTargetAlpha[i], 0.5f);

        Events.Singletone.StarsTransfor.GetChild(i + 1).gameObject.SetActive(StarsAlpha[i] > 0);
        Events.Singletone.StarsTransfor.GetChild(i + 1).gameObject.GetComponent<Renderer>().material.SetColor("_Tint", new Color(0, 0, 0, StarsAlpha[i]));
        }
    

    }

}

}
