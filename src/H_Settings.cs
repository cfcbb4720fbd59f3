/*
 * Backs a settings window whose public methods are UI callbacks. They push toggle and slider
 * values into static state on H_camera, H_input, QualitySettings and the audio system, and
 * ResetSettingsState reads that state back into the controls. Awake fills the static achievement
 * buffer and sets singletone; Start sets camera smoothing, builds four resolution presets from the
 * display size and reapplies the stored preset without asking. Key rebinding works as a small
 * state machine: ListenKey records a slot and enables the component, Update waits for a key or a
 * cancel, then disables it again. Resolution changes and save resets go through H_Message dialogs.
 */
#region

using UnityEngine;
using UnityEngine.UI;
using UI = UnityEngine.UI;
#endregion

public class H_Settings : MonoBehaviour
{
	public GameObject SettingsWindow;

	public UI.Toggle TV3D_render;
	
	public int[] KeysArray;
	public UnityEngine.UI.Text[] KeyTitle;
	public static H_Settings singletone;
	public UnityEngine.UI.Toggle[] AA;
  public UnityEngine.UI.Toggle[] Lang;
	public UnityEngine.UI.Toggle[] Resol;
  public AudioClip SoundTest;

  public Slider Snd;
	public Slider Mus;
	public Slider Cam;
	public Slider CamCinemat;
  public Slider MapSpd;
	public Slider EyeDst;
	public Slider AddDepth;
	public Slider UIsize;
	public Toggle Wheel;
	public Toggle InvX;
	public Toggle InvY;
	public Toggle InvZoom;
	public Toggle Autoshoot;
	public Toggle ClickToSwim;
	public Toggle CamFallow;
	public Toggle TouchCntrl;
	public Toggle LockCursorInWindow;
	public UnityEngine.UI.Toggle[] WaterQ;
  public UnityEngine.UI.Toggle[] Difficult;

  public GameObject ResetSaves_btn;
  public static int_z[] saveAchieves = new int_z[30];

	/// <summary>
	/// One toggle drives both stereo mode and its vertical split. The eye-distance and depth
	/// sliders can only be used while stereo is on.
	/// </summary>
	public void SetTV3D_render() {
    H_camera.Stereo3D = TV3D_render.isOn;
		H_camera.Stereo3D_splitVertical = TV3D_render.isOn;

    if (H_camera.CurCamera != null) 
      H_camera.CurCamera.ResetStereo3D();

    EyeDst.interactable = H_camera.Stereo3D;
    AddDepth.interactable = H_camera.Stereo3D;
	}

  public void CloseSettings ()
  {
      H_Core.GLOBAL_SAVE (true, false, false, false);
  }

  public void ChangeUIsize ()
  {
    H_UI_Resizer.singletone.CallFixedUpdate ();
  }

  public void SetEyeDst ()
  {// Stereo3D_eyeDst
		H_camera.Stereo3D_eyeDst = EyeDst.value;
    if (H_camera.CurCamera != null)
		H_camera.CurCamera.Set3Dsettings ();
	}

  public void SetAddDepth ()
  {// Stereo3D_depth
  {
			H_camera.Stereo3D_depth = AddDepth.value;
			if (H_camera.CurCamera != null)
				H_camera.CurCamera.Set3Dsettings ();
		}
	}

  /// <summary>
  /// -1 means no key rebind is pending; otherwise it is the index into KeysArray and KeyTitle.
  /// </summary>
  private int listenKey = -1;

	public void ListenKey(int index)
	{
		listenKey = index;
		KeyTitle [listenKey].text = "?";
		// Update runs only while the component is enabled, so enabling it here starts listening
		// for a key.
		this.enabled = true;
	}

  public void PlaySoundTest ()
  {
    H_Sound_Music.PlayClipAt(SoundTest, Vector3.zero);
  }

  public void ResetSaves()
	{
		// Current achievement values are copied into saveAchieves before the question is shown,
		// whichever answer is given.
		for (int i =0 ; i < H_Settings.saveAchieves.Length; i++)
		{
			H_Settings.saveAchieves[i].Set(H_Achieves.AchValue[i].Get());
		}
		H_Message.ShowMessage("reset_question", "yes", "no", ConfirmReset);
    }

	void ConfirmReset(int button)
	{
		// Only button index 0 closes the window and reloads; any other answer leaves everything as
		// it is.
		if (button == 0)
		{
			GUIWindowsController.Instance.CloseAndPop();
			H_Core.STRICT_LOAD (false, true);
		}
	}


	public void SetCamFallow()
  {
  }

  public void SetAutoshoot()
  {
  }

  public void SetMouseMoveCam()
  {
    // Mouse-move rotation is switched off on both cameras and the cursor is shown; only the cursor
    // confinement follows LockCursorInWindow.
    H_input.MouseMoveCam_ON = false;
    singletone.zoomCam.Rot_By_MouseMove = false;
    singletone.zoomCam.Rot_By_MouseMove_lock_cursor = false;

    singletone.mainCam.Rot_By_MouseMove = false;
    singletone.mainCam.Rot_By_MouseMove_lock_cursor = false;

    H_input.Show_Cursor ();
    if (singletone.LockCursorInWindow.isOn)
		{
			Cursor.lockState = CursorLockMode.Confined;
		} else
		{
			Cursor.lockState = CursorLockMode.None;
		}
  }

  public void SetMouseSwim ()
  {

  }

  public void SetTouchControl ()
  {

  }

  public void SetInvX()
  {
  }
  public void SetInvY()
  {
  }
  public void SetWaterQ(int q)
  {
		// Levels 0 and 1 use the mobile water object at that quality. Any other level uses the PC
		// object at quality 1 and records WaterQuality 2. H_input.WaterQuality is not updated for
		// levels 0 and 1.
		if (q == 0 || q == 1)
		{
			T_Core.MySelf.SingletoneMobile.ChangeQuality(q);
			T_Core.MySelf.SingletonePC.gameObject.SetActive(false);
			T_Core.MySelf.SingletoneMobile.gameObject.SetActive(true);
		} else
		{
			T_Core.MySelf.SingletonePC.ChangeQuality(1);
			H_input.WaterQuality = 2;
			T_Core.MySelf.SingletonePC.gameObject.SetActive(true);
			T_Core.MySelf.SingletoneMobile.gameObject.SetActive(false);
		}
  }
  public void SetDifficulty(float diff)
  {
     // ResetSettingsState maps this back by thresholds: 0.65 or below is the first toggle, exactly
     // 1 is the second, 1.35 or above is the third. A value such as 0.8 turns all three off.
     H_input.Difficulty = diff;
  }
  public GameObject WheelInGame;
  public void SetWheel()
  {
		if (Wheel.isOn)
		{
			WheelInGame.SetActive(true);
		} else
		{
			WheelInGame.SetActive(false);
		}
  }
  public void SetInvZoom()
  {
  }

  public void SetAA(int aa)
  {
    // Only 0, 2 and 4 are recognised by ResetSettingsState; any other level leaves the AA toggles
    // unchanged.
    QualitySettings.antiAliasing = aa;
  }

  public static int Resolution_Count = 0;
  /// <summary>
  /// There is room for eight presets, but Start fills only indices 0–3.
  /// </summary>
  public static int[] Resolution_List_W = new int[8];
  public static int[] Resolution_List_H = new int[8];

  public const  string SelectedResolutionKey = "resolSelected";

  public void SetResolution(int number)
    {
      SetResolution(number, true);
    }

    public void SetResolution(int number, bool showConfirmation)
    {
        // Yes applies the preset, keeping the current fullscreen state, and stores its index. No
        // only sets the dropdown back to the stored index, which defaults to 0.
        H_Core.H_delegate ifYes = new H_Core.H_delegate(() =>
        {
            Screen.SetResolution(Resolution_List_W[number], Resolution_List_H[number], Screen.fullScreen);
            PlayerPrefs.SetInt(SelectedResolutionKey, number);
        });
        H_Core.H_delegate ifNo = new H_Core.H_delegate(() =>
        {
            Settings_mobile.singletone.Resolution.value = PlayerPrefs.GetInt(SelectedResolutionKey, 0);
        });
        // Without confirmation the preset applies at once; Start relies on this to restore the
        // saved choice silently.
        if (showConfirmation)
            H_Message.ShowMessage("resolution_change", "yes", "no", ifYes, ifNo);
        else
            ifYes();
    }

  public void SetCamSens()
  {

  }

  public void SetCamCinemat()
  {
  }

  public void SetMapSpeed()
  {
  }

	public static float VolumeSnd;
	public static float VolumeMus;

  public void SetGlobalVolumeGame()
  {
    // Sound volume is on or off: the toggle gives 1 or 0, which is written to the slider, the
    // AudioListener and VolumeSnd.
    Snd.value = Settings_mobile.singletone.SndToggle.isOn ? 1 : 0;
    AudioListener.volume = Snd.value;
    VolumeSnd = Snd.value;
  }

  public void SetLockCursor ()
		{
    // Only None and Confined are swapped; any other lock state is left untouched.
    if (LockCursorInWindow.isOn)
			{
			if (Cursor.lockState == CursorLockMode.None)
				{
				Cursor.lockState = CursorLockMode.Confined;
				}
    } else
			{
			if (Cursor.lockState == CursorLockMode.Confined)
				{
				Cursor.lockState = CursorLockMode.None;
				}
			}
		}

  public void SetGlobalVolumeMusic()
  {
    // Music is also on or off. Only tracks that are playing change volume at once; H_Sound_Music
    // fades the selected track toward VolumeMus on its own.
    Mus.value = Settings_mobile.singletone.MusToggle.isOn ? 1 : 0;
		VolumeMus = Mus.value;

    if(H_Sound_Music.singletone!=null)
		for (int i = 0; i < H_Sound_Music.singletone.AllTracks.Length;i++)
		{
			if (H_Sound_Music.singletone.AllTracks[i].isPlaying)
				H_Sound_Music.singletone.AllTracks[i].volume = Mus.value;
		}
  }

  public H_camera zoomCam, mainCam;

  public void ResetSettingsState ()
	{
    if (QualitySettings.antiAliasing == 0) AA[0].isOn = true;
    if (QualitySettings.antiAliasing == 2) AA[1].isOn = true;
    if (QualitySettings.antiAliasing == 4) AA[2].isOn = true;

    for (int i = 0; i < WaterQ.Length; i++)
    {
      WaterQ[i].isOn = i == H_input.WaterQuality;
    }

    Wheel.isOn = WheelInGame.activeSelf;



    Difficult[0].isOn = H_input.Difficulty <= 0.65f;
    Difficult[1].isOn = H_input.Difficulty == 1;
    Difficult[2].isOn = H_input.Difficulty >= 1.35f;

    // The lock-cursor toggle is always hidden here, whatever its state.
    LockCursorInWindow.gameObject.SetActive(false);

		for (int i = 0; i < Lang.Length; i++)
			{
			Lang[i].isOn = H_Localization.LANG == i;
			}
		}

  public H_camera cam_main;
  public  H_camera cam_zoom;
  public H_camera cam_map;

  void Start ()
  {
		cam_main.SmoothPowerPanMin0 = 1;
		cam_main.SmoothPowerRotMin0 = 1;

		cam_zoom.SmoothPowerPanMin0 = 1;
		cam_zoom.SmoothPowerRotMin0 = 1;
		cam_map.SmoothPowerPanMin0 = 1;
		cam_map.SmoothPowerRotMin0 = 1;
		// All resolution toggles are hidden first, including index 8, so Resol needs at least nine
		// entries.
		for (int i = 0; i < Resol.Length; i++)
		{
			Resol[i].gameObject.SetActive(false);
		}
		Resol[8].gameObject.SetActive(false);

    // The presets are 100%, 80%, 65% and 50% of the display size; a 1920x1080 display gives
    // 1920x1080, 1536x864, 1248x702 and 960x540.
    Resolution_List_W[0] = Display.main.systemWidth;
    Resolution_List_H[0] = Display.main.systemHeight;
    Resol[0].gameObject.SetActive(true);

		Resolution_List_W[1] = Mathf.RoundToInt(Display.main.systemWidth * 0.8f);
		Resolution_List_H[1] = Mathf.RoundToInt(Display.main.systemHeight * 0.8f);
    Resol[1].gameObject.SetActive(true);

		Resolution_List_W[2] = Mathf.RoundToInt(Display.main.systemWidth * 0.65f);
		Resolution_List_H[2] = Mathf.RoundToInt(Display.main.systemHeight * 0.65f);
    Resol[2].gameObject.SetActive(true);

		Resolution_List_W[3] = Mathf.RoundToInt(Display.main.systemWidth * 0.5f);
		Resolution_List_H[3] = Mathf.RoundToInt(Display.main.systemHeight * 0.5f);
    Resol[3].gameObject.SetActive(true);
    Resolution_Count = 4;
		
		for (int i = 0; i < 4;i++)
		{
			// Each label is the toggle's second child and reads as width x height.
			Resol[i].transform.GetChild (1).GetComponent<UnityEngine.UI.Text> ().text = Resolution_List_W[i].ToString() + " x "+ Resolution_List_H[i].ToString();
    }
        // The saved preset index, defaulting to 0, is applied without a dialog before the controls
        // are synced to the current state.
        int selectedResolution = PlayerPrefs.GetInt(SelectedResolutionKey, 0);
        SetResolution(selectedResolution, false);

    ResetSettingsState ();
  }

  void Awake ()
  {
    // Array elements start as null, so all 30 must exist before ResetSaves calls Set on them.
    for (int i = 0; i < H_Settings.saveAchieves.Length; i++)
    {
      H_Settings.saveAchieves[i] = new int_z(0, string.Empty);
    }
    singletone = this;
     
	 if (TouchCntrl != null)
		 TouchCntrl.gameObject.SetActive(false);

    singletone.UIsize.minValue = -400;

	  // A vSyncCount of 2 waits for every second vertical blank, so a 60 Hz display runs at up to
	  // 30 frames per second.
	  if (QualitySettings.vSyncCount != 2)
		  QualitySettings.vSyncCount = 2;
   
  }

  KeyCode FetchKey()
  {
    // Integers from 0 up to the number of KeyCode names are tested first, then 350 to 428. A hit
    // in the second range replaces one from the first, and None is returned when no key is held.
    int enumLength = System.Enum.GetNames(typeof(KeyCode)).Length;
    KeyCode vKey = (KeyCode)0;
    for (int vKeyCode = 0; vKeyCode < enumLength; vKeyCode++)
    {
      if (Input.GetKey((KeyCode)vKeyCode))
      {
        vKey = (KeyCode)vKeyCode;
        break;
      }
    }
    for (int vKeyCode = 350; vKeyCode < 429; vKeyCode++)
    {
      if (Input.GetKey((KeyCode)vKeyCode))
      { 
        vKey = (KeyCode)vKeyCode;
        break;
      }
    }

    return vKey;
  }

  void Update ()
  {
    // If we are currently waiting for a key to be pressed...
    if (listenKey != -1)
    {
      // Return or Escape cancels the rebind: the label shows the stored binding again and
      // KeysArray is unchanged, so neither key can be bound here.
      if (Input.GetKey((KeyCode)KeyCode.Return) || Input.GetKey((KeyCode)KeyCode.Escape))
      {
        KeyTitle[listenKey].text = ((KeyCode)KeysArray[listenKey]).ToString();
        listenKey = -1;
        this.enabled = false;
      }
      else
      {
        KeyCode vKey = FetchKey();
        if (vKey != KeyCode.None)
        {
          // Bindings are stored as the integer value of the KeyCode.
          KeysArray[listenKey] = (int)vKey;
          KeyTitle[listenKey].text = vKey.ToString();
          listenKey = -1;
          this.enabled = false;
        }
      }
    }
  }

  public void ShowControlls()
  {
    for (int i = 0; i < KeysArray.Length; i++)
    {
      KeyTitle[i].text = ((KeyCode)KeysArray[i]).ToString();
    }
  }
  public void SaveControls(bool save)
  {
    // Any pending rebind ends and the component stops updating; the save argument is not read.
    listenKey = -1;
    this.enabled = false;
  }

  public void SetVisResetSaves()
  {
    ResetSaves_btn.SetActive(true); 
  }
}
