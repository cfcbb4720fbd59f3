/*
 * Builds the ship equipment window. It lists owned items as cards in a horizontally growing strip,
 * highlights the slots that fit a chosen item category, and lays out every slot button in fixed
 * positions each time the window is enabled. CheckItems reads the shared inventory arrays on
 * ConfigPanel and calls AddItems once per listable entry, which clones the strip's first child as
 * the card. DestroyItems must run before a rebuild, because it resets the placement cursor.
 * Clicking an equipment slot unequips through ConfigPanel, refreshes its icons and rebuilds the
 * list. All of this runs only while the static isNewEquip flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_Equip : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Start. OnEquipSlotClick rebuilds the list through it, and other
    /// scripts can reach the window through it.
    /// </summary>
    public static UI_Equip singletne;
    public GameObject WindowBG;
    public GameObject ItemsBG;
    public GameObject ItemsDescribtion;
    public Scrollbar ItemsDescribtionScroll;
    public Text WindowName;
    public Text WindowNameEquip;
    public Text WindowNameArtef;
    public GameObject SelectorTemplate;
    private AWE_global.SlotType selectedType;
    /// <summary>
    /// Slot buttons that OnEnable wires to OnEquipSlotClick. UnselectSlots resets the colour of
    /// these only.
    /// </summary>
    public GameObject[] Slots;
    /// <summary>
    /// Further slot buttons that get the same equipped-flag and click wiring as Slots, but
    /// UnselectSlots does not recolour them.
    /// </summary>
    public GameObject[] SlotsExtentions;
    
    /// <summary>
    /// Each slot group has a main button and an "A" object placed on the main button's position at
    /// a smaller scale. It also has two Sub objects that OnEnable anchors to the main button's
    /// right-middle edge.
    /// </summary>
    public GameObject Abordage;
		public GameObject AbordageA;
		public GameObject Abordage_Sub1;
		public GameObject Abordage_Sub2;
		public GameObject Zoom;
		public GameObject ZoomA;
		public GameObject Zoom_Sub1;
		public GameObject Zoom_Sub2;

    public GameObject Parus1;
    public GameObject Parus1A;
    public GameObject Parus1_Sub1;
    public GameObject Parus1_Sub2;
    public GameObject Parus2;
    public GameObject Parus2A;
    public GameObject Parus2_Sub1;
    public GameObject Parus2_Sub2;
    public GameObject Parus3;
    public GameObject Parus3A;
    public GameObject Parus3_Sub1;
    public GameObject Parus3_Sub2;
    public GameObject Cannon1;
    public GameObject Cannon1A;
    public GameObject Cannon1_Sub1;
    public GameObject Cannon1_Sub2;
    public GameObject Cannon2;
    public GameObject Cannon2A;
    public GameObject Cannon2_Sub1;
    public GameObject Cannon2_Sub2;
    public GameObject Cannon3;
    public GameObject Cannon3A;
    public GameObject Cannon3_Sub1;
    public GameObject Cannon3_Sub2;
    public GameObject Case1;
    public GameObject Case1A;
    public GameObject Case1_Sub1;
    public GameObject Case1_Sub2;
    public GameObject Case2;
    public GameObject Case2A;
    public GameObject Case2_Sub1;
    public GameObject Case2_Sub2;
    public GameObject Case3;
    public GameObject Case3A;
    public GameObject Case3_Sub1;
    public GameObject Case3_Sub2;
    public GameObject UI_Artef;
    public GameObject Artef1;
    public GameObject Artef1_Sub1;
    public GameObject Artef1_Sub2;
    public GameObject Artef2;
    public GameObject Artef2_Sub1;
    public GameObject Artef2_Sub2;
    public GameObject Artef3;
    public GameObject Artef3_Sub1;
    public GameObject Artef3_Sub2;
    public GameObject Artef4;
    public GameObject Artef4_Sub1;
    public GameObject Artef4_Sub2;

    /// <summary>
    /// Hidden whenever an item card is added and whenever a slot is clicked.
    /// </summary>
    public GameObject SlotList;
    public GameObject SlotListDescribe;
    public GameObject SlotListDescribeFF;

    public GameObject ContentList;
    /// <summary>
    /// Container for item cards. Its child 0 is the template that AddItems clones and DestroyItems
    /// keeps; every other child is a generated card.
    /// </summary>
    public GameObject ItemList;

    public bool addInlist;
    public float itemListSize;
    /// <summary>
    /// Anchored position for the next card. DestroyItems resets it to the template's position, and
    /// AddItems moves X right by 200 per card.
    /// </summary>
    [HideInInspector] public float itemXPos;
    [HideInInspector] public float itemYPos;
    public GameObject CantReconfigTXT;

    public HelpContentData HelpData;
    /// <summary>
    /// Both colours are fully opaque. SelectCategory paints a highlighted slot's Image with the
    /// first one, and UnselectSlots restores the second.
    /// </summary>
    private Color colorCategorySelected = new Color(25f / 255f, 178f / 255f, 219f / 255f, 255f / 255f);
    private Color colorCategoryNormal = new Color(210f / 255f, 210f / 255f, 210f / 255f, 255f / 255f);

    /// <summary>
    /// Static gate checked by OnEnable and OnDisable. While it is false, enabling or disabling the
    /// window changes nothing.
    /// </summary>
    public static bool isNewEquip = true;

    /// <summary>
    /// Adds one card for an inventory entry. index_slot is the entry's index in ConfigPanel's
    /// inventory arrays, and amount is the count shown on the card.
    /// </summary>
    public void AddItems(Tovar tovar, int index_slot, int amount)
    {
        // The slot list is hidden even when amount is zero or negative and no card is created.
        SlotList.SetActive(false);
        if (amount > 0)
        {
            // The clone takes the template's position and rotation and is parented to ItemList.
            // Its anchored position is overwritten a few lines below.
            GameObject item = Instantiate(ItemList.transform.GetChild(0).gameObject, ItemList.transform.GetChild(0).transform.position, ItemList.transform.GetChild(0).transform.rotation, ItemList.transform);
            item.GetComponent<Equip_Item>().CurrentTovar = tovar;
            item.transform.GetChild(1).GetComponent<Image>().sprite = tovar.spriteIcon;
            item.GetComponent<PredlogItem>().MyIndex_Item = 0;
            item.GetComponent<PredlogItem>().MyIndex_Slot = index_slot;
            item.GetComponent<Equip_Item>().ItemType = tovar._Type;
            item.GetComponent<Equip_Item>().CurrentTowarAmount.text = amount.ToString();
            item.SetActive(true);
            // Cards are placed by hand from the cursor, not by a layout group, so the cursor must
            // be reset before each rebuild.
            item.GetComponent<RectTransform>().anchoredPosition = new Vector2(itemXPos, itemYPos);   //manual
            itemXPos += 200f;
            // Widens the strip by 150 once the next card's position plus 260 reaches the current
            // width. For example, with width 900 and the cursor now at 700, 700 + 260 = 960 ≥ 900,
            // so the width becomes 1050. The check runs once per card, so the width grows at most
            // 150 per call.
            if (Mathf.Abs(itemXPos) + 260f >= ItemList.GetComponent<RectTransform>().sizeDelta.x)
            {
                ItemList.GetComponent<RectTransform>().sizeDelta = new Vector2(ItemList.GetComponent<RectTransform>().sizeDelta.x + 150f, ItemList.GetComponent<RectTransform>().sizeDelta.y);
            }
        }
    }

    /// <summary>
    /// Rebuilds the card list from ConfigPanel's parallel inventory arrays. Entries are indexed by
    /// i, and Unvrs_item_Towar holds each entry's child index in TowarsList. Call DestroyItems
    /// first so old cards are gone and the cursor is reset.
    /// </summary>
    public void CheckItems()
    {
        // Starts the strip at a width of 900 on every rebuild, so AddItems' widening begins from a
        // known size rather than from the last build.
        ItemList.GetComponent<RectTransform>().sizeDelta = new Vector2(900f, ItemList.GetComponent<RectTransform>().sizeDelta.y);
        for (int i = 0; i < ConfigPanel.Unvrs_item_Where.Length; i++)
        {
            // Only entries whose Where value is 0 are considered for the list.
            if (ConfigPanel.Unvrs_item_Where[i].Get() == 0)
            {
                //check item for equiped
                bool itemEquiped = false;
                for (int j = 0; j < ConfigPanel.Singleton.AllSlots_eqindx.Length; j++)
                {
                    if (ConfigPanel.Singleton.AllSlots_eqindx[j].Get() == i)
                    {
                        itemEquiped = true;
                        break;
                    }
                }
                // A negative goods index marks an entry with no goods attached, and such an entry
                // is skipped.
                if (ConfigPanel.Unvrs_item_Towar[i].Get() >= 0)
                {
                    Tovar t = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
                    // Only goods of the six equippable slot types get a card. Anything else in the
                    // inventory is left out of this window.
                    if (t._Type == AWE_global.SlotType.Parus || t._Type == AWE_global.SlotType.Case || t._Type == AWE_global.SlotType.Canon || t._Type == AWE_global.SlotType.Guns || t._Type == AWE_global.SlotType.Zoom || t._Type == AWE_global.SlotType.Artefact)
                    {
                        // The shown amount starts at the stored count and drops by one for every
                        // slot whose equipped index points at this entry. For example, a count of
                        // 3 with two slots holding entry i shows 1. If all copies are equipped the
                        // amount is 0 and AddItems creates no card.
                        int amount = ConfigPanel.Unvrs_item_Count[i].Get();
                        for (int j = 0; j < ConfigPanel.Singleton.AllSlots_New.Length; j++)
                        {
                            // A slot whose equipped index is -1 is empty and does not reduce the
                            // count.
                            if (ConfigPanel.Singleton.AllSlots_eqindx[j].Get() != -1)
                            {
                                Tovar equipedTovar = ConfigPanel.Singleton.TowarsList.GetChild(ConfigPanel.Unvrs_item_Towar[ConfigPanel.Singleton.AllSlots_eqindx[j].Get()].Get()).GetComponent<Tovar>();
                                if (equipedTovar == t && ConfigPanel.Singleton.AllSlots_eqindx[j].Get() == i)
                                {
                                    amount--;
                                }
                            }
                        }
                        AddItems(t, i, amount);
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Clears the list back to just the template and puts the placement cursor on the template's
    /// position. Slot colours are reset first.
    /// </summary>
    public void DestroyItems()
    {
        UnselectSlots();
        // Deactivates the first child of every card, including the template, so no card stays
        // marked.
        for (int i = 0; i < ItemList.transform.childCount; i++)
        {
            ItemList.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
        }
        // Starts at 1 so the template at index 0 survives. Destroy is deferred until the end of
        // the frame, so childCount does not shrink while this loop runs.
        for (int i = 1; i < ItemList.transform.childCount; i++)
        {
            Destroy(ItemList.transform.GetChild(i).gameObject);
        }
        // Resets the cursor so the next AddItems call places its card where the template sits.
        itemXPos = ItemList.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.x;
        itemYPos = ItemList.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y;
    }

    /// <summary>
    /// Clears the first-child mark and the firsttouch flag on every card, so each card behaves as
    /// untouched on the next interaction.
    /// </summary>
    public void UnselectItems()
    {
        for (int i = 0; i < ItemList.transform.childCount; i++)
        {
            ItemList.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
            ItemList.transform.GetChild(i).GetComponent<Equip_Item>().firsttouch = false;
        }
    }

    /// <summary>
    /// Puts a highlight copy of SelectorTemplate directly under a slot button. The copy matches the
    /// button's anchors, pivot and position and becomes its sibling rather than its child.
    /// </summary>
    public void AddSelector(Transform parent)
    {
        GameObject selector = Instantiate(SelectorTemplate);
        selector.name = "EquipSlotSelector_" + parent.name;
        // The tag is how DestroySelectors finds these objects later, so it has to match the string
        // used there.
        selector.tag = "EquipSlotSelector";
        // Parenting to the slot without keeping world position places the selector in the slot's
        // space. The next call then moves it up to the slot's parent while keeping that world
        // placement.
        selector.transform.SetParent(parent.transform, false);
        selector.transform.SetParent(parent.transform.parent, true);
        // Taking the slot's sibling index pushes the slot one place later, so the selector is
        // drawn before, and therefore under, the slot.
        selector.transform.SetSiblingIndex(parent.transform.GetSiblingIndex());
        selector.GetComponent<RectTransform>().anchorMin = parent.GetComponent<RectTransform>().anchorMin;
        selector.GetComponent<RectTransform>().anchorMax = parent.GetComponent<RectTransform>().anchorMax;
        selector.GetComponent<RectTransform>().pivot = parent.GetComponent<RectTransform>().pivot;
        selector.GetComponent<RectTransform>().anchoredPosition = parent.GetComponent<RectTransform>().anchoredPosition;
        // Scale is forced to 1 because reparenting with world position kept can change the local
        // scale.
        selector.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        selector.SetActive(true);
    }

    /// <summary>
    /// Removes every selector that AddSelector created. FindGameObjectsWithTag returns only active
    /// objects, and AddSelector always activates its selectors.
    /// </summary>
    public void DestroySelectors()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("EquipSlotSelector");
        for (int i = 0; i < objs.Length; i++)
        {
            Destroy(objs[i]);
        }
    }

    /// <summary>
    /// Clears old selectors, then highlights each slot of the given category whose button is active
    /// and interactable. Every slot that passes gets the selected colour and a selector. Categories
    /// with no branch below leave nothing highlighted.
    /// </summary>
    public void SelectCategory(AWE_global.SlotType category)
    {
        DestroySelectors();
        if (category == AWE_global.SlotType.Parus)
        {
            if (Parus1.GetActive() && Parus1.GetComponent<Button>().interactable)
            {
                Parus1.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Parus1.transform);
            }
            if (Parus2.GetActive() && Parus2.GetComponent<Button>().interactable)
            {
                Parus2.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Parus2.transform);
            }
            if (Parus3.GetActive() && Parus3.GetComponent<Button>().interactable)
            {
                Parus3.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Parus3.transform);
            }
        }
        else if (category == AWE_global.SlotType.Canon)
        {
            if (Cannon1.GetActive() && Cannon1.GetComponent<Button>().interactable)
            {
                Cannon1.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Cannon1.transform);
            }
            if (Cannon2.GetActive() && Cannon2.GetComponent<Button>().interactable)
            {
                Cannon2.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Cannon2.transform);
            }
            if (Cannon3.GetActive() && Cannon3.GetComponent<Button>().interactable)
            {
                Cannon3.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Cannon3.transform);
            }
        }
        else if (category == AWE_global.SlotType.Case)
        {
            if (Case1.GetActive() && Case1.GetComponent<Button>().interactable)
            {
                Case1.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Case1.transform);
            }
            if (Case2.GetActive() && Case2.GetComponent<Button>().interactable)
            {
                Case2.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Case2.transform);
            }
            if (Case3.GetActive() && Case3.GetComponent<Button>().interactable)
            {
                Case3.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Case3.transform);
            }
        }
        else if (category == AWE_global.SlotType.Guns)
        {
            // The Guns category maps to the single Abordage slot.
            if (Abordage.GetActive() && Abordage.GetComponent<Button>().interactable)
            {
                Abordage.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Abordage.transform);
            }
        }
        else if (category == AWE_global.SlotType.Zoom)
        {
            // A Zoom highlight needs the Abordage button to be interactable, in addition to Zoom's
            // own active and interactable checks.
            if (Abordage.GetComponent<Button>().interactable)
            {
                if (Zoom.GetActive() && Zoom.GetComponent<Button>().interactable)
            	{
                	Zoom.GetComponent<Image>().color = colorCategorySelected;
                	AddSelector(Zoom.transform);
            	}
            }
        }
        else if (category == AWE_global.SlotType.Artefact)
        {
            if (Artef1.GetActive() && Artef1.GetComponent<Button>().interactable)
            {
                Artef1.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Artef1.transform);
            }
            if (Artef2.GetActive() && Artef2.GetComponent<Button>().interactable)
            {
                Artef2.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Artef2.transform);
            }
            if (Artef3.GetActive() && Artef3.GetComponent<Button>().interactable)
            {
                Artef3.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Artef3.transform);
            }
            if (Artef4.GetActive() && Artef4.GetComponent<Button>().interactable)
            {
                Artef4.GetComponent<Image>().color = colorCategorySelected;
                AddSelector(Artef4.transform);
            }
        }
    }

    /// <summary>
    /// Restores the normal colour on the Slots array only. SlotsExtentions and the named category
    /// buttons keep whatever colour they have unless they are also listed in Slots.
    /// </summary>
    public void UnselectSlots()
    {
        for (int i = 0; i < Slots.Length; i++)
        {
            Slots[i].GetComponent<Image>().color = colorCategoryNormal;
        }
    }

    /// <summary>
    /// Click handler added to every slot button in OnEnable. The unequip goes first so that
    /// CheckItems, at the end, counts against the updated equipped indices and the freed item's
    /// card shows again.
    /// </summary>
    private void OnEquipSlotClick()
    {
        ConfigPanel.Singleton.Click_Unequip();
        SlotList.SetActive(false);
        ConfigPanel.Singleton.HideEquipmentDialog();
        ConfigPanel.Singleton.RefreshAllSlotsIcons();
        ConfigPanel.Singleton.RefreshArtefSlotsIcons();
        // Uses the static handle. Start has set it by the time any click can arrive.
        singletne.DestroyItems();
        singletne.CheckItems();
    }

    /// <summary>
    /// Unity calls Start after the first OnEnable, so the first OnEnable runs before singletne is
    /// set. OnEnable works on this instance directly.
    /// </summary>
    private void Start()
    {
        singletne = this;
        // Caches the strip's design-time width. CheckItems resets the width to 900 on its own
        // rather than reading this value.
        itemListSize = ItemList.GetComponent<RectTransform>().sizeDelta.x;
    }

    /// <summary>
    /// Runs each time the window opens. It resets the visible panels, builds the item list and slot
    /// wiring only when in town, and then repositions every slot button and its companion objects.
    /// </summary>
    private void OnEnable()
    {
        if (isNewEquip)
        {
            CantReconfigTXT.SetActive(false);
            
            ItemsDescribtion.SetActive(false);
            WindowBG.SetActive(false);
            ItemsBG.SetActive(false);

            // Outside town no list is built and no click handlers are added; only the notice text
            // is shown.
            if (Events.InTown)
            {
                ItemsBG.SetActive(true);
                // Fully transparent, so the equip title stays in place but cannot be seen.
                WindowNameEquip.color = new Color(0f, 0f, 0f, 0f);
                // Clear first, then rebuild, so cards from an earlier opening are not duplicated
                // and the cursor starts at the template.
                DestroyItems();
                CheckItems();
                // Marks a slot as equipped when its equipped index in ConfigPanel is not -1. This
                // pass only ever sets the flag to true; an empty slot keeps whatever value it
                // already had.
                for (int i = 0; i < Slots.Length; i++)
                {
                    if (ConfigPanel.Singleton.AllSlots_eqindx[Slots[i].GetComponent<EquipSlot_new>().Auto_InedxNumber].Get() != -1)
                    {
                        Slots[i].GetComponent<EquipSlot_new>().Equiped = true;
                    }
                    // Removing before adding keeps exactly one OnEquipSlotClick listener per
                    // button, no matter how often the window is enabled.
                    Slots[i].GetComponent<Button>().onClick.RemoveListener(OnEquipSlotClick);
                    Slots[i].GetComponent<Button>().onClick.AddListener(OnEquipSlotClick);
                }
                for (int i = 0; i < SlotsExtentions.Length; i++)
                {
                    if (ConfigPanel.Singleton.AllSlots_eqindx[SlotsExtentions[i].GetComponent<EquipSlot_new>().Auto_InedxNumber].Get() != -1)
                    {
                        SlotsExtentions[i].GetComponent<EquipSlot_new>().Equiped = true;
                    }
                    SlotsExtentions[i].GetComponent<Button>().onClick.RemoveListener(OnEquipSlotClick);
                    SlotsExtentions[i].GetComponent<Button>().onClick.AddListener(OnEquipSlotClick);
                }
            }
            else
            {
                // The notice is shown and the slots stay without the handler added above.
                CantReconfigTXT.SetActive(true);
            }

			// The left-hand block uses columns at x -360 and -200 and rows at y 170, 60 and -50.
			// Zoom and Abordage take the top row, and the four artefacts fill the two rows below.
			Abordage.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200f, 170f);
			Zoom.GetComponent<RectTransform>().anchoredPosition = new Vector2(-360f, 170f);
			Abordage.transform.localScale = Zoom.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

			// Each "A" object sits on its main button's position at scale 0.35 rather than 0.8.
			// This must run after the main position is set, because it copies that position.
			AbordageA.GetComponent<RectTransform>().anchoredPosition = Abordage.GetComponent<RectTransform>().anchoredPosition;
			ZoomA.GetComponent<RectTransform>().anchoredPosition = Zoom.GetComponent<RectTransform>().anchoredPosition;
			AbordageA.transform.localScale = ZoomA.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);

            // Assigning parent keeps the world position, but the anchors and anchored positions
            // are set right after, so only the new parent matters.
            Artef1.transform.parent = Artef2.transform.parent = Artef3.transform.parent = Artef4.transform.parent = this.transform;
            // With min and max both at (1, 0.5), each artefact is anchored to the window's
            // right-middle point, so its offsets below are measured from there.
            Artef1.GetComponent<RectTransform>().anchorMin = Artef2.GetComponent<RectTransform>().anchorMin = Artef3.GetComponent<RectTransform>().anchorMin = Artef4.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Artef1.GetComponent<RectTransform>().anchorMax = Artef2.GetComponent<RectTransform>().anchorMax = Artef3.GetComponent<RectTransform>().anchorMax = Artef4.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Artef1.GetComponent<RectTransform>().anchoredPosition = new Vector2(-360f, 60f);
            Artef2.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200f, 60f);
            Artef3.GetComponent<RectTransform>().anchoredPosition = new Vector2(-360f, -50f);
            Artef4.GetComponent<RectTransform>().anchoredPosition = new Vector2(-200f, -50f);
            Artef1.transform.localScale = Artef2.transform.localScale = Artef3.transform.localScale = Artef4.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            // The right-hand block uses columns at x 160, 320 and 480, with sails, cannons and
            // cases in rows at y 170, 60 and -50. These buttons keep their scene anchors, unlike
            // the artefacts.
            Parus1.GetComponent<RectTransform>().anchoredPosition = new Vector2(320f, 170f);
            Cannon1.GetComponent<RectTransform>().anchoredPosition = new Vector2(320f, 60f);
            Case1.GetComponent<RectTransform>().anchoredPosition = new Vector2(320f, -50f);
            Parus1.transform.localScale = Cannon1.transform.localScale = Case1.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            // Copies the positions just set, so these lines must stay after the main buttons'
            // placement.
            Parus1A.GetComponent<RectTransform>().anchoredPosition = Parus1.GetComponent<RectTransform>().anchoredPosition;
            Cannon1A.GetComponent<RectTransform>().anchoredPosition = Cannon1.GetComponent<RectTransform>().anchoredPosition;
            Case1A.GetComponent<RectTransform>().anchoredPosition = Case1.GetComponent<RectTransform>().anchoredPosition;
            Parus1A.transform.localScale = Cannon1A.transform.localScale = Case1A.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);

            Parus2.GetComponent<RectTransform>().anchoredPosition = new Vector2(160f, 170f);
            Cannon2.GetComponent<RectTransform>().anchoredPosition = new Vector2(160f, 60f);
            Case2.GetComponent<RectTransform>().anchoredPosition = new Vector2(160f, -50f);
            Parus2.transform.localScale = Cannon2.transform.localScale = Case2.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            Parus2A.GetComponent<RectTransform>().anchoredPosition = Parus2.GetComponent<RectTransform>().anchoredPosition;
            Cannon2A.GetComponent<RectTransform>().anchoredPosition = Cannon2.GetComponent<RectTransform>().anchoredPosition;
            Case2A.GetComponent<RectTransform>().anchoredPosition = Case2.GetComponent<RectTransform>().anchoredPosition;
            Parus2A.transform.localScale = Cannon2A.transform.localScale = Case2A.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);

            Parus3.GetComponent<RectTransform>().anchoredPosition = new Vector2(480f, 170f);
            Cannon3.GetComponent<RectTransform>().anchoredPosition = new Vector2(480f, 60f);
            Case3.GetComponent<RectTransform>().anchoredPosition = new Vector2(480f, -50f);
            Parus3.transform.localScale = Cannon3.transform.localScale = Case3.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            Parus3A.GetComponent<RectTransform>().anchoredPosition = Parus3.GetComponent<RectTransform>().anchoredPosition;
            Cannon3A.GetComponent<RectTransform>().anchoredPosition = Cannon3.GetComponent<RectTransform>().anchoredPosition;
            Case3A.GetComponent<RectTransform>().anchoredPosition = Case3.GetComponent<RectTransform>().anchoredPosition;
            Parus3A.transform.localScale = Cannon3A.transform.localScale = Case3A.transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);

            //для боевого устройства
            Abordage_Sub1.GetComponent<RectTransform>().anchorMin = Abordage_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            // Both Sub objects are pinned to the right-middle edge of their parent button. Offsets
            // of (30, 30) and (30, -30) put them 30 units right of that edge, one above and one
            // below its middle.
            Abordage_Sub1.GetComponent<RectTransform>().anchorMax = Abordage_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Abordage_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f); //компенсация anchor max
            Abordage_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);

            //для подзорной трубы
            Zoom_Sub1.GetComponent<RectTransform>().anchorMin = Zoom_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            // Same right-edge pinning and ±30 offsets as the Abordage companions.
            Zoom_Sub1.GetComponent<RectTransform>().anchorMax = Zoom_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Zoom_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f); //компенсация anchor max
            Zoom_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);

            //для артефактов
            Artef1_Sub1.GetComponent<RectTransform>().anchorMin = Artef1_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Artef1_Sub1.GetComponent<RectTransform>().anchorMax = Artef1_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Artef1_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Artef1_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);

            Artef2_Sub1.GetComponent<RectTransform>().anchorMin = Artef2_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Artef2_Sub1.GetComponent<RectTransform>().anchorMax = Artef2_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Artef2_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Artef2_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);

            Artef3_Sub1.GetComponent<RectTransform>().anchorMin = Artef3_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Artef3_Sub1.GetComponent<RectTransform>().anchorMax = Artef3_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Artef3_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Artef3_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);

            Artef4_Sub1.GetComponent<RectTransform>().anchorMin = Artef4_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Artef4_Sub1.GetComponent<RectTransform>().anchorMax = Artef4_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Artef4_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Artef4_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);

            //для парусов
            Parus1_Sub1.GetComponent<RectTransform>().anchorMin = Parus1_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Parus1_Sub1.GetComponent<RectTransform>().anchorMax = Parus1_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Parus1_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Parus1_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);
            Parus2_Sub1.GetComponent<RectTransform>().anchorMin = Parus2_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Parus2_Sub1.GetComponent<RectTransform>().anchorMax = Parus2_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Parus2_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Parus2_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);
            Parus3_Sub1.GetComponent<RectTransform>().anchorMin = Parus3_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Parus3_Sub1.GetComponent<RectTransform>().anchorMax = Parus3_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Parus3_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Parus3_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);

            //для пушек
            Cannon1_Sub1.GetComponent<RectTransform>().anchorMin = Cannon1_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Cannon1_Sub1.GetComponent<RectTransform>().anchorMax = Cannon1_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Cannon1_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Cannon1_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);
            Cannon2_Sub1.GetComponent<RectTransform>().anchorMin = Cannon2_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Cannon2_Sub1.GetComponent<RectTransform>().anchorMax = Cannon2_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Cannon2_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Cannon2_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);
            Cannon3_Sub1.GetComponent<RectTransform>().anchorMin = Cannon3_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Cannon3_Sub1.GetComponent<RectTransform>().anchorMax = Cannon3_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Cannon3_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Cannon3_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);

            //для бочек
            Case1_Sub1.GetComponent<RectTransform>().anchorMin = Case1_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Case1_Sub1.GetComponent<RectTransform>().anchorMax = Case1_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Case1_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Case1_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);
            Case2_Sub1.GetComponent<RectTransform>().anchorMin = Case2_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Case2_Sub1.GetComponent<RectTransform>().anchorMax = Case2_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Case2_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Case2_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);
            Case3_Sub1.GetComponent<RectTransform>().anchorMin = Case3_Sub2.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 0.5f);
            Case3_Sub1.GetComponent<RectTransform>().anchorMax = Case3_Sub2.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 0.5f);
            Case3_Sub1.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, 30f);
            Case3_Sub2.GetComponent<RectTransform>().anchoredPosition = new Vector2(30f, -30f);

            // Points ConfigPanel's help content at this window's data while it is open. OnDisable
            // does not change it back.
            ConfigPanel.Singleton.CurrentHelpDataMobile = HelpData;
        }
    }

    /// <summary>
    /// Clears the description panel, the generated cards and the slot selectors when the window
    /// closes, so the next OnEnable starts from the template alone.
    /// </summary>
    private void OnDisable()
    {
        if (isNewEquip)
        {
            ItemsDescribtion.SetActive(false);
            DestroyItems();
            DestroySelectors();
        }
    }

    private void Update()
    {
        if (isNewEquip)
        {
        }
    }

    private void LateUpdate()
    {
    }
}
