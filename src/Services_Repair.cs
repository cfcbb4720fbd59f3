/*
 * Prices and carries out ship repairs from the repair panel. The piastre price is the missing hull
 * plus sail HP, times AdvCnfg.MulPriceRepair, times H_input.Difficulty, times the slider
 * percentage, and the gold price multiplies that by AdvCnfg.MulPriceRepairPremium.
 * ProgerssbarChanging shows both prices, colours each red when it is unaffordable, and stores
 * RepairPrice. The two buttons recompute the price, pay in piastres or gold, and restore that
 * percentage of missing HP. They then write the result into H_Core's arrays and refresh the panel.
 */
using UnityEngine;

public class Services_Repair : MonoBehaviour
{
    public static Services_Repair singletone;

    public GameObject Repair_Prem;

    public GameObject Repair;

    public UnityEngine.UI.Text Pricing_Perc;

    public UnityEngine.UI.Text Pricing_Piastr;

    public UnityEngine.UI.Text Pricing_Gold;

    public UnityEngine.UI.Slider RepairVal;

    public int_z RepairPrice { get; private set; }

    /// <summary>
    /// Worked price: hull 80/100 and sail 30/50 miss 40 HP in total. With multiplier times
    /// difficulty at 1.5 that gives 60, and a slider at 50 gives 30 piastres. A price that rounds
    /// to 0 is shown as 1.
    /// </summary>
    public void ProgerssbarChanging()
    {
        if (!(T_Core.MyShip != null))
        {
            return;
        }
        int caseHP = T_Core.MyShip.case_HP.Get();
        int parusHP = T_Core.MyShip.parus_HP.Get();
        int maxCaseHP = T_Core.MyShip.Max_HP_case.Get();
        int maxParusHP = T_Core.MyShip.Max_HP_parus.Get();
        float price = 0f;
        if (caseHP < maxCaseHP)
        {
            price += (float)(maxCaseHP - caseHP);
        }
        if (parusHP < maxParusHP)
        {
            price += (float)(maxParusHP - parusHP);
        }
        price *= AdvCnfg.MulPriceRepair * H_input.Difficulty;
        price *= 0.01f * RepairVal.value;
        int pricePiastr = Mathf.RoundToInt(price);
        int priceGold = Mathf.RoundToInt(price * AdvCnfg.MulPriceRepairPremium);
        if (pricePiastr == 0)
        {
            pricePiastr = 1;
        }
        if (priceGold == 0)
        {
            priceGold = 1;
        }
        Pricing_Perc.text = RepairVal.value + "%";
        Pricing_Piastr.text = pricePiastr.ToString();
        Pricing_Gold.text = priceGold.ToString();
        if (ConfigPanel.PiastrEnought(Mathf.RoundToInt(price), false))
        {
            Pricing_Piastr.color = new Color32(byte.MaxValue, 208, 137, byte.MaxValue);
        }
        else
        {
            Pricing_Piastr.color = Color.red;
        }
        if (ConfigPanel.GoldEnought(priceGold, false))
        {
            Pricing_Gold.color = new Color32(byte.MaxValue, 208, 137, byte.MaxValue);
        }
        else
        {
            Pricing_Gold.color = Color.red;
        }
        // Once hull and sail together reach their combined maximum, the repair panel is hidden.
        if (caseHP + parusHP >= maxCaseHP + maxParusHP)
        {
            NEW_UI_aditional.singletne.UI_RepairServ.SetActive(false);
        }
        // Only the piastre price is kept in RepairPrice.
        RepairPrice = new int_z(pricePiastr, string.Empty);
    }

    /// <summary>
    /// Pays in piastres; when PiastrEnought fails, nothing changes.
    /// </summary>
    public void Repair_Act_Btn()
    {
        int caseHP = T_Core.MyShip.case_HP.Get();
        int parusHP = T_Core.MyShip.parus_HP.Get();
        int maxCaseHP = T_Core.MyShip.Max_HP_case.Get();
        int maxParusHP = T_Core.MyShip.Max_HP_parus.Get();
        float price = 0f;
        if (caseHP < maxCaseHP)
        {
            price += (float)(maxCaseHP - caseHP);
        }
        if (parusHP < maxParusHP)
        {
            price += (float)(maxParusHP - parusHP);
        }
        price *= AdvCnfg.MulPriceRepair * H_input.Difficulty;
        price *= 0.01f * RepairVal.value;
        int pricePiastr = Mathf.RoundToInt(price);
        if (pricePiastr == 0)
        {
            pricePiastr = 1;
        }
        if (!ConfigPanel.PiastrEnought(pricePiastr, true))
        {
            return;
        }
        if (caseHP < maxCaseHP)
        {
            // Each part gains the slider share of its own missing HP, rounded, so 20 missing at 50
            // percent adds 10.
            T_Core.MyShip.case_HP += Mathf.RoundToInt((float)(maxCaseHP - caseHP) * 0.01f * RepairVal.value);
        }
        if (parusHP < maxParusHP)
        {
            T_Core.MyShip.parus_HP += Mathf.RoundToInt((float)(maxParusHP - parusHP) * 0.01f * RepairVal.value);
        }
        // Saves the new HP into the array slots for this ship's CaseIndex.
        H_Core.ARR_case_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.case_HP.Get());
        H_Core.ARR_parus_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.parus_HP.Get());
        // Money is taken only when some HP actually changed, so a slider share that rounds to 0
        // costs nothing.
        if (caseHP != T_Core.MyShip.case_HP.Get() || parusHP != T_Core.MyShip.parus_HP.Get())
        {
            ConfigPanel.ChangePiastr(-pricePiastr, true);
            ConfigPanel.CalculateShipParametrs(true, true);
            // Recomputing the panel prices the smaller remaining damage and may hide the panel
            // once repair is complete.
            ProgerssbarChanging();
            T_Core.MyShip.RefreshShipDamageView();
        }
    }

    /// <summary>
    /// Follows the same flow as Repair_Act_Btn, but charges gold through GoldEnought and
    /// ChangeGold.
    /// </summary>
    public void Repair_PREM_Act_Btn()
    {
        int caseHP = T_Core.MyShip.case_HP.Get();
        int parusHP = T_Core.MyShip.parus_HP.Get();
        int maxCaseHP = T_Core.MyShip.Max_HP_case.Get();
        int maxParusHP = T_Core.MyShip.Max_HP_parus.Get();
        float price = 0f;
        if (caseHP < maxCaseHP)
        {
            price += (float)(maxCaseHP - caseHP);
        }
        if (parusHP < maxParusHP)
        {
            price += (float)(maxParusHP - parusHP);
        }
        price *= AdvCnfg.MulPriceRepair * H_input.Difficulty;
        price *= 0.01f * RepairVal.value;
        int priceGold = Mathf.RoundToInt(price * AdvCnfg.MulPriceRepairPremium);
        if (priceGold == 0)
        {
            priceGold = 1;
        }
        if (!ConfigPanel.GoldEnought(priceGold, true))
        {
            return;
        }
        if (caseHP < maxCaseHP)
        {
            T_Core.MyShip.case_HP += Mathf.RoundToInt((float)(maxCaseHP - caseHP) * 0.01f * RepairVal.value);
        }
        if (parusHP < maxParusHP)
        {
            T_Core.MyShip.parus_HP += Mathf.RoundToInt((float)(maxParusHP - parusHP) * 0.01f * RepairVal.value);
        }
        H_Core.ARR_case_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.case_HP.Get());
        H_Core.ARR_parus_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.parus_HP.Get());
        if (caseHP != T_Core.MyShip.case_HP.Get() || parusHP != T_Core.MyShip.parus_HP.Get())
        {
            ConfigPanel.ChangeGold(-priceGold);
            ConfigPanel.CalculateShipParametrs(true, true);
            ProgerssbarChanging();
            T_Core.MyShip.RefreshShipDamageView();
        }
    }

    private void Awake()
    {
        singletone = this;
    }
}
