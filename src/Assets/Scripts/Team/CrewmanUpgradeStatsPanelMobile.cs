/*
 * Shows one stat row of the crewman upgrade view: title, current value and the change, with a '+'
 * added only for positive deltas.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrewmanUpgradeStatsPanelMobile : BaseMonoBehaviour
{
	[SerializeField]
	private Text titleText;

	[SerializeField]
	private Text valueText;

	[SerializeField]
	private Text deltaText;

	public void Set(string title, int value, int delta)
	{
		this.titleText.text = title;
		this.valueText.text = value.ToString();
		this.deltaText.text = ((delta <= 0) ? ((delta >= 0) ? delta.ToString() : delta.ToString()) : ('+' + delta.ToString()));
	}
}
