/*
 * Plain data component: a ship ID string with two flags, Allay and AlreadySpouned.
 */
using UnityEngine;

public class ShipSpoun : MonoBehaviour {
	
    public string ShipID;
    public bool Allay;
    public bool AlreadySpouned;
}
