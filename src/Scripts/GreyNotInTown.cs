/*
 * Each fixed step shows myIcon in its original color while in town, otherwise in grey.
 */
using UnityEngine;
using UnityEngine.UI;

public class GreyNotInTown : MonoBehaviour 
{
	public Image myIcon;
	Color startColor;

	void Start () 
	{
		startColor = myIcon.color;
	}
	
	void FixedUpdate () 
	{
		if (Events.InTown)
		{
			myIcon.color = startColor;
		}
		else
		{
			// White plus twice black, times 0.333, gives grey 0.333 with alpha about 1.
			myIcon.color = (Color.white + Color.black*2)*0.333f;
		}
	}
}
