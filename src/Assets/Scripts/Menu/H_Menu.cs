/*
 * Starts a game session from the main menu, opens the in-game pause window and signs the player in
 * to the social platform. Start initialises Google Play Games and tries a login when the last one
 * succeeded or none was ever offered. It then waits one frame, calls MM_Play and switches its own
 * object off. MM_Play either goes into MM_PlayTutorial or sets a default difficulty and shows the
 * global map, passing a delegate that loads the chosen map and places the player ship. The static
 * flags WasAskTutor and WasAskDifficulty make those prompts happen once per run, and the pause
 * state is shared through H_Core.Pause.
 */
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class H_Menu : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened instance is the one other code reaches.
	/// </summary>
	public static H_Menu singletone = null;
	public GameObject Tutorial_Shine;
	public GameObject Menu = null;
	public GameObject Profile = null;
	public GameObject Play_btn = null;
    public GameObject Resume_btn = null;
    public GameObject Tutor_btn;
    public GameObject Credits_btn;
    public GameObject DecorStart_img, Decor1_img, Decor2_img, Decor3_img, Decor4_img, Decor5_img, DecorEnd_img;
    public GameObject UserMainUI;
	public BaseWindow SettingsMobile;
	
	private const string LastGCLoginSuccessKey = "LastGCLoginSuccess";
	/// <summary>
	/// Stored through PlayerPrefsExtra, so a successful sign-in is remembered across launches and
	/// makes Start log in again automatically; reads false when nothing has been stored yet.
	/// </summary>
	public bool LastGCLoginSuccess
	{
		get { return PlayerPrefsExtra.GetBool(LastGCLoginSuccessKey, false); }
		set { PlayerPrefsExtra.SetBool(LastGCLoginSuccessKey, value); }
	}
	
	/// <summary>
	/// Static and only ever set to true in this class, so once a prompt has been handled it is not
	/// shown again for the rest of the run.
	/// </summary>
	public static bool WasAskTutor = false;
	public static bool WasAskDifficulty = false;
    /// <summary>
    /// Does nothing while already paused. When camera rotation holds the cursor, the cursor is
    /// shown and confined or freed per the setting so the menu can be used, then the settings
    /// window is opened, pushed on the window stack, the game paused and saved.
    /// </summary>
    public void MM_CallMenu()
    {
        if (!H_Core.Pause)
        {
            if (H_camera.CurCamera.Rot_By_MouseMove_lock_cursor)
            {
                if (H_Settings.singletone.LockCursorInWindow.isOn)
                    Cursor.lockState = CursorLockMode.Confined;
                else
                    Cursor.lockState = CursorLockMode.None;
                H_input.Show_Cursor();
            }

            SettingsMobile.Open();
            GUIWindowsController.Instance.Push(SettingsMobile, true);
            MM_ResumeOrPause(true);
            H_Core.GLOBAL_SAVE(true, true, true, true);
        }
    }
    public void MM_Play()
    {
        // Not run here: it is handed to the global map as the callback fired after the player
        // picks a map; yaw 122 is written both to the transform and to Ship_RotationCurr360 so the
        // two agree.
        H_Core.H_delegate play_function = () =>
        {
            MapLoader.singletone.LOAD_MAP(NewGlobalMap.CurrentMapNumber);
            T_Core.MyShip.transform.position = new Vector3(0, 0, 0);
            Play_btn.SetActive(false);
            H_Core.Main_Gameplay = true;
            H_InterfacePresetup.singletone.StarterUserUI.SetActive(true);
            H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
            T_Core.MyShip.transform.rotation = Quaternion.Euler(0, 122, 0);
            T_Core.MyShip.Ship_RotationCurr360 = 122;
            Destroy(GameObject.Find("_MainMenuBG"));
        };

        // On the first call sets difficulty 1 as the default, saves and shows the map; every later
        // call goes straight to the map.
        H_Core.H_delegate askDifficulty = () =>
        {
            if (!WasAskDifficulty)
            {
                WasAskDifficulty = true;
                H_Core.H_delegate difficultyFunc_norm = () =>
                {
                    H_Settings.singletone.SetDifficulty(1f);
                    H_Core.GLOBAL_SAVE(true, false, false, false);
                    NewGlobalMap.singletone.ShowMap(true, play_function, false);
                };
                difficultyFunc_norm(); //по умолчанию выставляем норм
            }
            else
            {
                NewGlobalMap.singletone.ShowMap(true, play_function, false);
            }
        };

        // The tutorial route is taken only while the tutorial is enabled and its shooting step is
        // not yet done.
        if (H_Core.isTutorEnabled && !TUT.TUT_shooting)
        {
            WasAskTutor = true;
            MM_PlayTutorial();
        }
        else
        {
            askDifficulty();
        }
        Tutorial_Shine.SetActive(false);
    }
    /// <summary>
    /// Resets every tutorial flag, the step to 0 and the town entry counter, then saves, so the
    /// tutorial restarts from the beginning. Outside gameplay it shows the map with a callback that
    /// loads map 0 whatever is selected; during gameplay it reloads state through STRICT_LOAD
    /// instead.
    /// </summary>
    public void MM_PlayTutorial()
    {
        Tutorial_Shine.SetActive(false);
        TUT.TUT_shooting = false;
        TUT.TUT_team_main = false;
        TUT.TUT_team_toverna = false;
        TUT.TUT_team_upgrade = false;
        TUT.TUT_swimming = false;
        TUT.TUT_journal = false;
        TUT.TUT_market = false;
        TUT.step = 0;
        TownDetector.EnterCount = 0;
        H_Core.GLOBAL_SAVE(true, false, false, false);
        if (!H_Core.Main_Gameplay)
        {
            H_Core.H_delegate play_function = () =>
            {
                TUT.TUT_enabled = true;
                WasAskTutor = true;
                H_Core.GLOBAL_SAVE(true, false, false, false);
                H_Core.GLOBAL_LOAD(false, true, true, true);
                MapLoader.singletone.LOAD_MAP(0);
                T_Core.MyShip.transform.position = new Vector3(0, 0, 0);
                Play_btn.SetActive(false);
                Resume_btn.SetActive(true);
                H_Core.Main_Gameplay = true;
                H_InterfacePresetup.singletone.StarterUserUI.SetActive(true);
                H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
                T_Core.MyShip.transform.rotation = Quaternion.Euler(0, 122, 0);
                T_Core.MyShip.Ship_RotationCurr360 = 122;
                Destroy(GameObject.Find("_MainMenuBG"));
            };
            NewGlobalMap.singletone.ShowMap(true, play_function, false);
        }
        else
        {
            if (TUT.TUT_enabled)
            {
                H_Core.STRICT_LOAD(false, false);
                H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
            }
            else
            {
                H_Core.STRICT_LOAD(true, false);
            }
        }
    }

    /// <summary>
    /// If any ship has a MultiplayerName longer than one character, Pause is forced to false
    /// whatever set is. Otherwise Pause follows set and every Cloth component is disabled while
    /// paused and re-enabled on resume.
    /// </summary>
    public void MM_ResumeOrPause(bool set)
    {
        bool MyShipExists = false;
        for (int i = 0; i < Ship.ShipsArray.Length; i++)
        {
            if (Ship.ShipsArray[i].GetComponent<Ship>().MultiplayerName.Length > 1)
                MyShipExists = true;
        }

        if (MyShipExists)
        {
            H_Core.Pause = false;
        }
        else
        {
            H_Core.Pause = set;

            Object[] BBB = FindObjectsOfType(typeof(Cloth));
            Cloth q;
            for (int i = 0; i < BBB.Length; i++)
            {
                q = (Cloth)BBB[i];
                q.enabled = !set;
            }
        }

        // On resume the cursor is restored: hidden and locked when the camera rotates by mouse,
        // else confined or free per the window setting.
        if (!set)
        {
            if (H_camera.CurCamera.Rot_By_MouseMove_lock_cursor)
            {
                H_input.Hide_Cursor();
                Cursor.lockState = CursorLockMode.Locked;
            }
            else if (H_Settings.singletone.LockCursorInWindow.isOn)
                Cursor.lockState = CursorLockMode.Confined;
            else
                Cursor.lockState = CursorLockMode.None;
        }
    }

    public void MM_Exit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Re-enables interaction with the main UI only while the game is paused.
    /// </summary>
    public void CloseCredits()
    {
        if (H_Core.Pause)
            UserMainUI.GetComponent<CanvasGroup>().interactable = true;
    }
    void Awake()
    {
        singletone = this;
        transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);
        // With the tutorial disabled and a tutorial button present, that button and its decoration
        // are hidden, Credits takes its slot, Decor4 is widened to 258 and the end cap is placed
        // 15 units below Decor5 to close the gap.
        if (!H_Core.isTutorEnabled && Tutor_btn)
        {
            Decor4_img.GetComponent<RectTransform>().sizeDelta = new Vector2(258, Decor4_img.GetComponent<RectTransform>().sizeDelta.y);
            DecorEnd_img.transform.position = new Vector3(DecorEnd_img.transform.position.x, Decor5_img.transform.position.y - 15, DecorEnd_img.transform.position.z);
            Credits_btn.transform.position = Tutor_btn.transform.position;
            Tutor_btn.SetActive(false);
            Decor5_img.SetActive(false);
        }
    }

    IEnumerator Start()
    {
        Debug.Log("GPGS CreateConfig");

        PlayGamesClientConfiguration ClientConfiguration
                = new PlayGamesClientConfiguration.Builder().Build();

        Debug.Log("GPGS Init");
        PlayGamesPlatform.InitializeInstance(ClientConfiguration);

        Debug.Log("GPGS Activate");
        PlayGamesPlatform.Activate();

        // The offer flag is written after the attempt, so a first login that fails is not retried
        // on later launches unless one has succeeded.
        if (LastGCLoginSuccess || !PlayerPrefsExtra.GetBool("WasGCLoginOffer", false))
        {
            LoginInSocialNetwork();
            PlayerPrefsExtra.SetBool("WasGCLoginOffer", true);
        }
        // After one frame the game is started directly and the menu object switched off, so Update
        // stops running.
        yield return null;
        MM_Play();
        gameObject.SetActive(false);
    }
    void Update()
    {
        // Hides the tutorial highlight once the tutorial has been requested.
        if (WasAskTutor && Tutorial_Shine.activeSelf)
        {
            Tutorial_Shine.SetActive(false);
        }
    }

    /// <summary>
    /// The result of Authenticate is saved into LastGCLoginSuccess; on success the platform user
    /// name is shown in the profile, and the optional callback receives the same flag.
    /// </summary>
    public void LoginInSocialNetwork(System.Action<bool> callback = null)
    {
        Debug.Log("Social login");

        Social.localUser.Authenticate((bool success) =>
        {
            Debug.Log("Social login success " + success.ToString());
            LastGCLoginSuccess = success;
            if (success)
            {
                H_profile.singletone.PlayName.text = Social.localUser.userName;
            }

            if (callback != null)
                callback(success);
        });
    }
}
