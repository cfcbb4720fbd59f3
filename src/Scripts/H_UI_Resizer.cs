/*
 * Sizes this UI rect and the UI cameras from the screen size and the UIsize setting, and in stereo
 * mode points the canvas at one of two UI cameras by which half of the screen the pointer is in.
 * FixedUpdate rebuilds the layout only when the screen size differs from the one stored in
 * wasSizeX/wasSizeY. DefaultCamAction records which camera the canvas uses, so worldCamera is
 * reassigned only on change.
 */
using UnityEngine;

public class H_UI_Resizer : MonoBehaviour
{
	public Canvas Canvas;
	public Camera CameraUI;
	public Camera CameraUI_3D;

	public static bool DefaultCamAction = true;
	public static H_UI_Resizer singletone;

	public static int wasSizeX;
	public static int wasSizeY;
	void Awake ()
	{
		singletone = this;
	}

	/// <summary>
	/// UIsize is read only when the size changes, so zeroing the cache is how a new UIsize gets
	/// applied without a resize.
	/// </summary>
	public void CallFixedUpdate()
	{
		wasSizeX = 0;
		wasSizeY = 0;
		FixedUpdate ();
	}

	void Update ()
	{
		if (H_camera.Stereo3D)
		{
			if (H_camera.Stereo3D_splitVertical)
			{
				// Vertical split uses pointer y: above half selects CameraUI, at or below half
				// CameraUI_3D; the > and <= tests mean at most one switch per frame.
				if (!DefaultCamAction && H_input.MMcoordRAW.y > 0.5f)
				{
					DefaultCamAction = true;
					Canvas.worldCamera = CameraUI;
				}
				
				if (DefaultCamAction && H_input.MMcoordRAW.y <= 0.5f)
				{
					DefaultCamAction = false;
					Canvas.worldCamera = CameraUI_3D;
				}
			}
			else
			{
				// Side-by-side split applies the same rule to pointer x.
				if (!DefaultCamAction && H_input.MMcoordRAW.x > 0.5f)
				{
					DefaultCamAction = true;
					Canvas.worldCamera = CameraUI;
				}
				
				if (DefaultCamAction && H_input.MMcoordRAW.x <= 0.5f)
				{
					DefaultCamAction = false;
					Canvas.worldCamera = CameraUI_3D;
				}
			}
		}
		else
		{
			// Outside stereo mode the canvas always returns to CameraUI.
			if (!DefaultCamAction)
			{
				DefaultCamAction = true;
				Canvas.worldCamera = CameraUI;
			}
		}
	}
	void FixedUpdate () 
	{
		if (H_camera.Stereo3D)
		{
			if (Screen.width != wasSizeX || Screen.height != wasSizeY)
			{
				wasSizeX = Screen.width;
				wasSizeY = Screen.height;
				if (H_camera.Stereo3D_splitVertical)
				{
					// Example: UIsize 200 on 1920x1080 gives sizeX 800 and, in integer math, sizeY
					// 800*1080/1920 = 450, so the rect is 800x450 and orthographic size 225.
					int sizeX = (1000 - (int)H_Settings.singletone.UIsize.value);
					int sizeY = (sizeX*Screen.height)/Screen.width;
					
					this.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sizeX);
					this.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sizeY);
					CameraUI_3D.orthographicSize = CameraUI.orthographicSize = sizeY/2;
					// The two UI cameras sit a quarter height below and above centre; with sizeY
					// 450 that is y -112 and 112.
					singletone.CameraUI.transform.position = new Vector3(0f, - sizeY/4, -100f);
					singletone.CameraUI_3D.transform.position = new Vector3(0f, sizeY/4, -100f);
					H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().rect = new Rect (0f, 0f, 1f, 1f);
					H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().ResetAspect();
					// Assigning aspect to itself fixes the full-screen value, so shrinking the
					// rect to the top half does not change it; the second eye camera gets the same
					// aspect.
					H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().aspect = H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().aspect;
					H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().rect = new Rect (0f, 0.5f, 1f,  0.5f);
					H_camera.CurCamera.SecondEyeCamera.GetComponent<Camera>().aspect = H_camera.CurCamera.FirstEyeCamera.GetComponent<Camera>().aspect;
				}
				else
				{
					
					int sizeX = (1000 - (int)H_Settings.singletone.UIsize.value);
					int sizeY = (sizeX*Screen.height)/Screen.width;
					
					// Side-by-side example: sizeX 800, sizeY 450 gives a 560x630 rect,
					// orthographic size 315, and cameras at x -280 and 280.
					this.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sizeX*0.7f);
					this.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sizeY*2f*0.7f);
					CameraUI_3D.orthographicSize = CameraUI.orthographicSize = (sizeY)*0.7f;
					singletone.CameraUI.transform.position = new Vector3(- sizeX/2*0.7f, 0f, -100f);
					singletone.CameraUI_3D.transform.position = new Vector3(sizeX/2*0.7f, 0f, -100f);
				}
			}
		}
		else
		{
			if (Screen.width != wasSizeX || Screen.height != wasSizeY)
			{
				wasSizeX = Screen.width;
				wasSizeY = Screen.height;

				int sizeX = (1000 - (int)H_Settings.singletone.UIsize.value);
				int sizeY = (sizeX*Screen.height)/Screen.width;
				
				this.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, sizeX);
				this.gameObject.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, sizeY);
				CameraUI_3D.orthographicSize = CameraUI.orthographicSize = sizeY/2;
				// Only CameraUI is moved here; CameraUI_3D keeps its position.
				singletone.CameraUI.transform.position = new Vector3(0f, 0, -100f);
			}
		}
	}
}
