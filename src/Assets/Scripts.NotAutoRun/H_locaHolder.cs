/*
 * Holds one public string, LocaLink, on a Unity component.
 */
using UnityEngine;

public class H_locaHolder : MonoBehaviour
{
	public string LocaLink;
}
