/*
 * Floats the object on the sea by sampling the sea height at four points 0.4 units ahead, behind,
 * left and right of it, each feeding its own damped bounce value. The object's height is the
 * average of the four, and its tilt comes from the front/back and left/right pairs plus a
 * per-instance sine sway. The static counter gives successive instances different sway speeds and
 * phases.
 */
using UnityEngine;

public class Iceberg : MonoBehaviour {
	static int Num=0;
	float Waves=0;
	float WavesRotationX=90;
	float WavesSpeedIndivid;
	float WavesRotationY;

	Vector2[] bounce=new Vector2[4];//x-высота y-сила
	float[] height=new float[4];//уровни холмов

	void Awake(){
		// Num cycles 0,1,2,3,1,2,3…: the first instance gets speed 0.65 and phase 0, the fourth
		// gets 1.1 and phase 3, and then Num drops from 4 back to 1.
		WavesSpeedIndivid=0.65f+Num*0.15f;
		Waves=Num;
		Num++;
		if(Num>3){Num-=3;}
	}


	void Update () {
		
		Vector3 vct=transform.position;

		Vector3 pos=transform.position;
		Vector3 v1=pos-transform.forward*0.4f;
		Vector3 v2=pos+transform.forward*0.4f;
		Vector3 v3=pos-transform.right*0.4f;
		Vector3 v4=pos+transform.right*0.4f;
		
		height[0]=SeaHeightGrid.singletone.GetDepth_Point(v1.x,v1.z)+0.025f;
		height[1]=SeaHeightGrid.singletone.GetDepth_Point(v2.x,v2.z)+0.025f;
		height[2]=SeaHeightGrid.singletone.GetDepth_Point(v3.x,v3.z)+0.025f;
		height[3]=SeaHeightGrid.singletone.GetDepth_Point(v4.x,v4.z)+0.025f;
		
		// Below its target, a point accelerates upward at 0.3/s²; above it, downward at 0.4/s².
		// Its velocity is cut to 60% or 30% when it crosses, so the oscillation dies out.
		for(int i=0;i<4;i++){//производим прыжки
			if(bounce[i].x<height[i]){
		      		bounce[i].y+=Time.deltaTime*0.3f;
		      		bounce[i].x+=bounce[i].y*Time.deltaTime;
		      		if(bounce[i].x>=height[i]){	bounce[i].y*=0.6f;}
			}else{
		      		bounce[i].y-=Time.deltaTime*0.4f;
		      		bounce[i].x+=bounce[i].y*Time.deltaTime;
		      		if(bounce[i].x<height[i]){	bounce[i].y*=0.3f;}
			}
		}
		
		float allBounce=(bounce[0].x+bounce[1].x+bounce[2].x+bounce[3].x)*0.25f;

		vct.y=allBounce;
		transform.position=vct;
		
		// 57.29578 is 180/π, turning the angle into degrees for Quaternion.Euler.
		float rotX=(H_math.GetAngle2D(0,bounce[0].x*0.6f, 0.8f, bounce[1].x*0.6f)*57.29578f)+90;
		float rotY=(H_math.GetAngle2D(0,bounce[2].x*0.6f, 0.8f, bounce[3].x*0.6f)*57.29578f)+90;
		
		Waves+=WavesSpeedIndivid*Time.deltaTime;
		if(Waves>H_math.PI2){Waves-=H_math.PI2;}
		float waves=Mathf.Sin(Waves)*0.3f;
		
		transform.rotation=Quaternion.Euler(rotX+waves,0,rotY+waves*0.5f);
	}
}
