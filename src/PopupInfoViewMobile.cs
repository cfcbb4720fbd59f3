/*
 * Provides the view for the press-and-hold tooltip. Setting the text applies game text formatting.
 * Visible maps to a canvas-group alpha of 1 or 0, and VisibleArea is the rect measured for
 * placement.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupInfoViewMobile : RectTransformMonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private Text text;

    [SerializeField]
    private RectTransform visibleArea;

    public string Text
    {
        get { return this.text.text; }

        set
        {
            this.text.text = TextFormatting.FormatGameText(value);
        }
    }

    public bool Visible
    {
        get { return this.canvasGroup.alpha == 1; }
        set { this.canvasGroup.alpha = value ? 1f : 0f; }
    }

    public RectTransform VisibleArea
    {
        get { return this.visibleArea; }
    }
}
