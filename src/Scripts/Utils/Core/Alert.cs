/*
 * Styles an alert image and text as a green or a red state, or as mobile markers that swap sprites
 * and show an inner exclamation icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class Alert : RectTransformMonoBehaviour
{
    [SerializeField]
    private Image alertImage;
    [SerializeField]
    private Text alertText;
    [SerializeField]
    private Color greenImageColor;
    [SerializeField]
    private Color greenTextColor;
    [SerializeField]
    private Color redImageColor;
    [SerializeField]
    private Color redTextColor;

    [SerializeField]
    private Image imageInAlert;
    [SerializeField]
    private Sprite green;
    [SerializeField]
    private Sprite exclamatory;
    [SerializeField]
    private Sprite red;

    private bool greenState;
    private bool redState;

    public string Text
    {
        get
        {
            return alertText.text;
        }
        set
        {
            alertText.text = value;
        }
    }

    public bool GreenState
    {
        get
        {
            return greenState;
        }
        set
        {
            // The field is set before the check, so turning green on switches red off. Red's
            // setter then sees false and does not call back, which ends the mutual calls. Setting
            // false leaves the colours and scale unchanged.
            greenState = value;
            if (GreenState)
            {
                RedState = false;
                alertImage.color = greenImageColor;
                alertText.color = greenTextColor;
                alertText.transform.localScale = Vector3.one;
            }
        }
    }

    public bool RedState
    {
        get
        {
            return redState;
        }
        set
        {
            redState = value;
            if (RedState)
            {
                GreenState = false;
                alertImage.color = redImageColor;
                alertText.color = redTextColor;
                // Red text is drawn at 1.4 scale, and green restores it to 1.
                alertText.transform.localScale = new Vector3(1.4f, 1.4f);
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// The mobile markers set a white tint and change sprites only; they leave the GreenState and
    /// RedState flags as they are.
    /// </summary>
    public void GreenMarkerMobile()
    {
        alertImage.color = Color.white;
        alertImage.sprite = green;
        imageInAlert.sprite = exclamatory;
        imageInAlert.gameObject.SetActive(true);
    }
    public void RedMarkerMobile()
    {
        alertImage.color = Color.white;
        alertImage.sprite = red;
        imageInAlert.sprite = exclamatory;
        imageInAlert.gameObject.SetActive(true);
    }
}
