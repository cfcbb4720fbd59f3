/*
 * Gives a pirate figure an idle sway. About once a second, some of six target angles are
 * re-rolled: three for Case and three for Head. Every frame, the underscored display angles are
 * passed with those targets to H_math.Flow and written as local Euler rotations. Start also shows
 * or hides a decoration child on a few fixed calendar days or for one town-event save index.
 */
using UnityEngine;

public class PirateAnimation : MonoBehaviour {
  /// <summary>
  /// Static handle to the most recently awakened instance, which each Awake overwrites.
  /// </summary>
  public static PirateAnimation singletone;
  void Awake () {
    singletone=this;
  }
  public float caseRotationZ, caseRotationX,caseRotationY,headRotationX,headRotationY,headRotationZ;
  public float _caseRotationZ, _caseRotationX,_caseRotationY,_headRotationX,_headRotationY,_headRotationZ;
  float ChangerBehav;
  public Transform Case, Head;
  void Start () {
    bool xms=false;
    int day=NewGlobalMap.Day.Get();
    int mon=NewGlobalMap.Month.Get();
    if (day==8 && mon==8) {
    xms=true;
    }
    if (day==22 && mon==2) {
    xms=true;
    }
    if (day==1 && mon==3) {
    xms=true;
    }
    if (day==29 && mon==11) {
    xms=true;
    }
    if (Events.Town_Event!=null) {
	if (Events.Town_Event.SaveIndex==2105) {
  	xms=true;
	}
    }
    // Assumes the first child has at least two children. The second is active only when one of the
    // checks above matched, and is hidden otherwise.
    transform.GetChild(0).GetChild(1).gameObject.SetActive(xms);

  }
  void Update () {
    if ((ChangerBehav+=Time.deltaTime)>0.95) {
      // Restarting the timer at a random 0–0.7 instead of 0 makes the next re-roll come 0.25–0.95
      // s later, so the sway looks irregular.
      ChangerBehav=Random.Range(0,0.7f);
      // The two-int Random.Range excludes its maximum, so this is a 17% chance and the angle lands
      // in -9..17.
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
    
    if (Case!=null) {
      Case.localRotation=Quaternion.Euler(_caseRotationX,_caseRotationY, _caseRotationZ);
      }
      if (Head!=null) {
      Head.localRotation=Quaternion.Euler(_headRotationX,_headRotationY, _headRotationZ);
    }
  }
}
