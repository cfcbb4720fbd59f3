/*
 * Destroys its GameObject in Awake, so the object never stays.
 */
using UnityEngine;

public class PC_Only : MonoBehaviour {
  void Awake () {
    Destroy(gameObject);
  }
}
