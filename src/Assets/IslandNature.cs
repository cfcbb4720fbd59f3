/*
 * Picks day or night ambience once, using day when DayProc is in [7,18), then removes this
 * component.
 */
using UnityEngine;

public class IslandNature : MonoBehaviour {

	public AudioSource Day;
	public AudioSource Night;

	// Use this for initialization
	void Start () {
		if(NewGlobalMap.DayProc>=7 && NewGlobalMap.DayProc<18){
			Day.Play();
			Night.Stop();
		}else{
			Night.Play();
			Day.Stop();
		}
		Destroy(this);
	}

}
