/*
 * Keeps an 80 by 80 grid of sea-floor heights covering 10 by 10 world units around SingletonePC,
 * or around SingletoneMobile when that exists and is active, and answers depth queries from it.
 * When GENERATOR_MODE is set, Start fills HEIGHT_NEW by raycasting at each cell centre. Start then
 * publishes the instance through singletone and switches its GameObject off. Both getters read
 * HEIGHT_NEW while Events.HighWATER is set and HEIGHT80 otherwise, with cells stored at index x *
 * 80 + y.
 */
using UnityEngine;

public class SeaHeightGrid : MonoBehaviour
{
    public GameObject boxpref;
    public bool GENERATOR_MODE;
    public float[] HEIGHT_NEW;
    public float[] HEIGHT80;
    public static SeaHeightGrid singletone;

    /// <summary>
    /// Returns the mean of five cells, the one under (x, y) and its four edge neighbours; 0.2 is
    /// the divide by five. Neighbours wrap around the grid, so a point in cell 0 also averages cell
    /// 79.
    /// </summary>
    public float GetDepth_Smoots(float x, float y)
    {
        // The scale is one tenth of the reference transform's y scale; an active mobile object
        // replaces the PC one for both scale and position.
        float heightScale = T_Core.MySelf.SingletonePC.transform.localScale.y * 0.1f;
        if (T_Core.MySelf.SingletoneMobile != null && T_Core.MySelf.SingletoneMobile.gameObject.activeSelf)
        {
            heightScale = T_Core.MySelf.SingletoneMobile.transform.localScale.y * 0.1f;
        }
        // World to cell: 0.125 units per cell, a 0.0625 half-cell shift, and 40 to centre the
        // grid. Example: x at reference x + 0.0625 gives 0 / 0.125 + 40 = 40, and x at reference x
        // - 4.9375 gives -40 + 40 = 0.
        int cellX = Mathf.RoundToInt((x - T_Core.MySelf.SingletonePC.transform.position.x - 0.0625f) / 0.125f + 40f);
        int cellY = Mathf.RoundToInt((y - T_Core.MySelf.SingletonePC.transform.position.z - 0.0625f) / 0.125f + 40f);
        if (T_Core.MySelf.SingletoneMobile != null && T_Core.MySelf.SingletoneMobile.gameObject.activeSelf)
        {
            cellX = Mathf.RoundToInt((x - T_Core.MySelf.SingletoneMobile.transform.position.x - 0.0625f) / 0.125f + 40f);
            cellY = Mathf.RoundToInt((y - T_Core.MySelf.SingletoneMobile.transform.position.z - 0.0625f) / 0.125f + 40f);
        }
        // C# % keeps the sign, so negative cells are brought back into 0..79: cell -1 gives -1,
        // then 79. Cell 80 wraps to 0.
        int wrappedX = cellX % 80;
        int wrappedY = cellY % 80;
        if (wrappedX < 0)
        {
            wrappedX += 80;
        }
        if (wrappedY < 0)
        {
            wrappedY += 80;
        }
        int centerIndex = wrappedX * 80 + wrappedY;
        wrappedX = Mathf.RoundToInt(cellX + 1) % 80;
        if (wrappedX < 0)
        {
            wrappedX += 80;
        }
        int nextXIndex = wrappedX * 80 + wrappedY;
        wrappedX = Mathf.RoundToInt(cellX - 1) % 80;
        if (wrappedX < 0)
        {
            wrappedX += 80;
        }
        int prevXIndex = wrappedX * 80 + wrappedY;
        wrappedX = Mathf.RoundToInt(cellX) % 80;
        wrappedY = Mathf.RoundToInt(cellY + 1) % 80;
        if (wrappedX < 0)
        {
            wrappedX += 80;
        }
        if (wrappedY < 0)
        {
            wrappedY += 80;
        }
        int nextYIndex = wrappedX * 80 + wrappedY;
        wrappedY = Mathf.RoundToInt(cellY - 1) % 80;
        if (wrappedX < 0)
        {
            wrappedX += 80;
        }
        if (wrappedY < 0)
        {
            wrappedY += 80;
        }
        int prevYIndex = wrappedX * 80 + wrappedY;
        if (Events.HighWATER)
        {
            // High water also multiplies the result by 0.7.
            return (HEIGHT_NEW[centerIndex] + HEIGHT_NEW[prevXIndex] + HEIGHT_NEW[nextXIndex] + HEIGHT_NEW[prevYIndex] + HEIGHT_NEW[nextYIndex]) * 0.2f * heightScale * 0.7f;
        }
        return (HEIGHT80[centerIndex] + HEIGHT80[prevXIndex] + HEIGHT80[nextXIndex] + HEIGHT80[prevYIndex] + HEIGHT80[nextYIndex]) * 0.2f * heightScale;
    }

    /// <summary>
    /// Uses the same cell lookup as GetDepth_Smoots but reads only the single cell under (x, y),
    /// with no averaging.
    /// </summary>
    public float GetDepth_Point(float x, float y)
    {
        float heightScale = T_Core.MySelf.SingletonePC.transform.localScale.y * 0.1f;
        if (T_Core.MySelf.SingletoneMobile != null && T_Core.MySelf.SingletoneMobile.gameObject.activeSelf)
        {
            heightScale = T_Core.MySelf.SingletoneMobile.transform.localScale.y * 0.1f;
        }
        int cellX = Mathf.RoundToInt((x - T_Core.MySelf.SingletonePC.transform.position.x - 0.0625f) / 0.125f + 40f);
        int cellY = Mathf.RoundToInt((y - T_Core.MySelf.SingletonePC.transform.position.z - 0.0625f) / 0.125f + 40f);
        if (T_Core.MySelf.SingletoneMobile != null && T_Core.MySelf.SingletoneMobile.gameObject.activeSelf)
        {
            cellX = Mathf.RoundToInt((x - T_Core.MySelf.SingletoneMobile.transform.position.x - 0.0625f) / 0.125f + 40f);
            cellY = Mathf.RoundToInt((y - T_Core.MySelf.SingletoneMobile.transform.position.z - 0.0625f) / 0.125f + 40f);
        }
        int wrappedX = cellX % 80;
        int wrappedY = cellY % 80;
        if (wrappedX < 0)
        {
            wrappedX += 80;
        }
        if (wrappedY < 0)
        {
            wrappedY += 80;
        }
        int centerIndex = wrappedX * 80 + wrappedY;
        if (Events.HighWATER)
        {
            return HEIGHT_NEW[centerIndex] * heightScale * 0.7f;
        }
        return HEIGHT80[centerIndex] * heightScale;
    }

    private void Start()
    {
        // The generator places one box per cell centre, offset from this object's position, and
        // drops it onto whatever a downward ray from 10 units above hits.
        if (GENERATOR_MODE)
        {
            int heightIndex = 0;
            for (int i = 0; i < 80; i++)
            {
                for (int j = 0; j < 80; j++)
                {
                    GameObject box = Object.Instantiate(boxpref, transform.position + new Vector3((float)(i - 40) * 0.125f + 0.0625f, 0f, (float)(j - 40) * 0.125f + 0.0625f), H_math.ZeroAngle);
                    RaycastHit hitInfo;
                    if (Physics.Raycast(box.transform.position + Vector3.up * 10f, Vector3.down * 20f, out hitInfo))
                    {
                        box.transform.position = hitInfo.point;
                        // Heights are stored relative to this object's y, and heightIndex advances
                        // only on a hit.
                        HEIGHT_NEW[heightIndex] = hitInfo.point.y - transform.position.y;
                        heightIndex++;
                    }
                }
            }
        }
        // The getters still work on this instance after its GameObject is switched off.
        singletone = this;
        gameObject.SetActive(false);
    }
}
