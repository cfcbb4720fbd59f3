using UnityEngine;

public class ConfigButtonParams : MonoBehaviour
{
	/// <summary>
	/// Public, so Unity serializes it and it can be assigned in the editor.
	/// </summary>
	public GameObject ButtonBorder;
}
