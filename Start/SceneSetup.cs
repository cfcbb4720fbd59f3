/*
 * Builds the game's two scenes in code: each object comes from Player.Placeholder, gets its
 * components through AddComponent, and has its serialized fields filled, private ones by
 * reflection. Register hands the component types and the two scene builders to Player once, and
 * Boot then loads scene 0 and drives frames. Elements, Wired, Set and Get reach fields by name,
 * and Prefab parks template objects under a shared inactive root. GameScene depends on its own
 * order: the prefab root must exist before the first Prefab call, and the ship prefab's boarding
 * must be complete before OwnParts copies it.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The scenes of the game as the Unity editor would have saved them: which objects hold which components, in the
// order their Awakes need, and the scene data a job needs (one plain line each). The start and the tests use it.
public static class SceneSetup
{
	/// <summary>
	/// Guards Register so that a second caller (the start and the tests) does not add the runtime
	/// types twice or register the scenes again.
	/// </summary>
	static bool registered;

	public static void Register()
	{
		if (registered) return;
		registered = true;
		// Hands eight component types to Player.RuntimeTypes, once per process because of the
		// guard above.
		Player.RuntimeTypes.AddRange(new[] { typeof(Ship), typeof(Tovar), typeof(Loot), typeof(ShipParams), typeof(NewEvent), typeof(PointOnMap), typeof(CanonBall), typeof(Octopus) });
		// Scene indices 0 and 1 are the numbers Boot waits on through Player.CurrentScene.
		Player.RegisterScene(0, LogoScene);
		Player.RegisterScene(1, GameScene);
	}

	// Boots like the player: the logo scene, then frames until the game scene has settled at its menu.
	public static void Boot()
	{
		// Registration has to come before LoadScene(0), or scene 0 would have no builder.
		Register();
		Player.LoadScene(0);
		// Capped at 5000 frames: if nothing ever switches the current scene to 1, the loop ends
		// quietly and Boot still runs the 100 frames below.
		for (int i = 0; i < 5000 && Player.CurrentScene != 1; i++) Player.Frame();
		Player.Frames(100);
	}

	/// <summary>
	/// A null parent gives a null transform, so the object is placed at the root of the scene.
	/// </summary>
	static GameObject Object(string name, GameObject parent = null)
	{
		return Player.Placeholder(parent?.transform, name);
	}

	/// <summary>
	/// Root-level objects numbered from zero; for example Objects("Logo", 2, false) gives Logo0 and
	/// Logo1, both inactive.
	/// </summary>
	static GameObject[] Objects(string name, int count, bool active)
	{
		GameObject[] all = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			all[i] = Object(name + i);
			all[i].SetActive(active);
		}
		return all;
	}

	// An array field that the scene file holds: count elements, each a blank object of the unwritten scene
	// (holding the element's component), or plain values.
	static void Elements(Component owner, string field, int count)
	{
		// Looks at instance and static fields, public or not; a misspelled name leaves f null and
		// the next line throws.
		FieldInfo f = owner.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
		// The field must be an array; its element type decides how each slot is filled below.
		Type type = f.FieldType.GetElementType();
		Array items = Array.CreateInstance(type, count);
		for (int i = 0; i < count; i++)
		{
			// A serializable class is built by Wired with its own named placeholders; it is not a
			// UnityEngine.Object, so the check on the next line then skips it.
			if (type.IsDefined(typeof(SerializableAttribute), false) && type.IsClass) items.SetValue(Wired(type, owner.transform, field + i), i);
			// Plain values (ints, strings, structs) keep their default, and Tovar elements stay
			// null.
			if (!typeof(UnityEngine.Object).IsAssignableFrom(type) || type == typeof(Tovar)) continue;
			// Each engine element gets its own child named field plus index, for example
			// "Compass2" under the ship.
			GameObject go = Player.Placeholder(owner.transform, field + i);
			// A GameObject element is the child itself; a component element is added to that
			// child; sprites and textures are new 64 by 64 blanks.
			if (type == typeof(GameObject)) items.SetValue(go, i);
			else if (typeof(Component).IsAssignableFrom(type)) items.SetValue(typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null), i);
			else if (type == typeof(Sprite)) items.SetValue(Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), Vector2.zero), i);
			else if (type == typeof(Texture2D)) items.SetValue(new Texture2D(64, 64), i);
			else items.SetValue(Activator.CreateInstance(type), i);
		}
		// A static field is set with a null target and an instance field on the owner.
		f.SetValue(f.IsStatic ? null : owner, items);
	}

	// A serialized plain class (an array's element, a field) whose engine objects the scene file holds: each a blank object
	// of the unwritten scene; its game components the builder sets.
	static object Wired(Type type, Transform parent, string name)
	{
		// Passing true lets a non-public parameterless constructor be used.
		object o = Activator.CreateInstance(type, true);
		// Walks from the type up to object with DeclaredOnly, so private fields of base classes
		// are visited too, each exactly once.
		for (Type t = type; t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				// Only fields typed with an engine type from the assembly that defines GameObject
				// are filled; game components and plain values are left untouched.
				if (!typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType.Assembly != typeof(GameObject).Assembly) continue;
				// The name is the given prefix plus the field name with leading and trailing
				// underscores trimmed, for example "efficiency0" and "_icon" give
				// "efficiency0.icon".
				GameObject go = Player.Placeholder(parent, name + "." + f.Name.Trim('_'));
				// A Transform cannot be added as a component, so that case uses the placeholder's
				// own transform.
				f.SetValue(o, f.FieldType == typeof(GameObject) ? go : f.FieldType == typeof(Transform) ? go.transform : typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(go, null));
			}
		return o;
	}

	static void Set(object owner, string field, object value)
	{
		// Searches the owner's runtime type for an instance field; like Get, it throws when the
		// name is not found.
		owner.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
	}

	static object Get(object owner, string field)
	{
		return owner.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	}

	// Scene 0: the logos (H_logos) over the black screen (H_blackScreen).
	static void LogoScene()
	{
		// The logo scene has only a canvas holding the black screen and the logos.
		GameObject canvas = Object("Canvas");
		H_blackScreen black = Object("BlackScreen", canvas).AddComponent<H_blackScreen>();
		black.MyRender = black.gameObject.AddComponent<Image>();
		H_logos logos = Object("Logos", canvas).AddComponent<H_logos>();
		// The logos object is given the black screen as its antibag.
		logos.antibag = black;
		// Both logo sets start inactive.
		logos.logos = Objects("Logo", 2, false);
		Set(logos, "android_logos", Objects("AndroidLogo", 2, false));
	}

	/// <summary>
	/// Root for prefab templates; GameScene creates it and deactivates it before building any
	/// prefab, so the templates sit inactive in the hierarchy.
	/// </summary>
	static GameObject prefabs;

	// A prefab: an object outside the scene that the code instantiates, holding the components it asks of it.
	static GameObject Prefab(string name, params Type[] components)
	{
		// Needs the prefabs root, which GameScene sets before its first Prefab call; before that
		// the object would land at the scene root.
		GameObject go = Object(name, prefabs);
		// The types are known only at run time, so the generic AddComponent is bound by
		// reflection; components are added in argument order.
		foreach (Type t in components) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
		return go;
	}

	// A Ship prefab's own telegraphs and boarding (a copy of the ship's): Ship.DesroyObj destroys them with the ship, so no
	// other object's may stand in for them (the unwritten scene's would be T_Core._Telegraph and the ship prefab's boarding).
	static void OwnParts(Ship owner, Boarding boarding)
	{
		// Each owner gets fresh telegraph children of its own rather than a reference to another
		// object's.
		owner.Telegraph_LEFT = Object("Telegraph_LEFT", owner.gameObject).AddComponent<Telegraph>();
		owner.Telegraph_RIGHT = Object("Telegraph_RIGHT", owner.gameObject).AddComponent<Telegraph>();
		(owner.BoardingMAIN = UnityEngine.Object.Instantiate(boarding)).transform.SetParent(owner.transform, false);
		// The copy is given the same name as the ship prefab's own Boarding child.
		owner.BoardingMAIN.name = "Boarding";
	}

	// The ship's equipment slots (ConfigPanel.AllSlots_New): groups of a main slot and its two perk slots.
	static readonly AWE_global.SlotType[] SlotGroups = {
		AWE_global.SlotType.Parus, AWE_global.SlotType.Parus, AWE_global.SlotType.Parus, AWE_global.SlotType.Zoom,
		AWE_global.SlotType.Case, AWE_global.SlotType.Case, AWE_global.SlotType.Case, AWE_global.SlotType.Case,
		AWE_global.SlotType.Artefact, AWE_global.SlotType.Artefact, AWE_global.SlotType.Artefact, AWE_global.SlotType.Artefact,
		AWE_global.SlotType.Canon, AWE_global.SlotType.Canon, AWE_global.SlotType.Canonballs,
		AWE_global.SlotType.decor_nose, AWE_global.SlotType.decor_bort, AWE_global.SlotType.decor_aura, AWE_global.SlotType.decor_water,
		AWE_global.SlotType.Officer_Parus, AWE_global.SlotType.Officer_Canon, AWE_global.SlotType.SHIP,
		AWE_global.SlotType.Canon, AWE_global.SlotType.Officer_Abordage };

	/// <summary>
	/// Sixty-four slots laid out from SlotGroups: most groups take three slots (main, perk, perk),
	/// while slots 57, 58, 59 and 63 stand alone, which uses exactly the 24 groups.
	/// </summary>
	static EquipSlot_new[] EquipSlots(GameObject parent)
	{
		EquipSlot_new[] slots = new EquipSlot_new[64];
		// The index i moves inside the inner loop and g moves once per group; for example slots 0
		// to 56 make groups 0 to 18, 57 is Officer_Parus, 60 to 62 are Canon and 63 is
		// Officer_Abordage.
		for (int i = 0, g = 0; i < 64; g++)
		{
			bool single = i == 57 || i == 58 || i == 59 || i == 63;
			// Example: slot 4 is k = 1 in the Zoom group starting at 3, so its main link is 3 and
			// its perk links are 4 and 5.
			for (int k = 0; k < (single ? 1 : 3); k++, i++)
			{
				slots[i] = Object("Slot" + i, parent).AddComponent<EquipSlot_new>();
				slots[i].EquipType = SlotGroups[g];
				slots[i].Auto_InedxNumber = i;
				slots[i].MyMainLink = i - k;
				// A single slot links only to itself as main and has -1 for both perks.
				slots[i].MyPerkLink_1 = single ? -1 : i - k + 1;
				slots[i].MyPerkLink_2 = single ? -1 : i - k + 2;
				// The third perk link is unused by every slot built here.
				slots[i].MyPerkLink_3 = -1;
			}
		}
		return slots;
	}

	// Scene 1: the game, with the menu and every manager that the code reaches through a singleton.
	static void GameScene()
	{
		// Created first because every Prefab call below parents its object under it.
		prefabs = Object("Prefabs");
		// Deactivated before any template is added beneath it.
		prefabs.SetActive(false);
		Object("MainDirectionLight").AddComponent<Light>();
		GameObject managers = Object("Managers");
		// The main camera is later reused for Auto_camera and for all four main and zoom fields of
		// H_Settings; the map camera goes only to H_Settings.
		H_camera mainCamera = Object("H_Camera_Main", managers).AddComponent<H_camera>();
		H_camera mapCamera = Object("H_Camera_Map", managers).AddComponent<H_camera>();

		// The item list's transform is the TovarList handed to the loot, ship and event loaders,
		// so they all share one object.
		TowarListLoad items = Object("TowarListLoad", managers).AddComponent<TowarListLoad>();
		items.prefTowar = Prefab("Towar", typeof(Tovar));
		TowarLootLoad loot = Object("TowarLootLoad", managers).AddComponent<TowarLootLoad>();
		loot.prefLoot = Prefab("Loot", typeof(Loot));
		loot.TovarList = items.transform;
		ShipListLoader ships = Object("ShipListLoader", managers).AddComponent<ShipListLoader>();
		ships.prefShip = Prefab("ShipParams", typeof(ShipParams));
		ships.Filename = "ShipList";
		ships.TovarList = items.transform;
		TowarStartSetup_Load startSetup = Object("TowarStartSetup_Load", managers).AddComponent<TowarStartSetup_Load>();
		// StartType and StartCount pair up by index (12 each); for example type 16 starts with
		// 200.
		startSetup.StartType = new[] { 9, 11, 13, 14, 16, 46, 36, 41, 3, 7, 20, 0 };
		startSetup.StartCount = new[] { 1, 1, 1, 1, 200, 6, 6, 4, 5, 3, 1, 10 };

		ConfigPanel config = Object("ConfigPanel", managers).AddComponent<ConfigPanel>();
		// Seven config buttons created as plain objects; each then gets ConfigButtonParams.
		Elements(config, "buttonsCONFIG", 7);
		foreach (GameObject button in config.buttonsCONFIG) button.AddComponent<ConfigButtonParams>();
		// The 64 slots are built under their own EquipSlots object.
		config.AllSlots_New = EquipSlots(Object("EquipSlots", managers));
		config.TowarsList = items.transform;
		(config.BackBtnMobile = Object("BackBtnMobile", config.gameObject).AddComponent<Button>()).gameObject.SetActive(false);
		Elements(config, "HerbListIconsAsTextures", 20);
		Elements(config, "PerkSlotsAllToHideOrShow", 3);
		Elements(config, "Hire_Price_output", 3);
		// Nested SlotPredlog, Viewport and ItemsPredlog_LIST; UI_Hold later reuses the same list
		// object.
		config.ItemsPredlog_LIST = (RectTransform)Object("ItemsPredlog_LIST", Object("Viewport", Object("SlotPredlog", config.gameObject))).transform;
		Object("ListStart", config.ItemsPredlog_LIST.gameObject);
		config.OffersOutput = Object("OffersOutput", Object("Offers", config.gameObject)).AddComponent<Text>();
		(config.BackBtn = Object("BackBtn", config.gameObject)).SetActive(false);
		config.ItemPredlogPrefab = Prefab("ItemPredlog", typeof(PredlogItem));
		// The tag is set on the template, so instances made from it carry it too.
		config.ItemPredlogPrefab.tag = "ItemInventory";
		H_Localization localization = Object("Localization", managers).AddComponent<H_Localization>();
		localization.LocalizationFilenames = new[] { "Localization" };
		T_Core tcore = Object("T_Core", managers).AddComponent<T_Core>();
		GameObject ship = Prefab("Ship", typeof(Ship));
		// All eight ranks refer to the same ship template, so they get identical setups.
		tcore.Pref_Ranks = new[] { ship, ship, ship, ship, ship, ship, ship, ship };
		tcore.LootTable = loot.transform;
		tcore._Telegraph = Prefab("Telegraph", typeof(Telegraph));
		Object("Model", ship);
		ship.tag = "Ship";
		// Drag values give the ship body its damping: 20 for movement and 8 for rotation.
		Rigidbody shipBody = ship.AddComponent<Rigidbody>(); shipBody.drag = 20f; shipBody.angularDrag = 8f;
		ship.GetComponent<Ship>().Telegraph_LEFT = Object("Telegraph_LEFT", ship).AddComponent<Telegraph>();
		ship.GetComponent<Ship>().Telegraph_RIGHT = Object("Telegraph_RIGHT", ship).AddComponent<Telegraph>();
		Elements(ship.GetComponent<Ship>(), "Compass", 4);
		Elements(ship.GetComponent<Ship>(), "Damages", 6);
		Elements(ship.GetComponent<Ship>(), "ArtefactOnBoard", 4);
		Elements(ship.GetComponent<Ship>(), "ArtefactTovar", 4);
		Elements(ship.GetComponent<Ship>(), "ParusesDamage", 3);
		// One chained assignment turns on Cone for both of the ship's telegraphs and for the
		// telegraph prefab.
		ship.GetComponent<Ship>().Telegraph_LEFT.Cone = ship.GetComponent<Ship>().Telegraph_RIGHT.Cone = tcore._Telegraph.GetComponent<Telegraph>().Cone = true;
		(ship.GetComponent<Ship>().BoardingArea1 = Object("BoardingArea1", ship)).transform.localPosition = new Vector3(0.6f, 0f, 0f); ship.GetComponent<Ship>().BoardingArea1.SetActive(false);
		(ship.GetComponent<Ship>().BoardingArea2 = Object("BoardingArea2", ship)).transform.localPosition = new Vector3(-0.6f, 0f, 0f); ship.GetComponent<Ship>().BoardingArea2.SetActive(false);
		// This boarding, with its eight crew, is the template that OwnParts copies for the tower,
		// crab and kraken, so it is finished here before those calls.
		Elements(ship.GetComponent<Ship>().BoardingMAIN = Object("Boarding", ship).AddComponent<Boarding>(), "_Crew", 8);
		// Each crewman gets a Crew with an Animation under Pivot/Men, an HP_bar under HP_frame and
		// three Miss elements.
		foreach (GameObject man in ship.GetComponent<Ship>().BoardingMAIN._Crew) { Crew crew = man.AddComponent<Crew>(); crew.Men = Object("Men", Object("Pivot", man)).AddComponent<Animation>(); crew.HP_bar = Object("HP_bar", Object("HP_frame", man)); Elements(crew, "Miss", 3); }
		ship.GetComponent<Ship>().MyShootPoints = Object("ShootPoints", ship).transform;
		// Six shoot points: the first three at x = 0.15 and the rest at x = -0.15, with z = (i % 3
		// - 1) * 0.25; for example i = 4 gives (-0.15, 0.1, 0).
		for (int i = 0; i < 6; i++) Object("ShootPoint" + i, ship.GetComponent<Ship>().MyShootPoints.gameObject).transform.localPosition = new Vector3(i < 3 ? 0.15f : -0.15f, 0.1f, (i % 3 - 1) * 0.25f);
		ship.GetComponent<Ship>().MyShootTargets = Object("ShootTargets", ship).transform;
		// Three targets along z at -0.25, 0 and 0.25.
		for (int i = 0; i < 3; i++) Object("ShootTarget" + i, ship.GetComponent<Ship>().MyShootTargets.gameObject).transform.localPosition = new Vector3(0f, 0.1f, (i - 1) * 0.25f);
		Elements(tcore, "Ship_Cases_Mtrl", 8);
		tcore.AllSnarTypeList = new[] { Prefab("CanonBall", typeof(CanonBall)) };
		// Pref_Artefacts holds 16 plain objects.
		tcore.MinePrefab = Prefab("Mine", typeof(MineOnWaves)); Elements(tcore, "Pref_Artefacts", 16);
		// Element 12 gets a Propeller child with H_AnimRotation.
		Object("Propeller", tcore.Pref_Artefacts[12]).AddComponent<H_AnimRotation>();
		// The limit of one artefact matches the single ArtefactGO element.
		ship.GetComponent<Ship>().ArtefactsLimit = 1; Elements(ship.GetComponent<Ship>(), "ArtefactGO", 1);
		tcore.FastRepair_Pref = Prefab("FastRepair", typeof(MeshRenderer), typeof(FxTexTrans)); tcore.FastRELOADER_Pref = Prefab("FastReloader", typeof(MeshRenderer), typeof(FxTexTrans));
		tcore.Octopus = Prefab("Octopus", typeof(Octopus)); tcore.Meteor = Prefab("Meteor", typeof(ParticleSystem), typeof(MeteorProc)); tcore.DelayAttak = Prefab("DelayAttak", typeof(DelayDamageProc));
		tcore.Pref_PickUp = new[] { Prefab("PickUpChest", typeof(PickUp)), Prefab("PickUpBarrel", typeof(PickUp)), Prefab("PickUpBox", typeof(PickUp)) };
		// Fourteen effect and sound arrays, with six elements each.
		foreach (string field in new[] { "Shooting", "Hit", "WaterSplashes", "BigExplose", "MiddleExplose", "SmallHit", "TeamScreem", "HitShip", "FlashSnd", "CustomShooting", "BoardingShoot", "BoardingHit", "BoardingSword", "AbRanks" })
			Elements(tcore, field, 6);
		tcore.SingletonePC = Object("SeaPC", managers).AddComponent<SeaWaterAnim>();
		tcore.SingletoneMobile = Object("SeaMobile", managers).AddComponent<SeaWaterAnim>();
		// Only the mobile sea animation gets the 28 waterAnim elements.
		Elements(tcore.SingletoneMobile, "waterAnim", 28);
		Object("SkyBox", managers).AddComponent<SkyBoxAlign>(); Object("SeaReflector", managers).AddComponent<Sea_reflector>();
		Events events = Object("Events", managers).AddComponent<Events>();
		foreach (string field in new[] { "FightBAR", "FightBAR_rect", "FightBAR_icon", "FightBAR_auto", "FightBAR_f1", "FightBAR_f2", "FightBAR_title", "FightBAR_skip1", "FightBAR_skip2", "FightBAR_skip3" })
			Elements(events, field, 3);
		// All three fight bars start hidden.
		foreach (GameObject bar in events.FightBAR) bar.SetActive(false);
		NewControlling controls = Object("NewControlling", managers).AddComponent<NewControlling>();
		(controls.BoardingResult = Object("BoardingResult", controls.gameObject)).SetActive(false);
		(controls.Morale = Object("Morale", controls.gameObject).AddComponent<Slider>()).maxValue = 100f;
		foreach (string field in new[] { "Artefact_ICON", "Atefact_BG", "Artefact_reload_culldown", "Artefact_txt_power", "Artefact_txt_energycost" })
			Elements(controls, field, 4);
		SeaHeightGrid sea = Object("SeaHeightGrid", managers).AddComponent<SeaHeightGrid>();
		// Both height arrays hold 6400 floats, all zero.
		sea.HEIGHT_NEW = new float[6400];
		sea.HEIGHT80 = new float[6400];
		Auto_camera autoCamera = Object("Auto_camera", managers).AddComponent<Auto_camera>();
		autoCamera.MainCamera = mainCamera;
		Object("MapLoader", managers).AddComponent<MapLoader>();
		Location_Load location = Object("Location_Load", managers).AddComponent<Location_Load>();
		Elements(location, "PlayerSpoun", 7);
		Elements(location, "Prefabs", 101);
		// Prefabs spans indexes 0 to 100; the last one gets ShipSpoun, and 1, 58, 59, 81 and 88
		// are handled below.
		location.Prefabs[100].AddComponent<ShipSpoun>();
		// The tower is a Ship template with IsTower and is_AI set, tagged Ship and given a Model
		// child.
		Ship tower = (location.Prefabs[58] = Prefab("Tower", typeof(Ship))).GetComponent<Ship>(); tower.IsTower = tower.is_AI = true; tower.tag = "Ship"; Object("Model", tower.gameObject);
		Elements(tower, "ArtefactOnBoard", 4); Elements(tower, "ArtefactTovar", 4);
		OwnParts(tower, ship.GetComponent<Ship>().BoardingMAIN);
		(tower.BoardingArea1 = Object("BoardingArea1", tower.gameObject)).SetActive(false); (tower.BoardingArea2 = Object("BoardingArea2", tower.gameObject)).SetActive(false);
		tower.MyShootPoints = Object("ShootPoints", tower.gameObject).transform; tower.MyShootTargets = Object("ShootTargets", tower.gameObject).transform;
		// Four shoot points at the corners x, z in {-0.2, 0.2} with y = 0.3, for example i = 2
		// gives (-0.2, 0.3, 0.2); the targets stack along y at 0, 0.1, 0.2 and 0.3.
		for (int i = 0; i < 4; i++) { Object("ShootPoint" + i, tower.MyShootPoints.gameObject).transform.localPosition = new Vector3(i % 2 * 0.4f - 0.2f, 0.3f, i / 2 * 0.4f - 0.2f); Object("ShootTarget" + i, tower.MyShootTargets.gameObject).transform.localPosition = new Vector3(0f, 0.1f * i, 0f); }
		// The guard is a copy of the finished tower, so it keeps the tower's settings and
		// children; it is reparented under the prefab root, given its own config key and a fresh
		// set of four ArtefactOnBoard elements.
		Ship guard = (location.Prefabs[59] = (GameObject)UnityEngine.Object.Instantiate(tower.gameObject)).GetComponent<Ship>(); guard.transform.SetParent(prefabs.transform, false); guard.name = "PirateGuard"; guard.Sys_config = "Пират_1"; Elements(guard, "ArtefactOnBoard", 4);
		// The crab template has Ship, Animation and Crab_AI, with the ship marked IsTower.
		Crab_AI crab = (location.Prefabs[88] = Prefab("Crab", typeof(Ship), typeof(Animation), typeof(Crab_AI))).GetComponent<Crab_AI>(); crab.GetComponent<Ship>().IsTower = true; crab.tag = "Ship"; Object("Model", crab.gameObject); Elements(crab.GetComponent<Ship>(), "ArtefactOnBoard", 4);
		OwnParts(crab.GetComponent<Ship>(), ship.GetComponent<Ship>().BoardingMAIN);
		// One shoot target, 0.2 above the crab.
		Object("ShootTarget", (crab.GetComponent<Ship>().MyShootTargets = Object("ShootTargets", crab.gameObject).transform).gameObject).transform.localPosition = new Vector3(0f, 0.2f, 0f);
		(crab.GetComponent<Ship>().BoardingArea1 = Object("BoardingArea1", crab.gameObject)).SetActive(false); (crab.GetComponent<Ship>().BoardingArea2 = Object("BoardingArea2", crab.gameObject)).SetActive(false);
		(crab.Attack = Object("Attack", crab.gameObject).AddComponent<Telegraph>()).WithDamage = true; crab.SplashHit = crab.Attack.transform; crab.SplashHit.localPosition = new Vector3(1.2f, 0f, 0f); crab.Attack.DmgCase = 15; crab.Attack.Radius = 1.1f; crab.Attack.DmgStartAfterSec = 0.8f; crab.Attack.DmgFrecSec = 1f; crab.Attack.DmgEndAfterSec = 1f; crab.Attack.DmdDestroyAfter = false;
		// Prefabs[1] gets one child for each of the eight effect types, each named after its type.
		foreach (Type effect in new[] { typeof(LightHouse), typeof(H_Seagulls), typeof(H_Seagulls2), typeof(H_Flag), typeof(WindPalms), typeof(lampada), typeof(LightOnlyNight), typeof(FoamAligning) })
			typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(effect).Invoke(Object(effect.Name, location.Prefabs[1]), null);
		location.Prefabs[81].name = "StarsTarget";
		// The location holder is a template with no components.
		location.Loca_Holder = Prefab("Location");
		Object("WeatherController", managers).AddComponent<WeatherController>();
		// The colossus attack waits between 3 and 6 seconds.
		ColossusAttack leviathan = Object("ColossusAttack", managers).AddComponent<ColossusAttack>(); leviathan.Collosus_Seconds_min = 3f; leviathan.Collosus_Seconds_max = 6f;
		(leviathan.MyTelegraph = Object("Telegraph", leviathan.gameObject).AddComponent<Telegraph>()).Radius = 2.5f;
		// Seven one-shot particle splashes, Splash1 to Splash7, each lasting 1 second.
		for (int i = 1; i < 8; i++) { ParticleSystem splash = Object("Splash" + i, leviathan.gameObject).AddComponent<ParticleSystem>(); ParticleSystem.MainModule splashMain = splash.main; splashMain.loop = false; splashMain.duration = 1f; }
		Object("H_Achieves", managers).AddComponent<H_Achieves>();
		Object("H_Sound_Music", managers).AddComponent<H_Sound_Music>();
		New_Event_Loader eventLoader = Object("New_Event_Loader", managers).AddComponent<New_Event_Loader>();
		// The event loader reuses the item, loot and ship lists built above.
		eventLoader.TovarList = items.transform;
		eventLoader.LootList = loot.transform;
		eventLoader.ShipEnemyList = ships.transform;
		eventLoader.Event_HOLDER = Prefab("Event", typeof(NewEvent));
		eventLoader.Event_Point_Prefab = Prefab("EventPoint", typeof(SpriteRenderer), typeof(PointOnMap));
		// The event point template gets nine sprite parts, Part0 to Part8.
		for (int i = 0; i < 9; i++) Object("Part" + i, eventLoader.Event_Point_Prefab).AddComponent<SpriteRenderer>();
		Elements(eventLoader, "Points_View_List", 11);
		Elements(eventLoader, "Points_View_Small", 11);
		NewGlobalMap map = Object("NewGlobalMap", managers).AddComponent<NewGlobalMap>();
		map.MapHider = Prefab("MapHider", typeof(SpriteRenderer), typeof(MapHider));
		// The map holds 512 slices, 9 faction flags and 270 waypoints.
		Elements(map, "AllMapSliced", 512);
		Elements(map, "FractionFlags", 9);
		Elements(map, "WayPoints", 270);
		Transform shipFlags = Object("Model", (map.ShipPoint = Object("ShipPoint", map.gameObject).transform).gameObject).transform;
		// Adds H_Flag to the Model's children at indexes 3 and 4.
		foreach (int flag in new[] { 3, 4 }) shipFlags.GetChild(flag).gameObject.AddComponent<H_Flag>();

		GameObject canvas = Object("Canvas");
		GameObject windows = Object("Windows", canvas);
		NEW_UI_aditional ui = Object("NEW_UI_aditional", canvas).AddComponent<NEW_UI_aditional>();
		(ui.UI_FactionBtnChange = Object("UI_FactionBtnChange", ui.gameObject).AddComponent<EquipSlot_new>()).EquipType = AWE_global.SlotType.Fraction;
		// The faction button is not part of AllSlots_New but uses 54 as both its index and its
		// main link.
		ui.UI_FactionBtnChange.Auto_InedxNumber = ui.UI_FactionBtnChange.MyMainLink = 54;
		// In SlotGroups slot 54 is the main slot of the decor_water group (54 to 56); here it
		// becomes Fraction to match the faction button.
		config.AllSlots_New[54].EquipType = AWE_global.SlotType.Fraction;
		FactionChangeMobile faction = Object("FactionChange", canvas).AddComponent<FactionChangeMobile>();
		(ui.UI_faction_change_mobile = faction.gameObject).SetActive(false);
		// The window's private slot field points at the faction button built above.
		Set(faction, "factionEquipSlot", ui.UI_FactionBtnChange);
		Set(faction, "factionItemPrefab", Prefab("FactionItem", typeof(Toggle), typeof(CanvasGroup), typeof(CustomizeItemMobile)).GetComponent<CustomizeItemMobile>());
		// UI_Zoom is assigned inside the call, so Zoom_Info becomes its child.
		Zoom_Info zoomInfo = Object("Zoom_Info", ui.UI_Zoom = Object("UI_Zoom", ui.gameObject)).AddComponent<Zoom_Info>();
		Elements(zoomInfo, "ArtefOutput", 4);
		Elements(zoomInfo, "GoodsOutput", 5);
		ui.UI_chat_list = Object("UI_chat_list", ui.gameObject);
		// Three chat phrases, each a Say object holding one Phrase text.
		foreach (string phrase in new[] { "Hello!", "Follow me!", "Help!" }) Object("Phrase", Object("Say", ui.UI_chat_list)).AddComponent<Text>().text = phrase;
		H_Settings settings = Object("H_Settings", canvas).AddComponent<H_Settings>();
		Elements(settings, "Resol", 9);
		Elements(settings, "AA", 3);
		Elements(settings, "Difficult", 3);
		// Thirty key entries, all zero.
		settings.KeysArray = new int[30];
		settings.cam_main = settings.mainCam = settings.zoomCam = settings.cam_zoom = mainCamera;
		settings.cam_map = mapCamera;
		(settings.SettingsWindow = Object("SettingsWindow", settings.gameObject)).SetActive(false);
		Settings_mobile settingsMobile = Object("Settings_mobile", canvas).AddComponent<Settings_mobile>();
		settingsMobile.Language = Object("Language", settingsMobile.gameObject).AddComponent<Dropdown>();
		// The language options are added in this order, so each language's position is its
		// dropdown index.
		foreach (string language in new[] { "English", "Русский", "Deutsch", "Français" })
			settingsMobile.Language.options.Add(new Dropdown.OptionData { text = language });
		foreach (Dropdown levels in new[] { settingsMobile.WaterQ = Object("WaterQ", settingsMobile.gameObject).AddComponent<Dropdown>(), settingsMobile.Difficulty = Object("Difficulty", settingsMobile.gameObject).AddComponent<Dropdown>() })
			foreach (string level in new[] { "Low", "Medium", "High" }) levels.options.Add(new Dropdown.OptionData { text = level });
		Set(settingsMobile, "googlePlayButton", Object("GooglePlayButton", settingsMobile.gameObject).AddComponent<GPGSButton>().gameObject);
		Set(settingsMobile, "androidAchievesButton", Object("AchievesButton", settingsMobile.gameObject).AddComponent<AchievementsButton>().gameObject);
		// GetComponentInChildren finds the one GPGSButton added just above.
		GameObject logInIcon = Object("LogInIcon", settingsMobile.GetComponentInChildren<GPGSButton>().gameObject);
		// The sign-in icon starts hidden, with a label reading not_signed_in.
		logInIcon.SetActive(false);
		Object("SignInLabel", logInIcon).AddComponent<Text>().text = "not_signed_in";
		Set(settingsMobile.GetComponentInChildren<GPGSButton>(), "logInIcon", logInIcon);
		Object("H_profile", canvas).AddComponent<H_profile>();
		Object("H_UI_Resizer", canvas).AddComponent<H_UI_Resizer>();
		H_Core core = Object("H_Core", managers).AddComponent<H_Core>();
		// H_Core's linker is the localization component.
		core.linker = localization;
		H_Message message = Object("H_Message", canvas).AddComponent<H_Message>();
		message.MsgPopupPrefab = Prefab("MsgPopup", typeof(H_UI_popup_text)).GetComponent<H_UI_popup_text>();
		(message.MsgWin = Object("MsgWin", message.gameObject)).SetActive(false);
		GameObject messageBody = Object("MessageWindow", message.gameObject);
		// The body field is looked up on BaseWindow, where it is declared, rather than through
		// Set, which searches from the message's runtime type.
		typeof(BaseWindow).GetField("windowBody", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(message, messageBody);
		message.MessageText = Object("MessageText", messageBody).AddComponent<Text>();
		message.Btns = new[] { Object("Btn1", messageBody).AddComponent<Button>(), Object("Btn2", messageBody).AddComponent<Button>(), Object("Btn3", messageBody).AddComponent<Button>() };
		// The three buttons call Act_Btn_1 to Act_Btn_3 in index order.
		message.Btns[0].onClick.AddListener(message.Act_Btn_1);
		message.Btns[1].onClick.AddListener(message.Act_Btn_2);
		message.Btns[2].onClick.AddListener(message.Act_Btn_3);
		// The body is hidden only after its text and buttons exist.
		messageBody.SetActive(false);
		H_Notify notify = Object("H_Notify", canvas).AddComponent<H_Notify>();
		Elements(notify, "Notify", 9);
		Elements(notify, "NotifyIcon", 9);
		Object("GUIWindowsController", canvas).AddComponent<GUIWindowsController>();
		QWEST_window qwest = Object("QWEST_window", canvas).AddComponent<QWEST_window>();
		qwest.MyWindow = Object("MyWindow", qwest.gameObject);
		qwest.MyWindow.SetActive(false);
		foreach (string field in new[] { "Fraction_spec_button", "qwests_titles", "qwests_buttons", "qwests_available" })
			Elements(qwest, field, field == "Fraction_spec_button" ? 9 : 10);
		M_Event_ResultWin resultWin = Object("M_Event_ResultWin", canvas).AddComponent<M_Event_ResultWin>();
		// UI_evnt_revard and MySelf are the same ResultWindow object.
		ui.UI_evnt_revard = resultWin.MySelf = Object("ResultWindow", resultWin.gameObject);
		resultWin.MySelf.SetActive(false);
		foreach (string field in new[] { "EventTitle", "mainText", "TrophyToChoose" })
			Set(resultWin, field, Object(field, resultWin.MySelf).AddComponent<Text>());
		Elements(resultWin, "Choose", 5);
		// Elements placed the choices under the result component, so they are moved under its
		// window; false keeps their local positions.
		foreach (Button choice in resultWin.Choose) choice.transform.SetParent(resultWin.MySelf.transform, false);
		Journal journal = Object("Journal", canvas).AddComponent<Journal>();
		Elements(journal, "ReputationICONS", 5);
		Elements(journal, "Reputation_Percent", 5);
		foreach (string field in new[] { "Status_StatePoints", "Status_StateName", "Status_Flags", "Status_Progress" })
			Elements(journal, field, 9);
		(ui.UI_Journal = Object("UI_Journal", journal.gameObject)).SetActive(false);
		foreach (string page in new[] { "Task", "Task_describe", "Legend", "Goods", "Statistic" })
			Set(journal, page, Object(page, ui.UI_Journal));
		// Every page except Task starts hidden.
		foreach (GameObject page in new[] { journal.Task_describe, journal.Legend, journal.Goods, journal.Statistic }) page.SetActive(false);
		// Each list is built and its rows moved onto their page; Goods takes two lists (3 rows and
		// 9 rows).
		foreach (var (field, count, page) in new[] { ("Task_List", 10, journal.Task), ("Legend_List", 10, journal.Legend), ("Goods_List", 3, journal.Goods), ("Goods_Tovars", 9, journal.Goods), ("Statistic_Text", 15, journal.Statistic) })
		{
			Elements(journal, field, count);
			// A row can be an object or a component, so the transform is taken from whichever it
			// is.
			foreach (object row in (Array)Get(journal, field)) (row is GameObject g ? g.transform : ((Component)row).transform).SetParent(page.transform, false);
		}
		foreach (var (field, page) in new[] { ("Task_pages_out", journal.Task), ("Task_ev_desc", journal.Task_describe), ("Legend_pages_out", journal.Legend), ("Legend_Describe", journal.Legend), ("Goods_pages_out", journal.Goods) })
			Set(journal, field, Object(field, page).AddComponent<Text>());
		journal.Task_show_on_map = Object("Task_show_on_map", journal.Task_describe).AddComponent<Toggle>();
		// Turning the toggle calls the journal's OnTaskMakeActiveValueChanged.
		journal.Task_show_on_map.onValueChanged.AddListener(journal.OnTaskMakeActiveValueChanged);
		Skills skills = Object("Skills", canvas).AddComponent<Skills>();
		foreach (string field in new[] { "ButtonsPos", "ButtonsLOCK", "SkillLevelTexts", "SkillLevelPrices", "SkillLevelImages", "LearnedRepair", "LearnedHeal", "LearnedShoot", "LearnedArtef", "LearnedSail", "LearnedAbord" })
			Elements(skills, field, field.StartsWith("Button") ? 12 : 4);
		Trum_managment_new trum = Object("Trum_managment_new", canvas).AddComponent<Trum_managment_new>();
		foreach (string field in new[] { "Storage_Categories", "Trum_Categories", "Market_Categories" })
			Elements(trum, field, 11);
		ui.UI_trum_storage_market = trum.gameObject;
		UI_Hold hold = Object("UI_Hold", windows).AddComponent<UI_Hold>();
		ui.UI_Hold_Window = hold.gameObject;
		hold.ItemList = Object("ItemList", hold.gameObject);
		// One inactive item template under ItemList, carrying both Hold_Item and PredlogItem.
		Object("Item", hold.ItemList).AddComponent<Hold_Item>().gameObject.AddComponent<PredlogItem>().gameObject.SetActive(false);
		// The hold and the config panel share one content list.
		hold.ContentList = config.ItemsPredlog_LIST.gameObject;
		Elements(hold, "Trum_Categories", 6);
		Object("UI_Equip", windows).AddComponent<UI_Equip>();
		Services_Repair repair = Object("Services_Repair", canvas).AddComponent<Services_Repair>();
		(repair.RepairVal = Object("RepairVal", repair.gameObject).AddComponent<Slider>()).maxValue = 100f;
		// The listener ignores the new value and only calls ProgerssbarChanging.
		repair.RepairVal.onValueChanged.AddListener(value => repair.ProgerssbarChanging());
		Team_managment_new team = Object("Team_managment_new", canvas).AddComponent<Team_managment_new>();
		Elements(team, "team_hire", 4);
		foreach (string field in new[] { "team_rest", "team_wund", "team_paru", "team_abor", "team_case", "count_rest", "count_wund", "count_paru", "count_abor", "count_case", "price_hire" })
			Elements(team, field, 5);
		// Dragable is added to the 15 images of the paru, abor and case teams; the rest and
		// wounded images get none.
		foreach (Image crew in team.team_paru.Concat(team.team_abor).Concat(team.team_case)) crew.gameObject.AddComponent<Dragable>();
		Elements(team, "GradeButtons", 12);
		Elements(team, "MoveBtns", 23);
		team.FlyPrefab = Prefab("Fly", typeof(flyAnim));
		ConfigTeamMobile crewWindow = Object("ConfigTeamMobile", windows).AddComponent<ConfigTeamMobile>();
		ui.UI_conf_team_mobile = crewWindow.gameObject;
		TeamManageShipMobile crewShip = crewWindow.teamManageShip = Object("TeamManageShip", crewWindow.gameObject).AddComponent<TeamManageShipMobile>();
		foreach (Component popup in new Component[] { crewWindow.teamManageTavern = Object("TeamManageTavern", crewWindow.gameObject).AddComponent<TeamManageTavernMobile>(),
			Object("UpgradeWindow", crewWindow.gameObject).AddComponent<UpgradeCrewmanWindowMobile>(), Object("CrewmanInfoWindow", crewWindow.gameObject).AddComponent<CrewmanInfoWindowMobile>() }) popup.gameObject.SetActive(false);
		foreach (var (field, state) in new[] { ("teamParu", CrewmanShipMobile.States.Paru), ("teamAboard", CrewmanShipMobile.States.Aboard), ("teamCanon", CrewmanShipMobile.States.Canon), ("teamWounded", CrewmanShipMobile.States.Wounded) })
		{
			Elements(crewShip, field, 5);
			// Rank runs from 1 to 5 while the array index runs from 0 to 4; for example
			// teamCanon[2] gets rank 3 and state Canon.
			for (int rank = 1; rank <= 5; rank++) { Set(((CrewmanShipMobile[])Get(crewShip, field))[rank - 1], "rank", rank); Set(((CrewmanShipMobile[])Get(crewShip, field))[rank - 1], "state", state); }
		}
		Elements(crewShip, "decksStats", 3);
		for (int deck = 0; deck < 3; deck++)
		{
			DeckStatsMobile stats = ((DeckStatsMobile[])Get(crewShip, "decksStats"))[deck];
			// The efficiency field's type is read by reflection and built by Wired, with names
			// prefixed efficiency0 to efficiency2.
			Set(stats, "efficiencyControls", Wired(typeof(DeckStatsMobile).GetField("efficiencyControls", BindingFlags.NonPublic | BindingFlags.Instance).FieldType, stats.transform, "efficiency" + deck));
			Elements(stats, "extraStatsControls", 3);
			Elements(stats, "officerSlots", 1);
			// Decks 0, 1 and 2 are tied to slots 57, 63 and 58, the Officer_Parus,
			// Officer_Abordage and Officer_Canon slots.
			Set(((DeckStatsMobile.OfficerSlot[])Get(stats, "officerSlots"))[0], "equipSlot", config.AllSlots_New[new[] { 57, 63, 58 }[deck]]);
			Set(((DeckStatsMobile.OfficerSlot[])Get(stats, "officerSlots"))[0], "popupInfo", Object("PopupInfo", stats.gameObject).AddComponent<PopupInfoMobile>());
		}
		OfficersWindowMobile officers = Object("OfficersWindow", crewWindow.gameObject).AddComponent<OfficersWindowMobile>();
		officers.gameObject.SetActive(false);
		Elements(officers, "officerSlots", 3);
		// index is a fresh copy on each pass; capturing slot itself would leave all three
		// listeners with its final value, 3.
		for (int slot = 0; slot < 3; slot++) { int index = slot; ((Toggle)Get(((Array)Get(officers, "officerSlots")).GetValue(slot), "toggle")).onValueChanged.AddListener(on => officers.OfficerSlotToggleOnChanged(index)); }
		Monetiz monetiz = Object("Monetiz", canvas).AddComponent<Monetiz>();
		// Fifteen buttons and fifteen rows.
		Elements(monetiz, "MonetizBtn", 15);
		Elements(monetiz, "MonetizRaw", 15);
		// A file URL to Monetization_Web.txt in the application's base directory.
		monetiz.URL_script = "file://" + System.IO.Path.Combine(AppContext.BaseDirectory, "Monetization_Web.txt");
		Monetiz_Bought bought = Object("Monetiz_Bought", canvas).AddComponent<Monetiz_Bought>();
		ui.UI_monetization_bougth = bought.gameObject;
		Elements(bought, "TowImage", 5);
		// The purchase window starts hidden.
		bought.gameObject.SetActive(false);
		H_Network network = Object("H_Network", canvas).AddComponent<H_Network>();
		(network.NewChatInput = Object("NewChatInput", network.gameObject).AddComponent<InputField>()).gameObject.SetActive(false);
		network.OtherShipOnMap_Prefab = Prefab("OtherShipOnMap", typeof(SpriteRenderer), typeof(MapShip));
		Transform otherShipFlags = Object("Model", network.OtherShipOnMap_Prefab).transform;
		// Same flag setup as the map's ShipPoint model: H_Flag goes on the Model's children at
		// indexes 3 and 4.
		foreach (int flag in new[] { 3, 4 }) otherShipFlags.GetChild(flag).gameObject.AddComponent<H_Flag>();
		TUT tut = Object("TUT", canvas).AddComponent<TUT>();
		Elements(tut, "TutorImages", 15);
		GameObject tutorButton = Object("Tutor_btn", (GameObject)Get(settingsMobile, "windowBody")); // the menu's tutorial button and its titles
		tut.MenuTutorBtnTitle = Object("MenuTutorBtnTitle", tutorButton).AddComponent<Text>();
		tut.MenuTutorBtnTitleShadow = Object("MenuTutorBtnTitleShadow", tutorButton).AddComponent<Text>();
		// The kraken is a Ship template driven by Octopus_kraken, and the tutorial refers to it as
		// Location_tutor4.
		Octopus_kraken kraken = Prefab("Location_tutor4", typeof(Ship), typeof(Octopus_kraken)).GetComponent<Octopus_kraken>();
		tut.Location_tutor4 = kraken.gameObject;
		// Me must be set before OwnParts uses it as the owner.
		kraken.Me = kraken.GetComponent<Ship>();
		kraken.Me.IsTower = true;
		OwnParts(kraken.Me, ship.GetComponent<Ship>().BoardingMAIN);
		kraken.gameObject.tag = "Ship";
		kraken.Me.Sys_config = "SYS_kraken";
		Elements(kraken, "Laps", 12);
		kraken.Attack = Object("Attack", kraken.gameObject).AddComponent<Telegraph>();
		kraken.Attack.WithDamage = true;
		// The kraken's attack deals 1500 inside radius 8, starting after 1 second, then every 0.5
		// seconds until 5 seconds.
		kraken.Attack.DmgCase = 1500;
		kraken.Attack.Radius = 8f;
		kraken.Attack.DmgStartAfterSec = 1f;
		kraken.Attack.DmgFrecSec = 0.5f;
		kraken.Attack.DmgEndAfterSec = 5f;
		kraken.Attack.DmdDestroyAfter = false;
		Object("H_Menu", canvas).AddComponent<H_Menu>();
		H_InterfacePresetup presetup = Object("InterfacePresetup", canvas).AddComponent<H_InterfacePresetup>();
		presetup.NewTutorial = tut.gameObject;
		// SetParent without the second argument keeps world position.
		trum.transform.SetParent(presetup.transform);
		// Runs last, so every window is fully built before each direct child of Windows (hold,
		// equip, crew) is hidden.
		for (int i = 0; i < windows.transform.childCount; i++) windows.transform.GetChild(i).gameObject.SetActive(false);
	}
}
