/*
 * Part of Ship that turns raw damage into damage after defence and drives the precision fill image
 * shown over a target. For the player's own ship (is_Me), defence comes from the ConfigPanel
 * totals. For any other ship it comes from that ship's own Defence fields, and the result never
 * drops below zero. The precision helpers fade a timer at a rate set by the target zone and show a
 * value on the last target's image, letting go of that target once the value runs out.
 */
using UnityEngine;

public partial class Ship : MonoBehaviour
{
    private static float positionAround = 0;//круговой сдвиг векторов прицела кораблей атакующи героя. предотвращение попадания в одну точку.
    private static int Num = 0;

    public static GameObject[] MapShipsArray = new GameObject[0];
    public static GameObject[] ShipsArray = new GameObject[0];
    
    static void vu()
    {
        NewGlobalMap.singletone.ClearOpenWorld();
        H_Message.ShowMessage("loser_text", "ok", null);
        H_Core.GLOBAL_SAVE(false, true, true, true);
    }

    /// <summary>
    /// Example: base hull damage 5 against defence 8 gives Max(0, -3) = 0, so armour can cancel a
    /// hit but never heal.
    /// </summary>
    public int GetDmgCaseWithDefence(int baseDmgCase)
    {
        return is_Me ? Mathf.Max(0, baseDmgCase - ConfigPanel.__Def_case) : Mathf.Max(0, baseDmgCase - DefenceCase);
    }

    public int GetDmgParusWithDefence(int baseDmgParus)
    {
        return is_Me ? Mathf.Max(0, baseDmgParus - ConfigPanel.__Def_pars) : Mathf.Max(0, baseDmgParus - DefenceParus);
    }

    public int GetDmgTeamWithDefence(int baseDmgTeam)
    {
        return is_Me ? Mathf.Max(0, baseDmgTeam - ConfigPanel.__Def_team) : Mathf.Max(0, baseDmgTeam - DefenceTeam);
    }

    public void ChangeMyAimState(bool isActivate)
    {
        if (PrecisionImage)
        {
            PrecisionImage.gameObject.SetActive(isActivate);
        }
    }

    /// <summary>
    /// Zone 0 doubles the per-frame step and zone 2 scales it by 0.7; every other zone uses the
    /// plain frame time.
    /// </summary>
    private float GetPrecissionDelta(int targetZone)
    {
        switch (targetZone)
        {
            case 0: return Time.deltaTime * 2f;
            case 2: return Time.deltaTime * 0.7f;
            default: return Time.deltaTime;
        }
    }

    private void FadePrecissionTime(ref float precissionTime, int targetZone)
    {
        if (precissionTime > 0)
        {
            precissionTime = System.Math.Max(0f, precissionTime - GetPrecissionDelta(targetZone) * 1.5f);
        }
    }

    private void SetPrecisionOnLastTarget(ref Ship lastTarget, float precision)
    {
        if (precision > 0)
        {
            if (lastTarget.PrecisionImage)
            {
                lastTarget.PrecisionImage.gameObject.SetActive(true);
                lastTarget.PrecisionImage.fillAmount = precision;
            }
        }
        else
        {
            if (lastTarget.PrecisionImage)
            {
                lastTarget.PrecisionImage.gameObject.SetActive(false);
            }

            lastTarget = null;
        }
    }
}
