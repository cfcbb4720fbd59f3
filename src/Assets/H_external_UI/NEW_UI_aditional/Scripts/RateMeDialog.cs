/*
 * Keeps whether rating happened in player prefs under WasRate, defaulting to false.
 */
using UnityEngine;

public class RateMeDialog : MonoBehaviour
{
	private const string WasRateKey = "WasRate";

	public bool WasRate
	{
		get { return PlayerPrefsExtra.GetBool(WasRateKey, false); }
		set { PlayerPrefsExtra.SetBool(WasRateKey, value); }
	}
}
