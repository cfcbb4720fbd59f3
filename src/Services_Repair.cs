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

    public void ProgerssbarChanging()
    {
        if (!(T_Core.MyShip != null))
        {
            return;
        }
        int num = T_Core.MyShip.case_HP.Get();
        int num2 = T_Core.MyShip.parus_HP.Get();
        int num3 = T_Core.MyShip.Max_HP_case.Get();
        int num4 = T_Core.MyShip.Max_HP_parus.Get();
        float num5 = 0f;
        if (num < num3)
        {
            num5 += (float)(num3 - num);
        }
        if (num2 < num4)
        {
            num5 += (float)(num4 - num2);
        }
        num5 *= AdvCnfg.MulPriceRepair * H_input.Difficulty;
        num5 *= 0.01f * RepairVal.value;
        int num6 = Mathf.RoundToInt(num5);
        int num7 = Mathf.RoundToInt(num5 * AdvCnfg.MulPriceRepairPremium);
        if (num6 == 0)
        {
            num6 = 1;
        }
        if (num7 == 0)
        {
            num7 = 1;
        }
        Pricing_Perc.text = RepairVal.value + "%";
        Pricing_Piastr.text = num6.ToString();
        Pricing_Gold.text = num7.ToString();
        if (ConfigPanel.PiastrEnought(Mathf.RoundToInt(num5), false))
        {
            Pricing_Piastr.color = new Color32(byte.MaxValue, 208, 137, byte.MaxValue);
        }
        else
        {
            Pricing_Piastr.color = Color.red;
        }
        if (ConfigPanel.GoldEnought(num7, false))
        {
            Pricing_Gold.color = new Color32(byte.MaxValue, 208, 137, byte.MaxValue);
        }
        else
        {
            Pricing_Gold.color = Color.red;
        }
        if (num + num2 >= num3 + num4)
        {
            NEW_UI_aditional.singletne.UI_RepairServ.SetActive(false);
        }
        RepairPrice = new int_z(num6, string.Empty);
    }

    public void Repair_Act_Btn()
    {
        int num = T_Core.MyShip.case_HP.Get();
        int num2 = T_Core.MyShip.parus_HP.Get();
        int num3 = T_Core.MyShip.Max_HP_case.Get();
        int num4 = T_Core.MyShip.Max_HP_parus.Get();
        float num5 = 0f;
        if (num < num3)
        {
            num5 += (float)(num3 - num);
        }
        if (num2 < num4)
        {
            num5 += (float)(num4 - num2);
        }
        num5 *= AdvCnfg.MulPriceRepair * H_input.Difficulty;
        num5 *= 0.01f * RepairVal.value;
        int num6 = Mathf.RoundToInt(num5);
        if (num6 == 0)
        {
            num6 = 1;
        }
        if (!ConfigPanel.PiastrEnought(num6, true))
        {
            return;
        }
        if (num < num3)
        {
            T_Core.MyShip.case_HP += Mathf.RoundToInt((float)(num3 - num) * 0.01f * RepairVal.value);
        }
        if (num2 < num4)
        {
            T_Core.MyShip.parus_HP += Mathf.RoundToInt((float)(num4 - num2) * 0.01f * RepairVal.value);
        }
        H_Core.ARR_case_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.case_HP.Get());
        H_Core.ARR_parus_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.parus_HP.Get());
        if (num != T_Core.MyShip.case_HP.Get() || num2 != T_Core.MyShip.parus_HP.Get())
        {
            ConfigPanel.ChangePiastr(-num6, true);
            ConfigPanel.CalculateShipParametrs(true, true);
            ProgerssbarChanging();
            T_Core.MyShip.RefreshShipDamageView();
        }
    }

    public void Repair_PREM_Act_Btn()
    {
        int num = T_Core.MyShip.case_HP.Get();
        int num2 = T_Core.MyShip.parus_HP.Get();
        int num3 = T_Core.MyShip.Max_HP_case.Get();
        int num4 = T_Core.MyShip.Max_HP_parus.Get();
        float num5 = 0f;
        if (num < num3)
        {
            num5 += (float)(num3 - num);
        }
        if (num2 < num4)
        {
            num5 += (float)(num4 - num2);
        }
        num5 *= AdvCnfg.MulPriceRepair * H_input.Difficulty;
        num5 *= 0.01f * RepairVal.value;
        int num6 = Mathf.RoundToInt(num5 * AdvCnfg.MulPriceRepairPremium);
        if (num6 == 0)
        {
            num6 = 1;
        }
        if (!ConfigPanel.GoldEnought(num6, true))
        {
            return;
        }
        if (num < num3)
        {
            T_Core.MyShip.case_HP += Mathf.RoundToInt((float)(num3 - num) * 0.01f * RepairVal.value);
        }
        if (num2 < num4)
        {
            T_Core.MyShip.parus_HP += Mathf.RoundToInt((float)(num4 - num2) * 0.01f * RepairVal.value);
        }
        H_Core.ARR_case_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.case_HP.Get());
        H_Core.ARR_parus_HP[T_Core.MyShip.CaseIndex].Set(T_Core.MyShip.parus_HP.Get());
        if (num != T_Core.MyShip.case_HP.Get() || num2 != T_Core.MyShip.parus_HP.Get())
        {
            ConfigPanel.ChangeGold(-num6);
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
