/*
 * Animates an octopus whose eight tentacle children cling to a ship. Awake records each arm's
 * starting height as upLimit and sinks the arm 0.62 below it. While GoAway counts down from 2, the
 * arms rise back to upLimit and the body follows AttachTo. When GoAway goes negative, the octopus
 * detaches from the ship once, sinks every arm toward upLimit - 0.62, and destroys itself when all
 * arms are within 0.01 of that depth.
 */
using UnityEngine;


public class Octopus : MonoBehaviour {
  float[] upDownSpeed = new float[8];
  float[] upLimit = new float[8];
  public GameObject AttachTo;
  public float GoAway;
  float SinkinFX=3;
  void Awake () {
    GoAway=2;
    FirstFrameGoAway = true;
    // The arrays hold 8 entries and Update touches children 0..7, so the object needs exactly
    // eight children.
    for (int i=0;i<transform.childCount;i++) {
      upDownSpeed[i] = Random.Range(0.08f, 0.31f);
      var G = transform.GetChild(i).gameObject;
      // Arms on the positive-x side yaw 80..279 degrees and the others -100..99, since the integer
      // upper bounds are exclusive.
      if (G.transform.localPosition.x>0) {
        G.transform.rotation = Quaternion.Euler(0, Random.Range(80, 280), 0);
      } else {
        G.transform.rotation = Quaternion.Euler(0, Random.Range(-100, 100), 0);
      }
      Vector3 v3 = G.transform.position;
      upLimit[i] = v3.y;
      v3.y -= 0.62f;
      G.transform.position = v3;
      G.GetComponent<Animation>().Play();
      G.GetComponent<Animation>()["Take 001"].speed = Random.Range(0.11f, 0.18f);
      G.GetComponent<Animation>()["Take 001"].time = Random.Range(0, G.GetComponent<Animation>()["Take 001"].length);
      G.GetComponent<Animation>()["Take 001"].wrapMode = WrapMode.Loop;
    }
  }
  void Start () {
    T_Core.MySelf.PutEpicWaterSplash(AttachTo.transform.position,1.2f);
  }
  bool FirstFrameGoAway=true;
  void Update () {
    #region FX
    SinkinFX -= Time.deltaTime;
    if (SinkinFX < 0) {
        T_Core.MySelf.PutSinkinFast(gameObject.transform.position);
      // The sinking splash repeats every 6 s, the first one after 3 s.
      SinkinFX = 6;
    }
    #endregion
    if (AttachTo != null) {
      transform.position = AttachTo.transform.position;
    }
    if (GoAway < 0) {
      if (FirstFrameGoAway) {
        if (AttachTo != null) {
          AttachTo.GetComponent<Ship>().OctoOnMe = null;
          AttachTo = null;
        }
        FirstFrameGoAway = false;
        for (int i = 0; i < 8; i++) {
          upDownSpeed[i] = Random.Range(0.07f, 0.25f);
          var G = transform.GetChild(i).gameObject;
          G.GetComponent<Animation>()["Take 001"].speed = Random.Range(0.17f, 0.25f);
        }
      }
      bool Delete = true;
      for (int i = 0; i < 8; i++) {
        var G = transform.GetChild(i).gameObject;
        G.GetComponent<Animation>()["Take 001"].speed = Random.Range(0.2f, 0.25f);
        Vector3 v3 = G.transform.position;
        H_math.Fade(ref v3.y, upLimit[i] - 0.62f, upDownSpeed[i] * 1.25f);
        G.transform.position = v3;
        if (upLimit[i] - 0.61f < v3.y) {
          Delete = false;
        }
      }
      if (Delete) {
        DestroyImmediate(gameObject);
      }
    }
    else {
      // Re-armed while GoAway is non-negative, so raising GoAway again later lets the detach step
      // run once more.
      FirstFrameGoAway = true;
      GoAway -= Time.deltaTime;
      for (int i = 0; i < 8; i++) {
        var G = transform.GetChild(i).gameObject;
        Vector3 v3 = G.transform.position;
        H_math.Fade(ref v3.y, upLimit[i], upDownSpeed[i]);
        G.transform.position = v3;
      }
    }
  }
}
