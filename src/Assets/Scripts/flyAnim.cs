/*
 * Moves the object from where it starts to To over half a second (Proc gains 2 per second) while
 * fading alpha out, or in with InvertAlpha, then destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class flyAnim : MonoBehaviour {

	private Vector3 From;
	public Vector3 To;
	private float Proc = 0;

	public bool InvertAlpha;

	public Image Myself;

	// Use this for initialization
	void Start () {
		From = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		Proc = Proc + Time.deltaTime * 2;

		transform.position = From + (To - From)*Proc;
		if (InvertAlpha == true) 
		{
			Myself.color = new Color (1f, 1f, 1f, Proc);
		} else
		{
			Myself.color = new Color (1f, 1f, 1f, 1f-Proc);
		}

		if (Proc >= 1f) 
		{
			Destroy(gameObject);
		}
	}
}
