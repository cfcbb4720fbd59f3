// Stand-in for the UniAndroidPermission plug-in: a desktop, where writing storage is permitted.
using System;

public enum AndroidPermission { WRITE_EXTERNAL_STORAGE }

public class UniAndroidPermission
{
	public const string PERMISSIONS_WAS_ASKED_FIRST_TIME = "PERMISSIONS_WAS_ASKED_FIRST_TIME";
	public const string PERMISSIONS_WAS_ASKED_SECOND_TIME = "PERMISSIONS_WAS_ASKED_SECOND_TIME";

	static UniAndroidPermission instance;
	public static UniAndroidPermission Instance => instance ?? (instance = new UniAndroidPermission());

	public bool IsPermitted(AndroidPermission permission) => true;
	public bool shouldShowRequestPermissionRationale(AndroidPermission permission) => false;
	/// <summary>
	/// Calls onAllow at once and never onDeny; the plug-in waits for the user's answer.
	/// </summary>
	public void RequestPremission(AndroidPermission permission, Action onAllow, Action onDeny) => onAllow?.Invoke();
	public void messageBox(string message, string button, Action onAnswered) => onAnswered?.Invoke();
	public void gotoSettings(Action onReturn) => onReturn?.Invoke();
	public string GetString(string key) => key;
	public void CloseSplashScreen() { }
	public void SetNormalTheme() { }
}
