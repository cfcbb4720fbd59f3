// Stand-in for the Unity engine: Time (fixed 0.02 s frames, never the wall clock), Input (state set by the start), KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		const float step = 0.02f;
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// Unity's deltaTime is the measured length of the last frame; here every frame lasts the
		/// same.
		/// </summary>
		public static float deltaTime => step * timeScale;
		public static float fixedDeltaTime => step;
		public static float unscaledDeltaTime => step;
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance() { time += deltaTime; realtimeSinceStartup += step; frameCount++; }
		internal static void Reset() { time = realtimeSinceStartup = 0f; frameCount = 0; timeScale = 1f; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; private set; }

		public static void SetKey(KeyCode key, bool isHeld) { if (isHeld) held.Add(key); else held.Remove(key); }
		public static void SetAxis(string name, float value) => axes[name] = value;
		public static void SetMouse(Vector3 position, bool button0Held) { mousePosition = position; SetKey(KeyCode.Mouse0, button0Held); }

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
		/// <summary>
		/// Unity throws for an axis name that is not set up; this stub returns 0 for any unknown
		/// name.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

		internal static void EndFrame() { before.Clear(); before.UnionWith(held); }
		internal static void Reset() { held.Clear(); before.Clear(); axes.Clear(); mousePosition = Vector3.zero; }
	}

	/// <summary>
	/// Unity gives each key a fixed number (Space is 32), but these members count up from 0, so
	/// casts to and from int differ.
	/// </summary>
	public enum KeyCode
	{
		None, Return, Escape, Space, KeypadEnter, LeftShift,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Mouse0,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11
	}
}
