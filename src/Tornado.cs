using UnityEngine;

public class Tornado : MonoBehaviour
{
	// angle (degrees) of the tornado around its centre; the master client sends it to the others
	public float globalRootation;

	void Update()
	{
		// Advances one degree per second of frame time; Euler accepts values past 360, so the
		// angle is never wrapped.
		globalRootation += Time.deltaTime;
		transform.rotation = Quaternion.Euler(0f, globalRootation, 0f);
	}
}
