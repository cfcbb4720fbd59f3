/*
 * Rechecks roughly every two seconds, since Timer gains 5 per second and restarts at 0 to 2, and
 * lights only while DayProc is above 20 or below 8.
 */
using UnityEngine;

public class LightOnlyNight : MonoBehaviour 
{
    Light My;
    float Timer = 10;

	void Start () 
    {
        My = GetComponent<Light>();
	}
	
	void Update () 
    {
        Timer += Time.deltaTime * 5.0f;
        if (Timer > 10.0f)
        {
            Timer = Random.Range(0, 3);
            My.enabled = NewGlobalMap.DayProc > 20f || NewGlobalMap.DayProc < 8f;
        }
	}
}
