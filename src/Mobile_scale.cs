/*
 * Sets the local scale from a serialized value during Awake.
 */
using UnityEngine;

public class Mobile_scale : BaseMonoBehaviour {
    [SerializeField] private Vector3 scaleTo;

	protected void Awake () {
        transform.localScale = scaleTo;
	}
}
