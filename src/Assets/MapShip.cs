/*
 * Drives a ship marker on the map. Update recolours its sprite only when Fraction changes: blue
 * below 100, red-orange otherwise. While OSM_SyncTime is non-negative, it eases rotation and
 * position from the previous targets toward the OSM_MustBe targets. Once H_math.Fade has brought
 * OSM_SyncTime to -2.8 or below, the object is destroyed and OnDestroy calls
 * Ship.RecalcMapShipList.
 */
using UnityEngine;
using UnityEngine.UI;


public class MapShip : MonoBehaviour {



    public int UniquieID;

    public int WasFraction;
    public int Fraction;

    public bool OwnerOnMap = false;

    public TextMesh PlayerName;


    public Vector3 OSM_PrevMustBeHere;
    public float OSM_PrevMustBeRotation;

    public Vector3 OSM_MustBeHere;
    public float OSM_MustBeRotation;
    public float OSM_SyncTime;


	
	void Start () {
        
	}

    void OnDestroy()
    {
        Ship.RecalcMapShipList();
    }
	
	void Update ()
    {
        if (WasFraction != Fraction)
        {
            WasFraction = Fraction;
            if (Fraction < 100)
            {
                GetComponent<SpriteRenderer>().color = new Color32(0, 86, 255, 255);
            }
            else
            {
                GetComponent<SpriteRenderer>().color = new Color32(255, 58, 0, 255);
            }
        }


        if (OSM_SyncTime >= 0)
        {
            #region Sync Rotation
            if (OSM_PrevMustBeRotation != OSM_MustBeRotation)
            {
                // The blend factor is 1 - 2*OSM_SyncTime: at 0.5 the previous value is used, at
                // 0.25 the midpoint, and at 0 the target.
                float RotationToSetUp = Mathf.LerpAngle(OSM_PrevMustBeRotation, OSM_MustBeRotation, 1f - OSM_SyncTime * 2f);
                transform.localRotation = Quaternion.Euler(0f, 0f, RotationToSetUp);
            }
            #endregion

            #region Sync Coords
            if (OSM_MustBeHere != OSM_PrevMustBeHere)
            {
                // A jump of more than 0.2 units is not eased; the previous point is set to the
                // target, so the blend returns the target directly.
                if ((OSM_PrevMustBeHere - OSM_MustBeHere).magnitude > 0.2f)
                {
                    OSM_PrevMustBeHere = OSM_MustBeHere;
                }
                Vector3 posToSetUp = OSM_PrevMustBeHere + (OSM_MustBeHere - OSM_PrevMustBeHere) * (1f - OSM_SyncTime * 2f);
                transform.position = posToSetUp;
            }
            #endregion
        }
        H_math.Fade(ref OSM_SyncTime, -3f, 0.5f);
        if (OSM_SyncTime <= -2.8f)
        { 
            Destroy(this.gameObject); 
        }
 	}
}
