/*
 * Sways an object around its starting rotation. A phase that starts at random advances by 2 per
 * second and wraps by H_math.PI2, and its RADcos value times mul is added to all three Euler
 * angles.
 */
using UnityEngine;

public class WindPalms : MonoBehaviour {

	private float windProc;
	private float MyRotX;
	private float MyRotY;
	private float MyRotZ;

	public float mul = 1.5f;

	// Use this for initialization
	void Start () {
		windProc = Random.Range(0f,H_math.PI2);
		MyRotX = transform.rotation.eulerAngles.x;
		MyRotY = transform.rotation.eulerAngles.y;
		MyRotZ = transform.rotation.eulerAngles.z;
	}
	
	// Update is called once per frame
	void Update () {
		windProc = windProc + 2f * Time.deltaTime;
		if (windProc > H_math.PI2) 
		{
			windProc = windProc - H_math.PI2;
		}
		float proc = H_math.RADcos (windProc) * mul;

		transform.rotation = Quaternion.Euler (
			MyRotX + proc, 
			MyRotY + proc, 
			MyRotZ + proc);
	}
}
