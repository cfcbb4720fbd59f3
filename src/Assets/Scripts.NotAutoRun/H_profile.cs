/*
 * Profile panel: it exposes itself through a static singletone and enables its Close button only
 * for a player name of three or more characters. When tutorials are on, the first Close click
 * hides the main menu and starts the tutorial, and a stored flag stops this from happening again.
 */
using UnityEngine;
using UnityEngine.UI;

public class H_profile : MonoBehaviour
{
	public static H_profile singletone;
	
	public static string SENDPlayerName="-";
    
	public InputField PlayName;

    public Button Close;

    static UnityEngine.Events.UnityAction vb;
    private void Awake()
    {
        singletone = this;

        if (H_Core.isTutorEnabled)
        {
            Close.onClick.AddListener(delegate {

                if (!(PlayerPrefsExtra.GetBool("WasAutoRunTutor", false)))
                {
                    H_Menu.singletone.gameObject.SetActive(false);
                    H_Menu.singletone.MM_PlayTutorial();

                    PlayerPrefsExtra.SetBool("WasAutoRunTutor", true);
                }

            });
        }
    }

    public void CheckCanClose()
    {
        // "Al" disables Close, "Ali" enables it.
        Close.interactable = PlayName.text.Length >= 3;
    }
    
}
