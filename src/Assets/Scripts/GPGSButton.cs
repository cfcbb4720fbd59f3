/*
 * Toggles Google Play Games sign-in from a single button. The icon shown and the button's tint
 * target follow the current authentication state. A click either signs out or starts a login.
 * Either way it then refreshes this button and the achievements button, and records the last login
 * result.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class GPGSButton : MonoBehaviour
{
    [SerializeField]
    private GameObject logInIcon;

    [SerializeField]
    private GameObject logOutIcon;

    [SerializeField]
    private Button button;

    [SerializeField]
    private AchievementsButton achievesButton;

    private void Start()
    {
        this.UpdateState();
    }

    public void UpdateState()
    {
        if (Social.localUser.authenticated)
        {
            this.logInIcon.SetActive(false);
            this.logOutIcon.SetActive(true);

            // The target graphic moves to the icon being shown, so the button's colour transitions
            // apply to that icon and not to the hidden one.
            this.button.targetGraphic = this.logOutIcon.GetComponent<Image>();
        }
        else
        {
            this.logInIcon.SetActive(true);
            this.logOutIcon.SetActive(false);

            this.button.targetGraphic = this.logInIcon.GetComponent<Image>();
        }
    }

    public void OnClick()
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.SignOut();
            this.UpdateState();
            this.achievesButton.UpdateButton();
            H_Menu.singletone.LastGCLoginSuccess = false;
        }
        else
        {
            // The refresh and the stored result happen inside the callback, which receives the
            // login outcome as success.
            H_Menu.singletone.LoginInSocialNetwork(success =>
            {
                this.UpdateState();
                this.achievesButton.UpdateButton();
                H_Menu.singletone.LastGCLoginSuccess = success;
            });
        }
    }
}
