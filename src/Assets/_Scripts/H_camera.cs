/*
 * Camera rigs that orbit, pan and zoom around a point. Every H_camera joins a static list, and
 * only CurCamera runs LateUpdate, which turns H_input pointer deltas and the scroll wheel into
 * target angles, pan and zoom, eases the current values toward them with Follow, adds a decaying
 * shake and sets the transform. ChangeCamera enables one rig or a plain Camera and disables the
 * rest.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
public class H_camera : MonoBehaviour
{
	public static H_camera CurCamera;
	public static bool Stereo3D;
	public static bool Stereo3D_splitVertical;
	public static float Stereo3D_eyeDst = 0.05f;
	public static float Stereo3D_depth;
	static List<H_camera> Cameras = new List<H_camera>();
	static Camera OtherCamera;
	static float ShakeOnce_power;
	static float ShakeRegular_power;

	public GameObject FirstEyeCamera;
	public GameObject SecondEyeCamera;
	public bool Rot_By_LMB_or_Finger = true;
	public bool Rot_By_RMB_or_TwoFingers = true;
	public bool Rot_By_MouseMove;
	public bool Rot_By_MouseMove_lock_cursor;
	public bool Pan_By_LMB_or_Finger;
	public bool Pan_2D;
	public bool Smooth_Camera_Paning;
	[System.NonSerialized] public Transform Pan_As_Align_To_Object;
	public Vector3 Pan_align_offset;
	public float Rot_X = 30f, Rot_Y, Rot_Z;
	public float Targ_Rot_X = 30f, Targ_Rot_Y, Targ_Rot_Z;
	public float Rot_Limit_X_direction = 45f;
	public float Rot_Limit_X_value = 45f;
	public float Zoom = 1f, Zoom_targ = 1f, Zoom_min = 0.3f, Zoom_max = 3f, Zoom_speed = 1f;
	public float PaningX, PaningY, PaningZ, PaningX_targ, PaningZ_targ;
	public float posOfsX, posOfsY, posOfsZ, TARGposOfsX, TARGposOfsY, TARGposOfsZ;
	public float XrotOfs, YrotOfs, ZrotOfs;
	public float randXkeep, randYkeep, randZkeep;
	public float ShakingAmplitude = 1f;
	public float SmoothPowerPanMin0, SmoothPowerRotMin0;
	Vector2 mouseWas;

	void Awake()
	{
		Cameras.RemoveAll(c => c == null);
		Cameras.Add(this);
		// The first rig to wake is current until one named H_Camera_Main wakes and takes over.
		if (CurCamera == null || name == "H_Camera_Main")
		{
			CurCamera = this;
		}
	}

	void Start()
	{
		SetOn(this == CurCamera);
	}

	void OnDestroy()
	{
		Cameras.Remove(this);
		if (CurCamera == this)
		{
			CurCamera = null;
		}
	}

	public static void ChangeCamera(string CamName)
	{
		foreach (H_camera cam in Cameras)
		{
			if (cam.name == CamName)
			{
				SetOther(null);
				foreach (H_camera c in Cameras)
				{
					c.SetOn(c == cam);
				}
				CurCamera = cam;
				return;
			}
		}
		// No rig has that name: use the Camera on an active object of that name, if there is one.
		GameObject go = GameObject.Find(CamName);
		if (go != null && go.GetComponent<Camera>() != null)
		{
			ChangeCamera(go.GetComponent<Camera>());
		}
	}

	// a plain camera (cinematic, customizing) is shown; CurCamera stays the rig that it returns to
	public static void ChangeCamera(Camera cam)
	{
		foreach (H_camera c in Cameras)
		{
			c.SetOn(false);
		}
		SetOther(cam);
	}

	static void SetOther(Camera cam)
	{
		if (OtherCamera != null && OtherCamera != cam)
		{
			OtherCamera.enabled = false;
		}
		OtherCamera = cam;
		if (cam != null)
		{
			cam.enabled = true;
		}
	}

	void SetOn(bool on)
	{
		enabled = on;
		GetComponent<Camera>().enabled = on;
	}

	public static void ShakeOnce(float power)
	{
		// Shakes add up; LateUpdate scales the sum by 0.8 per frame, so 10 falls to about 1.07
		// after ten frames.
		ShakeOnce_power += power;
	}

	public static void ShakeRegular(float power)
	{
		// Only the strongest regular shake counts; it drains by 10 per second of unscaled time.
		ShakeRegular_power = Mathf.Max(ShakeRegular_power, power);
	}

	public void ResetStereo3D()
	{
		FirstEyeCamera.SetActive(Stereo3D);
		SecondEyeCamera.SetActive(Stereo3D);
		Set3Dsettings();
	}

	public void Set3Dsettings()
	{
		// The eyes sit half the eye distance to either side: 0.05 gives x -0.025 and 0.025.
		FirstEyeCamera.transform.localPosition = new Vector3(-Stereo3D_eyeDst * 0.5f, 0f, Stereo3D_depth);
		SecondEyeCamera.transform.localPosition = new Vector3(Stereo3D_eyeDst * 0.5f, 0f, Stereo3D_depth);
	}

	public void Exit_firstPerson()
	{
		Auto_camera.FirstPerson = false;
		// Leaving first person at full zoom-in puts the target 30% into the range: 0.3 + 2.7 × 0.3
		// = 1.11 with the defaults.
		if (Zoom_targ <= Zoom_min)
		{
			Zoom_targ = Zoom_min + (Zoom_max - Zoom_min) * 0.3f;
		}
	}

	float Follow(float cur, float targ, float power)
	{
		// Each call closes dt × 8 / power of the gap, capped at the whole gap; a power of 0 or
		// less snaps. At 60 fps and power 2 that is about 6.7% a frame.
		return power <= 0f ? targ : cur + (targ - cur) * Mathf.Clamp01(Time.unscaledDeltaTime * 8f / power);
	}

	void LateUpdate()
	{
		if (CurCamera != this)
		{
			return;
		}
		Vector2 mouse = H_input.MMcoordRAW;
		bool tut = TUT.TUT_enabled;
		if (Rot_By_LMB_or_Finger || Rot_By_RMB_or_TwoFingers || Rot_By_MouseMove)
		{
			Vector2 d = Vector2.zero;
			// Left-button rotation yields to left-button panning and is ignored over the GUI.
			if (Rot_By_LMB_or_Finger && H_input.Downed[0] && !Pan_By_LMB_or_Finger && !H_input.OnGui)
			{
				d = H_input.delta[0];
			}
			else if (Rot_By_RMB_or_TwoFingers && H_input.Downed[1] && !H_input.OnGui && !(tut && TUT.Lock_RMB_rot))
			{
				d = H_input.delta[1];
			}
			else if (Rot_By_MouseMove)
			{
				d = mouse - mouseWas;
			}
			// Deltas are screen fractions: a full-width drag turns 180 degrees and a full-height
			// one 90, and pitch stays within Rot_Limit_X_direction ± Rot_Limit_X_value, 0 to 90 by
			// default.
			Targ_Rot_Z += d.x * 180f;
			Targ_Rot_X = Mathf.Clamp(Targ_Rot_X - d.y * 90f, Rot_Limit_X_direction - Rot_Limit_X_value, Rot_Limit_X_direction + Rot_Limit_X_value);
			float step = Follow(0f, 1f, SmoothPowerRotMin0);
			Rot_X += (Targ_Rot_X - Rot_X) * step;
			Rot_Y += (Targ_Rot_Y - Rot_Y) * step;
			// DeltaAngle takes the short way round: from 350 toward 10 it moves +20, not -340.
			Rot_Z += Mathf.DeltaAngle(Rot_Z, Targ_Rot_Z) * step;
		}
		else
		{
			Targ_Rot_X = Rot_X;
			Targ_Rot_Y = Rot_Y;
			Targ_Rot_Z = Rot_Z;
		}
		mouseWas = mouse;
		if (Pan_By_LMB_or_Finger && H_input.Downed[0] && !H_input.OnGui)
		{
			// The drag is turned by the yaw so the view moves with the pointer whichever way the
			// camera faces, and it scales with Zoom.
			float a = Rot_Z * Mathf.Deg2Rad;
			Vector2 d = H_input.delta[0] * Zoom * 2f;
			PaningX_targ -= d.x * Mathf.Cos(a) + d.y * Mathf.Sin(a);
			PaningZ_targ -= d.y * Mathf.Cos(a) - d.x * Mathf.Sin(a);
		}
		if (Pan_As_Align_To_Object != null)
		{
			Vector3 p = Pan_As_Align_To_Object.position + Pan_align_offset;
			PaningX_targ = p.x;
			PaningY = p.y;
			PaningZ_targ = p.z;
		}
		if (Pan_By_LMB_or_Finger || Smooth_Camera_Paning || Pan_As_Align_To_Object != null)
		{
			PaningX = Follow(PaningX, PaningX_targ, SmoothPowerPanMin0);
			PaningZ = Follow(PaningZ, PaningZ_targ, SmoothPowerPanMin0);
		}
		else
		{
			PaningX_targ = PaningX;
			PaningZ_targ = PaningZ;
		}
		float scroll = Input.GetAxis("Mouse ScrollWheel");
		// On the main rig, scrolling up at minimum zoom enters first person and scrolling down
		// leaves it; the zoom target still moves by scroll × Zoom_speed within its range.
		if (scroll != 0f && !(tut && TUT.Lock_zoom))
		{
			bool main = Auto_camera.singletone != null && Auto_camera.singletone.MainCamera == this;
			if (main && Auto_camera.FirstPerson && scroll < 0f)
			{
				Exit_firstPerson();
			}
			else if (main && scroll > 0f && Zoom_targ <= Zoom_min && !(tut && TUT.Lock_firstPerson))
			{
				Auto_camera.FirstPerson = true;
			}
			Zoom_targ = Mathf.Clamp(Zoom_targ - scroll * Zoom_speed, Zoom_min, Zoom_max);
		}
		Zoom = Follow(Zoom, Zoom_targ, SmoothPowerRotMin0);
		posOfsX = Follow(posOfsX, TARGposOfsX, SmoothPowerPanMin0);
		posOfsY = Follow(posOfsY, TARGposOfsY, SmoothPowerPanMin0);
		posOfsZ = Follow(posOfsZ, TARGposOfsZ, SmoothPowerPanMin0);
		// Three sines at different rates and phases keep the axes out of step; the amplitude is 5%
		// of the summed power times ShakingAmplitude.
		float amp = (ShakeOnce_power + ShakeRegular_power) * 0.05f * ShakingAmplitude;
		float t = Time.realtimeSinceStartup;
		randXkeep = amp * Mathf.Sin(t * 41f);
		randYkeep = amp * Mathf.Sin(t * 37f + 1f);
		randZkeep = amp * Mathf.Sin(t * 43f + 2f);
		ShakeOnce_power *= 0.8f;
		ShakeRegular_power = Mathf.Max(0f, ShakeRegular_power - Time.unscaledDeltaTime * 10f);
		// Rot_X gives pitch, Rot_Z gives yaw and Rot_Y gives roll.
		Quaternion rot = Quaternion.Euler(Rot_X + XrotOfs + randXkeep, Rot_Z + YrotOfs + randYkeep, Rot_Y + ZrotOfs + randZkeep);
		if (Auto_camera.FirstPerson && Auto_camera.singletone != null && Auto_camera.singletone.MainCamera == this && T_Core.MyShip != null && T_Core.MyShip.FirstPersonCampos != null)
		{
			transform.position = T_Core.MyShip.FirstPersonCampos.position;
		}
		else
		{
			// When orbiting, the camera sits Zoom units back along the view direction from the pan
			// point plus offsets.
			transform.position = new Vector3(PaningX + posOfsX, PaningY + posOfsY, PaningZ + posOfsZ) - rot * new Vector3(0f, 0f, Zoom);
		}
		transform.rotation = rot;
	}
}
