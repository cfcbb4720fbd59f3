/*
 * Holds a ScaleTo value in the inspector; its Awake is empty.
 */
using UnityEngine;

public class PC_scale : MonoBehaviour {
  public float ScaleTo;
  void Awake () {
  }
}
