/*
 * Detects when the player's ship comes within range of this detector's position, gates entry by
 * faction standing or an entry fee, and runs town entry and exit. FixedUpdate polls proximity
 * about once a second while the global map is hidden. When the ship is near, it calls Enter_TOWN
 * either directly or through pay prompts; when the ship is out of range, it clears the shared
 * Events town state. Enter_TOWN may first ask for accumulated team pay, then copies the town's
 * settings into Events, starts a tutorial step, picks music, records respawn and visit data and
 * saves.
 */
using System;
using UnityEngine;

public class TownDetector : MonoBehaviour
{
    /// <summary>
    /// This is static, so the count is shared by every detector and rises on each entry.
    /// </summary>
    public static int EnterCount=0;
    /// <summary>
    /// eventLink and eventLinkEXE select the script entry eventLink.SCR[eventLinkEXE], which holds
    /// this town's faction, services, sale list and offer. FixedUpdate also reads its faction for
    /// the access check.
    /// </summary>
    public NewEvent eventLink;
    public int eventLinkEXE;
    public GameObject TownAreaMy;
    public float timer;
    /// <summary>
    /// AllowEnter records that entry is permitted, and AskOnce stops the prompt from repeating on
    /// each poll.
    /// </summary>
    public bool AllowEnter,AskOnce;
    
    public void Enter_TOWN()
    {
       
        // The town area is created once, lazily, and parented here; FixedUpdate uses the same null
        // check.
        if(TownAreaMy == null)
        {
            TownAreaMy = Instantiate(T_Core.MySelf.TownArea,transform.position,H_math.ZeroAngle) as GameObject;
            TownAreaMy.transform.parent = transform;
        }

        // The debt prompt appears only when the debt is above 100 and nine_ded is at least 1;
        // otherwise entry goes ahead with the debt unchanged.
        if(NewControlling.AccumTeamPay > 100)
        {
            // This is integer division: a cnt_summ of 10 gives 2, and any value under 4 gives 0,
            // which skips the prompt.
            int nine_ded = Team_managment_new.cnt_summ / 4;
            if (nine_ded >= 1)
            {
                string MESG = string.Empty;
                // The localized text holds the literal 777 where the amount owed is substituted.
                MESG = H_Localization.GetTextLang("Morale_esc", string.Empty);           
                MESG = MESG.Replace("777", NewControlling.AccumTeamPay.ToString());
                // This is the penalty path, passed to the prompt as its second action and also
                // called when payment fails. It lowers morale, halves the debt (250 becomes 125),
                // then removes up to nine_ded units of the TEAM_rank items. The captured nine_ded
                // is decremented inside, and the rank counts are read when the delegate runs, not
                // when the prompt opens.
                H_Core.H_delegate LoseTeam = () =>
                    {
                        NewControlling.singletone.ChangeMorale(-3, -5, -7);
                        NewControlling.AccumTeamPay = NewControlling.AccumTeamPay / 2;
                        NewControlling.singletone.TeamPayment.text = NewControlling.AccumTeamPay.ToString();
                        int l11 = 0;
                        int l21 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex, 0);
                        int l31 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C1._SysIndex, 0);
                        int l41 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P1._SysIndex, 0);
                        int l12 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, 0);
                        int l13 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex, 0);
                        int l14 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex, 0);
                        int l15 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex, 0);
                        int l22 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex, 0);
                        int l23 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex, 0);
                        int l24 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C4._SysIndex, 0);
                        int l25 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex, 0);
                        int l42 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, 0);
                        int l43 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, 0);
                        int l44 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P4._SysIndex, 0);
                        int l45 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, 0);
                        int l51 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._SysIndex, 0);
                        int l52 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund2._SysIndex, 0);
                        int l53 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund3._SysIndex, 0);
                        int l54 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund4._SysIndex, 0);
                        int l55 = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.TEAM_rank_Wund5._SysIndex, 0);
                        int xOU2 = 0;
                        int xOU3 = 0;
                        int xOU4 = 0;
                        int xOU5 = 0;

                        // Ranks are drained in this fixed order, not by level. Each step takes the
                        // smaller of the count and the remaining nine_ded, and later steps do
                        // nothing once nine_ded reaches 0. For example, nine_ded 3 with C4=1 and
                        // P3=5 takes 1 from C4 and 2 from P3, leaving every later rank untouched.
                        if (l24 != 0 && nine_ded != 0)                           
                        {
                            if (l24 > nine_ded) l24 = nine_ded;
                            xOU4 += l24;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C4._SysIndex, l24);
                            nine_ded -= l24;
                        }
                        if (l43 != 0 && nine_ded != 0)                            
                        {
                            if (l43 > nine_ded) l43 = nine_ded;
                            xOU3 += l43;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P3._SysIndex, l43);
                            nine_ded -= l43;
                        }
                        if (l12 != 0 && nine_ded != 0)                            
                        {
                            if (l12 > nine_ded) l12 = nine_ded;
                            xOU2 += l12;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, l12);
                            nine_ded -= l12;
                        }
                        if (l54 != 0 && nine_ded != 0)                            
                        {
                            if (l54 > nine_ded) l54 = nine_ded;
                            xOU4 += l54;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund4._SysIndex, l54);
                            nine_ded -= l54;
                        }
                        if (l22 != 0 && nine_ded != 0)                            
                        {
                            if (l22 > nine_ded) l22 = nine_ded;
                            xOU2 += l22;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C2._SysIndex, l22);
                            nine_ded -= l22;
                        }
                        if (l42 != 0 && nine_ded != 0)                            
                        {
                            if (l42 > nine_ded) l42 = nine_ded;
                            xOU2 += l42;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P2._SysIndex, l42);
                            nine_ded -= l42;
                        }
                        if (l52 != 0 && nine_ded != 0)                            
                        {
                            if (l52 > nine_ded) l52 = nine_ded;
                            xOU2 += l52;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund2._SysIndex, l52);
                            nine_ded -= l52;
                        }
                        if (l21 != 0 && nine_ded != 0)                            
                        {
                            if (l21 > nine_ded) l21 = nine_ded;
                            // l11 is reused as the level-1 total. Removals are tallied by the
                            // rank's number: A1, C1, P1 and Wund1 go into l11, A2, C2, P2 and
                            // Wund2 into xOU2, and so on.
                            l11 += l21;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex, l21);
                            nine_ded -= l21;
                        }
                        if (l13 != 0 && nine_ded != 0)                            
                        {
                            if (l13 > nine_ded) l13 = nine_ded;
                            xOU3 += l13;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex, l13);
                            nine_ded -= l13;
                        }
                        if (l15 != 0 && nine_ded != 0)                            
                        {
                            if (l15 > nine_ded) l15 = nine_ded;
                            xOU5 += l15;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex, l15);
                            nine_ded -= l15;
                        }
                        if (l45 != 0 && nine_ded != 0)                            
                        {
                            if (l45 > nine_ded) l45 = nine_ded;
                            xOU5 += l45;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P5._SysIndex, l45);
                            nine_ded -= l45;
                        }
                        if (l25 != 0 && nine_ded != 0)                            
                        {
                            if (l25 > nine_ded) l25 = nine_ded;
                            xOU5 += l25;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C5._SysIndex, l25);
                            nine_ded -= l25;
                        }
                        if (l53 != 0 && nine_ded != 0)                            
                        {
                            if (l53 > nine_ded) l53 = nine_ded;
                            xOU3 += l53;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund3._SysIndex, l53);
                            nine_ded -= l53;
                        }
                        if (l31 != 0 && nine_ded != 0)                            
                        {
                            if (l31 > nine_ded) l31 = nine_ded;
                            l11 += l31;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C1._SysIndex, l31);
                            nine_ded -= l31;
                        }
                        if (l55 != 0 && nine_ded != 0)                            
                        {
                            if (l55 > nine_ded) l55 = nine_ded;
                            xOU5 += l55;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund5._SysIndex, l55);
                            nine_ded -= l55;
                        }
                        if (l23 != 0 && nine_ded != 0)                            
                        {
                            if (l23 > nine_ded) l23 = nine_ded;
                            xOU3 += l23;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_C3._SysIndex, l23);
                            nine_ded -= l23;
                        }
                        if (l41 != 0 && nine_ded != 0)                            
                        {
                            if (l41 > nine_ded) l41 = nine_ded;
                            l11 += l41;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P1._SysIndex, l41);
                            nine_ded -= l41;
                        }
                        if (l14 != 0 && nine_ded != 0)                            
                        {
                            if (l14 > nine_ded) l14 = nine_ded;
                            xOU4 += l14;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex, l14);
                            nine_ded -= l14;
                        }
                        if (l44 != 0 && nine_ded != 0)                            
                        {
                            if (l44 > nine_ded) l44 = nine_ded;
                            xOU4 += l44;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_P4._SysIndex, l44);
                            nine_ded -= l44;
                        }
                        if (l51 != 0 && nine_ded != 0)                            
                        {
                            if (l51 > nine_ded) l51 = nine_ded;
                            l11 += l51;
                            ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_Wund1._SysIndex, l51);
                            nine_ded -= l51;
                        }
                        
                        
                        // Shows one notification per level, always with the A icon of that level.
                        // In the example above, that is "-1" with A4's icon and "-2" with A3's
                        // icon.
                        if (l11 > 0) H_Notify.AddNotify(TowarListLoad.TEAM_rank_A1.spriteIcon, 3.7f, false, "-" + l11, false, true, false, -1);
                        if (xOU2 > 0) H_Notify.AddNotify(TowarListLoad.TEAM_rank_A2.spriteIcon, 3.7f, false, "-" + xOU2, false, true, false, -1);
                        if (xOU3 > 0) H_Notify.AddNotify(TowarListLoad.TEAM_rank_A3.spriteIcon, 3.7f, false, "-" + xOU3, false, true, false, -1);
                        if (xOU4 > 0) H_Notify.AddNotify(TowarListLoad.TEAM_rank_A4.spriteIcon, 3.7f, false, "-" + xOU4, false, true, false, -1);
                        if (xOU5 > 0) H_Notify.AddNotify(TowarListLoad.TEAM_rank_A5.spriteIcon, 3.7f, false, "-" + xOU5, false, true, false, -1);
                    };

                // This is the pay path. If PiastrEnought allows the full debt, it is deducted,
                // reset to 0 and morale is raised; otherwise a no-money message is shown and the
                // penalty applies at once.
                H_Core.H_delegate PayEnter = () =>
                    {
                        if (ConfigPanel.PiastrEnought(NewControlling.AccumTeamPay, false))
                        {
                            ConfigPanel.ChangePiastr(-NewControlling.AccumTeamPay);
                            NewControlling.AccumTeamPay = 0;
                            NewControlling.singletone.TeamPayment.text = NewControlling.AccumTeamPay.ToString();
                            NewControlling.singletone.ChangeMorale(14,10,7);
                        }
                        else
                        {                            
                            H_Message.ShowMessage("Morale_nomoney", "ok", null);
                            LoseTeam();
                        }
                    };
                H_Message.ShowMessage(MESG, "pay", "ignore", PayEnter, LoseTeam);
            }        
        }
        
       
        // Cancels any route target and trail highlight and zeroes the target speed, so the ship
        // stops at the town.
        NewControlling.PointTarget = false;
        NewControlling.singletone.TrackHlight.enableEmission = false;
        NewControlling.singletone.TrackHlight.Clear();
        Debug.Log("Enter town WoRK");
        PointOnMap.ClickedTown = false;
        NewControlling.singletone.Set_spd_Icon(0);
        T_Core.MyShip.Ship_TargetSpeed = 0;
        
        // From here on, the shared Events state describes this town. The SCR entry supplies the
        // faction, services, sale list and price offer.
        Events.Town_Event = eventLink;
        Events.Town_EXE = eventLinkEXE;
        ConfigPanel.Singleton.InTownRefreshQwests = 0.01f;
        string line = Events.Town_Event.SCR[Events.Town_EXE].param_strLOC;
        Events.InTown = true;
        
        Events.InTown_serv_repair = false;
        Events.InTown_serv_reconfig = false;
        Events.InTown_serv_storage = false;
        Events.InTown_serv_market = false;
        Events.InTown_serv_tabern = false;
        // The offer is stored as a multiplier: a saved value of 120 becomes 1.2, which TownPanel
        // shows as +20%.
        Events.InTown_serv_OFFER = Events.Town_Event.SCR[Events.Town_EXE].param_int_save.Get() * 0.01f;
        // Tutorial steps start only with no aggroed enemy and ColossusAttack.AttackCount at 0 or
        // below. Only the first unfinished step in the chain starts: team, then swimming, then
        // market.
        if (NewControlling.EnemyInAGR == null)
        {
            if(ColossusAttack.AttackCount <= 0)
            {
                if(!TUT.TUT_team_main)
                {                
                    TUT.TUT_shooting = true;
                    TUT.TUT_team_enabled = true;
                    H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
                    TUT.proc = 1000;
                }
                else if(TUT.TUT_team_main && !TUT.TUT_swimming)
                {
                    TUT.TUT_swimming_enabled = true;
                    TUT.proc = 1000;
                    TUT.step = 0;
                    H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
                }
                else if(TUT.TUT_team_main && !TUT.TUT_market)
                {
                    TUT.TUT_market_enabled = true;
                    H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
                    TUT.proc = 1000;
                    TUT.step = 0;
                }
            }            
        }

        
        EnterCount++;
        Events.InTown_SAVEINDEX = Events.Town_Event.SaveIndex;
        Events.InFortBatllt = false;
        // param_int[1] is the town's faction, and TownPanel reads it as well; -1 leaves the
        // faction label unset.
        Events.InTownFortFraction = Events.Town_Event.SCR[Events.Town_EXE].param_int[1];
        Events.InTown_sale_list = Events.Town_Event.SCR[Events.Town_EXE].param_tovar;
        // Random.Range with ints excludes 60, so the values 0 to 59 fall into six bands of ten.
        // Each of tracks 3, 6, 7, 8, 9 and 10 has a 1 in 6 chance; for example, 27 plays track 7.
        int current_town_track = UnityEngine.Random.Range(0, 60);
        if (current_town_track < 10)
        {
            H_Sound_Music.playTrack(3);
        }
        else if(current_town_track < 20)
        {
            H_Sound_Music.playTrack(6);
        }
        else if (current_town_track < 30)
        {
            H_Sound_Music.playTrack(7);
        }
        else if (current_town_track < 40)
        {
            H_Sound_Music.playTrack(8);
        }
        else if (current_town_track < 50)
        {
            H_Sound_Music.playTrack(9);
        }
        else if (current_town_track < 60)
        {
            H_Sound_Music.playTrack(10);
        }
        // Each param_str code turns on one service: 1 repair, 2 reconfig, 4 storage, 5 market and
        // 6 tabern. Other codes are ignored, and since all flags were cleared above, only the
        // listed services end up on.
        for (int ix = 0; ix < Events.Town_Event.SCR[Events.Town_EXE].param_str.Length; ix++)
        {
            if (Events.Town_Event.SCR[Events.Town_EXE].param_str[ix] == "1")
                Events.InTown_serv_repair = true;
            else if (Events.Town_Event.SCR[Events.Town_EXE].param_str[ix] == "2")
                Events.InTown_serv_reconfig = true;
            else if (Events.Town_Event.SCR[Events.Town_EXE].param_str[ix] == "4")
                Events.InTown_serv_storage = true;
            else if (Events.Town_Event.SCR[Events.Town_EXE].param_str[ix] == "5")
                Events.InTown_serv_market = true;
            else if (Events.Town_Event.SCR[Events.Town_EXE].param_str[ix] == "6")
                Events.InTown_serv_tabern = true;
        }
        
        
        // A town with the tabern service becomes the respawn point, storing the ship's x and z and
        // the current map number.
        if(Events.InTown_serv_tabern)
        {
            AdvCnfg.Respoun_X = NewGlobalMap.singletone.ShipPoint.position.x;
            AdvCnfg.Respoun_Y = NewGlobalMap.singletone.ShipPoint.position.z;            
            AdvCnfg.Respoun_Map = NewGlobalMap.CurrentMapNumber;
        }
        
        AdvCnfg.LastVisitedTown = Events.Town_Event.ID;
        // I_was_Here is counted per town save index, so the marker is added only on a visit where
        // that count is 0.
        int WasHereCount = ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.I_was_Here._SysIndex, Events.InTown_SAVEINDEX);
        Debug.Log("WasHereCount=" + WasHereCount.ToString());
        if(WasHereCount == 0)
        {
            if(ConfigPanel.AddTovarUNIVERSAL(TowarListLoad.I_was_Here._SysIndex,1,Events.InTown_SAVEINDEX))
            {
                Debug.Log("ADDED VISIT TOWN!");
            }
            else
            {
                Debug.Log("FAILED TO ADD VISIT TOWN!");
            }            
        }
        ConfigPanel.Singleton.CurrentHelpDataMobile = ConfigPanel.Singleton.TownButtonsHelpData;
        H_Core.GLOBAL_SAVE(false, true, true, false);
        
    }
    
    
    /// <summary>
    /// Polls entry and exit on physics ticks. While the map is shown, the prompt guard is cleared,
    /// and map movement also revokes AllowEnter so access is checked again afterwards.
    /// </summary>
    private void FixedUpdate() {
        if (NewGlobalMap.MapShowed)
        {
            if (NewGlobalMap.AnyMapMovement)
            {                
                AllowEnter = false;
                AskOnce = false;
            }
            else
            {
                AskOnce = false;
            }
        }
        if (!NewGlobalMap.MapShowed)
        {
            // Proximity is checked only while the black screen is hidden or peeking, so fades
            // trigger neither entry nor exit.
            if(!H_blackScreen.singletone.gameObject.activeSelf || H_blackScreen.ShowingPeek)
            { 

            timer += Time.fixedDeltaTime;

            // The timer accumulates fixed time and resets once it passes 1, so the check runs
            // about once a second.
            if (timer > 1)
            {
                timer = 0;

                // Squared distance avoids a square root; 35 corresponds to a radius of about 5.9
                // units.
                bool PlayerNear = (T_Core.MyShip.transform.position - transform.position).sqrMagnitude < 35;
                // An aggroed enemy counts as not near, which blocks entry and runs the exit path
                // when Events.InTown is set.
                if (NewControlling.EnemyInAGR != null) PlayerNear = false;
                
                if (!PlayerNear)
                {
                    AllowEnter = false;
                    AskOnce = false;

                    if (TownAreaMy == null)
                    {
                        TownAreaMy = UnityEngine.Object.Instantiate(T_Core.MySelf.TownArea, transform.position, H_math.ZeroAngle) as UnityEngine.GameObject;
                        TownAreaMy.transform.parent = transform;
                    }
                    // Exit closes any open back navigation, resets each town field in Events to
                    // its out-of-town value (-1, false, offer 1), switches the help data and
                    // saves. It keys on the shared Events.InTown flag, not on which detector
                    // performed the entry.
                    if (Events.InTown)
                    {
                        if (ConfigPanel.Singleton.BackBtn.activeSelf)
                        {
                            ConfigPanel.Singleton.Call_BACK();
                        }

                        Events.Town_Event = null;
                        Events.Town_EXE = -1;
                        Events.InTown = false;
                        Events.InTown_SAVEINDEX = -1;
                        Events.InTown_serv_repair = false;
                        Events.InTown_serv_reconfig = false;
                        Events.InTown_serv_storage = false;
                        Events.InTown_serv_market = false;
                        Events.InTown_serv_OFFER = 1;
                        Events.InTown_serv_tabern = false;
                        AccumDmgRefresh.Play_Discover_Music();
                        ConfigPanel.Singleton.CurrentHelpDataMobile = ConfigPanel.Singleton.ShipControllingHelpData;
                        H_Core.GLOBAL_SAVE(false, true, true, false);
                    }
                }
                // Entry is offered only when the ship is near, not already in town and no message
                // window is open, so prompts are not stacked.
                if (PlayerNear && !Events.InTown && !H_Message.singletone.MsgWin.activeSelf)
                {
                    int frac = eventLink.SCR[eventLinkEXE].param_int[1];
                    // Access is denied only for a faction index of 0 or more, other than 1, whose
                    // Frac2Player value is below Frac_town_acces. For example, -1 and 1 always
                    // pass, while faction 3 with a value of 10 against a threshold of 20 is
                    // refused.
                    if (!(frac >= 0 && frac != 1 && Fractions.Frac2Player[frac].Get() < AdvCnfg.Frac_town_acces.Get()))
                    {
                        AllowEnter = true;
                    }
                    // AskOnce makes each approach prompt or enter only once; it is cleared when
                    // the ship leaves range or the map opens.
                    if (!AskOnce)
                    {
                        NewControlling.PointTarget = false;                            
                        NewControlling.singletone.TrackHlight.enableEmission = false;
                        NewControlling.singletone.TrackHlight.Clear();
                        if (!AllowEnter)
                        {
                            // The refusal message carries PayEnter, which opens a second prompt
                            // with PortEnterPrice substituted for 777. Its Enter action deducts
                            // the price, sets AllowEnter and enters the town.
                            H_Core.H_delegate PayEnter = () =>
                            {
                                H_Core.H_delegate Enter = () =>
                                {
                                    // This passes true where the team-pay check passes false. If
                                    // funds are short, nothing further happens here.
                                    if (ConfigPanel.PiastrEnought(AdvCnfg.PortEnterPrice, true))
                                    {
                                        ConfigPanel.ChangePiastr(-AdvCnfg.PortEnterPrice);
                                        AllowEnter = true;
                                        Enter_TOWN();
                                    }
                                };

                                string MESG = H_Localization.GetTextLang("pay_to_enter", string.Empty);
                                MESG = MESG.Replace("777", AdvCnfg.PortEnterPrice.ToString());
                                H_Message.ShowMessage(MESG, "pay", "cancel", Enter);
                            };

                            H_Message.ShowMessage("cant_enter_town", "ok", PayEnter);
                            AskOnce = true;
                        }
                        else
                        {
                            // Entry is allowed, so the town is entered at once. Enter_TOWN sets
                            // Events.InTown, which keeps later polls from calling it again while
                            // the ship stays in range.
                            Enter_TOWN();
                            AskOnce = true;
                        }                    
                    }
                }
            }
            }
        }
    }
}
