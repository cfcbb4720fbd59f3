/*
 * Keeps the achievements button in step with social sign-in. While the local user is authenticated
 * it is enabled with one sprite; otherwise it is disabled with the other sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsButton : MonoBehaviour
{
    [SerializeField]
    private Sprite achievesEnabledSprite;

    [SerializeField]
    private Sprite achievesDisabledSprite;

    [SerializeField]
    private Button button;

    [SerializeField]
    private Image image;
    
    private void Start()
    {
        this.UpdateButton();
    }

    /// <summary>
    /// Runs at start, and the sign-in button calls it again after each login or logout.
    /// </summary>
    public void UpdateButton()
    {
        if(Social.localUser.authenticated)
        {
            this.button.interactable = true;
            this.image.sprite = this.achievesEnabledSprite;
        }
        else
        {
            this.button.interactable = false;
            this.image.sprite = this.achievesDisabledSprite;
        }
    }
}
