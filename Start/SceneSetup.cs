using System;
using UnityEngine;
using UnityEngine.UI;

// The scenes of the game as the Unity editor would have saved them: which objects hold which components, in the
// order their Awakes need, and the scene data a job needs (one plain line each). The start and the tests use it.
public static class SceneSetup
{
	static bool registered;

	public static void Register()
	{
		if (registered) return;
		registered = true;
		Player.RegisterScene(0, LogoScene);
		Player.RegisterScene(1, GameScene);
	}

	// Boots like the player: the logo scene, then frames until the game scene has settled at its menu.
	public static void Boot()
	{
		Register();
		Player.LoadScene(0);
		for (int i = 0; i < 5000 && Player.CurrentScene != 1; i++) Player.Frame();
		Player.Frames(100);
	}

	static GameObject Object(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		return go;
	}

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

	// Scene 0: the logos (H_logos) over the black screen (H_blackScreen).
	static void LogoScene()
	{
		GameObject canvas = Object("Canvas");
		H_blackScreen black = Object("BlackScreen", canvas).AddComponent<H_blackScreen>();
		black.MyRender = black.gameObject.AddComponent<Image>();
		H_logos logos = Object("Logos", canvas).AddComponent<H_logos>();
		logos.antibag = black;
		logos.logos = Objects("Logo", 2, false);
		typeof(H_logos).GetField("android_logos", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(logos, Objects("AndroidLogo", 2, false));
	}

	// Scene 1: the game, with the menu and every manager that the code reaches through a singleton.
	static void GameScene()
	{
		Object("MainDirectionLight").AddComponent<Light>();
		GameObject managers = Object("Managers");
		ConfigPanel config = Object("ConfigPanel", managers).AddComponent<ConfigPanel>();
		H_Localization localization = Object("Localization", managers).AddComponent<H_Localization>();
		H_Core core = Object("H_Core", managers).AddComponent<H_Core>();
		core.linker = localization;
		Object("T_Core", managers).AddComponent<T_Core>();
		Object("Events", managers).AddComponent<Events>();
		Object("NewControlling", managers).AddComponent<NewControlling>();
		Object("MapLoader", managers).AddComponent<MapLoader>();
		Object("Location_Load", managers).AddComponent<Location_Load>();
		Object("ShipListLoader", managers).AddComponent<ShipListLoader>();
		Object("TowarStartSetup_Load", managers).AddComponent<TowarStartSetup_Load>();
		Object("WeatherController", managers).AddComponent<WeatherController>();
		Object("H_Achieves", managers).AddComponent<H_Achieves>();
		Object("H_Sound_Music", managers).AddComponent<H_Sound_Music>();
		Object("New_Event_Loader", managers).AddComponent<New_Event_Loader>();

		GameObject canvas = Object("Canvas");
		Object("NEW_UI_aditional", canvas).AddComponent<NEW_UI_aditional>();
		Object("H_Settings", canvas).AddComponent<H_Settings>();
		Object("Settings_mobile", canvas).AddComponent<Settings_mobile>();
		Object("H_profile", canvas).AddComponent<H_profile>();
		Object("H_Message", canvas).AddComponent<H_Message>();
		Object("H_Notify", canvas).AddComponent<H_Notify>();
		Object("GUIWindowsController", canvas).AddComponent<GUIWindowsController>();
		Object("QWEST_window", canvas).AddComponent<QWEST_window>();
		Object("M_Event_ResultWin", canvas).AddComponent<M_Event_ResultWin>();
		Object("Journal", canvas).AddComponent<Journal>();
		Object("Skills", canvas).AddComponent<Skills>();
		Object("UI_Hold", canvas).AddComponent<UI_Hold>();
		Object("UI_Equip", canvas).AddComponent<UI_Equip>();
		Object("Services_Repair", canvas).AddComponent<Services_Repair>();
		Object("Team_managment_new", canvas).AddComponent<Team_managment_new>();
		Object("Monetiz", canvas).AddComponent<Monetiz>();
		Object("H_Network", canvas).AddComponent<H_Network>();
		Object("TUT", canvas).AddComponent<TUT>();
		Object("H_Menu", canvas).AddComponent<H_Menu>();
		Object("InterfacePresetup", canvas).AddComponent<H_InterfacePresetup>();
	}
}
