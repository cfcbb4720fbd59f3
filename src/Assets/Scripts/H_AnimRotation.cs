/*
 * Spins the object about local Z at SpeedZ degrees per second.
 */
using UnityEngine;

public class H_AnimRotation : MonoBehaviour
{
	public float SpeedZ;

	void Update()
	{
		transform.localRotation *= Quaternion.Euler(0f, 0f, SpeedZ * Time.deltaTime);
	}
}
