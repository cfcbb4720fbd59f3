/*
 * Moves a meteor by 3 units per second toward negative on every axis. The first time it reaches y
 * 0, it stops emitting and plays a water splash; for 19 of 100 rolls (81 to 99) it also adds a big
 * explosion.
 */
using UnityEngine;

public class MeteorProc : MonoBehaviour {

    private bool Fallen = false;
	
	void Update () {
        transform.position -= new Vector3(3.0f, 3.0f, 3.0f) * Time.deltaTime;

        if (transform.position.y <= 0 && ! Fallen)
        {
            Fallen = true;
            GetComponent<ParticleSystem>().enableEmission = false;

            if (Random.Range(0 , 100) > 80)
            {
                T_Core.MySelf.PutEpicBoom(this.transform.position);
            }

            T_Core.MySelf.PutEpicWaterSplash(this.transform.position, 1.2f);
        }
	}
}
