/*
 * Drives one boarding-combat crew member as a timed state machine, covering idle, reload, aim and
 * shoot, shield defence, grenade, sword duel, death and rope entry. SetAction switches the state,
 * plays the matching animation and sets ActionTIME; FixedUpdate then advances the timer each
 * physics step and moves on to the next state. Crew members find each other through the parent
 * Boarding's parallel _Crew and _CrewAsCrew arrays. In those arrays slot i and slot i+HalfCrew
 * form a melee pair, and the opposing board is reached through MyShip.UnderAbordage. GetDamage
 * lowers HPmul20, RefreshHP redraws the bar, and Death applies inventory and UI effects for allied
 * losses.
 */
using UnityEngine;

public class Crew: MonoBehaviour
{    
	/// <summary>
	/// Health in units where each 20 points light one HP_bar segment; GetDamage lowers it and Death
	/// runs once it reaches 0 or below.
	/// </summary>
	public int HPmul20;
    /// <summary>
    /// Index into T_Core.MySelf.AbRanks and the selector for rank-specific behaviour; Death handles
    /// values 0 to 4.
    /// </summary>
    public int Rank;
    public bool Allay = true;
    /// <summary>
    /// Set when a grenade throw starts and read by Death, where a rank-1 loss lowers the poison
    /// counter only if this flag is false.
    /// </summary>
    public bool IDropBomb;
    /// <summary>
    /// Current shooting target while aiming; it is cleared after every shot, so each aim cycle
    /// picks a target again.
    /// </summary>
    public Crew MyTarget;
    public GameObject Rope;
    public Animation Men;
    /// <summary>
    /// Cached in OnEnable from the parent's Boarding component; most of FixedUpdate, Death and
    /// GetDamage dereference it.
    /// </summary>
    Boarding MyBoard;
    public ParticleSystem ShootPFX;
    /// <summary>
    /// Hit or miss effects played on this crew member when it is shot; the shooter picks index
    /// Random.Range(0,3), so at least three entries are needed.
    /// </summary>
    public ParticleSystem[] Miss;
    /// <summary>
    /// Sword-hit countdown used in melee: it falls by fixedDeltaTime, and once below zero a
    /// 60-point blow lands and it resets to 5.
    /// </summary>
    public float SwordWithDamage;

    /// <summary>
    /// Priority-target flag toggled by ACT_ANY; rank-4 crew stay in defence until some opposing
    /// crew member has it set.
    /// </summary>
    public bool ImPriored;

    /// <summary>
    /// Per-state timer: it counts up in the grenade and aim states and down in the reload, defence,
    /// melee and rope states.
    /// </summary>
    public float ActionTIME;
    /// <summary>
    /// Current state: 0 idle, 1 reload, 2 aim and shoot, 3 defend, 4 grenade, 5 melee, 6 dead, 7
    /// rope entry. FixedUpdate has no branch for 0 or 6.
    /// </summary>
    public int ActionSTATE;
    public SpriteRenderer Shield;
    public SpriteRenderer Priored;
    public GameObject HP_bar;
    /// <summary>
    /// Lets the acid effect of a grenade throw fire once: it is re-armed while ActionTIME is under
    /// 1.3 and cleared when the effect plays.
    /// </summary>
    public bool Pre1dor3 = true;
    
    

    /// <summary>
    /// Gives the body renderer, every direct child and the first grandchild of any child that has
    /// children the rank's material; deeper levels are left unchanged.
    /// </summary>
    public void SetRankColor(  )
	{		
        Men.GetComponent<Renderer>().material = T_Core.MySelf.AbRanks[Rank];
		for ( int i = 0; i < Men.transform.childCount; i++ )
		{
			Men.transform.GetChild( i ).GetComponent<Renderer>().material = T_Core.MySelf.AbRanks[Rank];
			
			if ( Men.transform.GetChild( i ).childCount != 0 )
			{
				Men.transform.GetChild( i ).GetChild( 0 ).GetComponent<Renderer>().material = T_Core.MySelf.AbRanks[Rank];
			}
		}
		
    }
    
    /// <summary>
    /// Enters state Action and sets its animation and timer. Several branches choose their
    /// animation from the previous ActionSTATE, so they read it before overwriting it.
    /// </summary>
    public void SetAction ( int Action, float time = 0f )
	{
        if ( Action == 0 )
		{
			ActionSTATE = 0;
			ActionTIME = time;
			Men.Play("Crew_idle");
			// A random start time and a speed of 0.8 to 1.1 keep idle crew from moving in
			// lockstep.
			Men["Crew_idle"].time = Random.Range(0,Men["Crew_idle"].length);
			Men["Crew_idle"].speed =Random.Range(0.8f,1.1f);
			Men["Crew_idle"].wrapMode = WrapMode.PingPong;
			// Turns the pivot that holds Men to a random facing; aiming and melee later turn the
			// same pivot.
			Men.transform.parent.localRotation = Quaternion.Euler(0,Random.Range(0,360),0);
        }
		else if ( Action == 1 )
		{
			Men.Play("Crew_ShtRelod", AnimationPlayMode.Stop);
			Men["Crew_AimAfterRelo"].speed = Random.Range(0.8f,1.1f);
			ActionSTATE = 1;
			ActionTIME = time;
        }
		else if ( Action == 2 )
		{
			// The transition animation depends on the state being left: lowering the shield from
			// 3, aiming straight from 1, and a fresh pistol aim from 0, 5 or 7. Coming from 2 or
			// 4, no new clip starts.
			if ( ActionSTATE == 3 )
			{
				Men.Play("Crew_UNDEF",AnimationPlayMode.Stop);
				Men["Crew_UNDEF"].speed = Random.Range(1.2f,1.6f);
				Men["Crew_UNDEF"].wrapMode = WrapMode.Default;
            }
            if (ActionSTATE == 1) {
                Men.Play("Crew_AimAfterRelo", AnimationPlayMode.Mix);
                Men["Crew_AimAfterRelo"].speed = Random.Range(1.4f, 1.6f);
            }
			if ( ActionSTATE == 0 )
			{
				Men.Play("Crew_AimPist");
                Men["Crew_AimPist"].speed = Random.Range(0.8f, 1.1f);
            }
			if ( ActionSTATE == 5 || ActionSTATE == 7 )
			{
				Men.Play("Crew_AimPist");
                Men["Crew_AimPist"].speed = Random.Range(0.8f, 1.1f);
            }
			ActionTIME = time;
			ActionSTATE = 2;
			// Aiming and shooting are never shown with the shield up.
			Shield.gameObject.SetActive(false);
        }
		else if ( Action == 3 )
		{
			// The shield, its colour and the raise animation are set only on entry; repeated calls
			// while already defending just renew the timer and state.
			if ( ActionSTATE != 3 )
			{
				Shield.gameObject.SetActive(true);
				if ( Allay )
				{
					Shield.color = new Color32(0,149, 255,240);
				}
				else
				{
					Shield.color = new Color32(255, 69, 0,255);
                }

                Men.Play("Crew_DEF", AnimationPlayMode.Stop);
                Men["Crew_DEF"].speed = Random.Range(1.2f, 1.6f);
                Men["Crew_DEF"].wrapMode = WrapMode.Default;

                // Coming from reload, the raise clip is jumped to its end so the shield appears
                // already up.
                if ( ActionSTATE == 1 )
				{
				    Men["Crew_DEF"].time = Men["Crew_DEF"].length;
				}
				
			}
			ActionTIME = time;
			ActionSTATE = 3;
        }
	else if ( Action == 4 )
		{
			ActionSTATE = 4;
			ActionTIME = time;
			Men.Play("Crew_Granade", AnimationPlayMode.Mix);
			// Nothing in this class clears the flag again.
			IDropBomb = true;
        }
		else if ( Action == 5 )
		{
			// The time argument is not used here; on entry the swing timer is drawn from 0.4 to
			// 0.7, and a repeated call keeps the running duel timer.
			if ( ActionSTATE != 5 )
			{
				ActionTIME = Random.Range(0.4f,0.7f);
				Men.Play("Crew_Sword");
				Men["Crew_Sword"].speed = Random.Range(0.8f,1.1f);
				Shield.gameObject.SetActive(false);
			}
            ActionSTATE = 5;
        }
		else if ( Action == 6 )
		{
			if ( ActionSTATE == 5 )
			{
				// Random.Range(0,100) yields 0 to 99, so values 51 to 99 pick variant 1 (49%) and
				// 0 to 50 pick variant 2 (51%). The F pair is used when dying in melee and the S
				// pair otherwise.
				if ( Random.Range(0,100) > 50 )
				{
					Men.Play("Crew_DeathF1",PlayMode.StopAll);
					// ClampForever holds the last frame, so the body stays in its fallen pose.
					Men["Crew_DeathF1"].wrapMode = WrapMode.ClampForever;
				}
				else
				{
					Men.Play("Crew_DeathF2",PlayMode.StopAll);
                    Men["Crew_DeathF2"].wrapMode = WrapMode.ClampForever;
                }
			}
			else
			{
				if ( Random.Range(0,100) > 50 )
				{
					Men.Play("Crew_DeathS1",PlayMode.StopAll);
					Men["Crew_DeathS1"].wrapMode = WrapMode.ClampForever;
				}
				else
				{
					Men.Play("Crew_DeathS2",PlayMode.StopAll);
                    Men["Crew_DeathS2"].wrapMode = WrapMode.ClampForever;
                }
            }
			// Hides the HP bar frame, shield and priority marker so a dead crew member shows no
			// combat UI.
			HP_bar.transform.parent.gameObject.SetActive(false);
			Shield.gameObject.SetActive(false);
			
			Priored.gameObject.SetActive(false);
			
			// FixedUpdate has no branch for state 6, so the dead crew member stops acting.
			ActionSTATE = 6;
        }
		else if ( Action == 7 )
		{
			// Rope entry re-enables the object and this component in case they were off.
			// ActionTIME is the flight time that FixedUpdate counts down before landing.
			ActionSTATE = 7;
			gameObject.SetActive(true);
			enabled = true;
			Men.gameObject.SetActive(true);
			ActionTIME = time;
			HP_bar.transform.parent.gameObject.SetActive(false);
			
			Rope.SetActive(true);
			Rope.GetComponent<Animation>().Play("RopeNew");
			Men.Play("Crew_Fly");
		}		
    }
    
    public void RefreshHP(  )
    {
        // This local shadows the field and only holds the count of segments to light. For example,
        // HPmul20 45 gives 45/20 = 2, so children 0, 1 and 2 stay on.
        int ActionSTATE = HPmul20 / 20;
        for (int i = 0; i < HP_bar.transform.childCount; i++)
        {
            // Segments past that index are turned off. At HPmul20 0 the index is 0, so child 0
            // stays visible.
            HP_bar.transform.GetChild(i).gameObject.SetActive(i <= ActionSTATE);
        }
    }
    
    /// <summary>
    /// Applies the side effects of a loss and then plays a death animation. The inventory,
    /// notification and button updates run only for allied crew; enemies go straight to
    /// SetAction(6).
    /// </summary>
    public void Death(  )
    {
        ImPriored = false;
        if (Allay) {
            // Records on the board that an allied crew member died in this fight.
            MyBoard.NoDeaths = false;
            // Each level of the HealChnc skill lowers the death threshold below by 5 percentage
            // points.
            int percent = Skills.HealChnc.Get() * 5;

            // Removes one crew item of this rank and shows a "-1" notification with the matching
            // wounded icon.
            if (Rank == 0) {
                ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A1._SysIndex, 1, 0);
                H_Notify.AddNotify(ConfigPanel.GetIconTovar( TowarListLoad.TEAM_rank_Wund1), 3f, false, "-1 ");

            } else if (Rank == 1) {
                ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A2._SysIndex, 1, 0);
                H_Notify.AddNotify(ConfigPanel.GetIconTovar( TowarListLoad.TEAM_rank_Wund2), 3f, false, "-1 ");

            } else if (Rank == 2) {
                ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A3._SysIndex, 1, 0);
                H_Notify.AddNotify(ConfigPanel.GetIconTovar( TowarListLoad.TEAM_rank_Wund3), 3f, false, "-1 ");

            } else if (Rank == 3) {
                ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A4._SysIndex, 1, 0);
                H_Notify.AddNotify(ConfigPanel.GetIconTovar( TowarListLoad.TEAM_rank_Wund4), 3f, false, "-1 ");
            } else if (Rank == 4) {
                ConfigPanel.DecTowarUNIVERSAL(TowarListLoad.TEAM_rank_A5._SysIndex, 1, 0);
                H_Notify.AddNotify(ConfigPanel.GetIconTovar( TowarListLoad.TEAM_rank_Wund5), 3f, false, "-1 ");

            }

            // A roll of 0 to 99 above PercentKill minus the skill bonus turns the loss into a
            // wounded crew item. For example, PercentKill 70 with skill 2 gives a threshold of 60,
            // so rolls 61 to 99 succeed, a 39% chance.
            if (Random.Range( 0, 100) > AdvCnfg.PercentKill - percent) {
                if (Rank == 0) {
                    ConfigPanel.AddTovarUNIVERSAL(  TowarListLoad.TEAM_rank_Wund1._SysIndex, 1, 0);
                } else if (Rank == 1) {
                    ConfigPanel.AddTovarUNIVERSAL(  TowarListLoad.TEAM_rank_Wund2._SysIndex, 1, 0);
                } else if (Rank == 2) {
                    ConfigPanel.AddTovarUNIVERSAL(  TowarListLoad.TEAM_rank_Wund3._SysIndex, 1, 0);
                } else if (Rank == 3) {
                    ConfigPanel.AddTovarUNIVERSAL(  TowarListLoad.TEAM_rank_Wund4._SysIndex, 1, 0);
                } else if (Rank == 4) {
                    ConfigPanel.AddTovarUNIVERSAL(  TowarListLoad.TEAM_rank_Wund5._SysIndex, 1, 0);
                }
            }

            // A rank-1 loss that never threw a grenade uses up one poison charge; the counter text
            // is refreshed and the poison button hides at zero or below.
            if (Rank == 1 && !IDropBomb) {
                T_Core.MyShip.BoardingMAIN.CanPoisTeamPart -=1;
                NewControlling. singletone.Abordage_PoisCnt.text =  T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get().ToString();
                if (T_Core.MyShip.BoardingMAIN.CanPoisTeamPart.Get() <= 0 ) NewControlling. singletone.Abordage_PoisBtn.SetActive(false);
            } else
                if (Rank == 3) {
                // Counts living, active rank-3 crew in the first HalfCrew slots. This member
                // already has HPmul20 at or below zero, so it is not counted, and the cover button
                // stays only while one remains.
                int Amnt = 0;
                for (int i = 0; i < MyBoard.HalfCrew ; i++) {
                    if (MyBoard._CrewAsCrew[i].Rank == 3 && MyBoard._CrewAsCrew[i].gameObject.activeSelf && MyBoard._CrewAsCrew[i].HPmul20 > 0) Amnt++;
                }
                NewControlling. singletone.Abordage_CoverBtn.SetActive( Amnt > 0);
            } else
                    if (Rank == 4) {
                // Target setting on the player's board stays allowed while a living rank-4 crew
                // member remains in the first HalfCrew slots.
                int Amnt = 0;
                for (int i = 0; i < MyBoard.HalfCrew; i++) {
                    if (MyBoard._CrewAsCrew[i].Rank == 4 && MyBoard._CrewAsCrew[i].gameObject.activeSelf && MyBoard._CrewAsCrew[i].HPmul20 > 0) Amnt++;
                }
                T_Core.MyShip.BoardingMAIN.CanSetTarget = (Amnt > 0);

                // With no rank-4 crew left, every enemy priority flag on both boards is cleared.
                // Rank-4 crew that are still defending then see no priority target.
                if (Amnt == 0) {
                    for ( int i = 0; i < T_Core.MyShip.BoardingMAIN._CrewAsCrew.Length; i++ )
                        if ( !T_Core.MyShip.BoardingMAIN._CrewAsCrew[i].Allay )
                            T_Core.MyShip.BoardingMAIN._CrewAsCrew[i].ImPriored = false;

                    for ( int i = 0; i < T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew.Length; i++ )
                        if ( !T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].Allay )
                            T_Core.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].ImPriored = false;
                }
            }
        }
        
        SetAction(6);
    }
    
    /// <summary>
    /// Shows a damage popup and, where allowed, lowers HP and may trigger Death. Unless dmg is 0 or
    /// ignoreDef is set, the side's defence is subtracted with a floor of 1. For example, 300
    /// against defence 50 gives 250, and 30 against 50 gives 1.
    /// </summary>
    public void GetDamage ( int dmg, bool ignoreDef = false, bool PoisonColor = false)
    {  
        // During the tutorial, allied crew on the player's ship go to the outer else branch, where
        // the popup shows but no HP is lost.
        if ((!TUT.TUT_enabled ) || ( TUT.TUT_enabled && ( !MyBoard.MyShip.is_Me || !Allay ) ) ) {

        // A ship that is neither the player's nor AI and has a multiplayer name of two or more
        // characters shows only the popup here, with no HP change. Neither defence branch below
        // matches such a ship.
        if (!MyBoard.MyShip.is_Me && !MyBoard.MyShip.is_AI && MyBoard.MyShip.MultiplayerName.Length >= 2) {

            if (HPmul20 > 0) {   
                

                if (dmg != 0 && !ignoreDef) {
                    if (MyBoard.MyShip.is_Me) {
                        dmg -= ConfigPanel.__Def_team;
                    } else
                    if (MyBoard.MyShip.is_AI) {
                        dmg -= MyBoard.MyShip.DefenceTeam;
                    }

                    // The floor of 1 keeps a hit that got through defence from reading as a miss.
                    if (dmg <1) {
                        dmg = 1;
                    }
                }

                var popup = Instantiate( T_Core.MySelf.HPDamage, transform.position ,H_math.ZeroAngle);
                int tmp = dmg;
                // The popup shows the damage negated; a 0-damage call shows "0".
                popup.GetComponent<TextMesh>().text = (-tmp).ToString();
                // Poison tint: (2 green + yellow) / 4 gives about (0.25, 0.73, 0.004) at alpha
                // 0.75.
                if ( PoisonColor ) popup.GetComponent<TextMesh>().color = ( ( Color.green * 2f + Color.yellow ) *0.25f );
            }

        } else {
            if (HPmul20 > 0) {   

                if (dmg != 0 && !ignoreDef) {
                    if (MyBoard.MyShip.is_Me) {
                        dmg -= ConfigPanel.__Def_team;
                    } else
                    if (MyBoard.MyShip.is_AI) {
                        dmg -= MyBoard.MyShip.DefenceTeam;
                    }

                    if (dmg <1) {
                        dmg = 1;
                    }
                }

                var popup = Instantiate( T_Core.MySelf.HPDamage, transform.position ,H_math.ZeroAngle);
                int tmp = dmg;
                popup.GetComponent<TextMesh>().text = (-tmp).ToString();
                if ( PoisonColor ) popup.GetComponent<TextMesh>().color = ( ( Color.green * 2f + Color.yellow ) *0.25f );

                // Only positive damage reaches health. RefreshHP runs before the Death check, so
                // the bar is updated even on the killing blow.
                if (dmg > 0 ) {
                    HPmul20 -= dmg;
                    RefreshHP();
                    if ( HPmul20 <= 0 ) {   Death(); }
                }
            }            
        }
    } else {
            // Tutorial path for the player's allied crew: the popup shows, but HPmul20 is not
            // changed.
            if (HPmul20 > 0) {

                if (dmg != 0 && !ignoreDef) {
                    if (MyBoard.MyShip.is_Me) {
                        dmg -= ConfigPanel.__Def_team;
                    } else
                    if (MyBoard.MyShip.is_AI) {
                        dmg -= MyBoard.MyShip.DefenceTeam;
                    }

                    if (dmg <1) {
                        dmg = 1;
                    }
                }

                var popup = Instantiate( T_Core.MySelf.HPDamage, transform.position ,H_math.ZeroAngle);
                int tmp = dmg;
                popup.GetComponent<TextMesh>().text = (-tmp).ToString();
                if ( PoisonColor ) popup.GetComponent<TextMesh>().color = ( ( Color.green * 2f + Color.yellow ) *0.25f );

            }
        }
    }
    
    /// <summary>
    /// Paints the shield, HP frame, the frame's first child, the bar and every segment in blue for
    /// allies or red for enemies. Rope landing calls it before showing the bar.
    /// </summary>
    public void SetColorAllay (  )
    {
        if (Allay) {
            Shield.color = new Color32(0,149, 255,200);
            HP_bar.transform.parent.GetComponent<SpriteRenderer>().color = new Color32(0,149, 255,255);
            HP_bar.transform.parent.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(0, 149, 255, 255);
            HP_bar.GetComponent<SpriteRenderer>().color = new Color32(0,128, 255,151);
            for (int i = 0; i < HP_bar.transform.childCount; i++)
            {
                HP_bar.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(0, 97, 255, 120);
            }
        } else {
			Shield.color = new Color32(255, 37, 0,200);
            HP_bar.transform.parent.GetComponent<SpriteRenderer>().color = new Color32(255,37, 0,255);
            HP_bar.transform.parent.GetChild(0).GetComponent<SpriteRenderer>().color = new Color32(255,37, 0,255);
            HP_bar.GetComponent<SpriteRenderer>().color = new Color32(255,26,0,151);
            for (int i = 0; i < HP_bar.transform.childCount; i++)
            {
                HP_bar.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(255,30, 0,125);
            }
        }
    }
    
    /// <summary>
    /// Each time the object is enabled it resets the layer and the marker and finds the board again
    /// from the current parent. With no parent, MyBoard keeps its old value.
    /// </summary>
    void OnEnable()
    {
        gameObject.layer = 13;
        Priored.gameObject.SetActive(false);
        if (transform.parent != null ) {   MyBoard = transform.parent.GetComponent<Boarding>();  }
    }
    void FixedUpdate()
    {   
        //фиксит отлетающий щит
        if (gameObject.layer != 13) { gameObject.layer = 13; }
        
        // State logic runs only while alive and while the ship is boarding another ship; otherwise
        // the crew member keeps its current animation.
        if (HPmul20 > 0 && MyBoard.MyShip.UnderAbordage != null)
        {
            // Grenade throw: the timer counts up. The acid effect fires after 1.3 s, and at 2 s
            // the crew member moves on to melee or reload.
            if ( ActionSTATE == 4)
            {
                ActionTIME += Time.fixedDeltaTime;
                float range = 1000f;
                GameObject Close = null;

                // Picks the enemy board's acid object nearest in squared distance; only objects
                // under 1000 (a distance of about 31.6) qualify.
                if (MyBoard.MyShip.UnderAbordage != null) {
                    for ( int i = 0; i < (MyBoard.MyShip.UnderAbordage.BoardingMAIN.Acids.Length); i ++ )
                    {
                        float mgn = (transform.position - MyBoard.MyShip.UnderAbordage.BoardingMAIN.Acids[i].transform.position).sqrMagnitude;
                        if (mgn < range ) { range = mgn; Close =  MyBoard.MyShip.UnderAbordage.BoardingMAIN.Acids[i]; }
                    }
                }

                if ( Close != null )
                {
                    float Angle = H_math.GetAngle2D(transform.position.x,transform.position.z, Close.transform.position.x,
					Close.transform.position.z);
					Angle *= Mathf.Rad2Deg;
					// GetAngle2D in radians becomes degrees, and the ship's current rotation is
					// subtracted to get a yaw local to the rotated pivot.
					Angle += 90 - MyBoard.MyShip.Ship_RotationCurr360;
                    float CurrentAngle = Men.transform.parent.localRotation.eulerAngles.y;
                    H_math.AngularFlow_GRAD( ref CurrentAngle, Angle, 2, 3);
                    Men.transform.parent.localRotation = Quaternion.Euler(0,CurrentAngle,0);
                }

                if (ActionTIME < 1.3f) {
                    Pre1dor3 = true;
                }

                // Fires once per throw and not while that acid effect is already playing; the
                // effect is turned to the thrower's facing before Play.
                if ( Close != null && ActionTIME > 1.3f && Pre1dor3 && (!Close.GetComponent<ParticleSystem>().isPlaying)) {
                    Pre1dor3 = false;
                    Close.SetActive(true);
                    H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingBottle, Close.transform.position, 1.2f, 2,5 ); 
                    Close.transform.rotation = Quaternion.Euler(270, Men.transform.parent.rotation.eulerAngles.y + 90,0);

                    Close.GetComponent<ParticleSystem>().Play();
                }
                
                if ( ActionTIME > 2f )
                {
                    for ( int i = 0; i < MyBoard.HalfCrew; i++ )
                    {
                        if ( MyBoard._CrewAsCrew[i] == this )
                        {
                            // Slot i in the first half pairs with slot i+HalfCrew. If that
                            // opponent is present and alive, the thrower joins melee; otherwise it
                            // reloads.
                            if ( MyBoard._Crew[i+MyBoard.HalfCrew].activeSelf && 
                                MyBoard._CrewAsCrew[i+MyBoard.HalfCrew].HPmul20 > 0 )
                            {
                                SetAction(5,0.2f);
                            }
                            else
                            {
                                // The player's ship uses the configured reload, an AI ship uses
                                // its parameters, and other ships use a short random delay only.
                                if ( MyBoard.MyShip.is_Me )
                                {
                                    SetAction(1,Random.Range(0.01f,0.7f) + ConfigPanel.__AbordReload);
                                }
                                else
                                if ( MyBoard.MyShip.is_AI )
                                {
                                    SetAction(1,Random.Range(0.01f,0.7f) + MyBoard.MyShip.ParamsLink.Base_Abord_rel);
                                }
                                else
                                {
                                    SetAction(1,Random.Range(0.01f,0.5f) );
                                }
                            }
                            break;
                        }
                    }
                }
            }
            else
            //ВЫЛЕТ
            if ( ActionSTATE == 7 )
            {
                // Rope flight: when the countdown ends, the crew member lands, gets its side
                // colours and HP bar, and drops rope and markers.
                ActionTIME -= Time.fixedDeltaTime;
                if ( ActionTIME <= 0 )
                {
                    SetColorAllay();
                    HP_bar.transform.parent.gameObject.SetActive(true);
                    Rope.SetActive(false);
                    Shield.gameObject.SetActive(false);

                    Priored.gameObject.SetActive(false);
                    
                    // Landing crew search only the second-half slots for themselves, and their
                    // paired opponent is slot i-HalfCrew.
                    for ( int i = MyBoard.HalfCrew; i < MyBoard._Crew.Length; i++ )
                    {
                        if ( MyBoard._CrewAsCrew[i] == this )
                        {
                            if ( MyBoard._Crew[i-MyBoard.HalfCrew].activeSelf && 
                                MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].HPmul20 > 0 )
                            {
                                SetAction(5,0.2f);
                                // The partner is pulled into the duel too, unless it is in the
                                // middle of a grenade throw.
                                if ( MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].ActionSTATE != 4 )
                                    MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].SetAction(5,0.3f);
                            }
                            else
                            {
                                SetAction(2,Random.Range(0f,1.5f) );
                            }
                            break;
                        }
                    }
                }
            }
            else
            //АБОРДАЖ
            if ( ActionSTATE == 5 )
            {
                // Melee: both members of a pair run down their own sword timers. The second-half
                // member of each pair drives the exchange of hits, animations and facing for both.
                SwordWithDamage -= Time.fixedDeltaTime;
                
                for ( int i = 0; i < MyBoard.HalfCrew; i++ )
                {
                    if ( MyBoard._CrewAsCrew[i] == this )
                    {
                        //ВЫХОД ИЗ БОЯ
                        if ( !MyBoard._Crew[i+MyBoard.HalfCrew].activeSelf || 
                            MyBoard._CrewAsCrew[i+MyBoard.HalfCrew].HPmul20 <= 0 )
                        {
                            SetAction(2,Random.Range(0f,1.5f) );
                        }
                    }
                }
                // In the first half, the check above only leaves the duel when the partner is
                // gone; the code below runs only for the second-half member.
                for ( int i = MyBoard.HalfCrew; i < MyBoard._Crew.Length; i++ )
                {
                    if ( MyBoard._CrewAsCrew[i] == this )
                    {
                        //ВЫХОД ИЗ БОЯ
                        if ( !MyBoard._Crew[i-MyBoard.HalfCrew].activeSelf || 
                            MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].HPmul20 <= 0 )
                        {
                            SetAction(2,Random.Range(0f,1.5f) );
                        }

                        ActionTIME -= Time.fixedDeltaTime;
                        if ( HPmul20 > 0 && MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].HPmul20 > 0 )
                        {
                            // Each landed blow is 60 before GetDamage subtracts defence; the
                            // boarder both deals its own blow and applies the partner's.
                            int dmg = 60;
                            if (SwordWithDamage < 0) {
                                MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].GetDamage(dmg);
                                SwordWithDamage = 5;
                            }

                            // Reads the partner's SwordWithDamage, which the partner lowers in its
                            // own FixedUpdate, and resets it after the hit lands.
                            if (MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].ActionSTATE == 5 && MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].SwordWithDamage < 0 ) {
                                GetDamage(dmg);
                                MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].SwordWithDamage = 5;
                            }
                        }
                        
                        // The duel facing uses board-local x and y positions with no ship-rotation
                        // term, unlike the world x and z used when aiming.
                        float Angle = H_math.GetAngle2D(transform.localPosition.x,transform.localPosition.y ,
                            MyBoard._Crew[i-MyBoard.HalfCrew].transform.localPosition.x,
							MyBoard._Crew[i-MyBoard.HalfCrew].transform.localPosition.y);
						
						Angle *= Mathf.Rad2Deg;
						Angle += 90;
                        float CurrentAngle = Men.transform.parent.localRotation.eulerAngles.y;
                        H_math.AngularFlow_GRAD( ref CurrentAngle, Angle, 1, 2);
                        Men.transform.parent.localRotation = Quaternion.Euler(0,CurrentAngle,0);
                        
                        if ( MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].ActionSTATE == 5 )
                        {
                            {
                                // TimerSound is shared by the whole board, so every active duel
                                // drains it. More duels at once make clash sounds more frequent,
                                // at random gaps of 0.15 to 0.3 s.
                                if ( MyBoard.TimerSound > 0 ) {
                                    MyBoard.TimerSound -= Time.deltaTime;
                                }

                                if (MyBoard.TimerSound <= 0 ) {
                                    H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingSword[Random.Range(0,T_Core.MySelf.BoardingSword.Length)],
                                        transform.position, 0.25f, 2,5 ); 
                                    MyBoard.TimerSound = Random.Range(0.15f,0.3f);

                                }

                                
                                
                                // The partner is turned toward the opposite yaw so the two face
                                // each other.
                                Angle = Men.transform.parent.localRotation.eulerAngles.y + 180;
                                CurrentAngle = MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].Men.transform.parent.localRotation.eulerAngles.y;
                                H_math.AngularFlow_GRAD( ref CurrentAngle, Angle, 1, 2);
                                MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].Men.transform.parent.localRotation = Quaternion.Euler(0,CurrentAngle,0);
                            }
                        }
                        
                        // When the swing timer ends, a new one of 0.4 to 0.7 s is drawn along with
                        // a roll SW from 0 to 59 that picks the animations.
                        if ( ActionTIME <= 0 )
                        {
                            ActionTIME = Random.Range(0.4f,0.7f);
                            int SW = Random.Range(0,60);
                            
                            // Against a partner not in melee, the boarder swings alone with A1, A2
                            // or A3 (a third each) and its sword timer runs a little faster.
                            if ( MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].ActionSTATE != 5 )
                            {
								SwordWithDamage -= 0.7f*Time.fixedDeltaTime;
                                if ( SW < 20 ) Men.Play("Crew_A1");
                                else
                                if ( SW < 40 ) Men.Play("Crew_A2");
                                else
                                if ( SW < 60 ) Men.Play("Crew_A3");
                            }
                            else
                            {
                                // Six bands of 10 pair one side's attack with the other's matching
                                // parry, each with a 1 in 6 chance.
                                if ( SW < 10 )
                                {
                                    MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].Men.Play("Crew_A1");
                                    Men.Play("Crew_D1");
                                }
                                else
                                if ( SW < 20 )
                                {
                                    MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].Men.Play("Crew_D1");
                                    Men.Play("Crew_A1");
                                }
                                else
                                if ( SW < 30 )
                                {
                                    MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].Men.Play("Crew_A2");
                                    Men.Play("Crew_D2");
                                }
                                else
                                if ( SW < 40 )
                                {
                                    MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].Men.Play("Crew_D2");
                                    Men.Play("Crew_A2");
                                }
                                else
                                if ( SW < 50 )
                                {
                                    MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].Men.Play("Crew_A3");
                                    Men.Play("Crew_D3");
                                }
                                else
                                if ( SW < 60 )
                                {
                                    MyBoard._CrewAsCrew[i-MyBoard.HalfCrew].Men.Play("Crew_D3");
                                    Men.Play("Crew_A3");
                                }
                            }
                        }
                        
                        break;
                    }
                }
            }
            //ЗАЩИТА
            else if ( ActionSTATE == 3 )
            {
                if ( Shield.gameObject.activeSelf )
				{
					// Multiplying the colour fades RGB and alpha alike. At a 0.02 s step, 50 steps
					// (1 s) leave 0.987^50, about 0.52.
					Shield.color *= 0.987f;
				}
				
				bool NewWar = false;
				// Rank 4 looks for an opposing crew member with the priority flag on either board.
				if ( Rank == 4 )
				{
					for ( int i = 0; i < MyBoard._Crew.Length; i++ )
					{
						if ( MyBoard._CrewAsCrew[i].ImPriored && Allay != MyBoard._CrewAsCrew[i].Allay )
						{
							NewWar = true;
							break;
						}
					}
					if ( MyBoard.MyShip.UnderAbordage != null )
					{
						for ( int i = 0; i < MyBoard.MyShip.UnderAbordage.BoardingMAIN._Crew.Length; i++ )
						{
							if ( MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].ImPriored && MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].Allay != Allay )
							{
								NewWar = true;
								break;
							}
						}
					}
				}
				
				// Ranks other than 4 leave defence when the timer runs out. Rank 4 stays in it
				// until a priority target exists.
				if ( Rank != 4 || NewWar )
				{
					ActionTIME -= Time.fixedDeltaTime;
					if ( ActionTIME <= 0 )
					{
						SetAction(2,Random.Range(0f,1.5f) );
					}
				}
            }//ПЕРЕЗАРЯД
            else if ( ActionSTATE == 1 )
            {
                ActionTIME -= Time.fixedDeltaTime;
                // Once the reload clip has ended, a ping-pong loop keeps the crew member moving
                // until the timer expires.
                if ( !Men.isPlaying )
				{
                    Men.Play("Crew_ReloadLoop");
                    Men["Crew_ReloadLoop"].speed = Random.Range(0.8f,1.1f);
					Men["Crew_ReloadLoop"].wrapMode = WrapMode.PingPong;
				}
                
                if ( ActionTIME <= 0 )
                {
                    // Rank 3 goes back behind the shield after each reload when the board's
                    // DefAll4Rank is set; others go back to aiming.
                    if ( Rank == 3 && MyBoard.DefAll4Rank)
                    {
                        SetAction(3,0.1f);
                    }
                    else
                    {
                        SetAction(2,Random.Range(0f,1.5f) );
                    }
                }
            } //АТАКА
            else
			if ( ActionSTATE == 2 )
            {
				// Rank 4 aims at 0.45 speed. Starting at 1.0, other ranks reach the 2.75 shot mark
				// after 1.75 s and rank 4 after about 3.9 s.
				if ( Rank == 4 )
				{
					ActionTIME += 0.45f * Time.fixedDeltaTime;
				}
				else
				{
					ActionTIME += Time.fixedDeltaTime;
				}
				if ( MyTarget != null )
				{
					// A target whose object was turned off is dropped before any new one is
					// chosen.
					if ( !MyTarget.gameObject.activeSelf ) MyTarget = null;
				}
				// Rank 0 keeps or picks only enemies that are aiming or in melee, so it targets
				// exposed crew.
				if ( Rank == 0 )
				{
					if ( MyTarget != null )
					{
						if ( MyTarget.ActionSTATE != 2 && MyTarget.ActionSTATE != 5 )
						{
							MyTarget = null;
						}
					}
					// It scans the board's second half in order first, then makes up to five
					// random tries in the first half of the enemy board.
					if ( MyTarget == null && MyBoard != null )
					{
						for ( int i = MyBoard.HalfCrew; i < MyBoard._Crew.Length; i++ )
						{
							if ( MyBoard._Crew[i].activeSelf && MyBoard._CrewAsCrew[i].Allay != Allay )
							{
								if ( MyBoard._CrewAsCrew[i].ActionSTATE == 2 || MyBoard._CrewAsCrew[i].ActionSTATE == 5)
								{
									if ( MyBoard._CrewAsCrew[i].HPmul20 > 0 )
									{
										MyTarget = MyBoard._CrewAsCrew[i];
										break;
									}
								}
							}
						}
						if ( MyTarget == null )
						{
							for ( int j = 0; j < 5; j++ )
							{
								int i = Random.Range(0,MyBoard.MyShip.UnderAbordage.BoardingMAIN.HalfCrew);
								if ( MyBoard.MyShip.UnderAbordage.BoardingMAIN._Crew[i].activeSelf )
								{
									if ( MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].ActionSTATE == 2 ||
										MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].ActionSTATE == 5)
									{
										if ( MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].HPmul20 > 0 && Allay!= MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].Allay )
										{
											MyTarget = MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i];
											break;
										}
									}
								}
							}
						}
					}
				}
				else if ( Rank == 4 )
				{
					// Rank 4 checks both boards for an opposing priority target; with none, it
					// goes back into defence below.
					bool NewWar = false;
					for ( int i = 0; i < MyBoard._Crew.Length; i++ )
					{
						if ( MyBoard._CrewAsCrew[i].ImPriored && Allay != MyBoard._CrewAsCrew[i].Allay )
						{
							NewWar = true;
							break;
						}
					}
					for ( int i = 0; i < MyBoard.MyShip.UnderAbordage.BoardingMAIN._Crew.Length; i++ )
					{
						if ( MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].ImPriored && MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].Allay != Allay )
						{
							NewWar = true;
							break;
						}
					}
					if ( !NewWar && HPmul20 > 0 && ActionSTATE != 5)
					{
						SetAction(3,0.1f);
					}
					
					if ( NewWar )
					{
						// The current target is kept while it stays prioritised. Otherwise up to
						// five rounds alternate random picks on this board and on the enemy board.
						if ( MyTarget == null || !MyTarget.ImPriored )
						{
							MyTarget = null;
							for ( int j = 0; j < 5; j++ )
							{
								int i = Random.Range(0,MyBoard._Crew.Length);
								if ( MyBoard._CrewAsCrew[i].HPmul20 > 0 &&  MyBoard._CrewAsCrew[i].ImPriored && MyBoard._CrewAsCrew[i].Allay != Allay )
								{
									MyTarget = MyBoard._CrewAsCrew[i];
									break;
								}
								if ( MyTarget == null )
								{
									i = Random.Range(0,MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew.Length);
									if ( MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].HPmul20 > 0 && MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].ImPriored && MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].Allay != Allay )
									{
										MyTarget = MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i];
										break;
									}
								}
							}
						}
					}
				}
				else
				{
					// Other ranks keep a living target. Otherwise up to five rounds alternate
					// random picks on this board and on the enemy board, taking any active, living
					// opponent.
					if ( MyTarget == null || MyTarget.HPmul20 <= 0)
					{
						if ( MyBoard != null )
						{
							for ( int j = 0; j < 5; j++ )
							{
								int i = Random.Range(0,MyBoard._Crew.Length);
								if ( MyBoard._Crew[i].activeSelf && MyBoard._CrewAsCrew[i].Allay != Allay && MyBoard._CrewAsCrew[i].HPmul20 > 0 )
								{
									MyTarget = MyBoard._CrewAsCrew[i];
									break;
								}
								if ( MyTarget == null)
								{
									i = Random.Range(0,MyBoard.MyShip.UnderAbordage.BoardingMAIN._Crew.Length);
									if ( MyBoard.MyShip.UnderAbordage.BoardingMAIN._Crew[i].activeSelf && MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].HPmul20 > 0 && Allay != MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i].Allay )
									{
										MyTarget = MyBoard.MyShip.UnderAbordage.BoardingMAIN._CrewAsCrew[i];
										break;
									}
								}
							}
						}
					}
				}
				
				
				
				if ( MyTarget != null )
				{
					float Angle = H_math.GetAngle2D(transform.position.x,transform.position.z, 
					MyTarget.transform.position.x, MyTarget.transform.position.z);
					Angle *= Mathf.Rad2Deg;
					// Same world-to-local yaw conversion as the grenade branch, so the pivot turns
					// smoothly toward the target.
					Angle += 90 - MyBoard.MyShip.Ship_RotationCurr360;
					float CurrentAngle = Men.transform.parent.localRotation.eulerAngles.y;
                    H_math.AngularFlow_GRAD( ref CurrentAngle, Angle, 2, 3);
                    Men.transform.parent.localRotation = Quaternion.Euler(0,CurrentAngle,0);
				}
				
                // Fires once the aim timer passes 2.75 s with a target: it plays effects, starts a
                // reload, then deals damage and clears the target.
                if ( ActionTIME > 2.75f && MyTarget != null )
                {
                    ShootPFX.Play();
                    H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingShoot[Random.Range(0,T_Core.MySelf.BoardingShoot.Length)], transform.position, 0.67f, 2,7 ); 

                    
                    if ( MyBoard.MyShip.is_Me )
                    {
                        SetAction(1,Random.Range(0.01f,0.7f) + ConfigPanel.__AbordReload);
                    }
                    else
						if ( MyBoard.MyShip.is_AI || (!MyBoard.MyShip.is_AI && MyBoard.MyShip.MultiplayerName.Length <2 ))
                    {
						
						// AI ships, and non-AI ships whose multiplayer name is shorter than two
						// characters, use the ship parameters; the remaining ships use the board's
						// multiplayer reload.
						SetAction(1, Random.Range ( 0.01f ,0.7f) + MyBoard.MyShip.ParamsLink.Base_Abord_rel );
					}
					else
					{
						 SetAction(1,Random.Range(0.01f,0.5f) + MyBoard.OPONENT_MULTI_Reload);
                    }

                                      
					            
                    // The damage roll comes from the same three sources as the reload; the integer
                    // Random.Range never returns its upper bound.
                    int Damage = 0;
                    

                    if ( MyBoard.MyShip.is_Me )
                    {
                        Damage = Random.Range(ConfigPanel.__AbordDamage_min, ConfigPanel.__AbordDamage_max);
                    }
                    else
						if ( MyBoard.MyShip.is_AI || (!MyBoard.MyShip.is_AI && MyBoard.MyShip.MultiplayerName.Length <2 ))
                    {
						Damage = Random.Range(MyBoard.MyShip.ParamsLink.Base_Abord_min, MyBoard.MyShip.ParamsLink.Base_Abord_max);
                    }
                    else
                    {
						Damage = Random.Range(MyBoard.OPONENT_MULTI_DamageMin, MyBoard.OPONENT_MULTI_DamageMax);
					}
                    
                    // Rank 0 deals half damage with a minimum of 1; a roll of 30 becomes 15.
                    if (Rank == 0)//PASSIVE
                    {
                        Damage /= 2;
                        if (Damage < 1) { Damage = 1; }

                    }
                    
                    // An aiming or melee target takes full damage ×10 in HP units; a roll of 15
                    // removes 150 before defence.
                    if (MyTarget.ActionSTATE == 2 || MyTarget.ActionSTATE == 5)
                    {
                        MyTarget.GetDamage(Damage * 10);
                    }
                    else
                    if (Rank == 4)//Anti defend
                    {
                        // Rank 4 goes through defence at half damage with a minimum of 2; a roll
                        // of 30 deals 15×10 = 150.
                        Damage /= 2;
                        if (Damage < 2) { Damage = 2; }

                        MyTarget.GetDamage(Damage * 10);
                    }
                    else
                    {
                        // Other ranks against a defending target deal 0, which shows a "0" popup
                        // and costs no HP.
                        MyTarget.GetDamage(0);
                    }


                    MyTarget.Miss[Random.Range(0,3)].Play();
                    
                    // Rolls 0 to 39 of 0 to 99 play a hit sound, a 40% chance.
                    if ( Random.Range(0,100) < 40 ) H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingHit[Random.Range(0,T_Core.MySelf.BoardingHit.Length)], MyTarget.transform.position, 1, 1,5 ); 

                    MyTarget = null;
                }
            }
        }
    }

    /// <summary>
    /// Reacts to a tap on this crew member. One side raises its shield and the other side's
    /// priority flag is toggled. asAI swaps which side counts as its own.
    /// </summary>
    public void ACT_ANY( bool asAI = false)
    {
        if (HPmul20 > 0) {
            if (asAI)
            {
                //для enemy
                if (!Allay)
                {

                    // Defence is allowed only while aiming for more than 0.2 s and not for ranks 0
                    // or 3. It lasts 2.2 to 4.2 s before the defence branch returns to aiming.
                    if (ActionSTATE == 2 && ActionTIME > 0.2f && Rank != 0 && Rank != 3)
                        SetAction(3, Random.Range(2.2f, 4.2f));

                } else
                {
                    // A rank-2 target uses this board's CanSetTarget, and other ranks use the
                    // opposing board's flag. This path does not update the marker sprite.
                    if ((Rank != 2 && MyBoard.MyShip.UnderAbordage.BoardingMAIN.CanSetTarget) || (Rank == 2 && MyBoard.CanSetTarget))
                    {
                        ImPriored = !ImPriored;
                    }
                }
            }
            else
            {
                if ( Allay)
                {
                    if (ActionSTATE == 2 && ActionTIME > 0.2f && Rank != 0 && Rank != 3)
                        SetAction(3, Random.Range(2.2f, 4.2f));
                }
                else
                {
                    if ((Rank != 2 && MyBoard.MyShip.UnderAbordage.BoardingMAIN.CanSetTarget) || (Rank == 2 && MyBoard.CanSetTarget))
                    {
                        ImPriored = !ImPriored;
                        // In the player path the marker sprite follows the flag, so marking and
                        // unmarking stay visible.
                        Priored.gameObject.SetActive(ImPriored);
                    }
                }
            }
        }
    }
}
