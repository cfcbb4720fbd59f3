/*
 * Follows attachto (flat and yaw-only when its Ship is a tower), scrolls the texture offset
 * downward and fades its tint toward red and toward zero alpha, destroying itself once the offset
 * passes -1 or alpha reaches zero.
 */
using UnityEngine;

public class FxTexTrans : MonoBehaviour 
{
	private Vector2 Offsetter;
	public GameObject attachto;
	Ship attachtoShip;
	
	public float Alpha;
	public float GBcolors;
	
	void Awake ()
	{
		Offsetter = new Vector2(0f, 0f);
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", Offsetter);
	}
	
	void Start ()
	{
		attachtoShip = attachto.GetComponent<Ship>();
	}
	
	void Update ()
	{
		if (attachto != null)
		{
			transform.position = attachto.transform.position;
			if (attachtoShip.IsTower)
			{
				transform.rotation = Quaternion.Euler(90f, attachto.transform.rotation.eulerAngles.y*1f, 0f);
			}
			else
			{
				transform.rotation = attachto.transform.rotation;
			}
		}
		H_math.Flow(ref Offsetter.y, -0.75f, 14, 15, false);
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", Offsetter);
		GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.7f, GBcolors, GBcolors, Alpha));
		H_math.Fade(ref GBcolors, 0f, 0.3f);
		// Alpha is driven toward -0.05, below the zero threshold that ends the effect.
		H_math.Flow(ref Alpha, -0.05f, 5, 6, false);
		if (Offsetter.y < -1f || Alpha <= 0)
		{
			DestroyImmediate(this.gameObject);
		}
	}
}
