/*
 * Applies the same random sway as the pirate animation, without the singleton or the date-based
 * decoration. It makes timed, probabilistic re-rolls of six target angles, and H_math.Flow carries
 * them each frame into the underscored values that set the Case and Head local rotations.
 */
using UnityEngine;

public class PirateOnShip : MonoBehaviour {
  public float caseRotationZ, caseRotationX,caseRotationY,headRotationX,headRotationY,headRotationZ;
  public float _caseRotationZ, _caseRotationX,_caseRotationY,_headRotationX,_headRotationY,_headRotationZ;
  float ChangerBehav;
  public Transform Case, Head;
  
  void Update () {
    if ((ChangerBehav+=Time.deltaTime)>0.95) {
      // The next re-roll comes 0.25–0.95 s after this one, because the timer restarts at a random
      // 0–0.7.
      ChangerBehav=Random.Range(0,0.7f);
      if (Random.Range(0,100)<17) {
        caseRotationZ=Random.Range(-9,18);
      }
      if (Random.Range(0,100)<10) {
        caseRotationX=Random.Range(-10,4);
      }
      if (Random.Range(0,100)<17) {
        caseRotationY=Random.Range(-4,4);
      }
      if (Random.Range(0,100)<10) {
        headRotationX=Random.Range(25,-19);
      }
      if (Random.Range(0,100)<17) {
        headRotationY=Random.Range(-10,10);
      }
      if (Random.Range(0,100)<17) {
        headRotationZ=Random.Range(-50,50);
      }
    }
    H_math.Flow(ref _caseRotationZ, caseRotationZ, 8, 9, false);
    H_math.Flow(ref _caseRotationX, caseRotationX, 9, 10, false);
        H_math.Flow(ref _caseRotationY, caseRotationY, 9, 10, false);
        H_math.Flow(ref _headRotationX, headRotationX, 5, 6, false);
        H_math.Flow(ref _headRotationY, headRotationY, 5, 6, false);
        H_math.Flow(ref _headRotationZ, headRotationZ, 4, 5, false);
    
    // Case and Head are optional. A null transform only skips its rotation, and its angles keep
    // updating.
    if (Case!=null) {
      Case.localRotation=Quaternion.Euler(_caseRotationX,_caseRotationY, _caseRotationZ);
      }
      if (Head!=null) {
      Head.localRotation=Quaternion.Euler(_headRotationX,_headRotationY, _headRotationZ);
    }
  }
}
