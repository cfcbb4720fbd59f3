/*
 * Scrolls the main texture's vertical offset at speedTexTrans per second, wrapping it back by 1
 * whenever it passes 1.
 */
using UnityEngine;

public class FxTexTranslating : MonoBehaviour 
{
	private Vector2 Offsetter;

	public float speedTexTrans = 0.2f;

	void Awake()
	{
		Offsetter = new Vector2(0f, 0f);
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", Offsetter);
	}
	
	
	void Update ()
	{
		Offsetter.y += Time.deltaTime*speedTexTrans;
		if (Offsetter.y > 1)
		{
			Offsetter.y--;
		}
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", Offsetter);
	}
}
