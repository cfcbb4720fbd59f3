/*
 * Opens the shared equipment panel for the attached Tovar, with every slot index at -1 and that
 * item's stored count.
 */
using UnityEngine;

public class Dragable : MonoBehaviour
{
	public Tovar sys_MyTovar;
	
	public void ShowInfo()
	{
		ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(-1, -1, -1, -1, -1, sys_MyTovar, null, null, null, null, null, -1, -1, -1, -1, -1, -1, false, false, false, false, false, false, false, false, false, true, false, false, AWE_global.SlotType.NONE, false, false, false, ConfigPanel.GetTowarCountUNIVERSAL(sys_MyTovar._SysIndex));
	}
}
