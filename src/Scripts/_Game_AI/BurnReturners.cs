/*
 * Every 0.3 seconds of fixed time, damages ships of faction 1, 101 or 201 whose squared distance
 * from this object is under 20, about 4.47 units.
 */
using UnityEngine;

public class BurnReturners : MonoBehaviour {
	float fracDmg;

	void Start () {}
	void FixedUpdate(){
		fracDmg += Time.fixedDeltaTime;
		if (fracDmg > 0.3f){
			fracDmg = 0;
			foreach (GameObject EnmShip in Ship.ShipsArray){
				if ((EnmShip.transform.position - transform.position).sqrMagnitude < 20f){
					int Frac = EnmShip.GetComponent<Ship>().FracIndex;
					if ((Frac == 1) || (Frac == 101) || (Frac == 201))
						EnmShip.GetComponent<Ship> ().DamageShip(20, 12, 9, 3, false, false);
				}
			}
		}
	}
}
