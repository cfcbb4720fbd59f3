/*
 * Aims the main directional light from two angles in radians, flashes the light, fog, skybox tint
 * and ambient colour for a while, and runs debug cheats from UI controls or keys. Awake stores the
 * static Singletoon, finds "MainDirectionLight" and calls SetLightPos once, so dirmain is set
 * before any later SetLightPos call or LateUpdate. SetLightPos turns the angles into LightPos, a
 * 70-unit offset, and LateUpdate keeps the light at the camera's ground point plus that offset
 * every frame. While the Flashlight timer runs, LateUpdate adds a flicker colour to the Was_* base
 * colours, and it writes those colours back when the timer ends, so they must hold the base
 * colours before a flash starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class WeatherController : MonoBehaviour 
{
	/// <summary>
	/// Cheat 10 compares this text with each Tovar's _ID; the amount field below must parse as an
	/// int or nothing is added.
	/// </summary>
	[SerializeField] private InputField chTovarId;
	[SerializeField] private InputField chTovarAmount;

	public static float WEA_PrecissinOffset = 1.0f;
	public static float WEA_FireTime = 6.0f;

	/// <summary>
	/// Both angles are in radians, since SetLightPos feeds them to Mathf.Sin and Mathf.Cos; Awake
	/// overwrites them with 0.7 and 0.25.
	/// </summary>
	public static float Light_RotZ = 0.5f;
	public static float Light_RotX = 0.05f; // sun height

	/// <summary>
	/// True while the free camera from the C key is active; LateUpdate then reapplies its settings
	/// every frame.
	/// </summary>
	private bool CamFixY = false;

	public static WeatherController Singletoon;

	public static Light dirmain;

	public Material CurrentSkyBoxMaterial;

	public Material[] SkyBoxMaterialTextures;
	public static Color Was_LightGamma;
	public static Color Was_FogGamma;
	public static Color Was_ShadowsGamma;
	/// <summary>
	/// Seconds of flash left; any value above zero means a flash is running.
	/// </summary>
	private static float Flashlight = 0;
	/// <summary>
	/// Seconds until the flicker colour is rolled again.
	/// </summary>
	private static float FlashMicroTimer = 0;
	private static Color FlashColorAddon;
	private static float FlashFadingAndRandomizing;

	/// <summary>
	/// Light offset from the camera's ground point; it always has length 70 because its direction
	/// is a unit vector.
	/// </summary>
	public static Vector3 LightPos;
	private static Transform Camerapos;
	private float IOScheatTimer;

	/// <summary>
	/// Only sets the flash length, e.g. FlashLight(0.5f, 1f) flashes for 0.5 to 1 s; a zero micro
	/// timer makes the first LateUpdate roll a flicker colour at once.
	/// </summary>
	public static void FlashLight(float PowerMin, float PowerMax)
	{
		Flashlight = Random.Range(PowerMin,PowerMax);
		FlashMicroTimer = 0;
	}

	/// <summary>
	/// Example for Awake's (0.7, 0.25): h = cos 0.25 ≈ 0.969, so LightPos ≈ (-0.644·0.969, 0.247,
	/// 0.765·0.969)·70 ≈ (-43.7, 17.3, 51.9).
	/// </summary>
	public static void SetLightPos(float rotZ_PI, float rotX_PI)
	{
		Light_RotZ = rotZ_PI;
		// The bokeh effect receives the azimuth negated and in degrees.
		BokehDirt.Light_RotZ_For_Bokeh = -Light_RotZ * Mathf.Rad2Deg;
		Light_RotX = rotX_PI;
		float h = Mathf.Cos(rotX_PI);
		float _newY = LightPos.y * 0.15f - 0.5f;
		_newY = Mathf.Clamp01(_newY);
		dirmain.shadows = LightShadows.None;

		LightPos = new Vector3(-Mathf.Sin(rotZ_PI)*h,Mathf.Sin(rotX_PI),Mathf.Cos(rotZ_PI)*h) * 70f;
		// Looking along -LightPos makes the light shine from its offset back toward the camera
		// point where LateUpdate places it.
		dirmain.transform.rotation = Quaternion.LookRotation(-LightPos);

		// The first skybox child turns about Y by the negated azimuth plus 0.03 rad, converted to
		// degrees: for 0.7 that is about -38.4°.
		Events.Singletone.SkyBoxTranform.GetChild(0).transform.rotation =  Quaternion.Euler(0f, (-Light_RotZ + 0.03f) / H_math.PI * 180f, 0) ;
		Vector3 sunpos = Events.Singletone.SkyBoxTranform.GetChild(0).transform.position;
		// The Y position is flattened to zero after the rotation.
		sunpos.y = 0;
		Events.Singletone.SkyBoxTranform.GetChild(0).transform.position = sunpos;
	}
	private void Awake()
	{
		Singletoon = this;
		transform.position = Vector3.zero;
		dirmain = GameObject.Find("MainDirectionLight").GetComponent<Light>();
		SetLightPos(0.7f,0.25f);
	}

	/// <summary>
	/// Ids 0 to 11 have actions; any other id does nothing.
	/// </summary>
	public void RunCheat(int cheatID)
	{
		switch(cheatID)
		{
		case 0:
			// Every object tagged "Ship" that is not the player's own ship takes damage.
			foreach (GameObject shipObject in GameObject.FindGameObjectsWithTag("Ship")) {
				Ship ship = shipObject.GetComponent<Ship>();
				if (ship.is_Me == false)
				{
					ship.DamageShip(100, 250, 140, 0, true, true);
				}
			}
			break;
		case 1:
			// Faction indexes 0 and 2 to 8 are changed; index 1 is not.
			Fractions.ChangeFrac2Player(0,200);
			Fractions.ChangeFrac2Player(2,200);
			Fractions.ChangeFrac2Player(3,200);
			Fractions.ChangeFrac2Player(4,200);
			Fractions.ChangeFrac2Player(5,200);
			Fractions.ChangeFrac2Player(6,200);
			Fractions.ChangeFrac2Player(7,200);
			Fractions.ChangeFrac2Player(8,200);
			break;
		case 2:
			T_Core.HEAL_SHIP();
			T_Core.HEAL_SHIP();
			T_Core.HEAL_SHIP();
			T_Core.HEAL_SHIP();
			break;
		case 3:
			ConfigPanel.ChangePiastr(10000);
			break;
		case 4:
			T_Core.MyShip.DamageShip(150, 350, 450, 0, true);
			break;
		case 5:
			IOScheatTimer = 20;
			NEW_UI_aditional.singletne.gameObject.SetActive(!NEW_UI_aditional.singletne.gameObject.activeSelf);
			// Each notify object is set to the UI panel's new visibility, so the two stay in step.
			for (int i = 0; i < H_Notify.singletone.Notify.Length; i++) H_Notify.singletone.Notify[i].gameObject.SetActive(NEW_UI_aditional.singletne.gameObject.activeSelf);
			break;
		case 6:
			// Toggles speed: below 0.5 it returns to 1, otherwise it drops to 0.07.
			if (H_Core.UserSlowMo < 0.5f) 
			{
				H_Core.SetSlowMo(1f);
			}
			else
			{
				H_Core.SetSlowMo(0.07f);
			}
			break;
		case 7:
			H_Menu.singletone.MM_PlayTutorial();
			Settings_mobile.singletone.Close();
			Settings_mobile.singletone.Close_btn.SetActive(false);
			H_Settings.singletone.CloseSettings();
			break;
		case 8:
			NEW_UI_aditional.singletne.UI_RateMeDialog.WasRate = false;
			break;
		case 9:
			// Only in town: gathers every TowarsList child that has a Tovar and replaces the town
			// sale list with them.
			if (Events.InTown == true)
			{
				List<Tovar> _sale_list = new List<Tovar>();
				for (int i = 0; i < ConfigPanel.Singleton.TowarsList.childCount; i++)
				{
					Tovar _t = ConfigPanel.Singleton.TowarsList.GetChild(i).GetComponent<Tovar>();
					if (_t)
						_sale_list.Add(_t);
				}
				
				Events.InTown_sale_list = _sale_list.ToArray();
			}
			break;
		case 10:
			var _id = chTovarId.text;
			var t = ConfigPanel.Singleton.TowarsList.GetComponentsInChildren<Tovar>();
			// The first Tovar whose _ID equals the typed text is chosen; with no match, or a
			// non-integer amount, nothing is added.
			var tovar = System.Array.Find(t, (_t) => _t._ID.Equals(_id));
			int count;
			if (tovar && int.TryParse(chTovarAmount.text, out count))
				ConfigPanel.AddTovarUNIVERSAL(tovar._SysIndex, count, 0);

			break;
		case 11:
			H_Achieves.UnlockAchieve(eAchieve.LiverAnurser, true);
			break;
		}
	}

	/// <summary>
	/// When on, creates an FPS object that survives scene loads, but only if none exists; when off,
	/// destroys the one found.
	/// </summary>
	public void CheatShowFPSValueChanged(bool isOn)
	{
		HUDFPS fpsHUD = FindObjectOfType<HUDFPS>();
		if(isOn && fpsHUD == null)
		{
			GameObject go = new GameObject(typeof(HUDFPS).GetType().Name);
			go.AddComponent<HUDFPS>();
			DontDestroyOnLoad(go);
		}
		else if(!isOn && fpsHUD != null)
		{
			Destroy(fpsHUD.gameObject);
		}
	}

	Coroutine cheatTimeCoroutine;
	public void CheatTimeOnEndEdit(string value)
	{
		// Stopping the old coroutine first leaves at most one pinning DayProc; text that fails to
		// parse just stops the pin.
		if(cheatTimeCoroutine != null)
		{
			StopCoroutine(cheatTimeCoroutine);
		}

		float time;
		if(float.TryParse(value, out time))
		{
			cheatTimeCoroutine = StartCoroutine(CheatTimeCoroutine(time));
		}
	}

	/// <summary>
	/// Writes DayProc every frame without end, overriding any other writer until StopCoroutine is
	/// called.
	/// </summary>
	IEnumerator CheatTimeCoroutine(float time)
	{
		while(true)
		{
			NewGlobalMap.DayProc = time;
			yield return null;
		}
	}

	void LateUpdate()
	{
		// Dir light sets on camera
		Vector3 camPos = H_camera.CurCamera.transform.position;
		// Y is zeroed so the light's height comes only from LightPos.
		camPos.y = 0;
		dirmain.transform.position = camPos + LightPos;
		if (Flashlight > 0f)
		{
			Flashlight -= Time.deltaTime;
			// When the timer runs out, the saved base colours are restored.
			if (Flashlight <= 0f)
			{
				dirmain.color = Was_LightGamma;
				RenderSettings.fogColor = Was_FogGamma;
				CurrentSkyBoxMaterial.SetColor("_Tint", Was_FogGamma);
				RenderSettings.ambientLight = Was_ShadowsGamma;
			}
			else
			{
				FlashMicroTimer -= Time.deltaTime;
				if (FlashMicroTimer < 0f)
				{
					// A new flicker every 0.02 to 0.07 s, with strength from 0.2 to 2.5 times the
					// time left: at 1.0 s left that is 0.2 to 2.5, and any roll above 2 is
					// replaced by 1.7 to 2.
					FlashMicroTimer = Random.Range(0.02f, 0.07f);
					FlashFadingAndRandomizing = Random.Range(Flashlight*0.2f, Flashlight*2.5f);
					if (FlashFadingAndRandomizing > 2f) FlashFadingAndRandomizing = Random.Range(1.7f, 2f);
					FlashColorAddon = new Color(FlashFadingAndRandomizing*0.9f, FlashFadingAndRandomizing*0.95f, FlashFadingAndRandomizing, 1f);
				}
				dirmain.color = Was_LightGamma + FlashColorAddon;
				// Fog and skybox tint get 20% of the flicker colour, ambient light 40%.
				RenderSettings.fogColor = Was_FogGamma + FlashColorAddon * 0.2f;
				CurrentSkyBoxMaterial.SetColor("_Tint", Was_FogGamma + FlashColorAddon * 0.2f);
				RenderSettings.ambientLight = Was_ShadowsGamma + FlashColorAddon * 0.4f;
			}
		}

		

		// CHEAT KEYS:
		if (H_Core.CHEATS == true && H_Network.singletone.MAIN_List.activeInHierarchy == false && H_Network.singletone.NewChatInput.gameObject.activeSelf == false)
		{
			// Keys are read only when cheats are on and the network list and chat input are
			// closed, so typing into them fires no cheats.
			if (Input.GetKeyDown(KeyCode.K))
			{
				RunCheat(0);
			}
			// GetKey rather than GetKeyDown, so this repeats every frame the key is held.
			if (Input.GetKey(KeyCode.F))	// resource
			{
				RunCheat(1);
			}
			if (Input.GetKeyDown(KeyCode.H))	// repair
			{
				RunCheat(2);
			}
			if (Input.GetKeyDown(KeyCode.B))	// time-slow
			{
				// Unlike cheat 6, this toggle depends on whether the extra UI panel is shown.
				if (NEW_UI_aditional.singletne.gameObject.activeSelf == true)
				{
					H_Core.SetSlowMo(1f);
				} 
				else
				{
					H_Core.SetSlowMo(0.5f);
				}
			}
			if (Input.GetKeyDown(KeyCode.C))	// camera
			{
				// Switches to the free camera centred on the ship's x and z only from the enabled
				// main camera with the map closed; any other state goes back to the main camera.
				if (Auto_camera.singletone.MainCamera.enabled == true && NewGlobalMap.MapShowed == false)
				{
					CamFixY = true;
					H_camera.ChangeCamera("FreeCamera");
					H_camera.CurCamera.PaningX = T_Core.MyShip.transform.position.x;
					H_camera.CurCamera.PaningZ = T_Core.MyShip.transform.position.z;
				} 
				else
				{
					H_camera.ChangeCamera("H_Camera_Main");
					CamFixY = false;
				}

			}
			if (CamFixY == true)
			{
				H_camera.CurCamera.Smooth_Camera_Paning = true;
				H_camera.CurCamera.PaningY = 0.32f;
				Auto_camera.FirstPerson = false;
				H_camera.CurCamera.Set3Dsettings();
			}
			if (Input.GetKeyDown(KeyCode.P))	// add piastr
			{
				RunCheat(3);
			}
			if (Input.GetKeyDown(KeyCode.L))	// self-damage
			{
				RunCheat(4);
			}
		}
	}
}
