/*
 * Animates the sea surface each frame. It scrolls texture offsets on the water material for the
 * current quality and, on low quality, steps through a 28-frame texture loop. It also drifts the
 * object along z and snaps it in 10-unit steps so it stays within 5 units of the camera on x and
 * z. ChangeQuality and SetHighWater swap materials and meshes on this object and its children.
 * Offsets and frame counters are static, so all instances share them, and Start resets the two
 * offsets.
 */
using UnityEngine;

public class SeaWaterAnim : MonoBehaviour
{
    private static float startZ;

    private static float ofs;

    private static float ofs2;

    public Mesh Def_water;

    public Mesh Hight_Water;

    public Mesh Def_water_huge;

    public Mesh Hight_Water_huge;

    public Material WaterM_HQ;

    public Material WaterM_LQ;

    public Material WaterM_RQ;

    public GameObject Reflector;

    public Texture[] waterAnim;

    private static int frameWater;

    private static float framechange;

    public AudioSource MyWind;

    public static float ofs2Speed = 0.1f;

    public static float waterSpeed = 1f;

    /// <summary>
    /// Stores the level in H_input.WaterQuality, which Update reads to choose its branch. Level 2
    /// also turns the Reflector on, and any value other than 1 or 2 falls back to low quality.
    /// </summary>
    public void ChangeQuality(int HQ)
    {
        H_input.WaterQuality = HQ;
        switch (HQ)
        {
            case 2:
                Reflector.SetActive(true);
                GetComponent<Renderer>().material = WaterM_RQ;
                for (int j = 0; j < transform.childCount; j++)
                {
                    transform.GetChild(j).GetComponent<Renderer>().material = WaterM_RQ;
                }
                break;
            case 1:
                Reflector.SetActive(false);
                GetComponent<Renderer>().material = WaterM_HQ;
                for (int k = 0; k < transform.childCount; k++)
                {
                    transform.GetChild(k).GetComponent<Renderer>().material = WaterM_HQ;
                }
                break;
            default:
                Reflector.SetActive(false);
                GetComponent<Renderer>().material = WaterM_LQ;
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).GetComponent<Renderer>().material = WaterM_LQ;
                }
                break;
        }
    }

    private void Start()
    {
        ofs = 0f;
        ofs2 = 0f;
    }

    /// <summary>
    /// The root takes the huge mesh. Each child except the last takes the normal mesh, and the last
    /// child's mesh is left as it is.
    /// </summary>
    public void SetHighWater(bool val)
    {
        if (!val)
        {
            GetComponent<MeshFilter>().mesh = Def_water_huge;
        }
        else
        {
            GetComponent<MeshFilter>().mesh = Hight_Water_huge;
        }
        for (int i = 0; i < transform.childCount - 1; i++)
        {
            if (!val)
            {
                transform.GetChild(i).GetComponent<MeshFilter>().mesh = Def_water;
            }
            else
            {
                transform.GetChild(i).GetComponent<MeshFilter>().mesh = Hight_Water;
            }
        }
    }

    private void Update()
    {
        // ofs falls by 0.19 * waterSpeed per second and gets +2 once it drops below -2, so -2.05
        // becomes -0.05.
        ofs -= Time.deltaTime * waterSpeed * 0.19f;
        if (ofs < -2f)
        {
            ofs += 2f;
        }
        if (H_input.WaterQuality == 2)
        {
            WaterM_HQ.SetTextureOffset("_MainTex", new Vector2(0f - ofs, 0f));
            // The normal map scrolls at half the main texture's rate.
            WaterM_HQ.SetTextureOffset("_BumpMap", new Vector2((0f - ofs) * 0.5f, 0f));
            // ofs2 stays in [0, 1) because 1 is added whenever it drops below zero.
            ofs2 -= ofs2Speed * Time.deltaTime;
            if (ofs2 < 0f)
            {
                ofs2 += 1f;
            }
            WaterM_HQ.SetTextureOffset("_DetailAlbedoMap", new Vector2(ofs2, 0f));
        }
        else if (H_input.WaterQuality == 1)
        {
            // Quality 1 runs the same steps on WaterM_HQ as quality 2.
            WaterM_HQ.SetTextureOffset("_MainTex", new Vector2(0f - ofs, 0f));
            WaterM_HQ.SetTextureOffset("_BumpMap", new Vector2((0f - ofs) * 0.5f, 0f));
            ofs2 -= ofs2Speed * Time.deltaTime;
            if (ofs2 < 0f)
            {
                ofs2 += 1f;
            }
            WaterM_HQ.SetTextureOffset("_DetailAlbedoMap", new Vector2(ofs2, 0f));
        }
        else
        {
            WaterM_LQ.SetTextureOffset("_MainTex", new Vector2(0f - ofs, 0f));
            WaterM_LQ.SetTextureOffset("_BumpMap", new Vector2((0f - ofs) * 0.5f, 0f));
            // Frames change once more than 0.037 s has built up, about 27 per second, and
            // resetting to 0 drops the overshoot. frameWater cycles through 0..27, so waterAnim
            // needs at least 28 textures.
            framechange += Time.deltaTime;
            if (framechange > 0.037f)
            {
                framechange = 0f;
                frameWater++;
                if (frameWater == 28)
                {
                    frameWater = 0;
                }
                WaterM_LQ.SetTexture(0, waterAnim[frameWater]);
            }
        }
        // Drifts along local z at 0.33 * waterSpeed units per second.
        transform.Translate(0f, 0f, Time.deltaTime * 0.33f * waterSpeed);
        // Recentres in 10-unit jumps, at most 20 passes, and stops once no axis moves. Example:
        // with the water at z 0 and the camera at z 27, the values 0, 10 and 20 are each below 22,
        // so three passes reach 30, which lies inside 22..32.
        for (int i = 0; i < 20; i++)
        {
            bool moved = false;
            if (transform.position.z < H_camera.CurCamera.transform.position.z - 5f)
            {
                Vector3 position = transform.position;
                position.z += 10f;
                transform.position = position;
                moved = true;
            }
            else if (transform.position.z > H_camera.CurCamera.transform.position.z + 5f)
            {
                Vector3 backPosition = transform.position;
                backPosition.z -= 10f;
                transform.position = backPosition;
                moved = true;
            }
            if (transform.position.x < H_camera.CurCamera.transform.position.x - 5f)
            {
                Vector3 rightPosition = transform.position;
                rightPosition.x += 10f;
                transform.position = rightPosition;
                moved = true;
            }
            else if (transform.position.x > H_camera.CurCamera.transform.position.x + 5f)
            {
                Vector3 leftPosition = transform.position;
                leftPosition.x -= 10f;
                transform.position = leftPosition;
                moved = true;
            }
            if (!moved)
            {
                break;
            }
        }
    }
}
