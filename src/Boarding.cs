/*
 * Runs the crew fight on one ship's deck during boarding. Awake caches the Crew components and
 * finds the Ship among the parents. SetupTeam seats this ship's crew from the player's hold or
 * from its team health, BeginBattle starts the fight, and FlyHere and PoisHere send boarders and
 * poison bottles across. On the player's board, Update lets a tap order the nearest crew member
 * and ends the fight once one side has nobody left. FixedUpdate ticks the acid bottles and, on a
 * non-player ship, runs the enemy's orders. The two boards reach each other through
 * MyShip.UnderAbordage.BoardingMAIN, so that link must already be set.
 */
using UnityEngine;

public class Boarding : MonoBehaviour
{
	// [0] boardings won, [1] boardings won without losses
	public static int_z[] TrophyCounter = new int_z[2];
	// home slots hold shooters (ranks 0,1,3,4); rank 2 flies to the enemy board
	static readonly int[] HomeRanks = { 0, 1, 3, 4 };

	// [0, HalfCrew) - this ship's own crew, [HalfCrew, Length) - the enemy crew that flew here
	public GameObject[] _Crew;
	public Crew[] _CrewAsCrew;
	public GameObject[] Acids;
	public Transform CameraCentrate;
	public Ship MyShip;

	/// <summary>
	/// Boarders (rank 2) still waiting to fly across. SetupTeam sets it and FlyHere spends it.
	/// </summary>
	public int_z CanFlyTeamPart = new int_z(0);
	/// <summary>
	/// Poisoners seated on this deck. Each PoisHere spends one.
	/// </summary>
	public int_z CanPoisTeamPart = new int_z(0);
	public bool CanSetTarget;
	public bool DefAll4Rank;
	public bool NoDeaths;
	public int OPONENT_MULTI_Reload;
	public int OPONENT_MULTI_DamageMin;
	public int OPONENT_MULTI_DamageMax;
	public float TimerSound;

	/// <summary>
	/// Seconds since each acid bottle became active, matching Acids by index.
	/// </summary>
	float[] AcidTime;
	float AITimer;

	/// <summary>
	/// With an odd length the extra slot falls in the second half. For example, 9 gives own slots
	/// [0, 4) and enemy slots [4, 9).
	/// </summary>
	public int HalfCrew { get { return _Crew.Length / 2; } }

	void Awake()
	{
		_CrewAsCrew = new Crew[_Crew.Length];
		for (int i = 0; i < _Crew.Length; i++) _CrewAsCrew[i] = _Crew[i].GetComponent<Crew>();
		AcidTime = new float[Acids.Length];
		// The search starts at the parent, so a Ship on this same object is not found. If none is
		// found, MyShip keeps its assigned value.
		for (Transform t = transform.parent; t != null; t = t.parent)
		{
			if (t.GetComponent<Ship>() != null) { MyShip = t.GetComponent<Ship>(); break; }
		}
	}

	public void SetupIdleTeam()
	{
		SetupTeam(false);
	}

	public void BeginBattle(bool isMe)
	{
		NoDeaths = true;
		DefAll4Rank = false;
		TimerSound = 0f;
		AITimer = Random.Range(1.5f, 3f);
		for (int a = 0; a < Acids.Length; a++) { Acids[a].SetActive(false); AcidTime[a] = 0f; }
		SetupTeam(true);
		if (isMe)
		{
			bool cover = false;
			// The cover button appears when any seated own crew member has rank 3.
			for (int i = 0; i < HalfCrew; i++) cover |= _Crew[i].activeSelf && _CrewAsCrew[i].Rank == 3;
			NewControlling.singletone.Abordage_CoverBtn.SetActive(cover);
			RefreshButtons();
			NEW_UI_aditional.singletne.UI_fight_boarding.SetActive(true);
			H_Sound_Music.PlayClipAt(T_Core.MySelf.BoardingFightBG, transform.position);
		}
	}

	void SetupTeam(bool battle)
	{
		int[] count = new int[5];
		if (MyShip.is_Me)
		{
			Tovar[] ranks = { TowarListLoad.TEAM_rank_A1, TowarListLoad.TEAM_rank_A2, TowarListLoad.TEAM_rank_A3, TowarListLoad.TEAM_rank_A4, TowarListLoad.TEAM_rank_A5 };
			// The player's crew counts per rank come from the five rank items in the hold.
			for (int r = 0; r < 5; r++) count[r] = ConfigPanel.GetTowarCountUNIVERSAL(ranks[r]._SysIndex, 0);
		}
		else if (MyShip.Max_HP_team.Get() > 0)
		{
			// For example, HalfCrew 8 and team_HP at half of its maximum give n = 4: one each of
			// ranks 0, 1, 3 and 4, plus 2 boarders. A maximum of 0 leaves the deck empty.
			int n = Mathf.RoundToInt(HalfCrew * (float)MyShip.team_HP.Get() / MyShip.Max_HP_team.Get());
			for (int i = 0; i < n; i++) count[HomeRanks[i % 4]]++;
			count[2] = n / 2;
		}

		for (int i = 0; i < _Crew.Length; i++) { _Crew[i].SetActive(false); _CrewAsCrew[i].HPmul20 = 0; }
		int slot = 0;
		int pois = 0;
		CanSetTarget = false;
		// Ranks 0, 1, 3 and 4 are taken in turn, so the seated crew is mixed. The loop stops when
		// the home slots are full or after HalfCrew * 4 tries, which ends it when counts run out.
		// Rank 2 never gets a home seat, and whatever stays in count[2] becomes the boarders.
		for (int k = 0; slot < HalfCrew && k < HalfCrew * 4; k++)
		{
			int r = HomeRanks[k % 4];
			if (count[r] > 0)
			{
				count[r]--;
				Crew c = SetCrew(slot++, r, MyShip.is_Me);
				c.SetAction(0);
				c.Rope.SetActive(false);
				c.Shield.gameObject.SetActive(false);
				// HP bars show only in battle, where each crew member also starts action 2 after a
				// random delay of up to 1.5 s.
				c.HP_bar.transform.parent.gameObject.SetActive(battle);
				if (battle) c.SetAction(2, Random.Range(0f, 1.5f));
				if (r == 1) pois++;
				if (r == 4) CanSetTarget = true;
			}
		}
		CanPoisTeamPart.Set(pois);
		CanFlyTeamPart.Set(count[2]);
	}

	Crew SetCrew(int i, int rank, bool allay)
	{
		Crew c = _CrewAsCrew[i];
		_Crew[i].SetActive(true);
		c.Rank = rank;
		c.Allay = allay;
		// 100 means full health. Checks elsewhere treat 0 as dead, and as a free slot for
		// boarders.
		c.HPmul20 = 100;
		c.ImPriored = false;
		c.IDropBomb = false;
		c.MyTarget = null;
		c.SetRankColor();
		c.SetColorAllay();
		c.RefreshHP();
		return c;
	}

	void RefreshButtons()
	{
		NewControlling.singletone.Abordage_PoisCnt.text = CanPoisTeamPart.Get().ToString();
		NewControlling.singletone.Abordage_PoisBtn.SetActive(CanPoisTeamPart.Get() > 0);
		NewControlling.singletone.Abordage_FlyBtn.SetActive(CanFlyTeamPart.Get() > 0);
	}

	// the enemy boarders (rank 2) fly onto this board's free slots
	public void FlyHere(bool send)
	{
		Boarding from = MyShip.UnderAbordage.BoardingMAIN;
		// Fills the enemy-half slots that are inactive or dead, one of the other ship's boarders
		// each, until its boarders run out. Allay follows whether that ship is the player's. The
		// AI passes send as false so no network call is made.
		for (int i = HalfCrew; i < _Crew.Length && from.CanFlyTeamPart.Get() > 0; i++)
		{
			if (!_Crew[i].activeSelf || _CrewAsCrew[i].HPmul20 <= 0)
			{
				SetCrew(i, 2, from.MyShip.is_Me).SetAction(7, Random.Range(0.8f, 1.3f));
				from.CanFlyTeamPart -= 1;
			}
		}
		if (from.MyShip.is_Me) from.RefreshButtons();
		if (send) H_Network.singletone.ABrd_FLY_call();
	}

	// one poisoner of this board throws a bottle onto the enemy board
	public void PoisHere()
	{
		for (int i = 0; i < HalfCrew; i++)
		{
			Crew c = _CrewAsCrew[i];
			// Only the first living rank-1 crew member not already throwing acts. If there is
			// none, nothing is spent.
			if (_Crew[i].activeSelf && c.Rank == 1 && c.HPmul20 > 0 && !c.IDropBomb)
			{
				c.SetAction(4);
				CanPoisTeamPart -= 1;
				if (MyShip.is_Me) { RefreshButtons(); H_Network.singletone.ABrd_POIS_call(); }
				return;
			}
		}
	}

	void Update()
	{
		// Only the player's own board takes input and decides the winner, so the check runs in one
		// place.
		if (!MyShip.is_Me || MyShip.UnderAbordage == null) return;
		Boarding enemy = MyShip.UnderAbordage.BoardingMAIN;
		if (H_input.Down[0])
		{
			Camera cam = H_camera.CurCamera.GetComponent<Camera>();
			Crew best = null;
			// A tap picks the living crew member, on either board, nearest to the cursor within 40
			// pixels. Depth is ignored because z is zeroed.
			float bestDst = 40f * 40f;
			foreach (Boarding b in new Boarding[] { this, enemy })
			{
				for (int i = 0; i < b._Crew.Length; i++)
				{
					if (!b._Crew[i].activeSelf || b._CrewAsCrew[i].HPmul20 <= 0) continue;
					Vector3 d = cam.WorldToScreenPoint(b._Crew[i].transform.position) - Input.mousePosition;
					d.z = 0f;
					if (d.sqrMagnitude < bestDst) { bestDst = d.sqrMagnitude; best = b._CrewAsCrew[i]; }
				}
			}
			if (best != null) best.ACT_ANY();
		}

		// A side stays in the fight while it has boarders left to fly or a living member on either
		// board; Allay true marks crews from the player's ship.
		bool meAlive = CanFlyTeamPart.Get() > 0 || HasAlive(true) || enemy.HasAlive(true);
		bool enemyAlive = enemy.CanFlyTeamPart.Get() > 0 || HasAlive(false) || enemy.HasAlive(false);
		if (meAlive && enemyAlive) return;

		(meAlive ? enemy.MyShip : MyShip).team_HP.Set(0);
		if (meAlive)
		{
			TrophyCounter[0] += 1;
			// The flawless trophy counts only when NoDeaths is still true on both boards.
			if (NoDeaths && enemy.NoDeaths) TrophyCounter[1] += 1;
			// A named human opponent is told of their loss over the network.
			if (!enemy.MyShip.is_AI && enemy.MyShip.MultiplayerName.Length >= 2) H_Network.singletone.AbordLoser(enemy.MyShip.UniqueID);
		}
		H_Sound_Music.PlayClipAt(meAlive ? T_Core.MySelf.BoardingUP : T_Core.MySelf.BoardingDOWN, transform.position);
		NEW_UI_aditional.singletne.UI_fight_boarding.SetActive(false);
		NewControlling.singletone.BoardingResult.SetActive(true);
		// Both boards are disabled, so the end is handled only once, and the result panel waits
		// for CloseBoardingResult.
		enemy.enabled = enabled = false;
	}

	bool HasAlive(bool allay)
	{
		for (int i = 0; i < _Crew.Length; i++)
		{
			if (_Crew[i].activeSelf && _CrewAsCrew[i].Allay == allay && _CrewAsCrew[i].HPmul20 > 0) return true;
		}
		return false;
	}

	void FixedUpdate()
	{
		// a thrown bottle poisons this ship's own crew nearest to it, once a second for 3 seconds
		for (int a = 0; a < Acids.Length; a++)
		{
			if (!Acids[a].activeSelf) continue;
			AcidTime[a] += Time.fixedDeltaTime;
			// True when the timer crosses a whole second, so a bottle hits at 1, 2 and 3 s: three
			// hits of 20 before it resets below.
			if ((int)AcidTime[a] != (int)(AcidTime[a] - Time.fixedDeltaTime))
			{
				for (int i = 0; i < HalfCrew; i++)
				{
					// Each crew member is hurt only by the bottle nearest to it, and nearest is
					// chosen among all bottles, active or not, so overlapping bottles do not
					// stack.
					if (_Crew[i].activeSelf && _CrewAsCrew[i].HPmul20 > 0 && NearestAcid(_Crew[i].transform.position) == a)
						_CrewAsCrew[i].GetDamage(20, true, true);
				}
			}
			if (AcidTime[a] >= 3f) { AcidTime[a] = 0f; Acids[a].SetActive(false); }
		}

		// the enemy AI: poison, then fly, and one crew order at a time
		if (MyShip.is_Me || MyShip.UnderAbordage == null || !(MyShip.is_AI || MyShip.MultiplayerName.Length < 2)) return;
		AITimer -= Time.fixedDeltaTime;
		if (AITimer > 0f) return;
		AITimer = Random.Range(1.5f, 3f);
		// Poisoners go first and boarders fly only after all poisoners are used. Then a random
		// crew member on a random board, which may be the player's, gets one order.
		if (CanPoisTeamPart.Get() > 0) PoisHere();
		else if (CanFlyTeamPart.Get() > 0) MyShip.UnderAbordage.BoardingMAIN.FlyHere(false);
		Boarding b = Random.Range(0, 2) == 0 ? this : MyShip.UnderAbordage.BoardingMAIN;
		if (b._Crew.Length > 0) b._CrewAsCrew[Random.Range(0, b._Crew.Length)].ACT_ANY(true);
	}

	int NearestAcid(Vector3 pos)
	{
		// Gives -1 when there are no bottles at all.
		int best = -1;
		float range = float.MaxValue;
		for (int a = 0; a < Acids.Length; a++)
		{
			float mgn = (pos - Acids[a].transform.position).sqrMagnitude;
			if (mgn < range) { range = mgn; best = a; }
		}
		return best;
	}
}
