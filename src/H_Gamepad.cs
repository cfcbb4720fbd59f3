/*
 * Polls the gamepad once per frame and publishes each control as static flags that any script can
 * read. KeyDown is set for the frame a control goes down, KeyDowned while it is held, and KeyUp
 * for the frame it is released; both analog sticks also get raw values. Face, shoulder,
 * stick-click and menu buttons take their edges from Unity's Input. The four left directional
 * flags are built here from two axes by comparing them with the previous frame. Whether a reader
 * sees this frame's values or the last frame's depends on script execution order.
 */
using UnityEngine;

public class H_Gamepad : MonoBehaviour
{
	/// <summary>
	/// Up, down, left and right of the left cluster come from the Joystick_X and Joystick_Y axes,
	/// not from buttons. Their KeyDowned flag also serves as the previous-frame state in Update.
	/// </summary>
	public static bool L_Up_KeyDown = false;
	public static bool L_Up_KeyDowned = false;
	public static bool L_Up_KeyUp = false;
	
	public static bool L_Down_KeyDown = false;
	public static bool L_Down_KeyDowned = false;
	public static bool L_Down_KeyUp = false;
	
	public static bool L_Left_KeyDown = false;
	public static bool L_Left_KeyDowned = false;
	public static bool L_Left_KeyUp = false;
	
	public static bool L_Right_KeyDown = false;
	public static bool L_Right_KeyDowned = false;
	public static bool L_Right_KeyUp = false;
	
	public static bool L1_KeyDown = false;
	public static bool L1_KeyDowned = false;
	public static bool L1_KeyUp = false;
	
	public static bool L2_KeyDown = false;
	public static bool L2_KeyDowned = false;
	public static bool L2_KeyUp = false;
	
	
	/// <summary>
	/// R_Up, R_Right, R_Down and R_Left map to JoystickButton0, 1, 2 and 3, read as plain buttons.
	/// </summary>
	public static bool R_Up_KeyDown = false;
	public static bool R_Up_KeyDowned = false;
	public static bool R_Up_KeyUp = false;
	
	public static bool R_Down_KeyDown = false;
	public static bool R_Down_KeyDowned = false;
	public static bool R_Down_KeyUp = false;
	
	public static bool R_Left_KeyDown = false;
	public static bool R_Left_KeyDowned = false;
	public static bool R_Left_KeyUp = false;
	
	public static bool R_Right_KeyDown = false;
	public static bool R_Right_KeyDowned = false;
	public static bool R_Right_KeyUp = false;
	
	public static bool R1_KeyDown = false;
	public static bool R1_KeyDowned = false;
	public static bool R1_KeyUp = false;
	
	public static bool R2_KeyDown = false;
	public static bool R2_KeyDowned = false;
	public static bool R2_KeyUp = false;
	
	public static bool Select_KeyDown = false;
	public static bool Select_KeyDowned = false;
	public static bool Select_KeyUp = false;
	
	public static bool Start_KeyDown = false;
	public static bool Start_KeyDowned = false;
	public static bool Start_KeyUp = false;
	
	public static bool LStick_KeyDown = false;
	public static bool LStick_KeyDowned = false;
	public static bool LStick_KeyUp = false;
	/// <summary>
	/// Raw GetAxis values in the range -1 to 1, including any smoothing set for those axes in the
	/// Input Manager.
	/// </summary>
	public static float Input_LStick_X = 0;
	public static float Input_LStick_Y = 0;
	
	public static bool RStick_KeyDown = false;
	public static bool RStick_KeyDowned = false;
	public static bool RStick_KeyUp = false;
	public static float Input_RStick_X = 0;
	public static float Input_RStick_Y = 0;
	
	
	void  Update()
	{
		Input_LStick_X = Input.GetAxis("Stick1_X");
		Input_LStick_Y = Input.GetAxis("Stick1_Y");
		
		Input_RStick_X = Input.GetAxis("Stick2_X");
		Input_RStick_Y = Input.GetAxis("Stick2_Y");
			
				
		// Кнопка вверх поднятая, нажатая, опущенная
		var X = Input.GetAxis("Joystick_X");
		var Y = Input.GetAxis("Joystick_Y");
		
		// KeyDown and KeyUp must be computed before KeyDowned is overwritten, because KeyDowned
		// still holds last frame's state. Example: if Y reads 0, 1, 1, 0 over four frames, frame
		// two sets KeyDown, frame three adds nothing new, and frame four sets KeyUp.
		L_Up_KeyDown = !L_Up_KeyDowned && Y > 0;
		// KeyUp needs the axis at exactly 0. A swing straight from up to down raises
		// L_Down_KeyDown without L_Up_KeyUp, and an axis resting at a small nonzero value still
		// counts as held.
		L_Up_KeyUp   =  L_Up_KeyDowned && Y == 0;
		L_Up_KeyDowned = Y > 0;
		
		L_Down_KeyDown = !L_Down_KeyDowned && Y < 0;	
		L_Down_KeyUp   =  L_Down_KeyDowned && Y == 0;
		L_Down_KeyDowned = Y < 0;
		
		L_Left_KeyDown = !L_Left_KeyDowned && X < 0;	
		L_Left_KeyUp   =  L_Left_KeyDowned && X == 0;
		L_Left_KeyDowned = X < 0;
		
		L_Right_KeyDown = !L_Right_KeyDowned && X > 0;	
		L_Right_KeyUp   =  L_Right_KeyDowned && X == 0;
		L_Right_KeyDowned = X > 0;
		
		
		// Buttons use Unity's own edge detection, so the order of these three reads does not
		// matter.
		L1_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton4);
		L1_KeyDowned = Input.GetKey(KeyCode.JoystickButton4);
		L1_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton4);
		
		L2_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton6);
		L2_KeyDowned = Input.GetKey(KeyCode.JoystickButton6);
		L2_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton6);
		
		LStick_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton10);
		LStick_KeyDowned = Input.GetKey(KeyCode.JoystickButton10);
		LStick_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton10);
	
		R_Up_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton0);
		R_Up_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton0);
		R_Up_KeyDowned = Input.GetKey(KeyCode.JoystickButton0);
	
		R_Down_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton2);
		R_Down_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton2);
		R_Down_KeyDowned = Input.GetKey(KeyCode.JoystickButton2);
	
		R_Left_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton3);
		R_Left_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton3);
		R_Left_KeyDowned = Input.GetKey(KeyCode.JoystickButton3);
	
		R_Right_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton1);
		R_Right_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton1);
		R_Right_KeyDowned = Input.GetKey(KeyCode.JoystickButton1);
		
		R1_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton5);
		R1_KeyDowned = Input.GetKey(KeyCode.JoystickButton5);
		R1_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton5);
		
		R2_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton7);
		R2_KeyDowned = Input.GetKey(KeyCode.JoystickButton7);
		R2_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton7);
		
		RStick_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton11);
		RStick_KeyDowned = Input.GetKey(KeyCode.JoystickButton11);
		RStick_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton11);
	
		Select_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton8);
		Select_KeyDowned = Input.GetKey(KeyCode.JoystickButton8);
		Select_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton8);
		
		Start_KeyDown =  Input.GetKeyDown(KeyCode.JoystickButton9);
		Start_KeyDowned = Input.GetKey(KeyCode.JoystickButton9);
		Start_KeyUp =    Input.GetKeyUp(KeyCode.JoystickButton9);
		
	}		
}
