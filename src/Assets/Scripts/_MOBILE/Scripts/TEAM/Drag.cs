/*
 * A data-only component holding one extra object and an array of highlight targets.
 */
using UnityEngine;

public class Drag : MonoBehaviour
{
	public GameObject ExtraData;
	public GameObject[] HighlightTargets;
}
