/*
 * Exposes a help panel's image, its layout element and its text so HelpContentMobile can fill and
 * size them.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPanel : RectTransformMonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private LayoutElement imageLE;
    [SerializeField]
    private Text text;

    public Image Image { get { return image; } }
    public LayoutElement ImageLE { get { return imageLE; } }
    public Text Text { get { return text; } }
}
