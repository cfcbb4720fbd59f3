/*
 * Slides an object back and forth along local x on a 5-second cycle, easing toward +54.85 for the
 * first half and -54.85 for the second.
 */
using UnityEngine;

public class Tutorial_Animation : MonoBehaviour {

    float Position;

	void Start ()
    {
	
	}

    float Timer;

    // Update is called once per frame
    void Update ()
    {
        Timer += Time.deltaTime;

        if (Timer > 5)
        {
            Timer = 0;
        }

        if (Timer < 2.5f)
        {
            H_math.Flow(ref Position, 54.85f, 3, 4);
        }
        else
        {
            H_math.Flow(ref Position, -54.85f, 3, 4);
        }

        transform.localPosition = new Vector3(Position, 0, 0);
    }
}
