/*
 * Drives the player's ship from input and HUD buttons every frame. Update looks for the nearest
 * enemies in sight and in attack range, links the ship to an enemy when it reaches that enemy's
 * active boarding area, and steers either by the left and right buttons or toward a clicked point
 * on the sea. The public methods serve the HUD: ammunition choice, firing, the spyglass, morale,
 * artefacts and picking up loot. The static fields carry state that other scripts read. The
 * ammunition pair SelectedAmunition and SelectedAmunition_index is kept in step with the hold
 * counts in ConfigPanel by SetAmunition, NextAmunition, SetAmunitionIfEmpty and UpdatemainPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewControlling : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. AllowDrinkRum checks it and gives false while it is still null.
	/// </summary>
	public static NewControlling singletone;

	public static Tovar SelectedAmunition;
	/// <summary>
	/// An index into ConfigPanel's Unvrs_item arrays, or -1 when nothing is loaded. SetAmunition
	/// keeps it at -1 whenever SelectedAmunition is null.
	/// </summary>
	public static int SelectedAmunition_index = -1;
	public static int SelectedAmunition_indexDEC;
	/// <summary>
	/// Seconds of aiming that give full precision in Manual_Shoot, where precision is 0.3 + 0.7 /
	/// PrecissionShootTime * aim time. With the default 2 s and 1 s of aiming that is 0.3 + 0.35 =
	/// 0.65.
	/// </summary>
	public static float PrecissionShootTime = 2f;
	public static float WIDE;
	public static float ShootRotationL;
	public static float ShootRotationR;
	public static bool NoShootsYet = true;
	public static float cinematic_culldown;
	public static float Player_Wind_Affect_keeper = 1f;
	public static Ship EnemyInAGR;
	public static Ship EnemyInVISION;
	public static bool PointTarget;
	public static bool Pressed_Left;
	public static bool Pressed_Right;
	public static bool zoom;
	public static int AccumTeamPay;
	static Vector3 PointTargetPos;

	public GameObject BoardingResult;
	public GameObject shturwal;
	public GameObject Arrow1_area;
	public GameObject Arrow2_area;
	public GameObject LeftBg;
	public GameObject RightBg;
	public Image SpeedToggle_Icon;
	public Image CANON_SHOOT_BUTTON_ICON;
	public Text CanonRotation_text;
	public GameObject BTTN_ZOOM;
	public Image ICON_ZOOM;
	public Slider Morale;
	public GameObject MoraleDrink;
	public Text TeamPayment;
	public ParticleSystem TrackHlight;
	public Transform WindArrowDirectionPrefab;
	public Image[] Artefact_ICON;
	public GameObject[] Atefact_BG;
	public Text[] Artefact_reload_culldown;
	public Text[] Artefact_txt_power;
	public Text[] Artefact_txt_energycost;
	public Slider ArtefactPower;
	public GameObject Abordage_FlyBtn;
	public GameObject Abordage_PoisBtn;
	public Text Abordage_PoisCnt;
	public GameObject Abordage_CoverBtn;

	// the crew drinks rum (TowarListLoad.Rum from the hold) when its morale sinks below two thirds
	public static bool AllowDrinkRum
	{
		get
		{
			// Morale is a slider that ChangeMorale keeps within 0..100, so 66 sits at about two
			// thirds of its range.
			return singletone != null && TowarListLoad.Rum != null && singletone.Morale.value < 66f && ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.Rum._SysIndex, 0) > 0;
		}
	}

	void Awake()
	{
		singletone = this;
	}

	void Update()
	{
		// The cooldown ticks before the early return, so it keeps running while the map is shown
		// or there is no ship.
		if (cinematic_culldown > 0f)
		{
			cinematic_culldown -= Time.deltaTime;
		}
		Ship ship = T_Core.MyShip;
		if (ship == null || NewGlobalMap.MapShowed)
		{
			return;
		}
		// Each search leaves its result in ship.NearestEnemyShip, so the result is copied right
		// away, before the next search overwrites it.
		ship.FindNearesShip(false, 1800f, false, true);
		EnemyInVISION = ship.NearestEnemyShip;
		ship.FindNearesShip(true, 400f, false, true);
		EnemyInAGR = ship.NearestEnemyShip;
		Vector3 pos = ship.transform.position;
		// The result panel must be closed by CloseBoardingResult before a new boarding can start,
		// so a finished fight is not picked up again.
		if (ship.UnderAbordage == null && !ship.DEFEATED && !BoardingResult.activeSelf)
		{
			StartBoarding(ship, pos);
		}
		// A click on the sea, when not over the GUI and not zoomed, sets a course to that point
		// and raises full sails. During the tutorial this only works once TUT.Allow_PointSwim is
		// set.
		if (H_input.Click[0] && !H_input.OnGui && !zoom && !ship.DEFEATED && ship.UnderAbordage == null && (!TUT.TUT_enabled || TUT.Allow_PointSwim))
		{
			PointTargetPos = H_input.PlaneIntersect[0];
			PointTarget = true;
			TrackHlight.transform.position = PointTargetPos;
			TrackHlight.enableEmission = true;
			SetParusSpeed(1f);
		}
		// While the tutorial locks turning, no steering code runs, so Ship_RotationChange keeps
		// whatever value it last had.
		if (TUT.TUT_enabled && TUT.Lock_RotationShip)
		{
			return;
		}
		// Holding exactly one turn button wins over a point course. Holding both, or neither,
		// falls through to the point course or back to straight ahead.
		if (Pressed_Left != Pressed_Right)
		{
			H_math.Fade(ref ship.Ship_RotationChange, Pressed_Left ? -1f : 1f, 0.7f);
		}
		else if (PointTarget)
		{
			// Arrival is measured on the XZ plane only: within 1 unit (squared distance under 1)
			// the course ends and the sails drop.
			if (new Vector2(pos.x - PointTargetPos.x, pos.z - PointTargetPos.z).sqrMagnitude < 1f)
			{
				StopPointTarget();
				SetParusSpeed(0f);
			}
			else
			{
				float turn = H_math.AngularInterpol_RAD_noTimeFactor(ship.Ship_RotationCurr, H_math.GetAngle2D(pos.x, pos.z, PointTargetPos.x, PointTargetPos.z), 0.7f);
				// A dead zone of ±0.2 keeps the rudder from twitching. For example, a turn of 0.1
				// fades toward 0, while 0.5 fades toward +1.
				H_math.Fade(ref ship.Ship_RotationChange, turn < -0.2f ? -1f : (turn > 0.2f ? 1f : 0f), 0.7f);
			}
		}
		else
		{
			H_math.Fade(ref ship.Ship_RotationChange, 0f, 2f);
		}
	}

	// the ship sails into the boarding area that an enemy with broken sails shows: both crews fight (as H_Network starts a remote one)
	void StartBoarding(Ship ship, Vector3 pos)
	{
		foreach (GameObject go in Ship.ShipsArray)
		{
			Ship enemy = go.GetComponent<Ship>();
			// Uses BoardingArea1 when it is active, otherwise BoardingArea2. That one may itself
			// be null or inactive, and the next check skips it then.
			GameObject area = enemy.BoardingArea1 != null && enemy.BoardingArea1.activeSelf ? enemy.BoardingArea1 : enemy.BoardingArea2;
			// The first other, undefeated ship whose active area lies within 2 units (squared
			// distance under 4) is boarded. The return below stops the search there.
			if (enemy != ship && area != null && area.activeSelf && !enemy.DEFEATED && (area.transform.position - pos).sqrMagnitude < 4f)
			{
				// The link is set on both ships, and both ships' areas are then hidden, so the
				// same pair cannot be matched again.
				ship.UnderAbordage = enemy;
				enemy.UnderAbordage = ship;
				if (enemy.BoardingArea1 != null)
				{
					enemy.BoardingArea1.SetActive(false);
				}
				enemy.BoardingArea2.SetActive(false);
				ship.SetShipView(2);
				enemy.SetShipView(2);
				return;
			}
		}
	}

	// the boarding result's button: the crews go home, the ships part
	public void CloseBoardingResult()
	{
		Ship ship = T_Core.MyShip;
		BoardingResult.SetActive(false);
		// Unlinks both sides before the ship view goes back to 0 and the auto camera follows the
		// ship again.
		if (ship.UnderAbordage != null)
		{
			ship.UnderAbordage.UnderAbordage = null;
		}
		ship.UnderAbordage = null;
		ship.SetShipView(0);
		Auto_camera.singletone.enabled = true;
		H_camera.CurCamera.Pan_As_Align_To_Object = ship.CameraOffsetGO.transform;
	}

	void StopPointTarget()
	{
		PointTarget = false;
		TrackHlight.enableEmission = false;
		// Clear also removes the particles already emitted, not just new ones.
		TrackHlight.Clear();
	}

	public void setLeft_touch(bool pressed)
	{
		Pressed_Left = pressed;
		// Only pressing a turn button cancels a point course; releasing it does not.
		if (pressed && PointTarget)
		{
			StopPointTarget();
		}
	}

	public void setRight_touch(bool pressed)
	{
		Pressed_Right = pressed;
		if (pressed && PointTarget)
		{
			StopPointTarget();
		}
	}

	// -1: the HUD lets go of every target (the ship leaves the open sea)
	public void LinkToIt(int shipID)
	{
		// Both targets are cleared first. A shipID of -1, or an ID that no ship has, leaves them
		// null.
		EnemyInAGR = EnemyInVISION = null;
		foreach (GameObject go in Ship.ShipsArray)
		{
			if (go != null && go.GetComponent<Ship>().UniqueID == shipID && shipID >= 0)
			{
				EnemyInAGR = EnemyInVISION = go.GetComponent<Ship>();
			}
		}
		// Also releases both turn buttons and drops any point course, so the ship is left with no
		// steering input.
		setLeft_touch(false);
		setRight_touch(false);
		StopPointTarget();
	}

	public void SetParusSpeed(float speed)
	{
		T_Core.MyShip.Ship_TargetSpeed = speed;
		// The icon fill follows the speed as a percentage. For example, speed 0.5 gives 50, which
		// gives a fill of 0.5.
		Set_spd_Icon(Mathf.RoundToInt(speed * 100f));
	}

	public void Set_spd_Icon(int percent)
	{
		SpeedToggle_Icon.fillAmount = percent * 0.01f;
	}

	public void SetAmunition(int itemIndex, bool byPlayer)
	{
		// The tutorial lock blocks only calls made by the player, not automatic ones.
		if (byPlayer && TUT.TUT_enabled && TUT.Lock_AmunitionChange)
		{
			return;
		}
		SelectedAmunition = null;
		// The item must exist, still be held (count above 0) and link to a goods entry. Only the
		// Canonballs kind is accepted; any other kind leaves nothing loaded.
		if (itemIndex >= 0 && itemIndex < ConfigPanel.Unvrs_item_Count.Length && ConfigPanel.Unvrs_item_Count[itemIndex].Get() > 0 && ConfigPanel.Unvrs_item_Towar[itemIndex].Get() >= 0)
		{
			Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[itemIndex].Get()).GetComponent<Tovar>();
			if (t._Type == AWE_global.SlotType.Canonballs)
			{
				SelectedAmunition = t;
			}
		}
		SelectedAmunition_index = SelectedAmunition != null ? itemIndex : -1;
		// An automatic call that ends with nothing loaded falls back to the first equipped
		// cannonballs. A player call leaves the selection empty.
		if (SelectedAmunition == null && !byPlayer)
		{
			SetAmunitionIfEmpty();
		}
		UpdatemainPanel();
	}

	// the ammunition button: the next cannonballs held in the hold are loaded
	public void NextAmunition()
	{
		int count = ConfigPanel.Unvrs_item_Count.Length;
		// Walks forward from the current index and wraps around, so the current item is tried
		// last. For example, with 5 items and index 3 the order is 4, 0, 1, 2, 3. An index of -1
		// is treated as 0. If nothing matches, the selection is unchanged.
		for (int k = 1; k <= count; k++)
		{
			int item = (Mathf.Max(SelectedAmunition_index, 0) + k) % count;
			int towar = ConfigPanel.Unvrs_item_Towar[item].Get();
			if (ConfigPanel.Unvrs_item_Count[item].Get() > 0 && ConfigPanel.Unvrs_item_Where[item].Get() == 0 && towar >= 0
				&& ConfigPanel.Singleton.TowarsList.GetChild(towar).GetComponent<Tovar>()._Type == AWE_global.SlotType.Canonballs)
			{
				SetAmunition(item, true);
				return;
			}
		}
	}

	// the first cannonballs equipped in a slot are loaded when none are
	public void SetAmunitionIfEmpty()
	{
		// Nothing changes while the loaded ammunition still has a count above 0.
		if (SelectedAmunition != null && SelectedAmunition_index >= 0 && ConfigPanel.Unvrs_item_Count[SelectedAmunition_index].Get() > 0)
		{
			return;
		}
		// Slots are checked in AllSlots_New order, and the first Canonballs slot holding an item
		// with a count above 0 is loaded.
		for (int i = 0; i < ConfigPanel.Singleton.AllSlots_New.Length; i++)
		{
			int item = ConfigPanel.Singleton.AllSlots_eqindx[i].Get();
			if (ConfigPanel.Singleton.AllSlots_New[i].EquipType == AWE_global.SlotType.Canonballs && item >= 0 && ConfigPanel.Unvrs_item_Count[item].Get() > 0)
			{
				SetAmunition(item, false);
				return;
			}
		}
	}

	public void UpdatemainPanel()
	{
		// Drops a selection whose count has run out, so the shoot button's icon is then taken for
		// null.
		if (SelectedAmunition_index >= 0 && ConfigPanel.Unvrs_item_Count[SelectedAmunition_index].Get() <= 0)
		{
			SelectedAmunition = null;
			SelectedAmunition_index = -1;
		}
		CANON_SHOOT_BUTTON_ICON.sprite = ConfigPanel.GetIconTovar(SelectedAmunition);
		RefreshCamPanel();
	}

	// the spyglass button shows the zoom item equipped
	public void RefreshCamPanel()
	{
		Tovar spyglass = null;
		// The loop does not stop at a match, so the last Zoom slot with an item sets the icon.
		for (int i = 0; i < ConfigPanel.Singleton.AllSlots_New.Length; i++)
		{
			int item = ConfigPanel.Singleton.AllSlots_eqindx[i].Get();
			if (ConfigPanel.Singleton.AllSlots_New[i].EquipType == AWE_global.SlotType.Zoom && item >= 0 && ConfigPanel.Unvrs_item_Towar[item].Get() >= 0)
			{
				spyglass = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[item].Get()).GetComponent<Tovar>();
			}
		}
		ICON_ZOOM.sprite = ConfigPanel.GetIconTovar(spyglass);
	}

	public void SetPrecission()
	{
		// The stored value is in tenths of a second. For example, 15 gives 1.5 s, and 0 or less
		// falls back to 2 s.
		PrecissionShootTime = ConfigPanel.__ShootZone_PrecisTime > 0 ? ConfigPanel.__ShootZone_PrecisTime * 0.1f : 2f;
		// Both side cones get the same range, (10 + __distance_addon) * DistanceEtalon, and the
		// same width WIDE.
		float range = (10 + ConfigPanel.__distance_addon) * AdvCnfg.DistanceEtalon;
		T_Core.MyShip.Telegraph_LEFT.SetParams_Cone(range, WIDE);
		T_Core.MyShip.Telegraph_RIGHT.SetParams_Cone(range, WIDE);
	}

	// the shoot button: each side that has a target and is reloaded fires, as precise as its aim has grown
	public void Manual_Shoot()
	{
		Ship ship = T_Core.MyShip;
		// The tutorial step moves on before the ammunition check, so it advances even when nothing
		// is loaded.
		if (TUT.TUT_enabled && (TUT.step == 2.1f || TUT.step == 3f))
		{
			TUT.step = TUT.step == 3f ? 4f : 2.2f; // the tutorial's steps that wait for the shoot button
		}
		if (SelectedAmunition == null || SelectedAmunition_index < 0 || ConfigPanel.Unvrs_item_Count[SelectedAmunition_index].Get() <= 0)
		{
			return;
		}
		// The reload needed grows as Efective_Case falls. At 1 it equals __ReloadSpeed; at 0 it is
		// ten times that. For example, 3 / (0.1 + 0.5 * 0.9) ≈ 5.45.
		float reload = ConfigPanel.__ReloadSpeed / (0.1f + ConfigPanel.Efective_Case * 0.9f);
		// A side fires only when its reload counter is past the threshold, it has a first target,
		// and CTRL_Shoot returns nonzero. Its aim time then resets, and its reload counter
		// restarts at 0, or at -5 under debuf_C_reload.
		if (ship.AUTO_reload_left > reload && ship.Telegraph_LEFT.MyTargets[0] != null
			&& ship.CTRL_Shoot(SelectedAmunition, true, false, 0.3f + 0.7f / PrecissionShootTime * ship.PrecissionTime_LEFT, true, -1f, -1) != 0)
		{
			ship.PrecissionTime_LEFT = 0f;
			ship.AUTO_reload_left = ship.debuf_C_reload ? -5f : 0f;
		}
		if (ship.AUTO_reload_right > reload && ship.Telegraph_RIGHT.MyTargets[0] != null
			&& ship.CTRL_Shoot(SelectedAmunition, false, true, 0.3f + 0.7f / PrecissionShootTime * ship.PrecissionTime_RIGHT, true, -1f, -1) != 0)
		{
			ship.PrecissionTime_RIGHT = 0f;
			ship.AUTO_reload_right = ship.debuf_C_reload ? -5f : 0f;
		}
	}

	// the spyglass: its own camera while it is held
	public static void SetZoom(bool s)
	{
		// A call asking for the current state does nothing. The tutorial lock can block turning
		// the zoom on, never turning it off.
		if (s == zoom || (s && TUT.TUT_enabled && TUT.Lock_Podzorka_zoom))
		{
			return;
		}
		zoom = s;
		H_camera.ChangeCamera(s ? H_Settings.singletone.zoomCam.name : H_Settings.singletone.mainCam.name);
	}

	// values for easy, normal and hard difficulty
	public void ChangeMorale(int easy, int normal, int hard)
	{
		// Difficulty 0.65 or less uses easy, 1.35 or more uses hard, and anything between uses
		// normal. For example, 1.0 uses normal. The sum is then clamped to 0..100.
		int add = H_input.Difficulty <= 0.65f ? easy : (H_input.Difficulty >= 1.35f ? hard : normal);
		Morale.value = Mathf.Clamp(Morale.value + add, 0f, 100f);
	}

	public void ExitMouseLook()
	{
		// Mouse look is turned off on both the zoom and main cameras so that neither keeps the
		// cursor locked.
		H_input.MouseMoveCam_ON = false;
		H_Settings.singletone.zoomCam.Rot_By_MouseMove = false;
		H_Settings.singletone.zoomCam.Rot_By_MouseMove_lock_cursor = false;
		H_Settings.singletone.mainCam.Rot_By_MouseMove = false;
		H_Settings.singletone.mainCam.Rot_By_MouseMove_lock_cursor = false;
		H_input.Show_Cursor();
	}

	// an artefact can be cast when it is equipped, cooled down and the energy covers its cost
	public void CheckArtefactEnabing()
	{
		for (int i = 0; i < Artefact_ICON.Length && i < ConfigPanel.__ArtefTovarLink.Length; i++)
		{
			Tovar t = ConfigPanel.__ArtefTovarLink[i];
			// For example, an artefact costing 30 with a perk addition of 5 needs at least 35
			// energy. A slot with no artefact always shows gray.
			bool ready = t != null && ConfigPanel.ArtefactACTIVATION[i] <= 0f && ConfigPanel.__ArtefMagicCUR >= t._ArtefEnergyCost + ConfigPanel.Artef_perk_EnCost[i];
			Artefact_ICON[i].color = ready ? Color.white : Color.gray;
		}
		// With a maximum of 0 the bar keeps its old value, which also avoids dividing by zero.
		if (ConfigPanel.__ArtefMagicMax > 0)
		{
			ArtefactPower.value = (float)ConfigPanel.__ArtefMagicCUR / (float)ConfigPanel.__ArtefMagicMax;
		}
	}

	// the artefact button: the slot's artefact, cooled down, is cast on the targets an AI ship takes (Ship.RunArtefact spends the energy)
	public void UseArtefact(int slot)
	{
		Ship ship = T_Core.MyShip;
		if ((TUT.TUT_enabled && TUT.Lock_Artefacts) || ship.ArtefactTovar[slot] == null || ConfigPanel.ArtefactACTIVATION[slot] > 0f)
		{
			return;
		}
		// Three searches: two within 210 (the first with its third argument true) and one within
		// 2.7. Each result is copied before the next search overwrites NearestEnemyShip.
		ship.FindNearesShip(false, 210f, true, true);
		Ship octoTarget = ship.NearestEnemyShip;
		ship.FindNearesShip(true, 210f, false, true);
		Ship target = ship.NearestEnemyShip;
		ship.FindNearesShip(true, 2.7f, false, true);
		ship.RunArtefact(slot, 100f, octoTarget, target, ship.NearestEnemyShip, EnemyInVISION != null, PhotonNetwork.inRoom);
	}

	// the loot floating around the ship comes aboard: piastres (-1), gold (-2) or items
	public void PickUP()
	{
		Ship ship = T_Core.MyShip;
		Vector3 pos = ship.transform.position;
		foreach (PickUp loot in FindObjectsOfType(typeof(PickUp)))
		{
			Vector3 at = loot.transform.position;
			// Only loot within 4 units (squared distance over 16 is skipped) on the XZ plane is
			// collected.
			if (new Vector2(at.x - pos.x, at.z - pos.z).sqrMagnitude > 16f)
			{
				continue;
			}
			// Piastres and gold are always taken. An item is taken only when AddTovarUNIVERSAL
			// returns true; otherwise it is not destroyed and stays where it floats.
			bool taken = true;
			if (loot.Type == -1)
			{
				ConfigPanel.ChangePiastr(loot.Count, true);
			}
			else if (loot.Type == -2)
			{
				ConfigPanel.ChangeGold(loot.Count);
			}
			else
			{
				taken = ConfigPanel.AddTovarUNIVERSAL(loot.Type, loot.Count, 0);
			}
			if (taken)
			{
				Destroy(loot.gameObject);
			}
		}
	}
}
