/*
 * Each frame places this object three quarters of the way from the camera toward TargPos,
 * flattened to y = 0.
 */
using UnityEngine;

public class FoamAligning : MonoBehaviour 
{
	public Transform TargPos;
	Transform CamPos;
	Transform MyPos;
	
	void Start()
	{
		MyPos = transform;
	}

	void Update()
	{
		Vector3 Pos = (TargPos.position*3f + H_camera.CurCamera.transform.position )*0.25f;
		Pos.y = 0f;
		MyPos.position = Pos;
	}
}
