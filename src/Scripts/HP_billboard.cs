/*
 * Turns the object to match the current camera's yaw each frame, upright when Vert is set and
 * lying flat otherwise.
 */
using UnityEngine;

public class HP_billboard : MonoBehaviour 
{
	public bool Vert;

	void Update ()
	{
		if (Vert)
		{
			transform.rotation = Quaternion.Euler(0f, H_camera.CurCamera.transform.rotation.eulerAngles.y, 0f);
		}
		else
		{
			transform.rotation = Quaternion.Euler(90f, H_camera.CurCamera.transform.rotation.eulerAngles.y, 0f);
		}
	}
}
