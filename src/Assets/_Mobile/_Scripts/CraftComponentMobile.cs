/*
 * Exposes read-only references to a serialized amount label and icon image so other code can fill
 * them in.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftComponentMobile : RectTransformMonoBehaviour
{
    [SerializeField]
    private Text amountText;
    [SerializeField]
    private Image iconImage;

    public Text AmountText { get { return amountText; } }
    public Image IconImage { get { return iconImage; } }
}
