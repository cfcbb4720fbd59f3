/*
 * Turns Unity's mouse input into frame snapshots shared by the public properties, alongside global
 * settings and flags set elsewhere. Positions are screen fractions from 0 to 1, and the pointer's
 * hit on a horizontal plane is found with a ray from H_camera.CurCamera's Camera.
 */
using UnityEngine;

// pointer state (index 0 - the mouse button / first finger, 1 - a second finger, which a desktop has not), refreshed once a frame on first read
public static class H_input
{
	public static float Difficulty = 1f;
	public static int WaterQuality = 2;
	public static bool MouseMoveCam_ON;
	public static bool DoubleClick_catch;
	public static bool OverGui;
	public static bool OnGui;

	static bool[] down = new bool[2], downed = new bool[2], up = new bool[2], click = new bool[2], moving = new bool[2], held_was = new bool[2];
	static Vector2[] _coord = new Vector2[2], _delta = new Vector2[2], pressCoord = new Vector2[2];
	static Vector3[] _planeIntersect = new Vector3[2];
	static float[] pressTime = new float[2];
	static Vector2 mmRaw;
	static float lastClick = -1f;
	static int frame = -1;

	public static bool[] Down { get { Refresh(); return down; } }
	public static bool[] Downed { get { Refresh(); return downed; } }
	public static bool[] Up { get { Refresh(); return up; } }
	public static bool[] Click { get { Refresh(); return click; } }
	public static bool[] Moving { get { Refresh(); return moving; } }
	public static Vector2[] coord { get { Refresh(); return _coord; } }
	public static Vector2[] delta { get { Refresh(); return _delta; } }
	public static Vector3[] PlaneIntersect { get { Refresh(); return _planeIntersect; } }
	public static Vector2 MMcoordRAW { get { Refresh(); return mmRaw; } }

	public static void Hide_Cursor()
	{
		Cursor.lockState = CursorLockMode.Locked;
	}

	public static void Show_Cursor()
	{
		if (Cursor.lockState == CursorLockMode.Locked)
		{
			Cursor.lockState = CursorLockMode.None;
		}
	}

	static void Refresh()
	{
		if (frame == Time.frameCount)
		{
			return;
		}
		frame = Time.frameCount;
		float now = Time.realtimeSinceStartup;
		Vector3 mouse = Input.mousePosition;
		// An x of 960 on a 1920-pixel-wide screen gives 0.5.
		mmRaw = new Vector2(mouse.x / Screen.width, mouse.y / Screen.height);
		for (int i = 0; i < 2; i++)
		{
			bool held = i == 0 && Input.GetKey(KeyCode.Mouse0);
			down[i] = held && !held_was[i];
			up[i] = !held && held_was[i];
			downed[i] = held;
			// Movement counts only while the button is held on consecutive frames, so the press
			// frame reports zero.
			_delta[i] = (held && held_was[i]) ? mmRaw - _coord[i] : Vector2.zero;
			moving[i] = _delta[i].sqrMagnitude > 0f;
			_coord[i] = mmRaw;
			if (down[i])
			{
				pressCoord[i] = mmRaw;
				pressTime[i] = now;
			}
			// A click is a release within 0.3 s of the press and less than 0.02 of the screen
			// (squared, 0.0004) from where it began.
			click[i] = up[i] && now - pressTime[i] < 0.3f && (mmRaw - pressCoord[i]).sqrMagnitude < 0.0004f;
			held_was[i] = held;
		}
		if (click[0])
		{
			// A second click within 0.4 s sets DoubleClick_catch, which nothing here clears, and
			// resets the pair so that a third click starts over.
			if (lastClick >= 0f && now - lastClick < 0.4f)
			{
				DoubleClick_catch = true;
				lastClick = -1f;
			}
			else
			{
				lastClick = now;
			}
		}
		if (H_camera.CurCamera != null)
		{
			Ray ray = H_camera.CurCamera.GetComponent<Camera>().ScreenPointToRay(mouse);
			float dist;
			// The plane is at height 0.01 and faces up; on a miss the last hit is kept.
			if (new Plane(Vector3.up, new Vector3(0f, 0.01f, 0f)).Raycast(ray, out dist))
			{
				_planeIntersect[0] = _planeIntersect[1] = ray.GetPoint(dist);
			}
		}
	}
}
