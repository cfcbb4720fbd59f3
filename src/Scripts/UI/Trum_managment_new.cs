/*
 * Drives a trading panel with three column groups (the "Trum", storage and market categories) and
 * slides it horizontally between them. The three Refresh methods show or hide one category object
 * per slot type from inventory and town sale data, and mirror the result into UI_Hold flags.
 * OnEnable only claims the static singleton on the first enable and refreshes on later ones.
 * Update turns a horizontal swipe, or an external request through the static Set flags, into a
 * target x offset, then eases the panel's anchored x toward it each frame.
 */
using UnityEngine.UI;
using UnityEngine;

public class Trum_managment_new : MonoBehaviour {

    /// <summary>
    /// External requests to slide the panel; Update consumes each one in the same frame it sees it,
    /// setting the target to 214 (market) or 428 (storage).
    /// </summary>
    public static bool SetTrumAndMarket;
    public static bool SetTrumAndStorage;

    /// <summary>
    /// Static, so the current and target x persist across instances and re-enables; both start at
    /// 428, the storage position.
    /// </summary>
    public static float OffsetX = 428;
    public static float TargOffsetX = 428;

    public static Trum_managment_new singletone;

    public GameObject Storage;
    public GameObject Market;
    public GameObject NoStoreText;

    public GameObject[] Trum_Categories;
    public GameObject[] Storage_Categories;
    public GameObject[] Market_Categories;

    public HelpContentData HelpData;

    /// <summary>
    /// True from a qualifying touch-down until release, a swipe past the threshold, or while the
    /// progress slider is visible.
    /// </summary>
    bool SlideDetection;

    /// <summary>
    /// For each of the 8 slot types, starts from the type's goods count and subtracts one for every
    /// slot of that type whose equipped item maps to goods still in stock. The category shows only
    /// if something is left, e.g. count 3 with two such slots leaves 1 and shows, count 1 with one
    /// such slot leaves 0 and hides.
    /// </summary>
    public void RefreshTrum()
    {
        for (int i = 0; i < 8; i++)
        {
            int restProc = ConfigPanel.GetTowarCountTypeUNIVERSAL((AWE_global.SlotType)i);

            for (int ieq = 0; ieq < ConfigPanel.Singleton.AllSlots_eqindx.Length; ieq++)
            {
                if ((int)ConfigPanel.Singleton.AllSlots_New[ieq].EquipType == i)
                {
                    int eqIndx = ConfigPanel.Singleton.AllSlots_eqindx[ieq].Get();

                    // Negative indices are skipped at both lookup steps, so those slots subtract
                    // nothing.
                    if (eqIndx >= 0)
                    {
                        int towIndx = ConfigPanel.Unvrs_item_Towar[eqIndx].Get();

                        if (towIndx >= 0)
                        {
                            int towCount = ConfigPanel.GetTowarCountUNIVERSAL(towIndx);

                            if (towCount > 0) restProc--;
                        }
                    }
                }
            }

            Trum_Categories[i].SetActive(restProc > 0);
            UI_Hold.categorysHoldEnabled[i] = restProc > 0;
        }
    }

    /// <summary>
    /// Does nothing outside a town, leaving the storage categories as they were; otherwise counts
    /// goods per type for the town's save index.
    /// </summary>
    public void RefreshStorage()
    {
        if (Events.Singletone != null && Events.InTown)
        {
            for (int i = 0; i < 8; i++)
            {
                Storage_Categories[i].SetActive(ConfigPanel.GetTowarCountTypeUNIVERSAL((AWE_global.SlotType)i, Events.InTown_SAVEINDEX)>0);
                UI_Hold.categorysStorageEnabled[i] = Storage_Categories[i].GetActive();
            }
        }
    }

    /// <summary>
    /// Categories 0-7 show when any sale item has that type. Index 10 (resource-like goods) and
    /// index 8 (ships) show only when at least one such sale item is not already held in a slot
    /// with a positive count. Their UI_Hold flags are not updated here.
    /// </summary>
    public void RefreshMarket()
    {
        if (Events.Singletone != null && Events.InTown)
        {
            if(Events.InTown_serv_market)
            {

                for (int i = 0; i < 8; i++)
                {
                    bool Found = false;
                    for (int t = 0; t < Events.InTown_sale_list.Length; t++)
                    {
                        if ((int)Events.InTown_sale_list[t]._Type == i)
                        {
                            Found = true;
                            break;
                        }
                    }
                    Market_Categories[i].SetActive(Found);
                    UI_Hold.categorysMarketEnabled[i] = Found;
                }

                // This cheap existence pass lets the nested inventory scan run only when there is
                // at least one resource-like sale item.
                bool FoundRes = false;
                for (int t = 0; t < Events.InTown_sale_list.Length; t++)
                {
                    // && binds tighter than ||, so the SubResource range check is a single
                    // alternative beside Fraction, Flag and Herb.
                    if (Events.InTown_sale_list[t]._Type == AWE_global.SlotType.Fraction
                        || Events.InTown_sale_list[t]._Type == AWE_global.SlotType.Flag
                        || Events.InTown_sale_list[t]._Type == AWE_global.SlotType.Herb
                        || Events.InTown_sale_list[t]._Type >= AWE_global.SlotType.SubResourceFirst && Events.InTown_sale_list[t]._Type <= AWE_global.SlotType.SubResourceLast)
                    {
                        FoundRes = true;
                        break;
                    }
                }

                if (FoundRes)
                {
                    FoundRes = false;
                    // Counts the resource-like sale items that are not held, e.g. two for sale
                    // with one of them held gives 2 - 1 = 1, so the category shows.
                    int swichproc = 0;
                    for (int t = 0; t < Events.InTown_sale_list.Length; t++)
                    {
                        Tovar tovar = Events.InTown_sale_list[t];

                        if (Events.InTown_sale_list[t]._Type == AWE_global.SlotType.Fraction
                            || Events.InTown_sale_list[t]._Type == AWE_global.SlotType.Flag
                            || Events.InTown_sale_list[t]._Type == AWE_global.SlotType.Herb
                            || Events.InTown_sale_list[t]._Type >= AWE_global.SlotType.SubResourceFirst && Events.InTown_sale_list[t]._Type <= AWE_global.SlotType.SubResourceLast)
                        {
                            swichproc += 1;
                            for (int i = 0; i < ConfigPanel.Unvrs_item_Towar.Length; i++)
                            {
                                if (ConfigPanel.Unvrs_item_Count[i].Get() > 0)
                                {
                                    if (ConfigPanel.Unvrs_item_Towar[i].Get() == tovar._SysIndex)
                                    {
                                        swichproc -= 1;
                                        // The break means each sale item subtracts at most once,
                                        // however many slots hold it.
                                        break;
                                    }
                                }
                            }
                        }
                        
                    }
                    FoundRes = swichproc > 0;
                }

                Market_Categories[10].SetActive(FoundRes);

				// Same counting as above, applied to SHIP-type sale items for category 8.
				bool FoundShip = false;
				for (int t = 0; t < Events.InTown_sale_list.Length; t++)
				{
					if (Events.InTown_sale_list[t]._Type == AWE_global.SlotType.SHIP)
					{
						FoundShip = true;
						break;
					}
				}

				if (FoundShip)
				{
					FoundShip = false;
					int swichproc = 0;
					for (int t = 0; t < Events.InTown_sale_list.Length; t++)
					{
						Tovar tovar = Events.InTown_sale_list[t];

						if (Events.InTown_sale_list[t]._Type == AWE_global.SlotType.SHIP)
						{
							swichproc += 1;
							for (int i = 0; i < ConfigPanel.Unvrs_item_Towar.Length; i++)
							{
								if (ConfigPanel.Unvrs_item_Count[i].Get() > 0)
								{
									if (ConfigPanel.Unvrs_item_Towar[i].Get() == tovar._SysIndex)
									{
										swichproc -= 1;
										break;
									}
								}
							}
						}
						else
							continue;
					}
					FoundShip = swichproc > 0;
				}

				Market_Categories[8].SetActive(FoundShip);
            }
        }
    }

    private void OnEnable()
    {
        // The first enable returns before any refresh; only later enables rebuild the three
        // category sets.
        if (singletone == null) singletone = this;
        else
        {
            RefreshTrum();
            RefreshStorage();
            RefreshMarket();
        }

        // Resets both horizontal rect offsets to 214. OffsetX itself is untouched, so Update moves
        // the panel again only when OffsetX and TargOffsetX differ.
        GetComponent<RectTransform>().offsetMin = new Vector2(214, GetComponent<RectTransform>().offsetMin.y);
        GetComponent<RectTransform>().offsetMax = new Vector2(214, GetComponent<RectTransform>().offsetMax.y);
        NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("trading"));

        ConfigPanel.Singleton.CurrentHelpDataMobile = HelpData;

        // Turning off raycastTarget keeps the category background images from catching UI
        // raycasts.
        for (int i = 0; i < Trum_Categories.Length; i++)
            Trum_Categories[i].GetComponent<Image>().raycastTarget = false;
        for (int i = 0; i < Storage_Categories.Length; i++)
            Storage_Categories[i].GetComponent<Image>().raycastTarget = false;
        for (int i = 0; i < Market_Categories.Length; i++)
            Market_Categories[i].GetComponent<Image>().raycastTarget = false;
    }

    void Awake ()
    {
	
	}

	// Update is called once per frame
	void Update ()
    {
        // A swipe can start only in town, and only when the predlog panel is hidden or the touch
        // is above 0.075 in y.
        if (Events.Singletone != null && Events.InTown)
        {
            if (H_input.Down[0])
            {
                if (!NEW_UI_aditional.singletne.UI_slot_predlog.activeSelf || H_input.coord[0].y > 0.075f)
                {
                    SlideDetection = true;
                }
            }

            if(NEW_UI_aditional.singletne.FF_ProgressbarSlider.gameObject.activeInHierarchy)
            {
                SlideDetection = false;
            }
            
            if (SlideDetection)
            {
                // While the market tutorial is on, an active detection is neither ended nor turned
                // into a slide.
                if (!TUT.TUT_market_enabled)
                {
                    if (H_input.Up[0])
                    {
                        SlideDetection = false;
                    }
                    else
                    {
                        // A delta above 0.03 to the right requests the market position and below
                        // -0.03 requests storage; either one ends detection, so one swipe gives
                        // one request.
                        if (H_input.delta[0].x > 0.03f)
                        {
                            SetTrumAndMarket = true;
                            SetTrumAndStorage = false;
                            SlideDetection = false;
                        }

                        if (H_input.delta[0].x < -0.03f)
                        {
                            SetTrumAndMarket = false;
                            SetTrumAndStorage = true;
                            SlideDetection = false;
                        }
                    }
                }
            }
        }

        if (SetTrumAndMarket)
        {
            SetTrumAndMarket = false;
            TargOffsetX = 214;
        }


        if (SetTrumAndStorage)
        {
            SetTrumAndStorage = false;
            TargOffsetX = 428;
        }


        // Two Flow steps and a Fade step move OffsetX toward the target, and the position is
        // written only while the two values differ.
        if (OffsetX != TargOffsetX)
        {
            H_math.Flow(ref OffsetX, TargOffsetX, 1, 2); H_math.Flow(ref OffsetX, TargOffsetX, 1, 2);
            H_math.Fade(ref OffsetX, TargOffsetX, 5);
            Vector3 Pos = GetComponent<RectTransform>().anchoredPosition;
            Pos.x = OffsetX;
            GetComponent<RectTransform>().anchoredPosition = Pos;
        }
    }


}
