/*
 * Copies align_to's world position every frame, after the Update calls.
 */
using UnityEngine;

public class Position_fallow : MonoBehaviour {
  public Transform align_to;
  void Start () {
  }
  void LateUpdate () {
    transform.position=align_to.position;
  }
}
