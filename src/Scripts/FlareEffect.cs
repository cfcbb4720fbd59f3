/*
 * Stops the Shine animation twelve seconds after Start via a coroutine, or at once when StopPlay
 * is called.
 */
using UnityEngine;
using System.Collections;

public class FlareEffect : MonoBehaviour 
{
	[SerializeField]
	Animation Shine;
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(WaitStop());
	}
	
	public IEnumerator WaitStop()
	{
		yield return new WaitForSeconds(12f);
		Shine.Stop();
	}

	public void StopPlay()
	{
		Shine.Stop();
	}
}
