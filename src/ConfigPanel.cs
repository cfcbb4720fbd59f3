/*
 * Recomputes the player ship's stats from the items in the equipment slots and the crew in the
 * inventory, then pushes the result to the ship object, the ship-config interface and the crew
 * list. CalculateShipParametrs resets its accumulators from zero or from skill values, walks all
 * slots once to sum item stats and lay out artefacts, and adds crew HP from member counts. When
 * the map or a town is shown, or a deep refresh is asked for, it refreshes the stat panel with
 * change markers and with deltas against the bare hull. If the chosen hull changed it destroys and
 * respawns the ship object, and in town it demotes or drops crew above the new hull's limit. It
 * ends by restoring HP ratios, clamping HP to the maxima and updating relations when the faction
 * changed.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public partial class ConfigPanel : MonoBehaviour {


    /// <summary>
    /// Static entry point. Every value it reads and writes lives in static members of this partial
    /// class, in Singleton, in NewControlling.singletone or in T_Core.MyShip. DeepRefresh forces
    /// the interface refresh outside map and town. RedGreenMechanic set to false skips the change
    /// markers and leaves the stored previous values untouched, so the next marked refresh compares
    /// against older numbers.
    /// </summary>
    public static void CalculateShipParametrs(bool DeepRefresh = false, bool RedGreenMechanic = true) 
    {
        // With no player ship nothing happens at all, not even an interface update.
        if (T_Core.MyShip != null)
        {//---------------------         CALCULATE SHIP

            // Faction at entry, compared at the very end to decide whether relations must be
            // recomputed.
            int was_us = FracIndex;

            // Current HP as a fraction of the maximum, so that a change of equipment keeps the
            // ship as damaged as before. Example: hull 300 of 600 gives 0.5.
            float WasCasePercent = 1,WasParsPercent = 1;
            // The ratios are taken only when both maxima exceed 250. Otherwise they stay 1, and
            // with the same hull HP is later set to the full new maximum if the new maxima pass
            // 250.
            if (T_Core.MyShip.Max_HP_case.Get() > 250 && T_Core.MyShip.Max_HP_parus.Get() > 250)
            {
                WasCasePercent = (float)T_Core.MyShip.case_HP.Get() / (float)T_Core.MyShip.Max_HP_case.Get();
                WasParsPercent = (float)T_Core.MyShip.parus_HP.Get() / (float)T_Core.MyShip.Max_HP_parus.Get();
            }

            // Hull index at entry. A different index after the slot walk triggers the respawn
            // further down and skips the HP ratio restore.
            int intWas = __SHIP_FROM_LIST;

            // Each accumulator is zeroed or seeded from a skill before the slot walk, because the
            // walk only adds to them; without this reset every call would stack on the last one.
            __TrumExtension = 0;
            __Mass = 0;
            __LootSearching = 0;
            FlagIndex = 10;//(none)
            // A value of -1 in FracIndex and in the decor indices means no item of that kind. They
            // are replaced only if an enabled slot holds such an item.
            FracIndex = -1;
            HerbIndex = 0;
            CaseColorIndex = 2;
            Decor_Index_Nose = -1;
            Decor_Index_Bort = -1;
            Decor_Index_Aura = -1;
            Decor_Index_Watr = -1;
            Decor_Index_Patch = -1;
            
            __SHIP_FROM_LIST = 0;
            __TeamMAX = 0;
            __PrecissionOnUs = 0;

            // Speed, manoeuvre, boarding defence, maximum boarding damage, shot distance and
            // precision start from skill values rather than zero. Precision uses four points per
            // skill level.
            __Speed = Skills.SailSpeed.Get();
            __Maneur = Skills.SailManeur.Get(); ;
            __ParusOpening = 0;
            __ArtefMagicMax = 0;

            // The four artefact links are cleared here and again in the loop below; only filled
            // base artefact slots refill them.
            __ArtefTovarLink[0] = null;
            __ArtefTovarLink[1] = null;
            __ArtefTovarLink[2] = null;
            __ArtefTovarLink[3] = null;

            __ReqEffect_pars = 0;
            __ReqEffect_case = 0;
            __Def_pars = 0;
            __Def_team = Skills.AbordDef.Get(); ;
            __Def_case = 0;
            __RepairCase = 0;
            __RepairPars = 0;
            // The three HP maxima are rebuilt from zero: the slot walk adds non-crew items and the
            // crew loop adds per-member HP.
            T_Core.MyShip.Max_HP_case.Set(0);
            T_Core.MyShip.Max_HP_parus.Set(0);
            T_Core.MyShip.Max_HP_team.Set(0);

            __AbordReload = 0;
            __AbordDamage_min = 0;
            __AbordDamage_max = Skills.AbordDmg.Get();
            __distance_addon = Skills.ShootDstn.Get();
            __CanonsShootCount = 0;
            __ShootZone_Precis = Skills.ShootPrec.Get() * 4;
            __ShootZone_PrecisTime = 0;
            __ShootZone_Wide = 0;
            __ReloadSpeed = 0;
            __Rotate_speed = 0;
            __Rotate_limit = 0;
            __TeamXP_case = 0;
            __TeamXP_pars = 0;

            __ScanSpeed = 0;
            // Six flag characters, all off by default; an equipped item with a longer string
            // replaces the whole string.
            __ScanPARAMS = "000000";

            //-------     ПОДСЧЕТ СЛОТОВ АРТЕФАКТОВ
            int item_Slots = 0;
            // Starts at -1 and rises once per filled artefact slot, so it ends as the number of
            // equipped artefacts minus one.
            ActiveArtefacts = -1;

            //---    РАСЧЕТ СВОЙСТВ И ОТОБРАЖЕНИЕ ИХ В РЕДАКТОРЕ ШИПА
            int CanonballSlots = 0;
            // Four artefact display slots are hidden and their perk bonuses reset; the slot walk
            // below shows only those that hold an artefact.
            for (int i = 0; i < 4; i++)
            {
                NewControlling.singletone.Artefact_ICON[i].gameObject.SetActive(false);
                NewControlling.singletone.Atefact_BG[i].gameObject.SetActive(false);
                Artef_perk_EnCost[i] = 0;//есть глобальный для расчета 
                // Perk power is six per skill level, except that level 4 gives 25 instead of 24.
                // Example: level 3 gives 18.
                Artef_perk_Power[i] = Skills.ArtefPower.Get() * 6;//есть глобальный для расчета 
                if (Artef_perk_Power[i] == 6 * 4)
                    Artef_perk_Power[i] = 25;
                Artef_perk_Culldown[i] = 0;//есть глобальный для расчета 

                // Clearing the ship's artefact arrays here means a slot emptied since the last
                // call ends up with no artefact.
                T_Core.MyShip.ArtefactOnBoard[i] = 0;
                T_Core.MyShip.ArtefactTovar[i] = null;
                __ArtefTovarLink[i] = null;
            }
            // Called before the walk, which then reads each slot's Visible and Enabled flags.
            Singleton.RefreshArtefSlotsIcons();
            // Single pass over all slots. AllSlots_New is indexed with the same i, so it must be
            // at least as long as AllSlots_eqindx. Slot order matters, because artefact info slots
            // attach to the base slot counted most recently.
            for (int i = 0; i < Singleton.AllSlots_eqindx.Length; i++)
            {
                if (Singleton.AllSlots_New[i].Visible)
                {
                    // A slot whose own index equals its main link is a base slot; other slots link
                    // to a base and carry extra data for it.
                    if (Singleton.AllSlots_New[i].Auto_InedxNumber == Singleton.AllSlots_New[i].MyMainLink)//БАЗА  БАЗА
                    {
                        if (Singleton.AllSlots_New[i].EquipType == AWE_global.SlotType.Artefact)//это артефакт и это База
                        {
                            // Base artefact slots beyond the ship's ArtefactsLimit are ignored.
                            // item_Slots counts base slots up to that limit, filled or empty, and
                            // serves as the display index for the next one.
                            if (item_Slots < T_Core.MyShip.ArtefactsLimit)
                            {
                                if (Singleton.AllSlots_eqindx[i].Get() >= 0)
                                {//есть запись в этом слоте
                                    // AllSlots_eqindx holds an index into the universal item
                                    // arrays. Unvrs_item_Towar maps that index to the child index
                                    // of the item template under TowarsList.
                                    Tovar item_tovar = Singleton.TowarsList.GetChild(Unvrs_item_Towar[Singleton.AllSlots_eqindx[i].Get()].Get()).GetComponent<Tovar>();
                                    // The icon and background at display index item_Slots are
                                    // shown, so display order follows the order of base artefact
                                    // slots.
                                    SetIconTovar(item_tovar, NewControlling.singletone.Artefact_ICON[item_Slots].GetComponent<Image>(), true);//иконка артефакта в редакторе шипов
                                    NewControlling.singletone.Artefact_ICON[item_Slots].gameObject.SetActive(true);
                                    NewControlling.singletone.Atefact_BG[item_Slots].gameObject.SetActive(true);

                                    // The ship arrays keep the item's universal index and the item
                                    // itself at the same display index.
                                    T_Core.MyShip.ArtefactOnBoard[item_Slots] = item_tovar._UnvrsalSysIndex;
                                    T_Core.MyShip.ArtefactTovar[item_Slots] = item_tovar;
                                    __ArtefTovarLink[item_Slots] = item_tovar;
                                    ActiveArtefacts++;
                                }

                                item_Slots++;
                            }
                        }
                    }
                }

                // An artefact info slot adds its item's energy cost, power and cooldown to the
                // perks of the last counted base slot (item_Slots - 1). Before any base slot has
                // been counted it is skipped. Visibility is not tested here.
                if (item_Slots > 0)
                    if (Singleton.AllSlots_New[i].Auto_InedxNumber != Singleton.AllSlots_New[i].MyMainLink)//FILLED slot
                        if (Singleton.AllSlots_New[i].EquipType == AWE_global.SlotType.Artefact)//это артефакт и это ИНФО слот
                        {
                            if (Singleton.AllSlots_eqindx[i].Get() >= 0)
                            {//есть запись в этом слоте
                                Tovar item_tovar = Singleton.TowarsList.GetChild(Unvrs_item_Towar[Singleton.AllSlots_eqindx[i].Get()].Get()).GetComponent<Tovar>();

                                // Perks accumulate on top of the skill base set above, so a base
                                // slot with two info slots gets both items' values.
                                Artef_perk_EnCost[item_Slots - 1]  += item_tovar._ArtefEnergyCost;
                                Artef_perk_Power[item_Slots - 1] += item_tovar._ArtefMagicPow;
                                Artef_perk_Culldown[item_Slots - 1] += item_tovar._ArtefCulldown;
                            }
                        }

                // Only filled and enabled slots contribute stats; this test checks Enabled but not
                // Visible.
                if (Singleton.AllSlots_eqindx[i].Get() >= 0 && Singleton.AllSlots_New[i].Enabled)//ТОВЫ в слотах, ИГРАЕТ РОЛЬ 
                {
                    Tovar item_tovar = Singleton.TowarsList.GetChild(Unvrs_item_Towar[Singleton.AllSlots_eqindx[i].Get()].Get()).GetComponent<Tovar>();
                    // All numeric properties are summed across items, so several items of the same
                    // kind add up their bonuses.
                    __TrumExtension += item_tovar._TrumExtension;

                    // For the single-choice kinds below (flag, faction, herb, colour, decor,
                    // hull), a later slot in the walk overwrites an earlier one, and the ship
                    // setter is called for each match.
                    if (item_tovar._Type == AWE_global.SlotType.Flag)//ФЛАГ
                    {
                        // Flag and faction both go through SetFlag; the second argument tells the
                        // faction case apart.
                        FlagIndex = item_tovar._UnvrsalSysIndex;
                        T_Core.MyShip.SetFlag(FlagIndex, false);
                    }

                    if (item_tovar._Type == AWE_global.SlotType.Fraction)//Фракция
                    {
                        FracIndex = item_tovar._UnvrsalSysIndex;
                        T_Core.MyShip.SetFlag(FracIndex, true);
                    }

                    if (item_tovar._Type == AWE_global.SlotType.Herb)//Травля
                    {
                        HerbIndex = item_tovar._UnvrsalSysIndex;
                        T_Core.MyShip.SetHerb(HerbIndex);
                    }

                    if (item_tovar._Type == AWE_global.SlotType.Case_color)
                    {
                        CaseColorIndex = item_tovar._UnvrsalSysIndex;
                        T_Core.MyShip.SetCaseColor(CaseColorIndex);
                    }

                    if (item_tovar._Type == AWE_global.SlotType.decor_aura)
                    {
                        Decor_Index_Aura = item_tovar._UnvrsalSysIndex;
                        T_Core.MyShip.SetDecor_Aura(Decor_Index_Aura);
                    }
                    if (item_tovar._Type == AWE_global.SlotType.decor_water)
                    {
                        Decor_Index_Watr = item_tovar._UnvrsalSysIndex;
                        T_Core.MyShip.SetDecor_Water(Decor_Index_Watr);
                    }
                    if (item_tovar._Type == AWE_global.SlotType.decor_patch)
                    {
                        Decor_Index_Patch = item_tovar._UnvrsalSysIndex;
                        T_Core.MyShip.SetDecor_Patch(Decor_Index_Patch);
                    }
                    if (item_tovar._Type == AWE_global.SlotType.decor_bort)
                    {
                        Decor_Index_Bort = item_tovar._UnvrsalSysIndex;
                        T_Core.MyShip.SetDecor_Bort(Decor_Index_Bort);
                    }
                    if (item_tovar._Type == AWE_global.SlotType.decor_nose)
                    {
                        Decor_Index_Nose = item_tovar._UnvrsalSysIndex;
                        T_Core.MyShip.SetDecor_Nose(Decor_Index_Nose);
                    }
                    
                    // Only the index is recorded here; the physical hull swap happens after the
                    // walk when this value differs from intWas.
                    if (item_tovar._Type == AWE_global.SlotType.SHIP)//шип
                        __SHIP_FROM_LIST = item_tovar._UnvrsalSysIndex;
                    
                    // The crew limit and the totals that follow are plain sums over all enabled
                    // items, the hull item included.
                    __TeamMAX += item_tovar._TeamMAX;
                    __PrecissionOnUs += item_tovar._PrecissionOnUs;

                    __LootSearching += item_tovar._LootSearching;

                    __Speed += item_tovar._Speed;
                    __Maneur += item_tovar._Maneur;
                    __ParusOpening += item_tovar._ParusOpening;
                    __ArtefMagicMax += item_tovar._ArtefMagicMax;

                    __ReqEffect_pars += item_tovar._ReqEffect_pars;
                    __ReqEffect_case += item_tovar._ReqEffect_case;
                    __Def_pars += item_tovar._Def_pars;
                    __Def_team += item_tovar._Def_team;
                    __Def_case += item_tovar._Def_case;

                    __RepairCase += item_tovar._RepairCase;
                    __RepairPars += item_tovar._RepairPars;

                    // Crew items are skipped for HP because crew HP is added per member from
                    // inventory counts in the crew loop below, not once per slot.
                    if (item_tovar._Type != AWE_global.SlotType.Team_Abordage && item_tovar._Type != AWE_global.SlotType.Team_Parus && item_tovar._Type != AWE_global.SlotType.Team_Canon)
                    {
                        // Each non-crew item adds its HP once, through += on the Max_HP wrapper
                        // type.
                        T_Core.MyShip.Max_HP_case += item_tovar._CaseHP;
                        T_Core.MyShip.Max_HP_parus += item_tovar._ParuHP;
                        T_Core.MyShip.Max_HP_team += item_tovar._TeamHP;
                    }

                    __AbordReload += item_tovar._AbordReload;
                    __AbordDamage_min += item_tovar._AbordDamage_min;
                    __AbordDamage_max += item_tovar._AbordDamage_max;

                    __CanonsShootCount += item_tovar._CanonsShootCount;
                    __ShootZone_Precis += item_tovar._Precision;
                    __ShootZone_PrecisTime += item_tovar._ShootZone_PrecisTime;
                    // Officer XP goes to the sail pool or the cannon pool by officer type; crew
                    // counts add to the same pools later.
                    if (item_tovar._Type == AWE_global.SlotType.Officer_Parus)
                        __TeamXP_pars += item_tovar._TeamXP;

                    if (item_tovar._Type == AWE_global.SlotType.Officer_Canon)
                        __TeamXP_case += item_tovar._TeamXP;

                    __ShootZone_Wide += item_tovar._ShootZone_Wide;
                    __distance_addon += item_tovar._distance;

                    __ReloadSpeed += item_tovar._ReloadSpeed;

                    __Rotate_speed += item_tovar._Rotate_speed;
                    __Rotate_limit += item_tovar._Rotate_limit;

                    __ScanSpeed += item_tovar._ScanSpeed;
                    // A string of length 2 or less counts as no scan data and leaves the previous
                    // value in place.
                    if (item_tovar._ScanPARAMS.Length > 2)
                        __ScanPARAMS = item_tovar._ScanPARAMS;

             //       __ScanPARAMS[0]=========ЗВЕЗДЫ
             //       __ScanPARAMS[1]=========МОНСТРЫ
             //       __ScanPARAMS[2]=========НВ ИЗБУШКИ
             //       __ScanPARAMS[3]=========ДРУГИЕ КОРАБЛИ
             //       __ScanPARAMS[4]=========ЛУТ
             //       __ScanPARAMS[5]=========АРТЕФАКТЫ

                    ScanParamCnt = 0;//0x0x0x0x0x0x - только эти параметры (6!) 
                    // The count is rebuilt for every enabled item, so its final value reflects the
                    // final __ScanPARAMS. With no enabled filled slot it keeps whatever it held
                    // before this call. Example: "101001" gives 3.
                    if (__ScanPARAMS[0] == '1')
                        ScanParamCnt++;//ЗВЕЗДЫ
                    if (__ScanPARAMS[1] == '1')
                        ScanParamCnt++;//МОНСТРЫ
                    if (__ScanPARAMS[2] == '1')
                        ScanParamCnt++;//НВ ИЗБУШКИ
                    if (__ScanPARAMS[3] == '1')
                        ScanParamCnt++;//ДРУГИЕ КОРАБЛИ
                    if (__ScanPARAMS[4] == '1')
                        ScanParamCnt++;//ЛУТ
                    if (__ScanPARAMS[5] == '1')
                        ScanParamCnt++;//АРТЕФАКТЫ
                }
                else if (Singleton.AllSlots_New[i].EquipType == AWE_global.SlotType.Canonballs)
                {
                    // Reached only for canonball slots that are empty or disabled, since this
                    // branch is the else of the filled-and-enabled test.
                    CanonballSlots++;
                }
            }

            // Mass is recomputed only after every slot has been summed.
            RecalcMass();

            // Both reload values are floored at 1, so items with negative reload cannot push the
            // totals below 1.
            if (__AbordReload < 1)
                __AbordReload = 1;

            if (__ReloadSpeed < 1)
                __ReloadSpeed = 1;


            //------------------       Подсчет ЛЮДЕЙ
            for (int i = 0; i < Unvrs_item_Count.Length; i++)
            {
                // Crew loop: every universal entry with a positive count, Where equal to 0 and a
                // valid template adds HP for each member. Only the three working crew types count.
                // Example: 12 members of a type with 5 team HP add 60.
                if (Unvrs_item_Count[i].Get() > 0)
                    if (Unvrs_item_Where[i].Get() == 0)
                        if (Unvrs_item_Towar[i].Get() >= 0)
                        {

                            Tovar item_tovar = Singleton.TowarsList.GetChild(Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();

                            if (item_tovar._Type == AWE_global.SlotType.Team_Abordage || item_tovar._Type == AWE_global.SlotType.Team_Parus || item_tovar._Type == AWE_global.SlotType.Team_Canon)
                            {//Этот пассарижир в команде шипа
                                int CountTeamMembers = Unvrs_item_Count[i].Get();


                                // HP scales with the member count; entries with a count of 0 are
                                // already excluded by the outer check.
                                T_Core.MyShip.Max_HP_case += CountTeamMembers * item_tovar._CaseHP;
                                T_Core.MyShip.Max_HP_parus += CountTeamMembers * item_tovar._ParuHP;
                                T_Core.MyShip.Max_HP_team += CountTeamMembers * item_tovar._TeamHP;
                            }
                        }
            }
            //---------расчет Энергии артефактов  ---
            __ArtefMagicMax += Skills.ArtefEnerg.Get() * 7;

            // Labels are written only for counted base slots that hold an artefact. Shown power is
            // the artefact's own plus the perk sum, so 30 and 25 give "55%"; energy cost is shown
            // with a minus sign.
            if (T_Core.MyShip != null)
                for (int i = 0; i < item_Slots; i++)//подготовка интерфейса артефата последний рассчетный этап (артефактов и их слотов)
                {
                    if (T_Core.MyShip.ArtefactTovar[i] != null)
                    {
                        NewControlling.singletone.Artefact_txt_power[i].text = (T_Core.MyShip.ArtefactTovar[i]._ArtefMagicPow + Artef_perk_Power[i]).ToString() + "%";
                        NewControlling.singletone.Artefact_txt_energycost[i].text = "-" + (T_Core.MyShip.ArtefactTovar[i]._ArtefEnergyCost + Artef_perk_EnCost[i]).ToString();
                    }
                }


            /// После того как выполнены условия провреки -  идет просчет значнений


            if (NewGlobalMap.MapShowed||Events.InTown|| DeepRefresh)//если на карте !! или просто важно
            {
                // Each change marker compares a value against the one stored by the previous
                // marked refresh, and the new values are stored right after. The false flag goes
                // to the three values the delta block shows in seconds: reload, boarding reload
                // and precision time.
                if (RedGreenMechanic)//самая верхняя панелька
                { 
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.Speed, was___info_SHIP_speed, __Speed, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.Maneur, was___info_SHIP_maneur, __Maneur, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.ParusOpening, was___info_SHIP_parusOpen, __ParusOpening, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.TrumExtension, was___info_SHIP_trumExtension, __TrumExtension, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.CanonsShootCount, was___info_SHIP_shootCount, __CanonsShootCount, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.ShootZoneWide, was___info_SHIP_shootZoneWide, __ShootZone_Wide, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.ReloadSpeed, was___info_SHIP_reloSpeed, __ReloadSpeed, false);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.Distance, was___info_SHIP_distance, __distance_addon, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.DefPars, was___info_SHIP_def_par, __Def_pars, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.DefTeam, was___info_SHIP_def_abo, __Def_team, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.DefCase, was___info_SHIP_def_case, __Def_case, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.ParuHP, was___info_SHIP_paruHP, T_Core.MyShip.Max_HP_parus.Get(), true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.TeamHP, was___info_SHIP_teamHP, T_Core.MyShip.Max_HP_team.Get(), true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.CaseHP, was___info_SHIP_caseHP, T_Core.MyShip.Max_HP_case.Get(), true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.RepairPars, was___info_SHIP_repairPars, __RepairPars, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.RepairCase, was___info_SHIP_repairCase, __RepairCase, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.TeamMAX, was___info_SHIP_teamMAX, __TeamMAX, true);

                              // Boarding damage is shown as the mean of min and max, so 4 and 10
                              // give 7.
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.AbordDamage, was___info_SHIP_abordageDmg, 
                                  (__AbordDamage_min + __AbordDamage_max) / 2f, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.AbordReload, was___info_SHIP_abordageRelo, __AbordReload, false);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.Precision, was___info_SHIP_precis, __ShootZone_Precis, true);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.ShootZonePrecisTime, was___info_SHIP_precisTime, __ShootZone_PrecisTime, false);
                              Singleton.Info_ship_mobile.SetParameterChange(ShipParameters.ArtefMagicMax, was___info_SHIP_energy, __ArtefMagicMax, true);

                    // Stored after the markers so the next call compares against this result.
                    was___info_SHIP_speed = __Speed;
                    was___info_SHIP_maneur = __Maneur;
                    was___info_SHIP_parusOpen = __ParusOpening;
                    was___info_SHIP_trumExtension = __TrumExtension;
                    was___info_SHIP_shootCount = __CanonsShootCount;
                    was___info_SHIP_rotateLimit = __Rotate_limit;
                    was___info_SHIP_rotateSpeed = __Rotate_speed;
                    was___info_SHIP_shootZoneWide = __ShootZone_Wide;
                    was___info_SHIP_reloSpeed = __ReloadSpeed;
                    was___info_SHIP_distance = __distance_addon;
                    was___info_SHIP_def_par = __Def_pars;
                    was___info_SHIP_def_abo = __Def_team;
                    was___info_SHIP_def_case = __Def_case;
                    was___info_SHIP_paruHP = T_Core.MyShip.Max_HP_parus.Get();
                    was___info_SHIP_teamHP = T_Core.MyShip.Max_HP_team.Get();
                    was___info_SHIP_caseHP = T_Core.MyShip.Max_HP_case.Get();
                    was___info_SHIP_repairPars = __RepairPars;
                    was___info_SHIP_repairCase = __RepairCase;
                    was___info_SHIP_teamMAX = __TeamMAX;
                    was___info_SHIP_abordageDmg = (__AbordDamage_min + __AbordDamage_max) / 2.0f;
                    was___info_SHIP_abordageRelo = __AbordReload;
                    was___info_SHIP_precis = __ShootZone_Precis;
                    was___info_SHIP_precisTime = __ShootZone_PrecisTime;
                    was___info_SHIP_energy = __ArtefMagicMax;
                }

                // new
                Tovar tt = Singleton.GetMyShipTovar();
               
                // Deltas show what equipment and skills add on top of the bare hull: each is the
                // total minus the ship item's own value. Without a ship item this block is
                // skipped.
                if (tt)
                {
                    // Localized seconds suffix for the time values.
                    string ss = " " + H_Localization.GetTextLang("sec", string.Empty);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.Speed, __Speed - tt._Speed);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.Maneur, __Maneur - tt._Maneur);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.ParusOpening, __ParusOpening - tt._ParusOpening);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.TrumExtension, __TrumExtension - tt._TrumExtension);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.CanonsShootCount, __CanonsShootCount - tt._CanonsShootCount);
                    // Shoot zone width, like precision time further down, passes 0.1 as the last
                    // argument, unlike the other numeric deltas.
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.ShootZoneWide, __ShootZone_Wide - tt._ShootZone_Wide, true,string.Empty, 0.1f);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.ReloadSpeed, __ReloadSpeed - tt._ReloadSpeed, false,ss);
                    // Distance gets a fixed 10 added before the hull's distance is subtracted,
                    // unlike the other deltas.
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.Distance, 10 + __distance_addon - tt._distance);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.DefPars, __Def_pars - tt._Def_pars);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.DefTeam, __Def_team - tt._Def_team);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.DefCase, __Def_case - tt._Def_case);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.ParuHP, T_Core.MyShip.Max_HP_parus.Get() - tt._ParuHP);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.TeamHP, T_Core.MyShip.Max_HP_team.Get() - tt._TeamHP);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.CaseHP, T_Core.MyShip.Max_HP_case.Get() - tt._CaseHP);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.RepairPars, __RepairPars - tt._RepairPars);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.RepairCase, __RepairCase - tt._RepairCase);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.TeamMAX, __TeamMAX - tt._TeamMAX);

                    // good stays null when mean damage is unchanged and is true when the mean
                    // rose. Example: hull 3/10 and total 5/9 give means 6.5 and 7, so good is true
                    // and the text is "+2/-1".
                    float f1 = (tt._AbordDamage_min + tt._AbordDamage_max) / 2.0f;
                    float f2 = (__AbordDamage_min + __AbordDamage_max) / 2.0f;
                    bool? good = null;
                    if (f1 != f2)
                        good = f1 < f2;
                    string deltaAbordageDamage = string.Empty;
                    if (f1 != f2)
                    {

                        int mn = __AbordDamage_min - tt._AbordDamage_min;
                        // Positive parts get an explicit plus; negative parts keep their own minus
                        // and zero shows as 0.
                        deltaAbordageDamage += mn > 0 ? "+" + mn : mn.ToString();
                        deltaAbordageDamage +="/";
                        int mx = __AbordDamage_max - tt._AbordDamage_max;
                        deltaAbordageDamage += mx > 0 ? "+" + mx : mx.ToString();
                    }
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.AbordDamage, deltaAbordageDamage, good);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.AbordReload, __AbordReload - tt._AbordReload, false, ss);
                    // Precision is shown with a percent sign and compared against the hull's own
                    // precision.
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.Precision, __ShootZone_Precis - tt._Precision, true,"%");
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.ShootZonePrecisTime, __ShootZone_PrecisTime - tt._ShootZone_PrecisTime, false, ss,0.1f);
                    Singleton.Info_ship_mobile.SetParameterDelta(ShipParameters.ArtefMagicMax, __ArtefMagicMax - tt._ArtefMagicMax);

                }

                //------------------

                float casr = (T_Core.MyShip.case_HP.Get() + T_Core.MyShip.parus_HP.Get());
                float casrmax = (T_Core.MyShip.Max_HP_case.Get() + T_Core.MyShip.Max_HP_parus.Get());
                // Overall HP percent combines hull and sail: 300 + 200 of 600 + 400 gives 50%. It
                // is capped at 100 because current HP may still exceed the new maxima, which are
                // clamped only further down.
                int SHP = Mathf.RoundToInt(100f / casrmax * casr);
                if (SHP > 100) SHP = 100;
                Singleton.___info_SHIP_HP.text = SHP + "%";


             //----------      опыт команды

                __TeamXP_case += GetTowarCountAsTeamXP(AWE_global.SlotType.Team_Canon);
                // Counts of cannon and sail crew add to the XP pools alongside the officer XP from
                // the slot walk.
                __TeamXP_pars += GetTowarCountAsTeamXP(AWE_global.SlotType.Team_Parus);

                // Counts of the four crew kinds, wounded included, used for the crew warning
                // below.
                int cone = GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus);
                int ctwo = GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage);
                int cthree = GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon);
                int cfor = GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_wunded);

                
                // Effectiveness grows linearly from 0.01 as XP rises against the requirement, and
                // a requirement of 0 pins it at 0.01. Example: requirement 100 and XP 50 give 0.01
                // + 0.99/100*50 = 0.505.
                if (__ReqEffect_pars != 0)
                    Efective_Parus = 0.01f + 0.99f / __ReqEffect_pars * __TeamXP_pars;
                else
                    Efective_Parus = 0.01f;
                if (__ReqEffect_case != 0)
                    Efective_Case = 0.01f + 0.99f / __ReqEffect_case * __TeamXP_case;
                else
                    Efective_Case = 0.01f;

                // Effectiveness reaches 1.0 when XP equals the requirement and keeps rising until
                // the 1.2 cap, reached at about 1.2 times the requirement.
                if (Efective_Parus > 1.2f)
                    Efective_Parus = 1.2f;
                if (Efective_Case > 1.2f)
                    Efective_Case = 1.2f;



                //----------------------------------------
                Singleton.RefreshAllSlotsIcons();

                // Called after the artefact arrays were refilled above.
                T_Core.MyShip.ResetMyArtefacts();

                // The crew warning shows when the crew of all kinds is under the hull's crew
                // limit, or when anyone is wounded.
                Singleton.AvailableTeamProblems.gameObject.SetActive((cone + ctwo + cthree + cfor < __TeamMAX) || cfor > 0);
            }






            // The hull index changed. Identity, layer, x/z position and heading are kept, the old
            // object is destroyed at once, and a new one is spawned at the same spot with the
            // current flag and faction.
            if (intWas != __SHIP_FROM_LIST)//ФИЗИЧЕСКИ зареспавнить нужный шип
            {
                int SaveUniqID = T_Core.MyShip.UniqueID;
                int layer = T_Core.MyShip.gameObject.layer;
                float x = T_Core.MyShip.transform.position.x;
                float z = T_Core.MyShip.transform.position.z;
                float r = T_Core.MyShip.Ship_RotationCurr360;
                // Outside main gameplay the new ship always faces -180.
                if (!H_Core.Main_Gameplay)
                    r = -180;
             
                // The object is removed before the spawn. The lines after the spawn read
                // T_Core.MyShip, which must by then refer to the new ship.
                UnityEngine.Object.DestroyImmediate(T_Core.MyShip.gameObject);

                T_Core.MySelf.InitShipAsPlayer(__SHIP_FROM_LIST, SaveUniqID, FlagIndex, FracIndex, x, z, r, true,false, 0f, false);
                // The saved layer is set on LastSpounedShip, so the new object lands on the same
                // layer as the old one.
                T_Core.LastSpounedShip.gameObject.layer = layer;
                // HP comes from the per-hull arrays, so a hull change ignores the ratios saved at
                // the start.
                T_Core.MyShip.case_HP.Set(H_Core.ARR_case_HP[__SHIP_FROM_LIST].Get());
                T_Core.MyShip.parus_HP.Set(H_Core.ARR_parus_HP[__SHIP_FROM_LIST].Get());

            }

            // The config button icon follows the current ship item.
            Tovar ttt = Singleton.GetMyShipTovar();
            if (ttt)
            {
                SetIconTovar(ttt, Singleton.ConfigShipBtn_icon, false);

                if (NewGlobalMap.MapShowed || Events.InTown)
                {
                    int WI = WasShip;
                    // WasShip stores the negated index plus one, so hull 0 becomes -1. A change
                    // from the stored value triggers slot cleanup and crew trimming, but only in
                    // town.
                    WasShip = -(ttt._UnvrsalSysIndex+1);
                    if (WI != WasShip)
                     if (Events.InTown)
                    {
                        Singleton.RefreshAllSlotsIcons();
                        //подрубпим слотки
                        for (int i = 0; i < Singleton.AllSlots_New.Length; i++)
                        {
                            // Items left in slots that the new hull disables or hides are
                            // unequipped by setting the slot to -1.
                            if (Singleton.AllSlots_eqindx[i].Get() >= 0)
                            {
                                if (!Singleton.AllSlots_New[i].Enabled || !Singleton.AllSlots_New[i].Visible)
                                    Singleton.AllSlots_eqindx[i].Set(-1);
                            }
                        }


                        // Total crew including the wounded, compared with the new hull's crew
                        // limit.
                        int CountTeamMembers = GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage) +
                                               GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Canon) +
                                               GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Parus) +
                                               GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_wunded);
                        if (CountTeamMembers > ttt._TeamMAX)
                        {//Изешний персонал - разжалование
                            int toDown = CountTeamMembers - ttt._TeamMAX;
                            for (int i = 0; i < toDown; i++)
                            {
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    // A-rank members leave the ship and go to the town store at
                                    // Events.InTown_SAVEINDEX unchanged.
                                    int UnivID = TowarListLoad.TEAM_rank_A1._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(UnivID, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        // The count drops only when a member of that rank was
                                        // found, so a missing rank lowers nothing.
                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_A2._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(UnivID, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_A3._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(UnivID, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_A4._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(UnivID, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_A5._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(UnivID, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                //canos
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    // A C-rank member is removed, and an A-rank member of the same
                                    // level goes to the town store instead.
                                    int UnivID = TowarListLoad.TEAM_rank_C1._SysIndex;
                                    int DownTo = TowarListLoad.TEAM_rank_A1._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(DownTo, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_C2._SysIndex;
                                    int DownTo = TowarListLoad.TEAM_rank_A2._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(DownTo, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_C3._SysIndex;
                                    int DownTo = TowarListLoad.TEAM_rank_A3._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(DownTo, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_C4._SysIndex;
                                    int DownTo = TowarListLoad.TEAM_rank_A4._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(DownTo, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_C5._SysIndex;
                                    int DownTo = TowarListLoad.TEAM_rank_A5._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(DownTo, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                //pars
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    // A P-rank member is likewise turned into the A-rank of the
                                    // same level in the town store.
                                    int UnivID = TowarListLoad.TEAM_rank_P1._SysIndex;
                                    int DownTo = TowarListLoad.TEAM_rank_A1._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(DownTo, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_P2._SysIndex;
                                    int DownTo = TowarListLoad.TEAM_rank_A2._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(DownTo, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_P3._SysIndex;
                                    int DownTo = TowarListLoad.TEAM_rank_A3._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(DownTo, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_P4._SysIndex;
                                    int DownTo = TowarListLoad.TEAM_rank_A4._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(DownTo, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_P5._SysIndex;
                                    int DownTo = TowarListLoad.TEAM_rank_A5._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);
                                        AddTovarUNIVERSAL(DownTo, 1, Events.InTown_SAVEINDEX, false);//addto home

                                        CountTeamMembers--;
                                    }
                                }

                                //wunded

                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    // Wounded members are removed outright, and nothing is added
                                    // to the town store.
                                    int UnivID = TowarListLoad.TEAM_rank_Wund1._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_Wund2._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_Wund3._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_Wund4._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);

                                        CountTeamMembers--;
                                    }
                                }
                                if (CountTeamMembers > ttt._TeamMAX)
                                {
                                    int UnivID = TowarListLoad.TEAM_rank_Wund5._SysIndex;
                                    if (GetTowarCountUNIVERSAL(UnivID) > 0)
                                    {
                                        DecTowarUNIVERSAL(UnivID, 1);

                                        CountTeamMembers--;
                                    }
                                }
                            }
                        }

                    }
                }
            }

            //уже после таких изменений выборки 
            if (intWas == __SHIP_FROM_LIST)
                if (T_Core.MyShip.Max_HP_case.Get() > 250 && T_Core.MyShip.Max_HP_parus.Get() > 250)
                {
                    // Runs only with the same hull and when both new maxima exceed 250. Current HP
                    // becomes the saved fraction of the new maximum, so 0.5 of a new maximum of
                    // 800 gives 400.
                    T_Core.MyShip.case_HP.Set(Mathf.RoundToInt(T_Core.MyShip.Max_HP_case.Get() * WasCasePercent));
                    T_Core.MyShip.parus_HP.Set(Mathf.RoundToInt(T_Core.MyShip.Max_HP_parus.Get() * WasParsPercent));
                }


            // Any current HP at or above its maximum is cut to the maximum.
            bool ifFixCase = T_Core.MyShip.Max_HP_case.Get() <= T_Core.MyShip.case_HP.Get();
            bool ifFixPars = T_Core.MyShip.Max_HP_parus.Get() <= T_Core.MyShip.parus_HP.Get();
            bool ifFixTeam = T_Core.MyShip.Max_HP_team.Get() <= T_Core.MyShip.team_HP.Get();
            if (ifFixCase)
                T_Core.MyShip.case_HP.Set(T_Core.MyShip.Max_HP_case.Get());

            if (ifFixPars)
                T_Core.MyShip.parus_HP.Set(T_Core.MyShip.Max_HP_parus.Get());

            // Crew HP is clamped the same way, and outside a fight it is refilled right after.
            if (ifFixTeam)
                T_Core.MyShip.team_HP.Set(T_Core.MyShip.Max_HP_team.Get());

            if (Events.InTown)
            {
                // In town the repair option is refreshed once HP values are final.
                Singleton.ShowRepairOrNot();
            }

            // When the fight interface is not active, crew HP is refilled to its maximum.
            if (!NEW_UI_aditional.singletne.UI_fight.activeSelf)
                T_Core.MyShip.team_HP.Set(T_Core.MyShip.Max_HP_team.Get());
            // Relations are recomputed only when the faction index differs from the one at entry,
            // including a change to or from -1.
            if (FracIndex != was_us)
                ChangeRelationshipsMobile();

        }
    }



}
