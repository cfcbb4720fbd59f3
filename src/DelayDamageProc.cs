/*
 * Counts Timer down, then applies the stored damage values to TargetShip once and records
 * OwnerShip as the ship's last attacker. It spawns a hit effect at a random child of the target's
 * MyShootTargets and destroys itself. If TargetShip is null, it only destroys itself.
 */
using UnityEngine;

public class DelayDamageProc : MonoBehaviour
{	
	public Ship OwnerShip;
	public Ship TargetShip;
	
	public int DAMAGE_case;
	public int DAMAGE_parus;
	public int DAMAGE_team;
	public bool MiddleHit;
	
	public float Timer = 2f;

	void Update()
	{
		
		Timer = Timer-Time.deltaTime;
		if(Timer <= 0f)
		{
			if(MiddleHit && TargetShip != null)
			{
				TargetShip.DamageShip(DAMAGE_case, DAMAGE_parus, DAMAGE_team, 0, true, OwnerShip.is_Me);
				TargetShip.lastHitedBy = OwnerShip;
			}
			else if(TargetShip != null)
			{
				TargetShip.DamageShip(DAMAGE_case, DAMAGE_parus, DAMAGE_team, 0, true, OwnerShip.is_Me);
				TargetShip.lastHitedBy = OwnerShip;
			}

			if(TargetShip != null)
			{
				Vector3 _PosBoom = TargetShip.MyShootTargets.GetChild(Random.Range(0, TargetShip.MyShootTargets.childCount)).transform.position; 
				// MiddleHit selects the larger boom effect; otherwise a small hit is spawned.
				if(MiddleHit) T_Core.MySelf.PutMiddleBoom(_PosBoom); else T_Core.MySelf.PutSmallHit(_PosBoom);
			}
			DestroyImmediate(this.gameObject);
		}
	}
	
}
