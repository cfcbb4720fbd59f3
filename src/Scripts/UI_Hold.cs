/*
 * Runs one item window in three modes chosen by the static WindowType: the ship's hold (0), a town
 * market (1) and storage (2). OnEnable picks the panel sprites, titles, action buttons and
 * greyed-out categories for the mode, then opens category 1. SelectCategory clears the grid, asks
 * ConfigPanel to show goods of a slot type and sets a flag, so that the next LateUpdate runs
 * AddItems, which clones a template tile for each entry under ContentList. SelectAmount sets the
 * quantity and the price and weight labels, and SellOne and SellTen pass that quantity to
 * ConfigPanel and then redraw the capacity bar and the item's count. LateUpdate also steps a
 * market tutorial forward through TUT.step, using state shared with TUT, Events and ConfigPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_Hold : MonoBehaviour
{
    /// <summary>
    /// Must be set before the object is enabled, because OnEnable reads it to pick sprites and
    /// buttons. In SelectCategory and AddItems, any value other than 0 or 1 takes the storage
    /// branch; in SellOne, any value other than 0 or 2 takes the buy branch.
    /// </summary>
    public static int WindowType = 0; //0 - Холд, 1 - Маркет, 2 - Склад

    //Наполнение
    public static int currentCapacity = 2000;
    public static int maxCapacity = 2000;

    /// <summary>
    /// Only SelectAmount changes it, to 1, 10 or 50. It is both the quantity sent to ConfigPanel
    /// and the number shown in the button titles.
    /// </summary>
    public int currentAmountValue = 1; //Значение количества от 1 до 100

    /// <summary>
    /// Unselect gives every category label this colour, and SelectCategory then turns the chosen
    /// label white.
    /// </summary>
    private Color colorCategotyText = new Color(196f / 255f, 168f / 255f, 95f / 255f, 255f / 255f);
    /// <summary>
    /// EnableCategorys applies this tint to category buttons and DisableCategory applies the grey
    /// one below.
    /// </summary>
    private Color colorCategotyEnable = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
    private Color colorCategotyDisable = new Color(0.5f, 0.5f, 0.5f, 255f / 255f);

    /// <summary>
    /// Current pixel width of the capacity bar, computed as Mass * 459 / TrumExtension / 100. For
    /// example, Mass 25000 with TrumExtension 500 gives about 229.5, half of the full 459.
    /// </summary>
    private float CapacityWidth = 459;
    private float CapacityWidthFull = 459;

    /// <summary>
    /// Holds 1 to 6, the cases of SelectCategory. SellOne reruns SelectCategory with this value to
    /// rebuild the list.
    /// </summary>
    public int selectedCategory = 1;
    /// <summary>
    /// Column counter, from 1 to 3, for the tile being placed in the current row. Unselect resets
    /// it to 1 and AddItems wraps it after 3.
    /// </summary>
    public int itemInline = 1;

    /// <summary>
    /// CheckCategorys reads these flags in pairs per button: index 6 or 7 keeps button 1, 1 or 3
    /// keeps button 2, 5 keeps button 3, 2 or 4 keeps button 4, and 0 keeps button 5. The other two
    /// arrays are read the same way for market and storage.
    /// </summary>
    public static bool[] categorysHoldEnabled = new bool[8]; //Доступные транша - 0 - Пушка Флаг
    public static bool[] categorysMarketEnabled = new bool[8]; //Доступнвые категории для покупки в магах - 0 - Пушка Флаг
    public static bool[] categorysStorageEnabled = new bool[8];

    /// <summary>
    /// Assigned in Start. SellOne, SellTen and SelectAmount reach their fields through it, so it
    /// refers to this component once Start has run.
    /// </summary>
    public static UI_Hold singletne;
    public Image WindowBG, WindowUpPanel, ItemsPanel, WindowDownPanel;
    public Text ItemName, ItemDescription, ItemParamsTitle, ItemParamsTitleOLD, ItemParams, ItemParamsOLD, ItemParamsTitle2, ItemParams2;
    /// <summary>
    /// EnableCategorys touches indices 0 to 5 and DisableCategory indices 1 to 5, so the array
    /// needs at least six buttons, each with a child at index 0.
    /// </summary>
    public GameObject[] Trum_Categories;
    /// <summary>
    /// Only the Text on child 0 of each of these is used; its colour marks the chosen category.
    /// </summary>
    public GameObject All, Cannons, Rigging, Artefacts, Equipment, Goods;
    public GameObject SellWindow;
    /// <summary>
    /// Child 0 is the template tile. AddItems clones it, Unselect keeps it, and its anchored
    /// position is the grid origin; every tile has a selection marker at its own child 0.
    /// </summary>
    public GameObject ItemList;
    /// <summary>
    /// CapacityBegun is the bar resized by width, and CapacityTXT shows the used load over the
    /// limit.
    /// </summary>
    public GameObject CapacityBegun, CapacityTXT;
    /// <summary>
    /// Hold and storage use SellOneBTN and market uses SellOneShortBTN for the main action.
    /// SellTenBTN is the second action: to warehouse, to ship, or buy.
    /// </summary>
    public GameObject SellOneBTN, SellOneShortBTN, SellTenBTN;
    public Text SellOneTXT, SellTenTXT, SellOneTitle, SellTenTitle, SellOneShortTitle;
    public GameObject SellWeightTXT, SellWeightICN, SellCoinstICN;
    public Sprite WeightICN, CoinsICN;
    public string SelectedTXT = "";
    /// <summary>
    /// Source list read by AddItems. Entries tagged ItemInventory carry a PredlogItem, an icon
    /// Image on child 0 and an amount Text on child 1.
    /// </summary>
    public GameObject ContentList;
    public Text ItemAmountParam, ItemPriceParam, ItemWeightParam;

    /// <summary>
    /// SelectAmount and SellOne read this without a null check, so an item must be selected before
    /// the amount or sell buttons are used.
    /// </summary>
    public Hold_Item seletdedItem;

    public Sprite HoldBack, MarketBack, StorageBack, HoldUpPanel, HoldItemsPanel, HoldDownPanel, MarketUpPanel, MarketItemsPanel, MarketDownPanel, StorageUpPanel, StorageItemsPanel, StorageDownPanel;

    public Scrollbar ItemsWindowScroll;

    public Scrollbar ItemDescriptionScroll;

    /// <summary>
    /// Set by SelectCategory, and by AddItems for a second pass. LateUpdate consumes it, so each
    /// set flag produces one AddItems call.
    /// </summary>
    private bool addInlist;

    /// <summary>
    /// Height of ItemList recorded in Start. Every AddItems pass first shrinks the list back to it
    /// and then grows it as rows are added.
    /// </summary>
    public float itemListSize;

    /// <summary>
    /// Anchored position where the next tile goes. Unselect resets it to the template, and AddItems
    /// advances it by 200 per column and per row.
    /// </summary>
    public float itemXPos, itemYPos;

    public GameObject AmountLeftBTN, AmountCenterBTN, AmountRightBTN;

    /// <summary>
    /// True after categories 2, 3 and 5 so that AddItems runs a second pass that appends ammo or
    /// maps under the same tab.
    /// </summary>
    private bool uniteCategorys;

    private bool updateDescription;

    public CraftComponentMobile craftComponentPrefab;
    /// <summary>
    /// OnDisable destroys every child of this panel.
    /// </summary>
    public RectTransform craftComponentsPanel;

    /// <summary>
    /// Given to ConfigPanel as the mobile help only in market mode; the other modes clear the help.
    /// </summary>
    public HelpContentData ShopHelpData;

    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {
        // Unity calls Start after the first OnEnable, so the singleton and itemListSize are set
        // before the first LateUpdate runs AddItems.
        singletne = this;

        SellWindow.SetActive(false);

        // Same formula as in OnEnable but without the 0 to 459 clamp.
        CapacityWidth = ((ConfigPanel.__Mass * CapacityWidthFull) / ConfigPanel.__TrumExtension) / 100;
        CapacityBegun.GetComponent<RectTransform>().sizeDelta = new Vector2(CapacityWidth, CapacityBegun.GetComponent<RectTransform>().sizeDelta.y);

        itemListSize = ItemList.GetComponent<RectTransform>().sizeDelta.y; //Записали насколько мы увеличили

    }

    /// <summary>
    /// Hides the trum management panel for as long as this window is open, and registers CloseHold
    /// as the mobile back action. OnDisable restores the panel.
    /// </summary>
    void OnEnable()
    {
        Trum_managment_new.singletone.gameObject.SetActive(false);
        ConfigPanel.Singleton.PushBackActionMobile(new Action(CloseHold));
        ConfigPanel.Singleton.SelectorCONFIG.SetActive(false);

        // Enabling everything first matters because CheckCategorys only disables buttons; without
        // the reset, buttons greyed in an earlier mode would stay grey.
        EnableCategorys();
        CheckCategorys();

        // Hides all optional controls, so that each mode branch below only switches on the ones it
        // uses.
        SellOneBTN.SetActive(false);
        SellOneShortBTN.SetActive(false);
        SellWeightTXT.SetActive(false);
        SellWeightICN.SetActive(false);

        // Mass seems to be kept in hundredths and is shown rounded up: Mass 12345 displays as 124
        // over the extension value.
        CapacityTXT.GetComponent<Text>().text = Math.Ceiling(ConfigPanel.__Mass * 0.01f) + " / " + (ConfigPanel.__TrumExtension);

        //Апдейтим полоску загруженности
        CapacityWidth = ((ConfigPanel.__Mass * CapacityWidthFull) / ConfigPanel.__TrumExtension) / 100;
        // Clamps the bar to 0 to 459 so that an overloaded or negative mass cannot overflow the
        // frame.
        if (CapacityWidth >= CapacityWidthFull)
        {
            CapacityWidth = CapacityWidthFull;
        }
        if (CapacityWidth <= 0)
        {
            CapacityWidth = 0;
        }
        CapacityBegun.GetComponent<RectTransform>().sizeDelta = new Vector2(CapacityWidth, CapacityBegun.GetComponent<RectTransform>().sizeDelta.y);

        // Starts on the "all" category, which clears the grid and schedules AddItems for the next
        // LateUpdate.
        SelectCategory(1);

        SellCoinstICN.GetComponent<Image>().sprite = CoinsICN;

        if (WindowType == 0)
        {
            WindowUpPanel.sprite = HoldUpPanel;
            ItemsPanel.sprite = HoldItemsPanel;
            WindowDownPanel.sprite = HoldDownPanel;
            NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("conf_title_5", ""));
            ConfigPanel.Singleton.CurrentHelpDataMobile = null;

            SellOneBTN.SetActive(true);
            // In town the main button sells for coins. At sea it throws cargo away, so the icon
            // switches to weight.
            if (Events.Singletone != null && Events.InTown)
            {
                SellOneTitle.text = (GetSellLocalization() + " " + currentAmountValue).ToUpper();
                SellCoinstICN.GetComponent<Image>().sprite = CoinsICN;
            }
            else
            {
                SellOneTitle.text = (GetThrowAwayLocalization() + " " + currentAmountValue).ToUpper();
                SellCoinstICN.GetComponent<Image>().sprite = WeightICN;
            }

            // The to-warehouse button appears only when the town offers storage.
            if (Events.InTown_serv_storage)
            {
                SellTenBTN.SetActive(true);
                SellTenTitle.text = (GetToWarehouseLocalization() + " " + currentAmountValue).ToUpper();
            }
            else
            {
                SellTenBTN.SetActive(false);
            }
        }
        else if (WindowType == 1)
        {
            WindowUpPanel.sprite = MarketUpPanel;
            ItemsPanel.sprite = MarketItemsPanel;
            WindowDownPanel.sprite = MarketDownPanel;
            NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("conf_title_6", ""));
            ConfigPanel.Singleton.CurrentHelpDataMobile = ShopHelpData;

            // Market uses the short buy button. The "buy 10" title is set, but its button stays
            // hidden, and weight text is shown for what the purchase adds.
            SellOneShortTitle.text = (GetBuyLocalization() + " " + currentAmountValue).ToUpper();
            SellOneShortBTN.SetActive(true);
            SellTenTitle.text = (GetBuyLocalization() + " 10").ToUpper();
            SellTenBTN.SetActive(false);
            SellWeightTXT.SetActive(true);
            SellWeightICN.SetActive(true);
        }
        else if (WindowType == 2)
        {
            // Storage offers selling and moving items back to the ship.
            WindowUpPanel.sprite = StorageUpPanel;
            ItemsPanel.sprite = StorageItemsPanel;
            WindowDownPanel.sprite = StorageDownPanel;
            NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("conf_title_4", ""));
            ConfigPanel.Singleton.CurrentHelpDataMobile = null;

            SellOneTitle.text = (GetSellLocalization() + " " + currentAmountValue).ToUpper();
            SellOneBTN.SetActive(true);
            SellTenTitle.text = (GetToShipLocalization() + " " + currentAmountValue).ToUpper();
            SellTenBTN.SetActive(true);
        }
    }

    /// <summary>
    /// Undoes OnEnable: shows trum management again, clears and destroys the tile grid through
    /// Unselect, hides the slot detail panels and restores the trading title and help.
    /// </summary>
    void OnDisable()
    {
        Trum_managment_new.singletone.gameObject.SetActive(true);
        Unselect();

        NEW_UI_aditional.singletne.UI_slot_details.SetActive(false);
        NEW_UI_aditional.singletne.UI_slot_details_BG.SetActive(false);
        NEW_UI_aditional.singletne.UI_slot_predlog.SetActive(false);
        NEW_UI_aditional.singletne.FF_PANEL.SetActive(false);
        NEW_UI_aditional.singletne.FF_Progressbar.SetActive(false);
        NEW_UI_aditional.singletne.SetTopTitleOnMobile(H_Localization.GetTextLang("trading", ""));
        ConfigPanel.Singleton.CurrentHelpDataMobile = Trum_managment_new.singletone.HelpData;

        if (craftComponentsPanel != null)
        {
            // Destroy is deferred to the end of the frame, so childCount stays the same during
            // this loop and the index walk reaches every child.
            for (int t = 0; t < craftComponentsPanel.childCount; t++)
            {
                Destroy(craftComponentsPanel.GetChild(t).gameObject);
            }
        }
    }

    void Update()
    {
       
    }

    private float ScrollTime;

    void LateUpdate()
    {
        // Builds the grid one late update after the request, so the ConfigPanel.Show_* call made
        // in SelectCategory is already done.
        if (addInlist)
        {
            addInlist = false;
            AddItems();
        }

        // Tutorial runs only in the market tutorial and after AddItems has found a cannonball
        // tile. Each block handles one TUT.step, and several may run in the same frame.
        if (TUT.TUT_market_enabled && TUT_Coord_Item != null)
        {
            // Step 6 puts a 0.6-scale copy of the cannonball tile, at the real tile's position, on
            // the tutorial overlay with a 300x300 highlight, then waits at step 7.
            if (TUT.step == 6)
            {
                TUT.singletone.TutorImportant.SetActive(true);
                if (TUT.TempObject == null)
                {
                    TUT.TempObject = Instantiate(TUT_Coord_Item.gameObject, TUT_Coord_Item.position, TUT_Coord_Item.rotation, TUT.singletone.TutorImportant.transform);
                    TUT.TempObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    TUT.singletone.ButtonHighlight.transform.parent = TUT.TempObject.transform;
                    TUT.singletone.ButtonHighlightFallow = null;
                    TUT.singletone.ButtonHighlight.SetActive(true);
                    TUT.singletone.ButtonHighlight.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    TUT.singletone.ButtonHighlight.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
                    TUT.singletone.ButtonHighlight.transform.localScale = new Vector3(1f, 1f, 1f);
                }
                TUT.step = 7;
            }

            // Step 8 clicks the real tile's button so that the item is actually selected. It then
            // clears the overlay tint, takes the highlight back, drops the copy and starts a 0.3 s
            // delay.
            if (TUT.step == 8)
            {
                if (TUT.TempObject != null)
                {
                    TUT_Coord_Item.GetComponent<Button>().onClick.Invoke();
                    
                    TUT.singletone.TutorImportant.transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 0);
                    TUT.singletone.ButtonHighlight.transform.parent = gameObject.transform;
                    TUT.singletone.ButtonHighlight.SetActive(false);
                    Destroy(TUT.TempObject);
                    TUT.TempObject = null;
                }
                TUT.step = 9;
                TUT.timerANY = 0.3f;
            }
            if (TUT.step == 9)
            {
                // Step 9 waits until timerANY drops below zero, so the step 9 block does nothing
                // in the frame step 8 set the timer.
                if (TUT.timerANY < 0)
                {
                    TUT.singletone.TutorImportant.SetActive(true);
                    TUT.singletone.TutorImportant.transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
                    if (TUT.TempObject == null)
                    {
                        // Highlights a copy of the 10-unit button. Pressing the real one runs
                        // SelectAmount(1), which moves step 10 to 11.
                        TUT.TempObject = Instantiate(AmountCenterBTN, AmountCenterBTN.transform.position, AmountCenterBTN.transform.rotation, TUT.singletone.TutorImportant.transform);
                        TUT.TempObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                        TUT.singletone.ButtonHighlight.transform.parent = TUT.TempObject.transform;
                        TUT.singletone.ButtonHighlightFallow = null;
                        TUT.singletone.ButtonHighlight.SetActive(true);
                        TUT.singletone.ButtonHighlight.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                        TUT.singletone.ButtonHighlight.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
                        TUT.singletone.ButtonHighlight.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                    TUT.step = 10;
                }
            }

            if (TUT.step == 11)
            {
                if (TUT.TempObject != null)
                {
                    // Applies the 10-unit choice on the real controls before the copy is
                    // destroyed.
                    SelectAmount(1);

                    TUT.singletone.TutorImportant.transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 0);
                    TUT.singletone.ButtonHighlight.transform.parent = gameObject.transform;
                    TUT.singletone.ButtonHighlight.SetActive(false);
                    Destroy(TUT.TempObject);
                    TUT.TempObject = null;
                }
                TUT.step = 12;
                TUT.timerANY = 0.3f;
            }
            if (TUT.step == 12)
            {
                if (TUT.timerANY < 0)
                {
                    TUT.singletone.TutorImportant.SetActive(true);
                    TUT.singletone.TutorImportant.transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
                    if (TUT.TempObject == null)
                    {
                        // Highlights a copy of the market buy button. SellOne moves step 13 to 14.
                        TUT.TempObject = Instantiate(SellOneShortBTN, SellOneShortBTN.transform.position, SellOneShortBTN.transform.rotation, TUT.singletone.TutorImportant.transform);
                        TUT.TempObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                        // Here the highlight is parented beside the copy and placed by world
                        // position, not centred inside the copy as in the earlier steps.
                        TUT.singletone.ButtonHighlight.transform.parent = TUT.TempObject.transform.parent;
                        TUT.singletone.ButtonHighlightFallow = null;
                        TUT.singletone.ButtonHighlight.SetActive(true);
                        TUT.singletone.ButtonHighlight.transform.position = TUT.TempObject.transform.position;
                        TUT.singletone.ButtonHighlight.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
                        TUT.singletone.ButtonHighlight.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                    TUT.step = 13;
                }
            }

            // Step 14 drops the overlay and sets step 15, so the closing block below also runs in
            // this same frame.
            if (TUT.step == 14)
            {
                if (TUT.TempObject != null)
                {
                    TUT.singletone.TutorImportant.SetActive(false);
                    TUT.singletone.ButtonHighlight.transform.parent = gameObject.transform;
                    TUT.singletone.ButtonHighlight.SetActive(false);
                    Destroy(TUT.TempObject);
                    TUT.TempObject = null;
                }
                TUT.step = 15;
            }

            if (TUT.step == 15)
            {
                // Ends the tutorial: marks it done, turns the running flag off, returns the
                // highlight to the TUT object and saves.
                TUT.step = 0;
                TUT.TUT_market_enabled = false;
                TUT.TUT_market = true;
                TUT.singletone.ButtonHighlight.transform.parent = TUT.singletone.gameObject.transform;
                TUT.singletone.ButtonHighlight.transform.localScale = new Vector3(1f, 1f, 1f);

                H_Core.GLOBAL_SAVE(true, false, false, false);
                H_InterfacePresetup.singletone.NewTutorial.SetActive(false);
            }

        }
    }

    public Transform TUT_Coord_Item;

    /// <summary>
    /// Buttons 0, 1 and any other value select 1, 10 and 50. All three buttons go back to 151x71,
    /// and the chosen one grows to 151x91 to mark it.
    /// </summary>
    public void SelectAmount(int button)
    {
        AmountLeftBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(151, 71);
        AmountCenterBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(151, 71);
        AmountRightBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(151, 71);
        if (button == 0)
        {
            AmountLeftBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(AmountLeftBTN.GetComponent<RectTransform>().sizeDelta.x, AmountLeftBTN.GetComponent<RectTransform>().sizeDelta.y + 20);
            currentAmountValue = 1;
        }
        else if (button == 1)
        {
            // The tutorial only advances when it waits at step 10 and the 10-unit button is
            // pressed.
            if (TUT.step == 10 && TUT.TUT_market_enabled)
            {
                TUT.step += 1;
            }

            AmountCenterBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(AmountCenterBTN.GetComponent<RectTransform>().sizeDelta.x, AmountCenterBTN.GetComponent<RectTransform>().sizeDelta.y + 20);
            currentAmountValue = 10;
        }
        else
        {
            AmountRightBTN.GetComponent<RectTransform>().sizeDelta = new Vector2(AmountRightBTN.GetComponent<RectTransform>().sizeDelta.x, AmountRightBTN.GetComponent<RectTransform>().sizeDelta.y + 20);
            currentAmountValue = 50;
        }

        //Пересчитываем стоимость
        if (WindowType == 1)
        {
            // Market shows the coin cost as negative, for example price 15 times 10 gives "-150".
            // The other modes show the sell price as income.
            SellOneTXT.text = "-" + (seletdedItem.GetComponent<Hold_Item>().t_curr._Price.Get() * currentAmountValue);
        }
        else
        {
            SellOneTXT.text = "+" + (seletdedItem.GetComponent<Hold_Item>().t_curr._Price_SELL.Get() * currentAmountValue);
        }

        if (WindowType == 0)
        {
            //Вес предмета
            SellTenTXT.text = "-" + System.Math.Round((double)((seletdedItem.GetComponent<Hold_Item>().t_curr._Mass / 100f) * currentAmountValue), 2);
            if (Events.Singletone != null && Events.InTown)
            {
                SellOneTitle.text = (GetSellLocalization() + " " + currentAmountValue).ToUpper();
            }
            else
            {
                SellOneTitle.text = (GetThrowAwayLocalization() + " " + currentAmountValue).ToUpper();
                // At sea the main button throws cargo away, so its label becomes the weight
                // removed instead of the coins.
                SellOneTXT.text = "-" + ((seletdedItem.GetComponent<Hold_Item>().t_curr._Mass / 100f) * currentAmountValue);
            }
            SellTenTitle.text = (GetToWarehouseLocalization() + " " + currentAmountValue).ToUpper();
        }
        else if(WindowType == 1)
        {
            SellOneShortTitle.text = (GetBuyLocalization() + " " + currentAmountValue).ToUpper();
            singletne.SellWeightTXT.GetComponent<Text>().text = "+" + System.Math.Round((double)((seletdedItem.GetComponent<Hold_Item>().t_curr._Mass / 100f) * currentAmountValue), 2).ToString(); ;
        }
        else if(WindowType == 2)
        {
            // Taking items from storage adds weight to the ship, so the sign is plus.
            SellTenTXT.text = "+" + System.Math.Round((double)((seletdedItem.GetComponent<Hold_Item>().t_curr._Mass / 100f) * currentAmountValue), 2);
            SellOneTitle.text = (GetSellLocalization() + " " + currentAmountValue).ToUpper();
            SellTenTitle.text = (GetToShipLocalization() + " " + currentAmountValue).ToUpper();
        }


        if (WindowType == 1)
        {
            // Only the market refreshes the item's craft components for the new quantity.
            seletdedItem.CraftComponents();
        }
    }

    /// <summary>
    /// Main action button. Hold and storage sell in town or throw away elsewhere, and market buys,
    /// always for currentAmountValue units.
    /// </summary>
    public void SellOne()
    {
        if (TUT.step == 13 && TUT.TUT_market_enabled)
        {
            TUT.step += 1;
        }

        maxCapacity = ConfigPanel.__TrumExtension;
        currentCapacity = ConfigPanel.__Mass;

        if (WindowType == 0 || WindowType == 2)
        {
            if (Events.Singletone != null && Events.InTown)//Если рядом порт, то продаём подешевке
            {
                ConfigPanel.Singleton.SELL_Selected(currentAmountValue);
            }
            else //Иначе выкидываем
            {
                ConfigPanel.Singleton.Click_Throw_Away(currentAmountValue);
            }
        }
        else
        {
            ConfigPanel.Singleton.BUY_DEFAULT(currentAmountValue);
        }

        // Redraws the load text and the clamped bar from ConfigPanel's mass after the transaction
        // changed it.
        CapacityTXT.GetComponent<Text>().text = Math.Ceiling(ConfigPanel.__Mass * 0.01f) + " / " + (ConfigPanel.__TrumExtension);

        //Апдейтим полоску загруженности
        CapacityWidth = ((ConfigPanel.__Mass * CapacityWidthFull) / ConfigPanel.__TrumExtension) / 100;
        if (CapacityWidth >= CapacityWidthFull)
        {
            CapacityWidth = CapacityWidthFull;
        }
        if (CapacityWidth <= 0)
        {
            CapacityWidth = 0;
        }
        CapacityBegun.GetComponent<RectTransform>().sizeDelta = new Vector2(CapacityWidth, CapacityBegun.GetComponent<RectTransform>().sizeDelta.y);

        //Убираем количество
        if (WindowType == 0 || WindowType == 2)
        {
            // Convert.ToInt32 throws on text that is not a number. AddItems stores "1" where the
            // source amount was a single space, so tiles built there parse.
            singletne.seletdedItem.itemAmount.text = (Convert.ToInt32(singletne.seletdedItem.itemAmount.text) - currentAmountValue).ToString();
            singletne.seletdedItem.SelectItem(true);
        }
        else if (WindowType == 1)
        {
            int intAmountToShow = 0;
            // The loop runs up to Unvrs_item_Where.Length but indexes Unvrs_item_Towar and
            // Unvrs_item_Count, so it relies on the three arrays having the same length. The count
            // of the last matching row is kept.
            for (int t = 0; t < ConfigPanel.Unvrs_item_Where.Length; t++)
            {
                if (ConfigPanel.Unvrs_item_Towar[t].Get() == singletne.seletdedItem.t_curr._SysIndex)
                {
                    intAmountToShow = ConfigPanel.Unvrs_item_Count[t].Get();

                    Trum_managment_new.singletone.RefreshTrum();

                    //Если флаг - то обновляем список, чтобы убрать дективированный кораблик
                    if (singletne.seletdedItem.t_curr._Type == AWE_global.SlotType.Fraction)
                    {
                        // Fraction items rebuild the whole list and return early, which skips the
                        // price panel update below.
                        SelectCategory(selectedCategory);
                        return;
                    }
                }
            }
            // A count of zero, or no match at all, leaves the amount, price and weight panel as it
            // was.
            if (intAmountToShow != 0) //Обновляем цену
            {
                singletne.ItemAmountParam.text = intAmountToShow.ToString();

                singletne.ItemPriceParam.text = (singletne.seletdedItem.t_curr._Price_SELL.Get() * intAmountToShow).ToString();
                singletne.ItemWeightParam.text = Math.Ceiling((singletne.seletdedItem.t_curr._Mass / 100f) * intAmountToShow).ToString();
            }
        }

    }

    /// <summary>
    /// Second action. Hold moves items to storage and storage moves them to the ship, both by
    /// currentAmountValue, while market buys a fixed 10.
    /// </summary>
    public void SellTen()
    {
        maxCapacity = ConfigPanel.__TrumExtension;
        currentCapacity = ConfigPanel.__Mass;

        if (WindowType == 0)
        {
            ConfigPanel.Singleton.Click_To_STORAGE(currentAmountValue); //Отправляем на склад
        }
        else if (WindowType == 2)
        {
            ConfigPanel.Singleton.Click_To_TRUM(currentAmountValue); //Забираем со склада
        }
        else
        {
            ConfigPanel.Singleton.BUY_DEFAULT(10);
        }

        CapacityTXT.GetComponent<Text>().text = Math.Ceiling(ConfigPanel.__Mass * 0.01f) + " / " + (ConfigPanel.__TrumExtension).ToString();

        //Апдейтим полоску загруженности
        CapacityWidth = ((ConfigPanel.__Mass * CapacityWidthFull) / ConfigPanel.__TrumExtension) / 100;
        if (CapacityWidth >= CapacityWidthFull)
        {
            CapacityWidth = CapacityWidthFull;
        }
        if (CapacityWidth <= 0)
        {
            CapacityWidth = 0;
        }
        CapacityBegun.GetComponent<RectTransform>().sizeDelta = new Vector2(CapacityWidth, CapacityBegun.GetComponent<RectTransform>().sizeDelta.y);

        //Убираем количество
        if (WindowType == 0 || WindowType == 2)
        {
            singletne.seletdedItem.itemAmount.text = (Convert.ToInt32(singletne.seletdedItem.itemAmount.text) - currentAmountValue).ToString();
            singletne.seletdedItem.SelectItem(true);
        }
    }

    /// <summary>
    /// Clears the description, hides every tile's marker, destroys every tile but the template and
    /// resets the layout origin, ready for a fresh AddItems.
    /// </summary>
    public void Unselect()
    {
        ItemName.text = ItemDescription.text = "";

        ItemsWindowScroll.value = 1;
        SellWindow.SetActive(false);
        All.transform.GetChild(0).GetComponent<Text>().color = colorCategotyText;
        Cannons.transform.GetChild(0).GetComponent<Text>().color = colorCategotyText;
        Rigging.transform.GetChild(0).GetComponent<Text>().color = colorCategotyText;
        Artefacts.transform.GetChild(0).GetComponent<Text>().color = colorCategotyText;
        Equipment.transform.GetChild(0).GetComponent<Text>().color = colorCategotyText;
        Goods.transform.GetChild(0).GetComponent<Text>().color = colorCategotyText;

        for (int t = 0; t < ItemList.transform.childCount; t++)
        {
            ItemList.transform.GetChild(t).transform.GetChild(0).gameObject.SetActive(false);

        }

        //Удаление хлама
        while (ItemList.transform.childCount > 1)
        {
            // Always takes child 1 and detaches it first, so that childCount drops at once.
            // Destroy alone is deferred, and the loop would never end.
            GameObject junkItem = ItemList.transform.GetChild(1).gameObject;
            junkItem.transform.SetParent(null);
            Destroy(junkItem);
        }


        // The next tile starts at the template's position in the first column.
        itemXPos = ItemList.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
        itemYPos = ItemList.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y;
        itemInline = 1;
    }

    /// <summary>
    /// Removes only the selection markers and keeps the tiles.
    /// </summary>
    public void UnselectItems()
    {
        for (int t = 0; t < ItemList.transform.childCount; t++)
        {
            ItemList.transform.GetChild(t).transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Every category first clears the grid. It then colours its label and asks ConfigPanel for the
    /// mode's goods of one slot type, and AddItems builds the tiles on the next LateUpdate.
    /// </summary>
    public void SelectCategory(int category)
    {
        Unselect();
        switch (category)
        {
            case 1: //Все вещи   
                All.transform.GetChild(0).GetComponent<Text>().color = Color.white;
                if (WindowType == 0)
                {
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR((int)AWE_global.SlotType.ALL);
                }
                else if (WindowType == 1)
                {
                    ConfigPanel.Singleton.Show_MARKET_TOWAR((int)AWE_global.SlotType.ALL);
                }
                else
                {
                    ConfigPanel.Singleton.Show_STORED_TOWAR((int)AWE_global.SlotType.ALL);
                }
                break;
            case 2: //Пушки
                Cannons.transform.GetChild(0).GetComponent<Text>().color = Color.white;
                if (WindowType == 0)
                {
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR((int)AWE_global.SlotType.Cannon);
                }
                else if (WindowType == 1)
                {
                    ConfigPanel.Singleton.Show_MARKET_TOWAR((int)AWE_global.SlotType.Cannon);
                }
                else
                {
                    ConfigPanel.Singleton.Show_STORED_TOWAR((int)AWE_global.SlotType.Cannon);
                }
                uniteCategorys = true;
                break;
            case 3:  //Такелаж
                Rigging.transform.GetChild(0).GetComponent<Text>().color = Color.white;
                if (WindowType == 0)
                {
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR((int)AWE_global.SlotType.Rigging);
                }
                else if (WindowType == 1)
                {
                    ConfigPanel.Singleton.Show_MARKET_TOWAR((int)AWE_global.SlotType.Rigging);
                }
                else
                {
                    ConfigPanel.Singleton.Show_STORED_TOWAR((int)AWE_global.SlotType.Rigging);
                }
                uniteCategorys = true;
                break;
            case 4: //Артефакты
                Artefacts.transform.GetChild(0).GetComponent<Text>().color = Color.white;
                if (WindowType == 0)
                {
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR((int)AWE_global.SlotType.Artefact);
                }
                else if (WindowType == 1)
                {
                    ConfigPanel.Singleton.Show_MARKET_TOWAR((int)AWE_global.SlotType.Artefact);
                }
                else
                {
                    ConfigPanel.Singleton.Show_STORED_TOWAR((int)AWE_global.SlotType.Artefact);
                }
                break;
            case 5: //Снаряжение              
                Equipment.transform.GetChild(0).GetComponent<Text>().color = Color.white;
                if (WindowType == 0)
                {
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR((int)AWE_global.SlotType.Equipment);
                }
                else if (WindowType == 1)
                {
                    ConfigPanel.Singleton.Show_MARKET_TOWAR((int)AWE_global.SlotType.Equipment);
                }
                else
                {
                    ConfigPanel.Singleton.Show_STORED_TOWAR((int)AWE_global.SlotType.Equipment);
                }
                uniteCategorys = true;
                break;
            case 6: //Товары
                Goods.transform.GetChild(0).GetComponent<Text>().color = Color.white;
                if (WindowType == 0)
                {
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR((int)AWE_global.SlotType.Base);
                }
                else if (WindowType == 1)
                {
                    ConfigPanel.Singleton.Show_MARKET_TOWAR((int)AWE_global.SlotType.Base);
                }
                else
                {
                    ConfigPanel.Singleton.Show_STORED_TOWAR((int)AWE_global.SlotType.Base);
                }
                break;
        }

        SellWindow.SetActive(false);

        // An unknown category makes no Show call but is still stored and still schedules AddItems.
        selectedCategory = category;
        addInlist = true;
    }

    /// <summary>
    /// Back action registered in OnEnable; deactivating the object triggers OnDisable.
    /// </summary>
    void CloseHold()
    {
        SellWindow.SetActive(false);
        gameObject.SetActive(false);
    }

    public void AddItems()
    {
        // Restores the list height recorded in Start, so each pass grows it again from that value.
        ItemList.GetComponent<RectTransform>().sizeDelta = new Vector2(ItemList.GetComponent<RectTransform>().sizeDelta.x, itemListSize);

        for (int t = 0; t < ContentList.transform.childCount; t++)
        {
            // Skips entries that are not item slots and slots whose item index is -1.
            if (ContentList.transform.GetChild(t).tag.Equals("ItemInventory")
                && ContentList.transform.GetChild(t).GetComponent<PredlogItem>().MyIndex_Item != -1)
            {
                //Исключаем Объекты дома и флаги
                if (WindowType == 1)
                {
                    // In the market, ships and decor from the town sale list, looked up by slot
                    // index, never get a tile.
                    int myIndexSlot = ContentList.transform.GetChild(t).GetComponent<PredlogItem>().MyIndex_Slot;
                    Tovar itemTM = Events.InTown_sale_list[myIndexSlot];
                    if (itemTM._Type == AWE_global.SlotType.SHIP || itemTM.IsDecor)
                    {
                        continue;
                    }
                }

                // Clones the template under ItemList; Unselect keeps the template at child 0.
                GameObject Hold_Item = Instantiate(ItemList.transform.GetChild(0).gameObject, ItemList.transform.GetChild(0).transform.position, ItemList.transform.GetChild(0).transform.rotation, ItemList.transform);
                Hold_Item.name = "Item" + t;

                //Иконка
                Hold_Item.transform.GetChild(1).GetComponent<Image>().sprite = ContentList.transform.GetChild(t).GetChild(0).GetComponent<Image>().sprite;

                //Кол-во
                if (WindowType == 1)
                {
                    Hold_Item.GetComponent<global::Hold_Item>().itemAmountBG.SetActive(false);
                }

                Hold_Item.GetComponent<global::Hold_Item>().itemAmount.text = ContentList.transform.GetChild(t).GetChild(1).GetComponent<Text>().text;
                // A single space in the source amount is shown as "1".
                if (Hold_Item.GetComponent<global::Hold_Item>().itemAmount.text.Equals(" "))
                {
                    Hold_Item.GetComponent<global::Hold_Item>().itemAmount.text = "1";
                }
                //Индексы
                Hold_Item.GetComponent<PredlogItem>().MyIndex_Item = ContentList.transform.GetChild(t).GetComponent<PredlogItem>().MyIndex_Item;
                Hold_Item.GetComponent<PredlogItem>().MyIndex_Slot = ContentList.transform.GetChild(t).GetComponent<PredlogItem>().MyIndex_Slot;

                Hold_Item.SetActive(true);

                // Three tiles per row, 200 apart. From origin (x0, y0), tiles go at x0, x0+200 and
                // x0+400, and then the next row starts at (x0, y0-200).
                Hold_Item.GetComponent<RectTransform>().anchoredPosition = new Vector2(itemXPos, itemYPos);

                itemXPos += 200f;
                itemInline++;
                if (itemInline > 3)
                {
                    itemXPos = ItemList.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
                    itemYPos -= 200;
                    itemInline = 1;
                }

                // Grows the list by 100 when the next row gets near the bottom. For example,
                // height 600 with y at -400 gives 660, so the height becomes 700.
                if (Mathf.Abs(itemYPos) + 260 >= ItemList.GetComponent<RectTransform>().sizeDelta.y)
                {
                    ItemList.GetComponent<RectTransform>().sizeDelta = new Vector2(ItemList.GetComponent<RectTransform>().sizeDelta.x, ItemList.GetComponent<RectTransform>().sizeDelta.y + 100);

                }

                // Child 1 is the first clone, and it is reselected after every clone added, so the
                // first tile shown ends up selected and its details shown.
                if (ItemList.transform.GetChild(1) != null)
                {
                    ItemList.transform.GetChild(1).GetComponent<global::Hold_Item>().SelectItem(false);
                    ItemList.transform.GetChild(1).GetComponent<PredlogItem>().ClickOnMe();
                }

                //Подсветка для туториала - поиск ядра
                if (TUT.TUT_market_enabled && WindowType == 1)
                {
                    // Remembers the cannonball tile that the tutorial's step 6 highlights.
                    Tovar itemTM = Events.InTown_sale_list[Hold_Item.GetComponent<PredlogItem>().MyIndex_Slot];
                    if (itemTM._Type == AWE_global.SlotType.Canonballs)
                    {
                        TUT_Coord_Item = Hold_Item.transform;
                    }
                }
            }
        }

        // One extra pass for cannons (cannon ammo), rigging (rigging ammo) and equipment (maps).
        // It is not cleared by Unselect, so the new tiles continue from the current grid position.
        if (uniteCategorys)
        {
            if (selectedCategory == 2)
            {
                if (WindowType == 0)
                {
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR((int)AWE_global.SlotType.CanonAmmo);
                }
                else if (WindowType == 1)
                {
                    ConfigPanel.Singleton.Show_MARKET_TOWAR((int)AWE_global.SlotType.CanonAmmo);
                }
                else
                {
                    ConfigPanel.Singleton.Show_STORED_TOWAR((int)AWE_global.SlotType.CanonAmmo);
                }
            }
            else if (selectedCategory == 3)
            {
                if (WindowType == 0)
                {
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR((int)AWE_global.SlotType.RiggingAmmo);
                }
                else if (WindowType == 1)
                {
                    ConfigPanel.Singleton.Show_MARKET_TOWAR((int)AWE_global.SlotType.RiggingAmmo);
                }
                else
                {
                    ConfigPanel.Singleton.Show_STORED_TOWAR((int)AWE_global.SlotType.RiggingAmmo);
                }
            }
            else if (selectedCategory == 5)
            {
                if (WindowType == 0)
                {
                    ConfigPanel.Singleton.Show_TRUMED_TOWAR((int)AWE_global.SlotType.Map);
                }
                else if (WindowType == 1)
                {
                    ConfigPanel.Singleton.Show_MARKET_TOWAR((int)AWE_global.SlotType.Map);
                }
                else
                {
                    ConfigPanel.Singleton.Show_STORED_TOWAR((int)AWE_global.SlotType.Map);
                }
            }
            // Clearing uniteCategorys here limits this to one extra pass.
            addInlist = true;
            uniteCategorys = false;
        }
    }

    /// <summary>
    /// Greys the button, stops it taking clicks and hides its child 0.
    /// </summary>
    public void DisableCategory(int category)
    {
        Trum_Categories[category].GetComponent<Image>().raycastTarget = false;
        Trum_Categories[category].GetComponent<Image>().color = colorCategotyDisable;
        Trum_Categories[category].transform.GetChild(0).gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets buttons 0 to 5 to the usable state before CheckCategorys greys out the empty ones.
    /// </summary>
    public void EnableCategorys()
    {
        for (int t = 0; t < 6; t++)
        {
            Trum_Categories[t].GetComponent<Image>().raycastTarget = true;
            Trum_Categories[t].GetComponent<Image>().color = colorCategotyEnable;
            Trum_Categories[t].transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each mode reads its own flag array with the same index mapping. Button 0 is never disabled
    /// here.
    /// </summary>
    public void CheckCategorys()
    {
        #region ТРМ

        if (WindowType == 0)
        {
            if (!categorysHoldEnabled[6] && !categorysHoldEnabled[7])
            {
                DisableCategory(1); //Цели
            }
            if (!categorysHoldEnabled[1] && !categorysHoldEnabled[3])
            {
                DisableCategory(2); //Пушки 
            }
            if (!categorysHoldEnabled[5])
            {
                DisableCategory(3); //Такелаж 
            }
            if (!categorysHoldEnabled[2] && !categorysHoldEnabled[4])
            {
                DisableCategory(4);  //Артефакты  
            }
            if (!categorysHoldEnabled[0])
            {
                DisableCategory(5); //Оборудование

            }
        }
        else if (WindowType == 1) //Маркет
        {
            if (!categorysMarketEnabled[6] && !categorysMarketEnabled[7])
            {
                DisableCategory(1); //Земелье
            }
            if (!categorysMarketEnabled[1] && !categorysMarketEnabled[3])
            {
                DisableCategory(2); //Пушки 
            }
            if (!categorysMarketEnabled[5])
            {
                DisableCategory(3); //Такелаж 
            }
            if (!categorysMarketEnabled[2] && !categorysMarketEnabled[4])
            {
                DisableCategory(4);  //Артефакты  
            }
            if (!categorysMarketEnabled[0])
            {
                DisableCategory(5); //Оборудование

            }
        }
        else if (WindowType == 2) //Склад
        {
            if (!categorysStorageEnabled[6] && !categorysStorageEnabled[7])
            {
                DisableCategory(1); //Земелье
            }
            if (!categorysStorageEnabled[1] && !categorysStorageEnabled[3])
            {
                DisableCategory(2); //Пушки 
            }
            if (!categorysStorageEnabled[5])
            {
                DisableCategory(3); //Такелаж 
            }
            if (!categorysStorageEnabled[2] && !categorysStorageEnabled[4])
            {
                DisableCategory(4);  //Артефакты  
            }
            if (!categorysStorageEnabled[0])
            {
                DisableCategory(5); //Оборудование

            }
        }
        #endregion
    }

    /// <summary>
    /// Each helper returns the localized text for one action label, passing an empty second
    /// argument.
    /// </summary>
    private string GetBuyLocalization()
    {
        return H_Localization.GetTextLang("buy", "");
    }

    private string GetSellLocalization()
    {
        return H_Localization.GetTextLang("sell", "");
    }

    private string GetThrowAwayLocalization()
    {
        return H_Localization.GetTextLang("throw_away", "");
    }

    private string GetToWarehouseLocalization()
    {
        return H_Localization.GetTextLang("to_warehouse", "");
    }

    private string GetToShipLocalization()
    {
        return H_Localization.GetTextLang("to_ship", "");
    }
}
