/*
 * Sets the title and value texts of one stat row built by the officers window.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatPanelMobile : BaseMonoBehaviour
{
    [SerializeField]
    private Text titleText;
    [SerializeField]
    private Text valueText;

    public void Set(string title, string value)
    {
        titleText.text = title;
        valueText.text = value;
    }
}
