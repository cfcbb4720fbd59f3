/*
 * Manages the player's gold and piastr balances, XP points and the shared item store, and keeps
 * the equipment-slot icons in step with that store. The item store is a set of parallel arrays
 * indexed by entry: Unvrs_item_Towar holds the item type (or -1 when the entry is free),
 * Unvrs_item_Count the amount and Unvrs_item_Where the location code. AllSlots_eqindx maps each
 * equipment slot to an entry index, with -1 meaning empty, and item types are resolved to Tovar
 * data by taking the child at that index under TowarsList. The static methods write UI text
 * through Singleton, which Awake assigns, so they rely on Awake having run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public partial class ConfigPanel : MonoBehaviour {

    #region textures

    /// <summary>
    /// Moves every non-player AI ship between friendship bands of 100, and does nothing while the
    /// global map is shown. A ship in the base band (FracIndex below 100) is lifted into the band
    /// of its InitialFracIndex: with InitialFracIndex 150 and FracIndex 50, it becomes 150. A ship
    /// whose FracIndex is exactly the player's FracIndex plus 100 or plus 200 is lowered back: with
    /// the player at 50 and the ship at 150, it becomes 50.
    /// </summary>
    static void ChangeRelationshipsMobile() // изменение дружественности кораблей (исключается Me)
    {
        if (!NewGlobalMap.MapShowed)
        {
            foreach (var ShiP in Ship.ShipsArray)
            {
                // The Unity bool check on the component skips entries that have no Ship component,
                // or whose component has been destroyed.
                Ship ship = ShiP.GetComponent<Ship>();
                if (ship && !ship.is_Me) //ship, который не игрок
                {
                    if (ship.is_AI)
                    {
                        // AI ships whose InitialFracIndex lies outside 100..299 keep their
                        // FracIndex unchanged in this branch.
                        if (ship.FracIndex < 100) //Игроки врагами не были
                        {

                            if (ship.InitialFracIndex >= 100 && ship.InitialFracIndex < 200)
                            {
                                ship.FracIndex += 100;
                            }
                            else if (ship.InitialFracIndex >= 200 && ship.InitialFracIndex < 300)
                            {
                                ship.FracIndex += 200;
                            }
                        }
                        else if (ship.FracIndex - 100 == T_Core.MyShip.FracIndex) //Игроки были врагами
                        {
                            ship.FracIndex -= 100;
                        }
                        else if (ship.FracIndex - 200 == T_Core.MyShip.FracIndex) //Игроки были врагами
                        {
                            ship.FracIndex -= 200;
                        }

                        // The view is refreshed for every AI ship, including ships whose index did
                        // not change.
                        ship.SetAllayOrEnemyView();
                    }
                }
            }

        }
    }

    #endregion

    /// <summary>
    /// Adds the signed amount and writes the new value to GoldOutput. No lower bound is applied and
    /// no notification is shown, so callers that spend gold call GoldEnought first when the balance
    /// must stay non-negative.
    /// </summary>
    public static void ChangeGold(int AddOrDecrease)
    {
        Gold = Gold + AddOrDecrease;
        Singleton.GoldOutput.text = Gold.Get().ToString();
    }

    /// <summary>
    /// When H_Core.ENABLED_GOLD is set, the "no_piastrs" prompt gets yes/no buttons and a delegate
    /// that opens the monetization screen. Otherwise only the plain "no_gold" message with an ok
    /// button appears.
    /// </summary>
    public static void NotEnoughtPiastrsMessage()
    {
        if (H_Core.ENABLED_GOLD)
        {
            H_Core.H_delegate d = () =>
           {
               NEW_UI_aditional.singletne.Call_Monetization();
           };

            H_Message.ShowMessage("no_piastrs", "yes", "no", d);
        }
        else
        {
            H_Message.ShowMessage("no_gold", "ok");
        }
    }

    /// <summary>
    /// Only checks the balance and never deducts anything. The comparison is inclusive: with a
    /// balance of 500, a cost of 500 returns true, while 501 returns false and shows the shortage
    /// prompt unless ShowMessage is false.
    /// </summary>
    public static bool PiastrEnought(int HowMutch, bool ShowMessage = true)
    {
        if (Piastr.Get() >= HowMutch)
        {
            return true;
        }
        else
        {
            if (ShowMessage == true)
                NotEnoughtPiastrsMessage();
            return false;
        }
    }
    /// <summary>
    /// Works like PiastrEnought but checks Gold, and on a shortage always shows the plain "no_gold"
    /// message with no monetization offer.
    /// </summary>
    public static bool GoldEnought(int HowMutch, bool ShowMessage = true)
    {
        if (Gold.Get() >= HowMutch)
        {
            return true;
        }
        else
        {
            if (ShowMessage == true)
                H_Message.ShowMessage("no_gold", "ok");
            return false;
        }
    }

    /// <summary>
    /// Only gains count toward the lifetime total in Journal.Stat_SummarGold, so spending never
    /// lowers it. Achievement 4 fires when that total first reaches 1,000,000; AchValue[4] is set
    /// to 1 before the unlock so later gains do not unlock it again.
    /// </summary>
    public static void ChangePiastr(int AddOrDecrease, bool ShowNotify = false)
    {
        if (AddOrDecrease > 0)
        {
            Journal.Stat_SummarGold = Journal.Stat_SummarGold + AddOrDecrease;
            if (H_Achieves.AchValue[4].Get() == 0 && Journal.Stat_SummarGold.Get() >= 1000000)
            {
                H_Achieves.AchValue[4].Set(1);
                H_Achieves.UnlockAchieve(4, true, false);
            }
        }

        Piastr += AddOrDecrease;

        // Spending more than the balance bottoms out at zero: a balance of 300 changed by -500
        // gives -200, which is stored as 0.
        if (Piastr.Get() < 0)
            Piastr.Set(0);

        // Both the standard label and the mobile label are updated on every call.
        Singleton.PiastrOutput.text = Piastr.Get().ToString();
        Singleton.RefreshPiastrMobile();

        if (ShowNotify == true)
        {

            // A zero change shows no notification. A negative amount already carries its minus
            // sign from ToString, so only gains get an explicit "+".
            if (AddOrDecrease > 0)
            {
                H_Notify.AddNotify(H_Notify.singletone.Piastr_Icon, 5f, false, "+" + (AddOrDecrease).ToString() + " ", false, false, true);
            }
            else if (AddOrDecrease < 0)
            {
                H_Notify.AddNotify(H_Notify.singletone.Piastr_Icon, 5f, false, (AddOrDecrease).ToString() + " ", false, true, false);
            }
        }
    }

    /// <summary>
    /// XP points are stored as an ordinary item of type XP_pointTowar in the shared item store at
    /// location 0, not in a separate counter.
    /// </summary>
    public static void ChangeXpPoints(int addOrDecrease, bool showNotify = true)
    {
        if (addOrDecrease > 0)
        {
            AddTovarUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, addOrDecrease, 0, false, false);
            if (showNotify == true)
            {
                H_Notify.AddNotify(H_Notify.singletone.XP_Icon, 3f, false, "+" + addOrDecrease, false, false, true);
            }
        }
        else if (addOrDecrease < 0)
        {
            // DecTowarUNIVERSAL expects a positive count, so the sign is flipped here; -30 removes
            // 30 points.
            DecTowarUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex, -addOrDecrease, 0);
            if (showNotify == true)
            {
                H_Notify.AddNotify(H_Notify.singletone.XP_Icon, 3f, false, (addOrDecrease).ToString(), false, true, false);
            }
        }

        // The mobile XP label is refreshed on every call, including a zero change.
        Singleton.RefreshXpPointsMobile();
    }

    public void RefreshPiastrMobile()
    {
        Singleton.PiastrOutputMobile.text = Int32Extensions.ToStringWithThousands(Piastr.Get());
    }
    public void RefreshXpPointsMobile()
    {
        // Shows the count of only the first non-empty XP entry, because GetTowarCountUNIVERSAL
        // returns a single entry's count rather than a sum.
        Singleton.XpPointsCount.text = Int32Extensions.ToStringWithThousands(ConfigPanel.GetTowarCountUNIVERSAL(TowarListLoad.XP_pointTowar._SysIndex));
    }

    ///
    /// /////////////////////////////////////////////////////////////////////////////////////////////UNIVERSAL
    /// 
    public static bool DecTowarUNIVERSAL(int Type, int Count, int where = 0)
    {
        // Takes the whole amount from the first entry whose type and location match and whose
        // count covers it; a removal is never split across entries. For example, with stacks of 3
        // and 10 of one type and Count 5, the 3-stack is skipped and the 10-stack drops to 5. The
        // method returns false when no single entry holds enough. With Count 0, the first matching
        // entry qualifies.
        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if (Unvrs_item_Towar[i].Get() == Type && Unvrs_item_Where[i].Get() == where && Unvrs_item_Count[i].Get() >= Count)
            {
                Unvrs_item_Count[i] -= Count;

                // An entry that reaches zero is freed. At location 0, the first slot that points
                // to the entry is cleared and the ship parameters are recalculated, so stats stop
                // including the removed item.
                if ((Unvrs_item_Count[i]).Get() <= 0)
                {
                    if (where == 0)
                    {
                        for (int j = 0; j < Singleton.AllSlots_eqindx.Length; j++)
                        {
                            if (Singleton.AllSlots_eqindx[j].Get() == i)
                            {
                                Singleton.AllSlots_eqindx[j].Set(-1);
                                CalculateShipParametrs(false, true);
                                break;
                            }
                        }
                    }

                    // Setting the type to -1 marks the entry free; the counting methods skip
                    // entries whose type is negative or whose count is not positive.
                    Unvrs_item_Towar[i].Set(-1);
                }

                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Returns the count of the first matching entry with a positive count and does not add up
    /// duplicates. Stacks of 4 and 6 of the same type return 4.
    /// </summary>
    public static int GetTowarCountUNIVERSAL(int Type, int where = 0)
    {
        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if ((Unvrs_item_Count[i]).Get() > 0 && Unvrs_item_Towar[i].Get() == Type && Unvrs_item_Where[i].Get() == where)
                return Unvrs_item_Count[i].Get();
        }

        return 0;
    }
    /// <summary>
    /// Unlike GetTowarCountUNIVERSAL, this sums over every entry at the location whose item's _Type
    /// matches. The entry's item type is used as a child index under TowarsList to read that item's
    /// Tovar data.
    /// </summary>
    public static int GetTowarCountTypeUNIVERSAL(AWE_global.SlotType what, int where = 0)
    {
        int Count = 0;

        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if ((Unvrs_item_Count[i]).Get() > 0 && Unvrs_item_Where[i].Get() == where && Unvrs_item_Towar[i].Get() >= 0)
            {
                Tovar t = Singleton.TowarsList.GetChild(Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                if (t._Type == what)
                {
                    Count += Unvrs_item_Count[i].Get();
                }

            }
        }

        return Count;
    }

    /// <summary>
    /// Same sum as GetTowarCountTypeUNIVERSAL, but leaves out items whose _PerkSlotCategory is not
    /// 0.
    /// </summary>
    public static int GetTowarCountTypeUNIVERSAL_notPerk(AWE_global.SlotType what, int where = 0)
    {
        int Count = 0;

        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if ((Unvrs_item_Count[i]).Get() > 0 && Unvrs_item_Where[i].Get() == where && Unvrs_item_Towar[i].Get() >= 0)
            {
                Tovar t = Singleton.TowarsList.GetChild(Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                if (t._Type == what && t._PerkSlotCategory == 0)
                {
                    Count += Unvrs_item_Count[i].Get();
                }

            }
        }

        return Count;
    }

    /// <summary>
    /// Each entry's count is weighted by its item's _TeamXP; three items with _TeamXP 20 add 60.
    /// </summary>
    public static int GetTowarCountAsTeamXP(AWE_global.SlotType what, int where = 0)
    {
        int xpCount = 0;

        for (int i = 0; i < Unvrs_item_Count.Length; i++)
        {
            if ((Unvrs_item_Count[i]).Get() > 0 && Unvrs_item_Where[i].Get() == where && Unvrs_item_Towar[i].Get() >= 0)
            {
                Tovar t = Singleton.TowarsList.GetChild(Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                if (t._Type == what)
                {
                    xpCount += Unvrs_item_Count[i].Get() * t._TeamXP;
                }
            }
        }
        return xpCount;
    }

    /// <summary>
    /// Unity calls this on focus changes. When focus is lost and the journal is closed, it invokes
    /// the click handler of the pause button's first child, just as a tap would.
    /// </summary>
    public void OnApplicationFocus(bool focused)
    {
        if (!focused)
        {
            if (NEW_UI_aditional.singletne.UI_Journal.activeSelf == false)//свернули с паузой
            {
                NEW_UI_aditional.singletne.PauseBt.transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Singleton must be set before the other calls, because every static method in this class
    /// writes through it.
    /// </summary>
    void Awake()
    {
        Singleton = this;
        AvailableTeamProblems.RedMarkerMobile();
        Info_ship_mobile.Init();

        SetupBackButtons();
    }

    /// <summary>
    /// Stretches the back button over its whole parent, with anchors from 0,0 to 1,1 and zero size
    /// offset and position. The transition is turned off, so the button shows no visual state
    /// change.
    /// </summary>
    private void SetupBackButtons()
    {
        BackBtnSelf.transition = Selectable.Transition.None;
        RectTransform BackBtnSelfRect = BackBtnSelf.GetComponent<RectTransform>();
        BackBtnSelfRect.anchorMin = Vector2.zero;
        BackBtnSelfRect.anchorMax = Vector2.one;
        BackBtnSelfRect.sizeDelta = BackBtnSelfRect.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Refreshes the market, hold and storage lists when that panel is open, hides the slot offer,
    /// detail and FF panels, refreshes the team panel if it is open, and returns the camera to
    /// H_Camera_Main unless the global map is shown.
    /// </summary>
    public void HideEquipmentDialog()
    {
        if (Trum_managment_new.singletone.gameObject.activeSelf)
        {
            Trum_managment_new.singletone.RefreshMarket();
            Trum_managment_new.singletone.RefreshTrum();
            Trum_managment_new.singletone.RefreshStorage();
        }

        NEW_UI_aditional.singletne.UI_slot_predlog.SetActive(false);
        NEW_UI_aditional.singletne.FF_PANEL.SetActive(false);
        NEW_UI_aditional.singletne.UI_slot_details.SetActive(false);
        NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(false);

        //учитываем случай, если это была команда
        if (Team_managment_new.singletone.gameObject.activeSelf)
        {
            Team_managment_new.singletone.Refresh();
        }

        //изменение режима камеры обратно
        if (NewGlobalMap.MapShowed == false)
        {
            H_camera.ChangeCamera("H_Camera_Main");
        }
    }

    /// <summary>
    /// Artifact slots 24 to 35 unlock in groups of three for each point of ArtefactsLimit. A limit
    /// of 2 shows slots 24 to 29 and hides slots 30 to 35.
    /// </summary>
    public void RefreshArtefSlotsIcons()
    {
        if (T_Core.MyShip != null)
        {
            AllSlots_New[24].SetVisible(T_Core.MyShip.ArtefactsLimit >= 1);
            AllSlots_New[25].SetVisible(T_Core.MyShip.ArtefactsLimit >= 1);
            AllSlots_New[26].SetVisible(T_Core.MyShip.ArtefactsLimit >= 1);

            AllSlots_New[27].SetVisible(T_Core.MyShip.ArtefactsLimit >= 2);
            AllSlots_New[28].SetVisible(T_Core.MyShip.ArtefactsLimit >= 2);
            AllSlots_New[29].SetVisible(T_Core.MyShip.ArtefactsLimit >= 2);

            AllSlots_New[30].SetVisible(T_Core.MyShip.ArtefactsLimit >= 3);
            AllSlots_New[31].SetVisible(T_Core.MyShip.ArtefactsLimit >= 3);
            AllSlots_New[32].SetVisible(T_Core.MyShip.ArtefactsLimit >= 3);

            AllSlots_New[33].SetVisible(T_Core.MyShip.ArtefactsLimit >= 4);
            AllSlots_New[34].SetVisible(T_Core.MyShip.ArtefactsLimit >= 4);
            AllSlots_New[35].SetVisible(T_Core.MyShip.ArtefactsLimit >= 4);
        }
    }

    /// <summary>
    /// Does the artifact-slot visibility of RefreshArtefSlotsIcons, then applies the slot unlocks
    /// granted by the item in slot 59, redraws the perk slots, and finally syncs every slot's icon
    /// and frame with the item store.
    /// </summary>
    public void RefreshAllSlotsIcons()
    {
        if (T_Core.MyShip != null)
        {
            AllSlots_New[24].SetVisible(T_Core.MyShip.ArtefactsLimit >= 1);
            AllSlots_New[25].SetVisible(T_Core.MyShip.ArtefactsLimit >= 1);
            AllSlots_New[26].SetVisible(T_Core.MyShip.ArtefactsLimit >= 1);

            AllSlots_New[27].SetVisible(T_Core.MyShip.ArtefactsLimit >= 2);
            AllSlots_New[28].SetVisible(T_Core.MyShip.ArtefactsLimit >= 2);
            AllSlots_New[29].SetVisible(T_Core.MyShip.ArtefactsLimit >= 2);

            AllSlots_New[30].SetVisible(T_Core.MyShip.ArtefactsLimit >= 3);
            AllSlots_New[31].SetVisible(T_Core.MyShip.ArtefactsLimit >= 3);
            AllSlots_New[32].SetVisible(T_Core.MyShip.ArtefactsLimit >= 3);

            AllSlots_New[33].SetVisible(T_Core.MyShip.ArtefactsLimit >= 4);
            AllSlots_New[34].SetVisible(T_Core.MyShip.ArtefactsLimit >= 4);
            AllSlots_New[35].SetVisible(T_Core.MyShip.ArtefactsLimit >= 4);

            //РАЗБЛОКИРОВКА СЛОТОВ ПЕРКАМИ
            int Eqindx = Singleton.AllSlots_eqindx[59].Get();
            if (Eqindx >= 0)
            {
                Tovar t = null;

                t = Singleton.TowarsList.GetChild(Unvrs_item_Towar[Eqindx].Get()).GetComponent<Tovar>();

                parsslt = t._SlotParus;
                caseslt = t._SlotCase;
                canonslt = t._SlotCanon;

                // Each level above 1 opens three more slots. A _SlotParus of 2 shows slots 3 to 5
                // and hides slots 6 to 8.
                AllSlots_New[3].SetVisible(parsslt >= 2);
                AllSlots_New[4].SetVisible(parsslt >= 2);
                AllSlots_New[5].SetVisible(parsslt >= 2);

                AllSlots_New[6].SetVisible(parsslt >= 3);
                AllSlots_New[7].SetVisible(parsslt >= 3);
                AllSlots_New[8].SetVisible(parsslt >= 3);

                AllSlots_New[15].SetVisible(caseslt >= 2);
                AllSlots_New[16].SetVisible(caseslt >= 2);
                AllSlots_New[17].SetVisible(caseslt >= 2);

                AllSlots_New[18].SetVisible(caseslt >= 3);
                AllSlots_New[19].SetVisible(caseslt >= 3);
                AllSlots_New[20].SetVisible(caseslt >= 3);


                // The cannon groups are slots 60 to 62 for level 2 and slots 39 to 41 for level 3.
                AllSlots_New[60].SetVisible(canonslt >= 2);
                AllSlots_New[61].SetVisible(canonslt >= 2);
                AllSlots_New[62].SetVisible(canonslt >= 2);

                AllSlots_New[39].SetVisible(canonslt >= 3);
                AllSlots_New[40].SetVisible(canonslt >= 3);
                AllSlots_New[41].SetVisible(canonslt >= 3);
            }

            //перерисовка слотов перка от вещей, кроме абордажников
            for (int i = 0; i < AllSlots_New.Length; i++)
            {
                // A slot counts as a perk slot when one of its perk links equals its own index.
                // Officer slots of the three officer types are skipped by the empty branch.
                if (AllSlots_New[i].MyPerkLink_1 == AllSlots_New[i].Auto_InedxNumber ||
                    AllSlots_New[i].MyPerkLink_2 == AllSlots_New[i].Auto_InedxNumber)
                {
                    if (AllSlots_New[i].EquipType == AWE_global.SlotType.Officer_Abordage || AllSlots_New[i].EquipType == AWE_global.SlotType.Officer_Canon || AllSlots_New[i].EquipType == AWE_global.SlotType.Officer_Parus)
                    { }
                    else
                    {
                        // While the current ship is being re-equipped with UI_conf_equip active,
                        // every such perk slot is forced open and marked as bought; otherwise the
                        // BuyedPerkSlot flag decides between the closed and opened sprites.
                        if (UI_Equip.isNewEquip == true && GameObjectExtensions.GetActive(NEW_UI_aditional.singletne.UI_conf_equip))//если в процессе перекомплектации текущего корабля
                        {
                            AllSlots_New[i].Enabled = true;
                            AllSlots_New[i].BuyedPerkSlot = true;

                            AllSlots_New[i].GetComponent<Image>().sprite = OpenedPerk;

                        }
                        else if (AllSlots_New[i].BuyedPerkSlot == false)
                        {
                            AllSlots_New[i].Enabled = false;

                            AllSlots_New[i].GetComponent<Image>().sprite = ClosedPerk;
                        }
                        else
                        {
                            AllSlots_New[i].Enabled = true;

                            AllSlots_New[i].GetComponent<Image>().sprite = OpenedPerk;
                        }

                    }
                }

            }
        }


        //глобальное обновление доступных иконок под слотами
        for (int i = 0; i < AllSlots_New.Length; i++)
        {
            // A slot that still points to an emptied entry is cleared here, so the code below
            // never draws a stale item.
            int index = AllSlots_eqindx[i].Get();

            if (index >= 0 && Unvrs_item_Count[index].Get() <= 0)
            {
                AllSlots_eqindx[i].Set(-1);
                index = -1;
            }

            // For a closed slot the item icon (child 0) is always hidden. Non-officer slots also
            // lose their item link and frame (child 1), while officer slots keep the frame
            // visible.
            if (AllSlots_New[i].Enabled == false) //если слот не открыт, то обнуляем индекс предмета и выключаем окантовку
            {
                if (AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Abordage && AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Parus && AllSlots_New[i].EquipType != AWE_global.SlotType.Officer_Canon)
                {
                    AllSlots_eqindx[i].Set(-1);
                    AllSlots_New[i].transform.GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    AllSlots_New[i].transform.GetChild(1).gameObject.SetActive(true);
                }
                AllSlots_New[i].transform.GetChild(0).gameObject.SetActive(false);
            }
            else //если он открыт - включаем, освещаем и ставим иконки
            {
                bool er = AllSlots_New[i].gameObject.activeSelf;
                // The icon follows the slot's own active state, so a slot hidden by SetVisible
                // gets no icon.
                AllSlots_New[i].transform.GetChild(0).gameObject.SetActive(er); // все равно при er == false он не включится

                if (er)
                {
                    // The frame appears only when CanBeEquipedAnywhere is false and the town
                    // service reconfiguration state is not active.
                    bool inTown = Events.Town_Event != null && Events.InTown_serv_reconfig;
                    AllSlots_New[i].transform.GetChild(1).gameObject.SetActive(AllSlots_New[i].CanBeEquipedAnywhere == false && !inTown);
                }
                else
                {
                    AllSlots_New[i].transform.GetChild(1).gameObject.SetActive(er);
                }

                // The empty-slot sprite is picked in two passes: first zoom, guns or the default,
                // then Parus, Canon, Case and Artefact override that choice. A Canon slot first
                // gets NullSprite and then NullSprite_cannon.
                if (index < 0)
                {
                    if (AllSlots_New[i].EquipType == AWE_global.SlotType.Zoom)
                    {
                        AllSlots_New[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = NullSprite_zoom;
                    }
                    else if (AllSlots_New[i].EquipType == AWE_global.SlotType.Guns)
                    {
                        AllSlots_New[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = NullSprite_abord;
                    }
                    else
                    {
                        AllSlots_New[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = NullSprite;
                    }

                    if (AllSlots_New[i].EquipType == AWE_global.SlotType.Parus)
                    {
                        AllSlots_New[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = NullSprite_parus;
                    }
                    else if (AllSlots_New[i].EquipType == AWE_global.SlotType.Canon)
                    {
                        AllSlots_New[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = NullSprite_cannon;
                    }
                    else if (AllSlots_New[i].EquipType == AWE_global.SlotType.Case)
                    {
                        AllSlots_New[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = NullSprite_case;
                    }
                    else if (AllSlots_New[i].EquipType == AWE_global.SlotType.Artefact)
                    {
                        AllSlots_New[i].transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite = NullSprite_artef;
                    }
                }
                else // ставим что есть, если есть что ставить
                {
                    // The entry's item type selects the Tovar under TowarsList, and SetIconTovar
                    // draws it into the slot's icon image.
                    Tovar t = Singleton.TowarsList.GetChild(Unvrs_item_Towar[index].Get()).GetComponent<Tovar>();
                    SetIconTovar(t, AllSlots_New[i].transform.GetChild(0).GetComponent<Image>(), true);
                }
            }
        }

    }
}
