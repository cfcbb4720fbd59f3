/*
 * Shows or hides the label by toggling its whole GameObject.
 */
using UnityEngine;

public class H_UI_label : MonoBehaviour
{
	public void SetVisible(bool vis)
	{
		gameObject.SetActive(vis);
	}
}
