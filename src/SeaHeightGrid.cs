using UnityEngine;

public class SeaHeightGrid : MonoBehaviour
{
    public GameObject boxpref;
    public bool GENERATOR_MODE;
    public float[] HEIGHT_NEW;
    public float[] HEIGHT80;
    public static SeaHeightGrid singletone;

    public float GetDepth_Smoots(float x, float y)
    {
        float num = T_Core.MySelf.SingletonePC.transform.localScale.y * 0.1f;
        if (T_Core.MySelf.SingletoneMobile != null && T_Core.MySelf.SingletoneMobile.gameObject.activeSelf)
        {
            num = T_Core.MySelf.SingletoneMobile.transform.localScale.y * 0.1f;
        }
        int num2 = Mathf.RoundToInt((x - T_Core.MySelf.SingletonePC.transform.position.x - 0.0625f) / 0.125f + 40f);
        int num3 = Mathf.RoundToInt((y - T_Core.MySelf.SingletonePC.transform.position.z - 0.0625f) / 0.125f + 40f);
        if (T_Core.MySelf.SingletoneMobile != null && T_Core.MySelf.SingletoneMobile.gameObject.activeSelf)
        {
            num2 = Mathf.RoundToInt((x - T_Core.MySelf.SingletoneMobile.transform.position.x - 0.0625f) / 0.125f + 40f);
            num3 = Mathf.RoundToInt((y - T_Core.MySelf.SingletoneMobile.transform.position.z - 0.0625f) / 0.125f + 40f);
        }
        int num4 = num2 % 80;
        int num5 = num3 % 80;
        if (num4 < 0)
        {
            num4 += 80;
        }
        if (num5 < 0)
        {
            num5 += 80;
        }
        int num6 = num4 * 80 + num5;
        num4 = Mathf.RoundToInt(num2 + 1) % 80;
        if (num4 < 0)
        {
            num4 += 80;
        }
        int num7 = num4 * 80 + num5;
        num4 = Mathf.RoundToInt(num2 - 1) % 80;
        if (num4 < 0)
        {
            num4 += 80;
        }
        int num8 = num4 * 80 + num5;
        num4 = Mathf.RoundToInt(num2) % 80;
        num5 = Mathf.RoundToInt(num3 + 1) % 80;
        if (num4 < 0)
        {
            num4 += 80;
        }
        if (num5 < 0)
        {
            num5 += 80;
        }
        int num9 = num4 * 80 + num5;
        num5 = Mathf.RoundToInt(num3 - 1) % 80;
        if (num4 < 0)
        {
            num4 += 80;
        }
        if (num5 < 0)
        {
            num5 += 80;
        }
        int num10 = num4 * 80 + num5;
        if (Events.HighWATER)
        {
            return (HEIGHT_NEW[num6] + HEIGHT_NEW[num8] + HEIGHT_NEW[num7] + HEIGHT_NEW[num10] + HEIGHT_NEW[num9]) * 0.2f * num * 0.7f;
        }
        return (HEIGHT80[num6] + HEIGHT80[num8] + HEIGHT80[num7] + HEIGHT80[num10] + HEIGHT80[num9]) * 0.2f * num;
    }

    public float GetDepth_Point(float x, float y)
    {
        float num = T_Core.MySelf.SingletonePC.transform.localScale.y * 0.1f;
        if (T_Core.MySelf.SingletoneMobile != null && T_Core.MySelf.SingletoneMobile.gameObject.activeSelf)
        {
            num = T_Core.MySelf.SingletoneMobile.transform.localScale.y * 0.1f;
        }
        int num2 = Mathf.RoundToInt((x - T_Core.MySelf.SingletonePC.transform.position.x - 0.0625f) / 0.125f + 40f);
        int num3 = Mathf.RoundToInt((y - T_Core.MySelf.SingletonePC.transform.position.z - 0.0625f) / 0.125f + 40f);
        if (T_Core.MySelf.SingletoneMobile != null && T_Core.MySelf.SingletoneMobile.gameObject.activeSelf)
        {
            num2 = Mathf.RoundToInt((x - T_Core.MySelf.SingletoneMobile.transform.position.x - 0.0625f) / 0.125f + 40f);
            num3 = Mathf.RoundToInt((y - T_Core.MySelf.SingletoneMobile.transform.position.z - 0.0625f) / 0.125f + 40f);
        }
        int num4 = num2 % 80;
        int num5 = num3 % 80;
        if (num4 < 0)
        {
            num4 += 80;
        }
        if (num5 < 0)
        {
            num5 += 80;
        }
        int num6 = num4 * 80 + num5;
        if (Events.HighWATER)
        {
            return HEIGHT_NEW[num6] * num * 0.7f;
        }
        return HEIGHT80[num6] * num;
    }

    private void Start()
    {
        if (GENERATOR_MODE)
        {
            int num = 0;
            for (int i = 0; i < 80; i++)
            {
                for (int j = 0; j < 80; j++)
                {
                    GameObject box = Object.Instantiate(boxpref, transform.position + new Vector3((float)(i - 40) * 0.125f + 0.0625f, 0f, (float)(j - 40) * 0.125f + 0.0625f), H_math.ZeroAngle);
                    RaycastHit hitInfo;
                    if (Physics.Raycast(box.transform.position + Vector3.up * 10f, Vector3.down * 20f, out hitInfo))
                    {
                        box.transform.position = hitInfo.point;
                        HEIGHT_NEW[num] = hitInfo.point.y - transform.position.y;
                        num++;
                    }
                }
            }
        }
        singletone = this;
        gameObject.SetActive(false);
    }
}
