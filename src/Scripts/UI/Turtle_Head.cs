/*
 * Turns a head with small random yaw and pitch, picking a new target every 2.1 to 4.5 seconds and
 * easing toward it.
 */
using UnityEngine;

public class Turtle_Head : MonoBehaviour {

    float TargRot;
    float Rot;

    float TargRotX;
    float RotX;

    float TimeToRot = 2;

	// Update is called once per frame
	void Update ()
    {
        TimeToRot -= Time.deltaTime;

        if(TimeToRot<0)
        {
            TimeToRot = Random.Range(2.1f, 4.5f);
            TargRot = Random.Range(-16f, 16f);
            TargRotX = Random.Range(-5f, 5f);
        }

        H_math.Flow(ref RotX, TargRotX, 12, 13);
        H_math.Flow(ref Rot, TargRot, 19, 20);

        // Starts from a -90 degree base on x, and the roll uses twice the pitch offset.
        transform.localRotation = Quaternion.Euler(-90 + RotX, Rot, RotX * 2);
	}
}
