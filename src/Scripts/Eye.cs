/*
 * Points this eye at a spot a quarter of the way from a point 2.5 units ahead of its start-time
 * facing toward the player's ship, plus a random offset that picks a new target every 0.3 to 2
 * seconds.
 */
using UnityEngine;

public class Eye : MonoBehaviour {

	float randomizerLook;
	Vector3 randomFactorTarg;
	Vector3 randomFactor;
	Vector3 Eye_Forward;

	void Start () {
		Eye_Forward = transform.forward*2.5f;
		randomFactor = randomFactorTarg = Vector3.zero;
	}
	
	void Update () {
		randomizerLook -= Time.deltaTime;
		if (randomizerLook < 0)
		{
			randomizerLook = Random.Range(0.3f, 2f);
			randomFactorTarg.x = Random.Range (-0.3f, 0.3f);
			randomFactorTarg.y = Random.Range (-0.3f, 0.3f);
			randomFactorTarg.z = Random.Range (-0.15f, 0.7f);
		}
		// randomFactor is updated in place by H_math.Flow from randomFactorTarg, so the gaze
		// drifts rather than jumps.
		H_math.Flow (ref randomFactor, randomFactorTarg, 2, 3);
		transform.LookAt ((((T_Core.MyShip).transform.position + (transform.position + Eye_Forward)*3f)*0.25f + randomFactor));	
	}
}
