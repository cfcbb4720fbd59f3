/*
 * Runs the startup splash sequence: it first gets Android storage permission, then cycles logos
 * behind a fading black overlay, then loads scene 1 asynchronously. Start swaps the logo set for
 * android_logos and calls RequestPermission. Every branch of the permission dialogs ends in
 * BeginSplashScreens, or loops back through OnSecondMessageAnswered until permission is granted.
 * BeginSplashScreens checks the expansion file and starts a chain of LeanTween callbacks,
 * onFadeInComplete and onFadeOutComplete, that advances currentLogo. Update only mirrors the
 * scene-load progress onto the slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class H_logos : MonoBehaviour
{
	int Logos;
	float show_Logos;
	public float Show_Logo_Time;
	public Slider LoadtingPbar;
	
	public GameObject[] logos;


    [SerializeField]
    private GameObject[] android_logos;

    public H_blackScreen antibag;

	H_Core.H_delegate ToMainMenu;
	AsyncOperation loadOp;
	
	private void Start()
	{
		// Logos is not assigned before this line, so its default 0 activates the first logo in the
		// inspector-set array.
		logos[Logos].SetActive (true);
	
		H_blackScreen.singletone=antibag;
	    antibag.gameObject.SetActive (true);
	    // The overlay object stays active but its component is disabled until the scene load
	    // starts.
	    antibag.enabled = false;

		// Called only after the last logo. It shows the progress bar and starts the async load,
		// whose operation Update polls.
		ToMainMenu = delegate {
			LoadtingPbar.gameObject.SetActive(true);
			antibag.enabled = true;
			loadOp=Application.LoadLevelAsync(1);
		};

		Show_Logo_Time = 4F;
		show_Logos = Show_Logo_Time;

        permissionsManager = UniAndroidPermission.Instance;

        foreach (var l in android_logos)
        {
            l.SetActive(false);
        }
        android_logos[0].SetActive(true);
        // Overrides the 4-second value set just above, so each logo is held for 1 second before
        // the overlay tween starts.
        show_Logos = 1f;
        // From here on, the fade chain and currentLogo (default 0) index android_logos, whose
        // first entry was just activated.
        logos = android_logos;

        // Starts the black overlay fully transparent, so the first logo is visible immediately.
        antibag.GetComponent<Image>().color = new Color(0, 0, 0, 0);

        UniAndroidPermission.Instance.CloseSplashScreen();
        UniAndroidPermission.Instance.SetNormalTheme();

        RequestPermission();
	
    }

    private void BeginSplashScreens()
    {
        CheckObb();

        // Starts the logo chain directly with the overlay tween. CheckObb's download request does
        // not block it.
        onFadeInComplete();
    }

    [SerializeField]
    float FadingSpeed_In;
    [SerializeField]
    float FadingSpeed_Out;

    void onFadeOutComplete()
	{
		// Called when the overlay has reached alpha 1, so the logo swap happens while the screen
		// is covered.
		logos[currentLogo].SetActive(false);

        ++currentLogo;
		
		if (currentLogo < logos.Length)
		{
			logos[currentLogo].SetActive (true);
			// Uncovers the next logo, then schedules the next cover tween through
			// onFadeInComplete.
			LeanTween.alpha (antibag.transform as RectTransform, 0, FadingSpeed_Out).setOnComplete (onFadeInComplete);
		}
		else
		{
			ToMainMenu.Invoke ();
		}
	}
	
	void onFadeInComplete()
	{
		// Waits show_Logos seconds, then tweens the overlay to opaque over FadingSpeed_In. For
		// example, with 3 logos the cycle runs three times before ToMainMenu.
		LeanTween.alpha (antibag.transform as RectTransform, 1, FadingSpeed_In).setDelay(show_Logos).setOnComplete (onFadeOutComplete);
	}
	
	private void Update()
	{
		// The slider stops updating once the operation reports done.
		if (loadOp != null && !loadOp.isDone)
			LoadtingPbar.value = loadOp.progress;
    }

    private int currentLogo;

    public void CheckObb()
    {
        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        if (expPath == null)
        {
            Debug.LogError("External storage is not available!");
        }
        else
        {
            string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

            // Logs each path relative to expPath by cutting off its prefix. A missing file is
            // logged as NOT AVAILABLE.
            Debug.Log("Unity Main = ..." + (mainPath == null ? " NOT AVAILABLE" : mainPath.Substring(expPath.Length)));
            Debug.Log("Unity Patch = ..." + (patchPath == null ? " NOT AVAILABLE" : patchPath.Substring(expPath.Length)));

            // Only a missing main file triggers a fetch. A missing patch file is only logged.
            if (mainPath == null)
            {
                GooglePlayDownloader.FetchOBB();
            }
        }
    }

    UniAndroidPermission permissionsManager;

    public void RequestPermission()
    {
        // Escalation order: granted starts the splash at once; otherwise the first-time dialog,
        // then the second-time dialog, then the settings prompt. Two stored flags decide which one
        // is shown.
        if (permissionsManager.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            BeginSplashScreens();
        }
        else
        {
            if (!PlayerPrefsExtra.GetBool(UniAndroidPermission.PERMISSIONS_WAS_ASKED_FIRST_TIME, false))
            {
                permissionsManager.messageBox(
                    permissionsManager.GetString("perm_storage"),
                    permissionsManager.GetString("Ok"),
                    OnFirstMessageAnswered);
            }
            else
            {
                if (!PlayerPrefsExtra.GetBool(UniAndroidPermission.PERMISSIONS_WAS_ASKED_SECOND_TIME, false))
                {
                    permissionsManager.messageBox(
                        permissionsManager.GetString("perm_storage"),
                        permissionsManager.GetString("Ok"),
                        OnSecondMessageAnswered);
                }
                else
                {
                    GotoSettings();
                }
            }
        }
    }

    public void OnFirstMessageAnswered()
    {
        Debug.Log("Unity OnFirstMessageAnswered");

        // The FIRST flag is stored whether the request is granted or denied. A denial moves
        // straight on to the second dialog.
        permissionsManager.RequestPremission(
        AndroidPermission.WRITE_EXTERNAL_STORAGE,
        () => {
            Debug.Log("Unity OnFirstMessageAnswered permit callback");
            PlayerPrefsExtra.SetBool(UniAndroidPermission.PERMISSIONS_WAS_ASKED_FIRST_TIME, true);

            BeginSplashScreens();
        },
        () => {
            Debug.Log("Unity OnFirstMessageAnswered not permit callback");
            PlayerPrefsExtra.SetBool(UniAndroidPermission.PERMISSIONS_WAS_ASKED_FIRST_TIME, true);
            permissionsManager.messageBox(
       permissionsManager.GetString("perm_storage"),
       permissionsManager.GetString("Ok"),
       OnSecondMessageAnswered);
        });
    }

    public void OnSecondMessageAnswered()
    {
        Debug.Log("Unity OnSecondMessageAnswered");

        // If Android still allows a rationale, the request is repeated. A denial re-shows this
        // same dialog, so it can loop until the permission is granted.
        if (permissionsManager.shouldShowRequestPermissionRationale(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            Debug.Log("Unity OnSecondMessageAnswered shouldShowRequestPermissionRationale true");

            permissionsManager.RequestPremission(AndroidPermission.WRITE_EXTERNAL_STORAGE, 
                () => {
                Debug.Log("Unity OnSecondMessageAnswered RequestPremission true");
                PlayerPrefsExtra.SetBool(UniAndroidPermission.PERMISSIONS_WAS_ASKED_SECOND_TIME, true);
                BeginSplashScreens();
            },
                () => {
                Debug.Log("Unity OnSecondMessageAnswered RequestPremission false");
                PlayerPrefsExtra.SetBool(UniAndroidPermission.PERMISSIONS_WAS_ASKED_SECOND_TIME, true);
                
                permissionsManager.messageBox(permissionsManager.GetString("perm_storage"), 
                    permissionsManager.GetString("Ok"),
                    OnSecondMessageAnswered);

            });
        }
        else
        {
            Debug.Log("Unity OnSecondMessageAnswered shouldShowRequestPermissionRationale false");

            // No rationale may mean the permission was granted meanwhile, for example after
            // returning from settings. Otherwise the user is sent to the settings prompt.
            if (UniAndroidPermission.Instance.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
            {
                Debug.Log("Unity OnSecondMessageAnswered IsPermitted true");
                BeginSplashScreens();
            }
            else
            {
                Debug.Log("Unity OnSecondMessageAnswered IsPermitted false");
                GotoSettings();
            }
        }
    }

    public void GotoSettings()
    {
        Debug.Log("Unity GotoSettings C#");

        permissionsManager.messageBox(
        permissionsManager.GetString("perm_storage") + " " + permissionsManager.GetString("perm_msg_add"),
        permissionsManager.GetString("perm_settings"),
        OnGotoSettingsAnswered);
    }

    public void OnGotoSettingsAnswered()
    {
        // Passes OnSecondMessageAnswered as the callback, so the permission is checked again on
        // return from settings.
        permissionsManager.gotoSettings(OnSecondMessageAnswered);
    }

}
