/*
 * Holds one row of the ship-parameter list. It exposes the row's title, value and delta texts and
 * records which ShipParameters entry the row shows, so the list can look the row up.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoShipParameter : RectTransformMonoBehaviour
{
    [SerializeField]
    private Text titleText;

    [SerializeField]
    private Text valueText;

    [SerializeField]
    private Text deltaText;

    public Text TitleText
    {
        get { return titleText; }
    }

    public Text ValueText
    {
        get { return valueText; }
    }

    public Text DeltaText
    {
        get { return deltaText; }
    }

    public ShipParameters ShipParameter { get; set; }
}
