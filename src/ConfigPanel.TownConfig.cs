/*
 * Town-side part of ConfigPanel: it lays out the config and artefact buttons for the mobile UI,
 * buys goods and hires crew by checking and spending Piastr and materials through the inventory
 * helpers, and each frame counts down a quest refresh timer and slides the offer list. Start runs
 * EditConfigPanel once and sets up the gold-dependent panels, then a frame later fills the ship
 * info from the Tovar returned by GetMyShipTovar. Much of the state is static, so all ConfigPanel
 * instances and other classes share the same inventory arrays, ship values, artefact tables and
 * hire flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// /////////////////////////////КОНФИГУРАЦИИ В ГОРОДЕ//////////////////////////
/// </summary>
public partial class ConfigPanel : MonoBehaviour
{
    /// <summary>
    /// Turns off both bareliefs and every part of the artefact button: the background, the three
    /// shines and the button itself. The new-equip layout in EditConfigPanel calls this.
    /// </summary>
    public void HideArtefConfig()
    {
        Barelief1.SetActive(false);
        Barelief2.SetActive(false);
        bgArtefBt.SetActive(false);
        shineArtefBt1.SetActive(false);
        shineArtefBt2.SetActive(false);
        shineArtefBt3.SetActive(false);
        ArtefBt.SetActive(false);
    }
    public void EditConfigPanel()
    {
        // Old equip layout: the artefact background, shines and button get fixed sizes and y
        // positions, with x kept. Sizes are written as a base minus 52, so 148.8 - 52 gives a 96.8
        // square and 126.5 - 52 gives 74.5, and shine y is 300 - 90 = 210.
        if (!UI_Equip.isNewEquip)
        {
            bgArtefBt.GetComponent<RectTransform>().anchoredPosition = new Vector2(bgArtefBt.GetComponent<RectTransform>().anchoredPosition.x, 31.9f);
            bgArtefBt.GetComponent<RectTransform>().sizeDelta = new Vector2(148.8f - 52, 148.8f - 52);

            shineArtefBt1.GetComponent<RectTransform>().anchoredPosition = new Vector2(shineArtefBt1.GetComponent<RectTransform>().anchoredPosition.x, 300 - 90);
            shineArtefBt1.GetComponent<RectTransform>().sizeDelta = new Vector2(126.5f - 52, 126.5f - 52);

            shineArtefBt2.GetComponent<RectTransform>().sizeDelta = new Vector2(110.8f - 52, 110.8f - 52);
            shineArtefBt2.GetComponent<RectTransform>().anchoredPosition = new Vector2(shineArtefBt2.GetComponent<RectTransform>().anchoredPosition.x, 300 - 90);

            shineArtefBt3.GetComponent<RectTransform>().sizeDelta = new Vector2(126.5f - 52, 126.5f - 52);
            shineArtefBt3.GetComponent<RectTransform>().anchoredPosition = new Vector2(shineArtefBt3.GetComponent<RectTransform>().anchoredPosition.x, 300 - 90);


            ArtefBt.GetComponent<RectTransform>().sizeDelta = new Vector2(60.75f, 62.5f);
            ArtefBt.GetComponent<RectTransform>().anchoredPosition = new Vector2(ArtefBt.GetComponent<RectTransform>().anchoredPosition.x, 205);
        }
        else
        {
            // New equip layout: the artefact pieces are hidden, the config buttons are enlarged
            // and spread out, and the selector is hidden at the end.
            HideArtefConfig();

            // Scales are added to rather than set, so each call grows the selector by another 0.3,
            // each button by 0.7 and each border by 0.15; Start calls this method once.
            SelectorCONFIG.transform.localScale = new Vector3(SelectorCONFIG.transform.localScale.x + 0.3f, SelectorCONFIG.transform.localScale.y + 0.3f, SelectorCONFIG.transform.localScale.z);

            for (int i = 0; i < buttonsCONFIG.Length; i++)
            {
                buttonsCONFIG[i].transform.localScale = new Vector3(buttonsCONFIG[i].transform.localScale.x + 0.7f, buttonsCONFIG[i].transform.localScale.y + 0.7f, buttonsCONFIG[i].transform.localScale.z);

                buttonsCONFIG[i].GetComponent<ConfigButtonParams>().ButtonBorder.transform.localScale = new Vector3(buttonsCONFIG[i].GetComponent<ConfigButtonParams>().ButtonBorder.transform.localScale.x + 0.15f,
                                                                                               buttonsCONFIG[i].GetComponent<ConfigButtonParams>().ButtonBorder.transform.localScale.y + 0.15f,
                                                                                               buttonsCONFIG[i].GetComponent<ConfigButtonParams>().ButtonBorder.transform.localScale.z);
            }

            // buttonsCONFIG needs at least seven entries; index 3 is left in place. Every moved
            // button rises by 20 and its border by 8, while x fans out as 0, +40, +80, -80, -40, 0
            // for buttons 0, 1, 2, 4, 5, 6, with borders at 0, +16, +32, -32, -16, 0. Button 0
            // takes button 1's y + 20 before button 1 itself moves, so both end at the same
            // height.
            buttonsCONFIG[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[0].GetComponent<RectTransform>().anchoredPosition.x, buttonsCONFIG[1].GetComponent<RectTransform>().anchoredPosition.y + 20);
            buttonsCONFIG[0].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[0].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.x,
                                                                                                                                                                                                           buttonsCONFIG[0].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.y + 8);

            buttonsCONFIG[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[1].GetComponent<RectTransform>().anchoredPosition.x + 40, buttonsCONFIG[1].GetComponent<RectTransform>().anchoredPosition.y + 20);
            buttonsCONFIG[1].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[1].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.x + 16,
                                                                                                                                                                                                                 buttonsCONFIG[1].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.y + 8);

            buttonsCONFIG[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[2].GetComponent<RectTransform>().anchoredPosition.x + 80, buttonsCONFIG[2].GetComponent<RectTransform>().anchoredPosition.y + 20);
            buttonsCONFIG[2].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[2].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.x + 32,
                                                                                                                                                                                                                       buttonsCONFIG[2].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.y + 8);

            buttonsCONFIG[4].GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[4].GetComponent<RectTransform>().anchoredPosition.x - 80, buttonsCONFIG[4].GetComponent<RectTransform>().anchoredPosition.y + 20);
            buttonsCONFIG[4].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[4].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.x - 32,
                                                                                                                                                                                                                       buttonsCONFIG[4].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.y + 8);

            buttonsCONFIG[5].GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[5].GetComponent<RectTransform>().anchoredPosition.x - 40, buttonsCONFIG[5].GetComponent<RectTransform>().anchoredPosition.y + 20);
            buttonsCONFIG[5].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[5].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.x - 16,
                                                                                                                                                                                                                 buttonsCONFIG[5].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.y + 8);

            buttonsCONFIG[6].GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[6].GetComponent<RectTransform>().anchoredPosition.x, buttonsCONFIG[6].GetComponent<RectTransform>().anchoredPosition.y + 20);
            buttonsCONFIG[6].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition = new Vector2(buttonsCONFIG[6].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.x,
                                                                                                                                                                                                                       buttonsCONFIG[6].GetComponent<ConfigButtonParams>().ButtonBorder.GetComponent<RectTransform>().anchoredPosition.y + 8);

            SelectorCONFIG.SetActive(false);
        }
        // Both layouts swap the money display for its mobile variant.
        MoneyOut.SetActive(false);
        MoneyOutMobile.SetActive(true);
    }

    public static int DamageAccumC = 0;
    public static int DamageAccumP = 0;
    public static int FlagIndex = 10;
    public static int FracIndex = -1;
    public static int HerbIndex = 0;
    public static int CaseColorIndex = 0;

    public static int Decor_Index_Nose = -1;
    public static int Decor_Index_Bort = -1;
    public static int Decor_Index_Aura = -1;
    public static int Decor_Index_Watr = -1;
    public static int Decor_Index_Patch = -1;

    void Update()
    {
        // The quest refresh countdown runs only in town, while neither the result window nor
        // BackBtn is shown and the timer is not negative. When it drops below zero,
        // NEW_DisablingEnablingEventsPoint is called. The negative value then fails the guard and
        // stops the countdown, so the call happens once for each positive value the timer is
        // given.
        if (Events.InTown == true && !M_Event_ResultWin.singletone.MySelf.activeSelf && !BackBtn.activeSelf && InTownRefreshQwests >= 0) { InTownRefreshQwests -= Time.deltaTime; if (InTownRefreshQwests < 0) Events.Singletone.NEW_DisablingEnablingEventsPoint(null, false, false); }

        // PushSide holds how far the offer list still has to slide. Each frame the two H_math.Flow
        // calls update it with target 0, and the amount it changed by is added to the list's x, so
        // the list moves by the same total that PushSide gives up.
        if (PushSide != 0)
        {
            float was = PushSide;
            H_math.Flow(ref PushSide, 0, 1, 2);
            H_math.Flow(ref PushSide, 0, 1, 2);
            float dlt = was - PushSide;

            Vector2 PSo = ItemsPredlog_LIST.GetComponent<RectTransform>().anchoredPosition;
            PSo.x += dlt;
            ItemsPredlog_LIST.GetComponent<RectTransform>().anchoredPosition = PSo;
        }        
    }
    /// <summary>
    /// Unvrs_item_Towar holds, per inventory index, the child index into Singleton.TowarsList, as
    /// GetMyShipTovar reads it.
    /// </summary>
    public static int_z[] Unvrs_item_Towar = new int_z[1200]; //INVENTORY_MAX_SHOW
    public static int_z[] Unvrs_item_Count = new int_z[1200]; //INVENTORY_MAX_SHOW
    public static int_z[] Unvrs_item_Where = new int_z[1200]; //INVENTORY_MAX_SHOW
    /// <summary>
    /// Static, so the slide is shared by all ConfigPanel instances; Update acts on it only while it
    /// is nonzero.
    /// </summary>
    static float PushSide = 0;


    //--------КОЛОНКА С ПРЕДЛОЖЕНИЕМ--------
    public static H_Core.H_delegate Twn_Btn_MAIL_delegate = null;
    public static H_Core.H_delegate Twn_Btn_MAIL_TownVisit_delegate = null;

        
    
    /// <summary>
    /// Buys value units of tovar. First, every material cost must be covered for value units, with
    /// _Price_TOW and _Price_TOW_cnt read at the same index; otherwise a message is shown and
    /// nothing is spent. Then the money price, round(_Price * InTown_serv_OFFER * value), must pass
    /// PiastrEnought: for example, price 100, offer 1.2 and value 3 cost 360. The method returns
    /// true only when the purchase went through.
    /// </summary>
    public bool BUY_TOVAR_MOBILE(Tovar tovar, int value = 1)
    {
        bool tow_is_enought = true;
        for (int src = 0; src < tovar._Price_TOW.Length; src++)
        {
            int numAvailable = GetTowarCountUNIVERSAL(tovar._Price_TOW[src]._SysIndex);
            int numToWaste = tovar._Price_TOW_cnt[src].Get() * value;
            if (numAvailable < numToWaste)
            {
                tow_is_enought = false;
                break;
            }
        }
        if (tow_is_enought == false)
        {
            H_Message.ShowMessage("Not_enought_mtrl", "ok");
            return false;
        }

        if (PiastrEnought(Mathf.RoundToInt(tovar._Price.Get() * Events.InTown_serv_OFFER * value)))
        {
            // The money is taken first, then each material is removed and shown as a minus
            // notification, and only then is the item added.
            ChangePiastr(-Mathf.RoundToInt(tovar._Price.Get() * Events.InTown_serv_OFFER * value));                          
            for (int src = 0; src < tovar._Price_TOW_cnt.Length; src++)
            {
                DecTowarUNIVERSAL(tovar._Price_TOW[src]._SysIndex, tovar._Price_TOW_cnt[src].Get() * value);
                H_Notify.AddNotify(GetIconTovar(tovar._Price_TOW[src]), 5,false, "-" + Mathf.RoundToInt(tovar._Price_TOW_cnt[src].Get() * value), tovar._Price_TOW[src].NeedRotateIcon,true);
            }
            // The fourth argument is false only for ship-type goods.
            AddTovarUNIVERSAL(tovar._SysIndex, value, 0, tovar._Type != AWE_global.SlotType.SHIP);
            H_Notify.AddNotify(GetIconTovar(tovar), 5,false, "+" + value, tovar.NeedRotateIcon, false, true);
            // Mass is recalculated after both the removals and the addition.
            RecalcMass();
            H_Sound_Music.PlayClipAt(BuySound, Vector3.zero, 0.6f, 3, 25);
            return true;
        }
        else return false;


    }

    IEnumerator Start()
    {
        EditConfigPanel();
        GOLD_panel.SetActive(H_Core.ENABLED_GOLD);
        Repair_GOLD_HL.SetActive(H_Core.ENABLED_GOLD);
        Repair_GOLD_BTN.SetActive(H_Core.ENABLED_GOLD);
        No_GOLD_panel.SetActive(!H_Core.ENABLED_GOLD);
        // Without gold, the money panel is moved to a fixed anchored position.
        if (!H_Core.ENABLED_GOLD)
            Money_panel.anchoredPosition = new Vector2(-68.5f, -14f);

        // Removing the Button component leaves Monetiz_BTN without click handling.
        if (Monetiz_BTN.GetComponent<Button>() != null) Destroy(Monetiz_BTN.GetComponent<Button>());

        Twn_Btn_MAIL.SetActive(false);
        Twn_Btn_MAIL_TownVisit.SetActive(false);

        // Waits one frame, so the ship info is filled after every object's first-frame Start has
        // run.
        yield return null;


        Info_ship_mobile.FillShipParameters(GetMyShipTovar());      

    }

    public Tovar GetMyShipTovar()
    {
        // Entry 59 of AllSlots_eqindx holds an inventory index; a negative value returns null.
        // Otherwise Unvrs_item_Towar at that index tells which child of TowarsList carries the
        // Tovar.
        return Singleton.AllSlots_eqindx[59].Get() >= 0 ? Singleton.TowarsList.GetChild(Unvrs_item_Towar[Singleton.AllSlots_eqindx[59].Get()].Get()).GetComponent<Tovar>() : null;
    }

    public void RefreshAvailableSkillPoint()
    {
        // The marker shows when the held amount of the skill currency is at least
        // Skills.SkillPrice; for example, 3 held against a price of 3 shows it.
        int Availab = GetTowarCountUNIVERSAL(Skills.SkillCurrency._SysIndex);
        AvailableSkillPoint.gameObject.SetActive(Availab >= Skills.SkillPrice);
        AvailableSkillPoint.GreenMarkerMobile();
    }


    /// <summary>
    /// /////////////////////////ВЫЧИСЛЕНИЕ ХАРАКТЕРИСТИК КОРАБЛЯ/////////////////
    /// </summary>
    /// 
    public static int TowIndex = 0;
    public static int was___info_SHIP_speed = -1000;
    public static int was___info_SHIP_maneur = -1000;
    public static int was___info_SHIP_parusOpen = -1000;
    public static int was___info_SHIP_shootCount = -1000;
    public static int was___info_SHIP_reloSpeed = -1000;
    public static int was___info_SHIP_distance = -1000;
    public static int was___info_SHIP_def_par = -1000;
    public static int was___info_SHIP_def_abo = -1000;
    public static int was___info_SHIP_def_case = -1000;
    public static float was___info_SHIP_abordageDmg = -1000;
    public static int was___info_SHIP_abordageRelo = -1000;
    public static int was___info_SHIP_precis = -1000;
    public static int was___info_SHIP_precisTime = -1000;
    public static int was___info_SHIP_energy = -1000;
    public static int was___info_SHIP_trumExtension = -1000;

    public static int was___info_SHIP_rotateLimit = -1000;
    public static int was___info_SHIP_rotateSpeed = -1000;
    public static int was___info_SHIP_shootZoneWide = -1000;
    public static int was___info_SHIP_paruHP = -1000;
    public static int was___info_SHIP_teamHP = -1000;
    public static int was___info_SHIP_caseHP = -1000;
    public static int was___info_SHIP_repairPars = -1000;
    public static int was___info_SHIP_repairCase = -1000;
    public static int was___info_SHIP_teamMAX = -1000;

    public static Tovar desc_CURRENT = null;
    public static float GRUZOPODJOMmul = 1;
    public static int ActiveArtefacts = -1;
    public static float Efective_Parus = 1;
    public static float Efective_Case = 1;
    public static int parsslt = 1;
    public static int caseslt = 1;
    public static int canonslt = 1;


    public static Tovar[] __ArtefTovarLink = new Tovar[4];
    public static float[] ArtefactACTIVATION = new float[4];
    public static int[] Artef_perk_EnCost = new int[4];
    public static int[] Artef_perk_Power = new int[4];
    public static int[] Artef_perk_Culldown = new int[4];
    public static string __ScanPARAMS = "000000";
    public static int ScanParamCnt = 0;

    /// <summary>
    /// /////////////////////////ПРЕМЬЕРА КОРАБЛЯ/////////////////////
    /// </summary>
    public static bool PremiumBuy = false;
    public static bool AnyBuy = false;   
    /// <summary>
    /// /////////////////////////ПАНЕЛИ НАЙМА/////////////////////
    /// </summary>
    /// 
    public static int LAST_Con_P3 = -1;
    public static bool LAST_ListClicked = false;
    public static bool TowEnought = false;


    /// <summary>
    /// Hire_chelowek values 1 to 4 select ranks C1 to C4 as the price source. The price labels are
    /// refreshed first, for C2 to C4 only.
    /// </summary>
    public void Click_HIRE_BTN(int Hire_chelowek)
    {
        Hire_Price_output[0].text = TowarListLoad.TEAM_rank_C2._Price.Get().ToString();
        Hire_Price_output[1].text = TowarListLoad.TEAM_rank_C3._Price.Get().ToString();
        Hire_Price_output[2].text = TowarListLoad.TEAM_rank_C4._Price.Get().ToString();
        
        Tovar hire = null;
        if (Hire_chelowek == 1)
            hire = TowarListLoad.TEAM_rank_C1;
        if (Hire_chelowek == 2)
            hire = TowarListLoad.TEAM_rank_C2;
        if (Hire_chelowek == 3)
            hire = TowarListLoad.TEAM_rank_C3;
        if (Hire_chelowek == 4)
            hire = TowarListLoad.TEAM_rank_C4;

        // rzn is the free crew room: __TeamMAX minus the current crew total, less 3 more in the
        // tutorial before step 61. For example, a max of 10 with a crew of 8 gives 2 normally but
        // -1 in the tutorial, which refuses the hire. The full-team message is shown only outside
        // the tutorial.
        int rzn = __TeamMAX - Team_managment_new.cnt_summ;
        if (TUT.TUT_enabled && TUT.proc < 61) rzn -= 3;

        if (rzn <= 0)
        {
            if (!TUT.TUT_enabled) H_Message.ShowMessage("full_team", "ok");
            return;
        }

        // Without enough money the method returns before anything is spent.
        if (!PiastrEnought(Mathf.RoundToInt(hire._Price.Get())))
        {
            return;
        }
        else
        {
            int tow_TMP_list_index = -1;
            bool Rasta = false, Free = true, Major = false;

            // MinEff is the smaller of Efective_Parus and Efective_Case, counting only values of
            // at least 0.01. Parus is compared first, so a tie picks the P ranks. For example,
            // parus 0.6 and case 0.4 give a MinEff of 0.4 and the C ranks. If both are below 0.01,
            // MinEff stays 1000, neither branch matches, and the defaults pick the C ranks.
            float MinEff = 1000;
            if (ConfigPanel.Efective_Parus < MinEff && ConfigPanel.Efective_Parus >= 0.01f) MinEff = ConfigPanel.Efective_Parus;
            if (ConfigPanel.Efective_Case < MinEff && ConfigPanel.Efective_Case >= 0.01f) MinEff = ConfigPanel.Efective_Case;

            if (ConfigPanel.Efective_Parus == MinEff)
            {
                Major = true;
                Free = false;
                Rasta = false;
            }
            else if (ConfigPanel.Efective_Case == MinEff)
            {
                Major = false;
                Free = true;
                Rasta = false;
            }



            // The hired rank level, 1 to 4, maps to the same level in the chosen group.
            if (Rasta)
            {
                if (hire == TowarListLoad.TEAM_rank_C1) tow_TMP_list_index = TowarListLoad.TEAM_rank_A1._SysIndex;
                if (hire == TowarListLoad.TEAM_rank_C2) tow_TMP_list_index = TowarListLoad.TEAM_rank_A2._SysIndex;
                if (hire == TowarListLoad.TEAM_rank_C3) tow_TMP_list_index = TowarListLoad.TEAM_rank_A3._SysIndex;
                if (hire == TowarListLoad.TEAM_rank_C4) tow_TMP_list_index = TowarListLoad.TEAM_rank_A4._SysIndex;
            }
            else
            {
                if (Major)
                {
                    if (hire == TowarListLoad.TEAM_rank_C1) tow_TMP_list_index = TowarListLoad.TEAM_rank_P1._SysIndex;
                    if (hire == TowarListLoad.TEAM_rank_C2) tow_TMP_list_index = TowarListLoad.TEAM_rank_P2._SysIndex;
                    if (hire == TowarListLoad.TEAM_rank_C3) tow_TMP_list_index = TowarListLoad.TEAM_rank_P3._SysIndex;
                    if (hire == TowarListLoad.TEAM_rank_C4) tow_TMP_list_index = TowarListLoad.TEAM_rank_P4._SysIndex;
                }
                else
                {
                    if (hire == TowarListLoad.TEAM_rank_C1) tow_TMP_list_index = TowarListLoad.TEAM_rank_C1._SysIndex;
                    if (hire == TowarListLoad.TEAM_rank_C2) tow_TMP_list_index = TowarListLoad.TEAM_rank_C2._SysIndex;
                    if (hire == TowarListLoad.TEAM_rank_C3) tow_TMP_list_index = TowarListLoad.TEAM_rank_C3._SysIndex;
                    if (hire == TowarListLoad.TEAM_rank_C4) tow_TMP_list_index = TowarListLoad.TEAM_rank_C4._SysIndex;
                }
            }
            

            // The C-rank price is charged whichever group's unit is added.
            ChangePiastr(-Mathf.RoundToInt(hire._Price.Get()));

            // Adds one unit by SysIndex, then refreshes the team panel.
            AddTovarUNIVERSAL(tow_TMP_list_index, 1, 0, false, false);

            Team_managment_new.singletone.Refresh();
            H_Sound_Music.PlayClipAt(BuySound, Vector3.zero,0.6f,3,25);
        }
    }


}
