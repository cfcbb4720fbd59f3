/*
 * Sets the RectTransform's anchored position from a serialized value during Awake.
 */
using UnityEngine;

public class Mobile_anchored_position : RectTransformMonoBehaviour {

	[SerializeField] private Vector2 anchoredPosition;

	protected override void Awake () {    
		base.Awake();
		RectTransform.anchoredPosition = anchoredPosition;
	}
}
