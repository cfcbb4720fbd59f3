/*
 * Floats a pickup on the sea. Four points 0.15 around it each follow the sea height with a damped
 * spring. Their average sets the height, and their differences plus a sine wave set the tilt while
 * the yaw spins slowly.
 */
using UnityEngine;

public class PickUp : MonoBehaviour {
  float Waves;
  float Rotation;
  public int Type=-1;
  public int Count=20;
  Vector2[] bounce=new Vector2[4];
  float[] height=new float[4];
  void Awake () {
    Waves=Random.Range(0,3);
    Rotation=Random.Range(0,360);
  }
  void Update () {
    Vector3 ShipSpot=transform.position;
    Vector3 ShipSpot_forw=ShipSpot-transform.forward*0.15f;
    Vector3 ShipSpot_back=ShipSpot+transform.forward*0.15f;
    Vector3 ShipSpot_left=ShipSpot-transform.right*0.15f;
    Vector3 ShipSpot_righ=ShipSpot+transform.right*0.15f;
    height[0]=SeaHeightGrid.singletone.GetDepth_Point(ShipSpot_forw.x, ShipSpot_forw.z)+0.01f;
    height[1]=SeaHeightGrid.singletone.GetDepth_Point(ShipSpot_back.x, ShipSpot_back.z)+0.01f;
    height[2]=SeaHeightGrid.singletone.GetDepth_Point(ShipSpot_left.x, ShipSpot_left.z)+0.01f;
    height[3]=SeaHeightGrid.singletone.GetDepth_Point(ShipSpot_righ.x, ShipSpot_righ.z)+0.01f;
    for (int i=0;i<4;i++) {
      // bounce x is a position and y a velocity. Crossing the surface damps the velocity to 60%
      // going up and 50% coming down, so the bobbing dies out.
      if (bounce[i].x<height[i]) {
        bounce[i].y+=Time.deltaTime*0.25f;
        bounce[i].x+=bounce[i].y*Time.deltaTime;
        if (bounce[i].x>=height[i]) {
          bounce[i].y*=0.6f;
        }
      }
      else {
        bounce[i].y-=Time.deltaTime*0.31f;
        bounce[i].x+=bounce[i].y*Time.deltaTime;
        if (bounce[i].x<height[i]) {
          bounce[i].y*=0.5f;
        }
      }
    }
    ShipSpot.y=(bounce[0].x+bounce[1].x+bounce[2].x+bounce[3].x)*0.25f;
    transform.position=ShipSpot;
    // 57.29578 converts radians to degrees.
    float AngleFori=(H_math.GetAngle2D(0.3f,bounce[1].x*0.6f,0, bounce[0].x*0.6f)*57.29578f);
    float AngleSection=(H_math.GetAngle2D(bounce[3].x*0.6f,0.3f,bounce[2].x*0.6f,0)*57.29578f);
    // Wraps the phase by whole turns so the float stays small.
    if ((Waves+=Time.deltaTime*2.5f)>H_math.PI2*200) { Waves-=H_math.PI2*200; }
    float speed=H_math.RADsin(Waves*0.3f);
    transform.rotation=Quaternion.Euler(180+AngleFori+speed*4,Rotation+Waves*3, AngleSection+speed*5);
  }
}
