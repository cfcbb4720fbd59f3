/*
 * A mine floats on the sea surface and bobs with a wave motion. About every 1.2 seconds it checks
 * for any ship within 0.45 units, then damages that ship and destroys itself. Unless Immortal is
 * set, it expires after 60 seconds.
 */
using UnityEngine;


public class MineOnWaves : MonoBehaviour 
{

public bool Immortal;

float ExploionCheck = 10;
float HitMyselfAfter10seconds = 10;

float Waves;
float Rotation;

float Lifetime = 60f;

public float ItPower=1f;
public GameObject MyMine;
// Use this for initialization
void Awake () 
{
// The first proximity check comes after 0.8 seconds; later checks are 1.2 seconds apart.
ExploionCheck = 0.8f;
Waves = UnityEngine.Random.Range(0,3);
Rotation = UnityEngine.Random.Range(0,360);
HitMyselfAfter10seconds = 10;
// Runs one Update at once so the mine is placed on the water before the first frame.
Update();
}





// Update is called once per frame
void Update () 
{

Vector3 POS = transform.position;
float WaterLevel = POS.y;
float Depth = SeaHeightGrid.singletone.GetDepth_Smoots(POS.x, POS.z) + 0.01f;
H_math.Flow(ref WaterLevel, Depth, 4, 5);
POS.y = WaterLevel;
transform.position = POS;





Waves += Time.deltaTime * 2.5f;

// Wraps the phase so the float does not grow without limit.
if (Waves > H_math.PI2 * 200)
{
Waves -= H_math.PI2 * 200;
}

float Rot = H_math.RADsin(Waves * 0.3f);
transform.rotation = Quaternion.Euler(270 + Rot * 4, Rotation + Waves * 3, Rot * 5);




// For the first 10 seconds the ship in MyMine is ignored; after that MyMine is set to null, so
// that ship can trigger the mine too.
if(HitMyselfAfter10seconds > 0)
    {
        HitMyselfAfter10seconds -= Time.deltaTime;
        if (HitMyselfAfter10seconds < 0)
        {
            MyMine = null;

        }

    }

ExploionCheck -= Time.deltaTime;
if(ExploionCheck < 0)
{
ExploionCheck = 1.2f;
GameObject[] sh = GameObject.FindGameObjectsWithTag("Ship");
for (int i=0;i<sh.Length; i++)
	{
        if (sh[i] != MyMine)
            {
            float dist = H_math.FindDistance3D_opt(sh[i].transform.position, POS);
            if (dist < 0.45f)
                {
                Ship Sh;
                Sh = sh[i].GetComponent<Ship>();

                T_Core.MySelf.PutEpicWaterSplash(transform.position, 1.2f);
                // Damage scales with ItPower; at 1 it deals 150, 20 and 50.
                Sh.DamageShip(Mathf.RoundToInt(150 * ItPower), Mathf.RoundToInt(20 * ItPower), Mathf.RoundToInt(50 * ItPower), 0, true);

                if (Sh.is_Me)
                    {
                    H_camera.ShakeOnce(10f);
                    }
                else
                    {
                    H_camera.ShakeOnce(3f);
                    }

                // The loop stops after the first hit because the mine no longer exists.
                DestroyImmediate(this.gameObject);
                break;
                }
            }
	}
}




if(!Immortal)
{
Lifetime -= Time.deltaTime;
if (Lifetime < 0)
{
DestroyImmediate(this.gameObject);
}
}
}
}
