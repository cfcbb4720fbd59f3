/*
 * Drives the game's scripted events. Each NewEvent holds a script SCR of WAIT, IF and DO lines and
 * a cursor EXE; Run moves that cursor one step at a time once a wait is answered and its IF lines
 * hold. NEW_DisablingEnablingEventsPoint runs the events first and then shows or hides the map
 * points of the lines each one now waits on. Refresh_small_icons and CheckNewJournalMessage update
 * the town marks and the journal mark from the same state. A type 9 wait opens the text window,
 * and a type 77 wait offers a fight on the fight bar; taking it leads to SpawnFight, which sets
 * Answer_FORVARD so the next Run passes the wait. Update animates the bar and runs each offer's
 * countdown.
 */
using UnityEngine;
using UnityEngine.UI;

// The events' hub: the town the player is in, the events' scripts (WAIT / IF / DO lines of NewEvent.SCR),
// their points on the map, the fight bar and the weather.
public class Events : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last Events to wake is the one every static caller reaches.
	/// </summary>
	public static Events Singletone;

	public static bool InTown = false;
	public static bool InTown_serv_repair = false;
	public static bool InTown_serv_reconfig = false;
	public static bool InTown_serv_storage = false;
	public static bool InTown_serv_market = false;
	public static bool InTown_serv_tabern = false;
	public static float InTown_serv_OFFER = 1f;
	public static int InTown_SAVEINDEX = -1;
	public static int InTownFortFraction = -1;
	public static Tovar[] InTown_sale_list = new Tovar[0];
	public static bool InFortBatllt = false;

	/// <summary>
	/// Checks 36 and 37 compare this, together with InTown, to the towns they name.
	/// </summary>
	public static NewEvent Town_Event = null;
	public static int Town_EXE = -1;
	/// <summary>
	/// The event and WAIT line whose text window is open; Wait opens a new window only while this
	/// is null.
	/// </summary>
	public static NewEvent ShowText_Event = null;
	public static int ShowText_EXE = 0;

	public static bool RAIN = false;
	public static bool HighWATER = false;
	public static float FogPowerTarg = 0.01f;
	public static int TargetSkyBox = 0;

	public static float EnemyAgressiveArea_SQR = 150f;
	public static float LockFightInOpenWorld = 0f;
	public static int FightBAR_cnt = 0;
	public static float FightBAR_shadowAlpha = 0f;

	public NewEvent[] NewEventsList = new NewEvent[0];
	public Sprite[] EventsIcons;
	public Transform SkyBoxTranform;
	public Transform StarsTransfor;
	public GameObject JournalNewMark;

	/// <summary>
	/// Parallel per-slot arrays: slot i uses index i in every one of them, so FightBAR must not be
	/// longer than the three-element float, delegate and event arrays below.
	/// </summary>
	public GameObject[] FightBAR;
	public RectTransform[] FightBAR_rect;
	public Image[] FightBAR_icon;
	public GameObject[] FightBAR_auto;
	public Image[] FightBAR_f1;
	public Image[] FightBAR_f2;
	public Text[] FightBAR_title;
	public Image[] FightBAR_skip1;
	public Image[] FightBAR_skip2;
	public Image[] FightBAR_skip3;
	public Color skipAllay1 = new Color(0.2f, 0.75f, 0.2f);
	public Color skipAllay2 = new Color(0.3f, 0.85f, 0.3f);
	public Color skipAllay3 = new Color(0.4f, 0.95f, 0.4f);
	public Color skipEnem1 = new Color(0.75f, 0.2f, 0.2f);
	public Color skipEnem2 = new Color(0.85f, 0.3f, 0.3f);
	public Color skipEnem3 = new Color(0.95f, 0.4f, 0.4f);
	/// <summary>
	/// A vertical position of -145 means slid away; Update turns a slot off once both its current
	/// and target values are -145.
	/// </summary>
	public float[] FightBAR_appearCURR = new float[3];
	public float[] FightBAR_appearTARG = new float[3];
	public float[] FightBAR_slide_CURR = new float[3];
	public float[] FightBAR_slide_TARG = new float[3];
	/// <summary>
	/// Counts down from 1 at skipSpeed per second; at 0 the offer lapses.
	/// </summary>
	public float[] FightBAR_skipValue = new float[3];
	public float[] FightBAR_skipSpeed = new float[3];
	public System.Action[] FightBAR_Delegate = new System.Action[3];
	public System.Action[] FightBAR_DelegateAuto = new System.Action[3];
	public NewEvent[] FightBar_event = new NewEvent[3];

	void Awake()
	{
		Singletone = this;
	}

	// an hour passed (or the scene changed): rain may start or stop; fog and the camera's rain follow it
	public static void SetWeather(bool newHour)
	{
		// Only on a new hour, with one chance in 12 (Random.Range's integer upper bound is
		// exclusive), rain flips; when rain starts, sky box 0 to 3 is chosen.
		if (newHour && Random.Range(0, 12) == 0)
		{
			RAIN = !RAIN;
			if (RAIN)
				TargetSkyBox = Random.Range(0, 4);
		}
		// Fog and particles are set even when newHour is false, so a call after a scene change
		// brings them in line with RAIN.
		FogPowerTarg = RAIN ? 0.025f : 0.01f;
		if (H_camera.CurCamera != null && H_camera.CurCamera.transform.childCount != 0)
			H_camera.CurCamera.transform.GetChild(0).GetComponent<ParticleSystem>().enableEmission = RAIN;
	}

	// runs the given event (null: every event) as far as its script allows, then shows the points of what each waits for;
	// openWorld: a fight may be offered now; allowDecline: a dialog it opens may be declined (a quest taken at the office)
	public void NEW_DisablingEnablingEventsPoint(NewEvent only, bool openWorld, bool allowDecline)
	{
		// All runs finish before any point is shown, so the points reflect the cursors after this
		// call's steps.
		foreach (NewEvent NE in NewEventsList)
		{
			if (only == null || NE == only)
				Run(NE, openWorld, allowDecline);
		}
		foreach (NewEvent NE in NewEventsList)
		{
			int exe = NE.EXE.Get();
			int end = StepEnd(NE, exe);
			for (int j = 0; j < NE.SCR.Length; j++)
			{
				GameObject point = NE.SCR[j].visualComponent;
				if (point == null)
					continue;
				int cmd = NE.SCR[j].cmd;
				bool place = cmd == 34 || cmd == 321;
				// Any other line shows only inside the current step, from exe up to StepEnd, of an
				// enabled event with ShowOnMap.
				bool show = NE.ENABLE.Get() == 1 && (place ? j == 0 : (j >= exe && j < end && NE.ShowOnMap));
				if (show && (place || cmd == 77 || cmd == 78) && NE.SCR[j].param_int.Length > 0)
					show = NE.SCR[j].param_int[0] == NewGlobalMap.CurrentMapNumber;
				point.SetActive(show);
			}
		}
	}

	// the mark over a town where a task of an event waits
	public void Refresh_small_icons(NewEvent changed = null)
	{
		foreach (NewEvent town in NewEventsList)
		{
			// Only events whose first line is a 34 place with a point of at least two children
			// count as towns; child 1 is the task mark.
			GameObject point = town.SCR.Length > 0 && town.SCR[0].cmd == 34 ? town.SCR[0].visualComponent : null;
			if (point == null || point.transform.childCount < 2)
				continue;
			bool task = false;
			foreach (NewEvent NE in NewEventsList)
			{
				if (NE.ENABLE.Get() != 1 || !NE.ShowOnMap)
					continue;
				int exe = NE.EXE.Get();
				int end = StepEnd(NE, exe);
				// The mark lights if any line of an enabled, shown event's current step lists this
				// town in param_event.
				for (int j = exe; j < end; j++)
					task |= System.Array.IndexOf(NE.SCR[j].param_event, town) >= 0;
			}
			point.transform.GetChild(1).gameObject.SetActive(task);
		}
	}

	public void CheckNewJournalMessage()
	{
		bool unread = false;
		foreach (NewEvent NE in NewEventsList)
			unread |= NE.HAVE_QWEST && NE.NewQwestInJournal && NE.ENABLE.Get() == 1;
		JournalNewMark.SetActive(unread);
	}

	// the fight bar's slot i is taken: its fight begins
	public void FightBarAct(int i)
	{
		// The slot is emptied before act runs, so the action finds the slot free and the event
		// gone from FightBar_event.
		System.Action act = FightBAR_Delegate[i];
		FightBAR_Delegate[i] = null;
		FightBAR_DelegateAuto[i] = null;
		FightBar_event[i] = null;
		FightBAR_icon[i].GetComponent<Button>().interactable = false;
		FightBAR_auto[i].SetActive(false);
		FightBAR_appearTARG[i] = -145f;
		if (act != null)
			act();
	}

	void Update()
	{
		int cnt = 0;
		for (int i = 0; i < FightBAR.Length; i++)
		{
			if (!FightBAR[i].activeSelf)
				continue;
			H_math.FadeTF(ref FightBAR_appearCURR[i], FightBAR_appearTARG[i], 600f);
			H_math.FadeTF(ref FightBAR_slide_CURR[i], FightBAR_slide_TARG[i], 600f);
			FightBAR_rect[i].anchoredPosition = new Vector2(FightBAR_slide_CURR[i], FightBAR_appearCURR[i]);
			if (FightBAR_Delegate[i] != null)
			{
				// Only an offer not yet taken counts down; at 0 it is cleared the way FightBarAct
				// clears a taken one, but no action runs.
				FightBAR_skipValue[i] -= FightBAR_skipSpeed[i] * Time.deltaTime;
				if (FightBAR_skipValue[i] <= 0f)
				{
					FightBAR_skipValue[i] = 0f;
					FightBAR_Delegate[i] = null;
					FightBAR_DelegateAuto[i] = null;
					FightBAR_icon[i].GetComponent<Button>().interactable = false;
					FightBAR_auto[i].SetActive(false);
					FightBAR_appearTARG[i] = -145f;
				}
			}
			// The three fills split skipValue into thirds: at 0.5, value*3 = 1.5 gives fills of 1,
			// 0.5 and 0.
			FightBAR_skip1[i].fillAmount = Mathf.Clamp01(FightBAR_skipValue[i] * 3f);
			FightBAR_skip2[i].fillAmount = Mathf.Clamp01(FightBAR_skipValue[i] * 3f - 1f);
			FightBAR_skip3[i].fillAmount = Mathf.Clamp01(FightBAR_skipValue[i] * 3f - 2f);
			// A slot is turned off only once it is fully out of view, which also frees it for
			// OfferFight.
			if (FightBAR_appearTARG[i] == -145f && FightBAR_appearCURR[i] == -145f)
			{
				FightBAR[i].SetActive(false);
				FightBar_event[i] = null;
			}
			else
				cnt++;
		}
		FightBAR_cnt = cnt;
	}

	// the end of the step that begins at exe: its WAIT and the IF lines that follow it
	int StepEnd(NewEvent NE, int exe)
	{
		int j = exe + 1;
		while (j < NE.SCR.Length && !NE.SCR[j].DO && !NE.SCR[j].WAIT)
			j++;
		return j < NE.SCR.Length ? j : NE.SCR.Length;
	}

	// EXE stands on a WAIT line (or on IF lines); once the wait is answered (Answer_FORVARD) and the IF lines
	// hold, the DO lines run and EXE moves to the next WAIT; past the last line the event is done
	void Run(NewEvent NE, bool openWorld, bool allowDecline)
	{
		// At most 64 steps per call, so DO lines that restart the script (303) cannot loop without
		// end when no wait stops them.
		for (int guard = 0; guard < 64 && NE.ENABLE.Get() == 1; guard++)
		{
			int exe = NE.EXE.Get();
			// Past the last line, a legend is set to 2 and any other event to 0, and the quest and
			// legend counters each go up once.
			if (exe >= NE.SCR.Length)
			{
				NE.ENABLE.Set(NE.IS_LEGEND ? 2 : 0);
				if (NE.HAVE_QWEST)
					Journal.Stat_Done_Qwests += 1;
				if (NE.IS_LEGEND)
					Journal.Stat_Done_Legends += 1;
				return;
			}
			CMD wait = NE.SCR[exe];
			int j = exe;
			if (wait.WAIT)
			{
				// A declined wait clears both answers and leaves EXE on the WAIT, so the event
				// waits again.
				if (NE.Answer_BACK)
				{
					NE.Answer_BACK = NE.Answer_FORVARD = false;
					return;
				}
				// While unanswered, Wait opens the text window or offers the fight, and the step
				// ends here.
				if (!NE.Answer_FORVARD)
				{
					Wait(NE, exe, openWorld, allowDecline);
					return;
				}
				j++;
			}
			// The IF lines after the WAIT (or from EXE, if it is not a WAIT) must all hold; the
			// first that fails ends the call with EXE unchanged, so the test repeats on the next
			// call.
			for (; j < NE.SCR.Length && !NE.SCR[j].DO && !NE.SCR[j].WAIT; j++)
			{
				if (!Check(NE.SCR[j]))
				{
					if (wait.cmd == 77 && NewGlobalMap.MapShowed)
						NE.Answer_FORVARD = false; // back on the map without the fight's result: it may be offered again
					return;
				}
			}
			// A text wait whose result window asked for a trophy choice; Do then gives only the
			// chosen trophy.
			bool choose = wait.cmd == 9 && M_Event_ResultWin.RequireChoose;
			// The answer is used up before the DO lines run, so the next WAIT starts unanswered.
			NE.Answer_FORVARD = false;
			for (; j < NE.SCR.Length && NE.SCR[j].DO; j++)
			{
				if (NE.SCR[j].cmd == 303)
				{
					j = 0;
					break;
				}
				Do(NE, NE.SCR[j], choose);
			}
			// A 1 line at the new cursor has its saved counter reset to 0, so check 1 counts again
			// from zero.
			if (j < NE.SCR.Length && NE.SCR[j].cmd == 1)
				NE.SCR[j].param_int_save.Set(0);
			NE.EXE.Set(j);
			NE.debug_EXE = j;
		}
	}

	void Wait(NewEvent NE, int exe, bool openWorld, bool allowDecline)
	{
		CMD s = NE.SCR[exe];
		// Only one text window at a time: while another event's text is open, this wait is tried
		// again on a later call.
		if (s.cmd == 9 && ShowText_Event == null && !M_Event_ResultWin.singletone.MySelf.activeSelf)
		{
			ShowText_Event = NE;
			ShowText_EXE = exe;
			M_Event_ResultWin.singletone.SHOW_TEXT_WIN(0f, allowDecline);
		}
		else if (s.cmd == 77 && openWorld && NewGlobalMap.MapShowed && System.Array.IndexOf(FightBar_event, NE) < 0
			&& (s.visualComponent == null || (s.visualComponent.transform.position - NewGlobalMap.singletone.ShipPoint.position).sqrMagnitude < 0.014f))
		{
			// Offered only in the open world with the map shown, when the event is not already on
			// the bar, and only if the wait has no point or the ship is within about 0.118 units
			// of it (squared distance under 0.014).
			OfferFight(NE, s);
		}
	}

	/// <summary>
	/// Codes not listed here hold, so such lines never stop a step.
	/// </summary>
	bool Check(CMD c)
	{
		int[] p = c.param_int;
		switch (c.cmd)
		{
			case 1: return c.param_int_save.Get() > p[0];
			// DayProc is cut to an int before the range test, and both ends are included.
			case 3: return (int)NewGlobalMap.DayProc >= p[0] && (int)NewGlobalMap.DayProc <= p[1];
			case 7: case 14: return c.param_int_save.Get() >= p[0];
			case 19:
				// In p[0], -2 and -1 stand for piastres and gold, as in Give; any other value is
				// an item index.
				if (p[0] == -2) return ConfigPanel.Piastr.Get() >= p[1];
				if (p[0] == -1) return ConfigPanel.Gold.Get() >= p[1];
				return ConfigPanel.GetTowarCountUNIVERSAL(p[0]) >= p[1];
			// Holds while the named event is not enabled, that is, while ENABLE is anything but 1.
			case 20: return c.param_event.Length > 0 && c.param_event[0].ENABLE.Get() != 1;
			case 21: return NewGlobalMap.Day.Get() >= p[0] && NewGlobalMap.Day.Get() <= p[1];
			case 22: return NewGlobalMap.Month.Get() >= p[0] && NewGlobalMap.Month.Get() <= p[1];
			// p[2] picks the faction, whose standing must lie from p[0] to p[1].
			case 23: return Fractions.Frac2Player[p[2]].Get() >= p[0] && Fractions.Frac2Player[p[2]].Get() <= p[1];
			case 24:
				for (int k = 0; k < ConfigPanel.Singleton.AllSlots_eqindx.Length; k++)
				{
					int eq = ConfigPanel.Singleton.AllSlots_eqindx[k].Get();
					if (eq >= 0 && ConfigPanel.Unvrs_item_Towar[eq].Get() == c.param_tovar[0]._SysIndex)
						return true;
				}
				return false;
			case 27: case 29: case 30: return c.param_int_save.Get() >= p[1];
			// Counts the item in the storage of event param_event[0], found by its SaveIndex.
			case 35: return ConfigPanel.GetTowarCountUNIVERSAL(c.param_tovar[0]._SysIndex, c.param_event[0].SaveIndex) >= p[0];
			case 36: return InTown && Town_Event == c.param_event[0];
			case 37:
				// Visits are kept in param_bool, so towns marked on earlier calls still count:
				// with p[0] = 2, standing in a second town after the first was marked gives 2, and
				// the check holds.
				int visited = 0;
				for (int k = 0; k < c.param_event.Length; k++)
				{
					if (InTown && Town_Event == c.param_event[k])
						c.param_bool[k] = true;
					if (c.param_bool[k])
						visited++;
				}
				return visited >= p[0];
			case 41: case 42:
				// The ship's x and z are tested against circles whose centre is each vector's x
				// and y and whose radius is its z; 41 holds inside any circle, 42 only outside all
				// of them.
				Vector2 ship = new Vector2(NewGlobalMap.singletone.ShipPoint.position.x, NewGlobalMap.singletone.ShipPoint.position.z);
				bool inside = false;
				foreach (Vector3 area in c.param_vec3)
					inside |= H_math.FindDistance2D(ship, new Vector2(area.x, area.y)) <= area.z;
				return inside == (c.cmd == 41);
		}
		return true;
	}

	void Do(NewEvent NE, CMD c, bool choose)
	{
		int[] p = c.param_int;
		switch (c.cmd)
		{
			case 11:
				// Without a choice every 11 line gives; with one, only the line whose p[2] equals
				// the selected trophy gives.
				if (!choose || p[2] == M_Event_ResultWin.singletone.SelectedTrophy)
					Give(p[0], p[1], 0);
				break;
			case 17: Give(p[0], p[1], c.param_event[0].SaveIndex); break;
			case 12: Fractions.ChangeFrac2Player(p[0], p[1]); break;
			case 31: case 32:
				// Every event whose ID equals param_str[0] is changed, not only the first.
				foreach (NewEvent e in NewEventsList)
				{
					if (e.ID != c.param_str[0])
						continue;
					int days = p.Length > 0 ? p[0] : 0;
					if (c.cmd == 31 && days > 0)
						e.DaysTo_Unblock.Set(days);
					else if (c.cmd == 31 && e.ENABLE.Get() != 1)
					{
						e.ENABLE.Set(1);
						e.EXE.Set(0);
						e.debug_EXE = 0;
					}
					else if (c.cmd == 32 && days > 0)
						e.DaysTo_Block.Set(days);
					else if (c.cmd == 32)
						e.ENABLE.Set(e.IS_LEGEND ? 2 : 0);
				}
				break;
			case 33: MapLoader.singletone.LOAD_MAP(p[0]); break;
			case 38:
				NE.NewQwestInJournal = true;
				CheckNewJournalMessage();
				break;
			case 40: c.param_event[0].SCR[0].param_int_save.Set(p[0]); break;
		}
	}

	// -2 piastres, -1 gold, else an item of the catalogue; a negative amount takes it away
	void Give(int what, int amount, int where)
	{
		// Piastres and gold take signed amounts as they are; only items are split into adding and
		// removing.
		if (what == -2)
			ConfigPanel.ChangePiastr(amount, true);
		else if (what == -1)
			ConfigPanel.ChangeGold(amount);
		else if (amount >= 0)
			ConfigPanel.AddTovarUNIVERSAL(what, amount, where);
		else
			ConfigPanel.DecTowarUNIVERSAL(what, -amount, where);
	}

	// a WAITIF_NEW_FIGHT near the map ship: its ships wait on the fight bar until taken (FightBarAct) or the time runs out
	void OfferFight(NewEvent NE, CMD s)
	{
		// The first free slot is taken; if every slot is busy nothing happens, and Wait offers the
		// fight again on a later call.
		int i = 0;
		while (i < FightBAR.Length && FightBAR[i].activeSelf)
			i++;
		if (i >= FightBAR.Length)
			return;
		bool allay = System.Array.IndexOf(s.param_ship_team, 1) < 0;
		FightBAR_skip1[i].color = allay ? skipAllay1 : skipEnem1;
		FightBAR_skip2[i].color = allay ? skipAllay3 : skipEnem3;
		FightBAR_skip3[i].color = allay ? skipAllay2 : skipEnem2;
		// A countdown of 1 at 0.25 per second lets the offer lapse after 4 seconds.
		FightBAR_skipValue[i] = 1f;
		FightBAR_skipSpeed[i] = 0.25f;
		int frac = s.param_ship.Length > 0 && s.param_ship[0] != null ? s.param_ship[0].Fraction : -1;
		// The flag shows only when the first ship's faction is a valid index into FractionFlags.
		FightBAR_f1[i].gameObject.SetActive(frac >= 0 && frac < NewGlobalMap.singletone.FractionFlags.Length);
		if (FightBAR_f1[i].gameObject.activeSelf)
			FightBAR_f1[i].sprite = NewGlobalMap.singletone.FractionFlags[frac];
		FightBAR_f2[i].gameObject.SetActive(false);
		FightBAR_auto[i].SetActive(false);
		FightBAR_title[i].text = H_Localization.GetTextLang(NE.NAME, NE.NAME);
		if (EventsIcons.Length > 4)
			FightBAR_icon[i].sprite = EventsIcons[4];
		// The slot slides up from -145 to 50 and sits 120 across per slot index.
		FightBAR_appearCURR[i] = -145f;
		FightBAR_appearTARG[i] = 50f;
		FightBAR_slide_CURR[i] = FightBAR_slide_TARG[i] = i * 120f;
		FightBAR_rect[i].anchoredPosition = new Vector2(FightBAR_slide_CURR[i], FightBAR_appearCURR[i]);
		FightBar_event[i] = NE;
		// FightBarAct runs this delegate; SpawnFight runs only through the callback handed to
		// Ship_Map_TimeGoStop.
		FightBAR_Delegate[i] = delegate { NEW_UI_aditional.singletne.Ship_Map_TimeGoStop(delegate { SpawnFight(NE, s); }); };
		FightBAR[i].SetActive(true);
		FightBAR_icon[i].GetComponent<Button>().interactable = true;
	}

	// the event's ships around the player's ship: team 1 against the player, the others with it
	void SpawnFight(NewEvent NE, CMD s)
	{
		// Marks the wait answered, so the next Run passes it and tests the IF lines.
		NE.Answer_FORVARD = true;
		for (int k = 0; k < s.param_ship.Length; k++)
		{
			ShipParams sp = s.param_ship[k];
			if (sp == null)
				continue;
			// Ships past the end of param_ship_team are allies, and ships past the end of
			// param_loot get null loot.
			bool enemy = k < s.param_ship_team.Length && s.param_ship_team[k] == 1;
			float angle = k * 1.05f;
			Vector3 at = T_Core.MyShip.transform.position + new Vector3(H_math.RADsin(angle), 0f, H_math.RADcos(angle)) * 25f;
			Ship ship = T_Core.MySelf.InitShipAsPlayer(sp, 0, sp.Fraction, at.x, at.z, angle * Mathf.Rad2Deg + 180f, false, true,
				enemy ? 0.6f : 0f, enemy, enemy, sp.Fraction, k < s.param_loot.Length ? s.param_loot[k] : null);
			// Each spawned ship records the event that made it.
			ship.InitedFromHere = NE;
		}
	}
}
