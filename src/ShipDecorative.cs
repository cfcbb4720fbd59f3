/*
 * Makes a decorative ship ride the sea surface. Each frame it samples sea height at nine points
 * around the hull and lets a damped spring chase each sample. It then sets the ship's height from
 * their average and tilts the visual child by the bow-to-stern slope plus a sine sway. Awake gives
 * each instance its own sway speed and phase from a shared counter.
 */
using UnityEngine;

public class ShipDecorative : MonoBehaviour
{
    
    static int Num = 0;
	public Transform MyVisualTransform;
	public Renderer Parus;

	float Waves;
	float WavesSpeedIndivid;
	float WavesRotationX = 90;
	float WavesRotationY;
	Vector2[] bounce = new Vector2[9];
	float[] height = new float[9];

	void Start()
	{
		Parus.material.SetTextureOffset ("_MainTex", new Vector2(0, -0.85f));
		Parus.material.SetTextureOffset ("_BumpMap", new Vector2(0, -0.85f));
	}

	void Awake()
	{
		MyVisualTransform = transform.GetChild(0).GetChild(0);
		// Num runs 0, 1, 2, 3 and then cycles 1, 2, 3, so sway speeds go 0.65, 0.80, 0.95, 1.10,
		// 0.80 and so on.
		WavesSpeedIndivid = 0.65f+Num*0.15f;
		Waves = Num;
		Num++;
		if(Num>3)Num-=3;
	}

	void Update()
	{
		Vector3 a = transform.position;

		float size = 0.55f;

		Vector3 point = transform.position;
		Vector3 P_back = point - transform.forward*(size+0.1f);
		Vector3 P_fore = point + transform.forward*size;
		Vector3 P_left = point - transform.right*0.11f;
		Vector3 P_right = point + transform.right*0.11f;

		Vector3 P_back_2 = point - transform.forward*(size+0.1f)*0.5f;
		Vector3 P_fore_2 = point + transform.forward*size*0.5f;
		Vector3 P_left_2 = point - transform.right*0.05f;
		Vector3 P_right_2 = point + transform.right*0.05f;

		height[0] = SeaHeightGrid.singletone.GetDepth_Point(point.x, point.z)+0.025f;
		height[1] = SeaHeightGrid.singletone.GetDepth_Point(P_back.x, P_back.z)+0.025f;
		height[2] = SeaHeightGrid.singletone.GetDepth_Point(P_fore.x, P_fore.z)+0.025f;
		height[3] = SeaHeightGrid.singletone.GetDepth_Point(P_left.x, P_left.z)+0.025f;
		height[4] = SeaHeightGrid.singletone.GetDepth_Point(P_right.x, P_right.z)+0.025f;

		height[5] = SeaHeightGrid.singletone.GetDepth_Point(P_back_2.x, P_back_2.z)+0.025f;
		height[6] = SeaHeightGrid.singletone.GetDepth_Point(P_fore_2.x, P_fore_2.z)+0.025f;
		height[7] = SeaHeightGrid.singletone.GetDepth_Point(P_left_2.x, P_left_2.z)+0.025f;
		height[8] = SeaHeightGrid.singletone.GetDepth_Point(P_right_2.x, P_right_2.z)+0.025f;

		// Each bounce entry is (height, vertical speed). Below its target it accelerates upward at
		// 0.3 per second squared, and above it falls at 0.4. Crossing the target damps the speed
		// by 0.6 or 0.3 so the bobbing settles.
		for(int i=0; i<9; i++)
		{
			if(bounce[i].x < height[i])
			{
				bounce[i].y += Time.deltaTime*0.3f;
				bounce[i].x += bounce[i].y*Time.deltaTime;

				if(bounce[i].x >= height[i])
					bounce[i].y *=0.6f;
			}
			else
			{
				bounce[i].y -= Time.deltaTime*0.4f;
				bounce[i].x += bounce[i].y*Time.deltaTime;

				if(bounce[i].x < height[i])
					bounce[i].y *=0.3f;
			}
		}
		
		// The centre sample, entry 0, is left out; the eight side samples are averaged by
		// multiplying their sum by 0.125.
		float allHeight = (bounce[1].x+bounce[2].x+bounce[3].x+bounce[4].x+bounce[5].x+bounce[6].x+bounce[7].x+bounce[8].x)*0.125f;
		a.y = allHeight;
		transform.position = a;

		float rotX1 = H_math.GetAngle2D(size*2f+0.1f, bounce[2].x*0.6f, 0, bounce[1].x*0.6f)*Mathf.Rad2Deg;
		float rotX2 = H_math.GetAngle2D(size + 0.05f, bounce[6].x*0.6f, 0, bounce[5].x*0.6f)*Mathf.Rad2Deg;
		

		
		WavesRotationX = (rotX1+rotX2)*0.5f;

		Waves += WavesSpeedIndivid*Time.deltaTime;
		if(Waves>H_math.PI2)Waves-=H_math.PI2;
		float x = Mathf.Sin(Waves)*0.3f;
		MyVisualTransform.localRotation = Quaternion.Euler(WavesRotationX+x, 0, WavesRotationX*0.1f+x*0.5f);
	}
}
