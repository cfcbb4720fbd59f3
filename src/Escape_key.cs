/*
 * Holds a flag that Escape sets to true; Awake caches the attached Button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Escape_key : MonoBehaviour 
{
	Button it;
	
	public GameObject[] CheckItOver;

	public bool isEscape = false;
	
	void Awake(){it = GetComponent<Button>();}

	public void Escape()
	{
		isEscape = true;
	}

	void Update()
	{
		
	}
}
