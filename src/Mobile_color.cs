/*
 * Sets the required Image's color from a serialized value during Awake.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class Mobile_color : BaseMonoBehaviour {

	[SerializeField] private Color color;

	protected void Awake () {
		Image image = GetComponent<Image>();
		image.color = color;
	}
}
