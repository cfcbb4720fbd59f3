/*
 * Swings a lamp on two cosine angles at different rates and flickers its light by easing CurrLight
 * toward a random target from 0.4 to 1. The light colour is BaseColor times CurrLight.
 */
using UnityEngine;

public class lampada : MonoBehaviour {

	private float rot1;
	private float rot2;
	public Light Lamp;
	public Color BaseColor;
	public float TargLight;
	public float CurrLight;

	public float LightChangeSpeed = 0;

	// Use this for initialization
	void Awake () {
		Lamp.shadows = LightShadows.None;
	}
	
	// Update is called once per frame
	void Update () {
		rot1 = rot1 + 300f * Time.deltaTime;
		if (rot1 > 360) 
		{
			rot1 = rot1 - 360;
		}
		
		rot2 = rot2 + 300 * Time.deltaTime * 0.7f;
		if (rot2 > 360) 
		{
			rot2 = rot2 - 360;
		}
		
		transform.localRotation = Quaternion.Euler (
			H_math.GRADcos (rot1) * 4f, 
			H_math.GRADcos (rot2) * 5, 
			17);


		LightChangeSpeed = LightChangeSpeed + Time.deltaTime;
		if (LightChangeSpeed > 0.3f) 
		{
			TargLight = Random.Range(0.4f,1f);
			// A new target is picked after 0.2 to 0.4 s, because the timer restarts at a random
			// value from -0.1 to 0.1 below the 0.3 limit.
			LightChangeSpeed = Random.Range(-0.1f,0.1f);
		}

		H_math.Flow (ref CurrLight, TargLight,1,2);

		Lamp.color = BaseColor * CurrLight;
	}
}
