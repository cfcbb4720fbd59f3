/*
 * When the player's ship comes within sqrt(26) units, shows the first child once and then removes
 * this component.
 */
using UnityEngine;

public class PlayFromDst : MonoBehaviour {
  void Update () {
    if ((transform.position-T_Core.MyShip.transform.position).sqrMagnitude<26) {
      transform.GetChild(0).gameObject.SetActive(true);
      Destroy(this);
    }
  }
}
