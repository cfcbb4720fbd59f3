/*
 * Keeps the camera rig on the player's ship in LateUpdate. The position eases toward the ship, the
 * heading eases toward its rotation, and the main camera's panning is copied from them; in first
 * person its Z rotation follows the ship's turns. SetRakurs cuts to another camera for a set time,
 * and LateUpdate returns to the main camera when the time runs out or that camera goes away.
 */
using UnityEngine;

public class Auto_camera : MonoBehaviour
{
	public static Auto_camera singletone;
	public static float CurRot;
	public static float TargRot;
	public static bool FirstPerson;
	public static Vector3 MidPointSmooth;
	public static bool Rakurs;
	static float RakursTime;
	static Camera RakursCamera;
	static Transform RakursTarget;

	public H_camera MainCamera;
	public float Rot_wasZ;

	void Awake()
	{
		singletone = this;
		Rakurs = false;
	}

	// a cinematic angle: the camera is shown for the given seconds, looking at the target, then the main camera returns
	public static void SetRakurs(Camera cam, float time, Transform target)
	{
		if (Rakurs || cam == null || singletone == null || !singletone.MainCamera.enabled)
		{
			return;
		}
		Rakurs = true;
		RakursTime = time;
		RakursCamera = cam;
		RakursTarget = target;
		H_camera.ChangeCamera(cam);
	}

	void LateUpdate()
	{
		if (Rakurs)
		{
			// Unscaled time keeps the cut's length the same even when the game's time scale
			// changes.
			RakursTime -= Time.unscaledDeltaTime;
			if (RakursTarget != null && RakursCamera != null)
			{
				RakursCamera.transform.LookAt(RakursTarget);
			}
			if (RakursTime <= 0f || RakursCamera == null || !RakursCamera.enabled)
			{
				Rakurs = false;
				// If something else disabled the cinematic camera, the main camera is not forced
				// back.
				if (RakursCamera == null || RakursCamera.enabled)
				{
					H_camera.ChangeCamera(MainCamera.name);
				}
			}
		}
		Ship ship = T_Core.MyShip;
		if (ship == null || NewGlobalMap.MapShowed)
		{
			return;
		}
		// For example, a 0.02 s frame closes 10% of the remaining gap. The clamp stops a long
		// frame from overshooting the ship.
		MidPointSmooth += (ship.transform.position - MidPointSmooth) * Mathf.Clamp01(Time.deltaTime * 5f);
		transform.position = MidPointSmooth;
		TargRot = ship.Ship_RotationCurr360;
		CurRot = Mathf.LerpAngle(CurRot, TargRot, Time.deltaTime * 3f);
		if (H_camera.CurCamera == MainCamera)
		{
			MainCamera.PaningX = MainCamera.PaningX_targ = MidPointSmooth.x;
			MainCamera.PaningY = MidPointSmooth.y;
			MainCamera.PaningZ = MainCamera.PaningZ_targ = MidPointSmooth.z;
			if (FirstPerson)
			{
				// DeltaAngle gives the shortest signed turn, so going from 359 to 1 adds 2 degrees
				// rather than -358.
				float turn = Mathf.DeltaAngle(Rot_wasZ, CurRot);
				MainCamera.Rot_Z += turn;
				MainCamera.Targ_Rot_Z += turn;
			}
		}
		Rot_wasZ = CurRot;
	}
}
