using UnityEngine;

/// <summary>
/// Only carries three public conversion flags. Start and Update do nothing.
/// </summary>
public class drop_area : MonoBehaviour {

	public bool ConvertTo_parus;
	public bool ConvertTo_abord;
	public bool ConvertTo_canon;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
