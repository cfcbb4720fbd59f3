// Stand-in for the Unity engine: Camera, Canvas, CanvasGroup, Light and RenderSettings holding their values; nothing drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		/// <summary>
		/// In Unity, aspect follows the screen until it is set; here it is computed once, when the
		/// camera is created.
		/// </summary>
		public float aspect { get; set; } = (float)Screen.width / Screen.height;
		public void ResetAspect() { aspect = Screen.width * rect.width / (Screen.height * rect.height); }

		// A plain orthographic mapping: the screen's centre is the camera's position, its height 2 x orthographicSize.
		float UnitsPerPixel => 2f * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p) =>
			transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
		}

		/// <summary>
		/// A Unity perspective camera's rays spread out from the camera; here every ray runs
		/// parallel to the camera's forward axis.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.rotation * Vector3.forward);
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool blocksRaycasts { get; set; } = true;
		public bool interactable { get; set; } = true;
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public LightShadows shadows { get; set; }
	}

	public class ReflectionProbe : Behaviour { }

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Color fogColor { get; set; } = Color.gray;
	}
}
