/*
 * Drives one selectable item tile. A required Toggle reports selection through a static event, and
 * the State setter chooses which badge sprites and lock icon are visible. A press-and-hold can
 * lift the tile out of its layout to follow the pointer: after a short wait, a pointer still held
 * switches the toggle on and, when CanDragging is set, the tile moves under ParentOnDrag while an
 * invisible clone holds its slot. Drag events are passed on to AssignScrollRect so the list still
 * scrolls. Pointer up or drag end returns the tile to its saved parent and sibling index.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
[RequireComponent(typeof(CanvasGroup))]
public class CustomizeItemMobile : RectTransformMonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private Image iconImage;
    [SerializeField]
    private Image stateImage;
    [SerializeField]
    private Image stateSubImage;
    [SerializeField]
    private Image lockImage;
    [SerializeField]
    private Sprite greenStateSprite;
    [SerializeField]
    private Sprite redStateSprite;
    [SerializeField]
    private Sprite equippedSprite;
    [SerializeField]
    private Sprite canSellSprite;
    [SerializeField]
    private Sprite canBuySprite;
    [SerializeField]
    private Transform selectionPlace;
    [SerializeField]
    private Toggle toggle;
    [SerializeField]
    private CanvasGroup canvasGroup;

    /// <summary>
    /// Both events are static and preset to an empty lambda, so raising them needs no null check.
    /// Every instance raises the same event, and subscribers tell tiles apart by the first
    /// argument.
    /// </summary>
    public static event Action<CustomizeItemMobile, bool> OnToggleValueChanged = (a, b) => { };
    public static event Action<CustomizeItemMobile, bool> OnDragStateChanged = (a, b) => { };

    private CustomizeItemMobile.States state;
    private bool isPointerHold;
    private bool isDragging;
    private Transform startParent;
    private Vector3 startPosition;
    private int startSiblingIndex;
    private CustomizeItemMobile copyOnDrag;
    /// <summary>
    /// World-space Y set when a press starts: the pointer's Y at that moment plus a quarter of the
    /// tile's height. Moving above it ends the hold wait early.
    /// </summary>
    private float maxYToDrag;
    private Coroutine pointerDownCoroutine;

    public enum States
    {
        CanEquip,
        Equipped,
        CanBuy,
        CanSellOrEquip,
        Locked
    }

    public Image LockImage { get { return lockImage; } }
    public States State
    {
        get { return state; }
        // Hides every badge and puts the state image back in the top-right corner (pivot and
        // anchors at 1,1) before the switch turns on what the new state needs, so an old badge
        // never stays visible. CanEquip shows nothing.
        set
        {
            state = value;
            stateImage.gameObject.SetActive(false);
            stateSubImage.gameObject.SetActive(false);
            lockImage.gameObject.SetActive(false);
            var stateImageRT = stateImage.rectTransform;
            stateImageRT.pivot = stateImageRT.anchorMin = stateImageRT.anchorMax = Vector2.one;
            stateImageRT.anchoredPosition = Vector2.zero;
            switch (State)
            {
                case States.CanEquip:
                    break;
                case States.Equipped:
                    stateImage.sprite = greenStateSprite;
                    stateImage.gameObject.SetActive(true);
                    stateSubImage.sprite = equippedSprite;
                    stateSubImage.gameObject.SetActive(true);
                    break;
                case States.CanBuy:
                    stateImage.sprite = canBuySprite;
                    stateImage.gameObject.SetActive(true);
                    break;
                case States.CanSellOrEquip:
                    stateImage.sprite = redStateSprite;
                    stateImage.gameObject.SetActive(true);
                    stateSubImage.sprite = canSellSprite;
                    stateSubImage.gameObject.SetActive(true);
                    // CanSellOrEquip moves the state image to the bottom-right corner instead.
                    stateImageRT.pivot = stateImageRT.anchorMin = stateImageRT.anchorMax = new Vector2(1f, 0f);
                    break;
                case States.Locked:
                    lockImage.gameObject.SetActive(true);
                    break;
            }
        }
    }
    public Toggle Toggle
    {
        get
        {
            return toggle;
        }
    }
    public Image IconImage { get { return iconImage; } }
    public Transform SelectionPlace { get { return selectionPlace; } }
    public Transform ParentOnDrag { get; set; }
    public TovarData TovarData { get; set; }
    public ScrollRect AssignScrollRect { get; set; }
    public bool CanDragging { get; set; }
    
    private void OnEnable()
    {
        // The lambda passes this tile, along with the new value, to the shared static event.
        Toggle.onValueChanged.AddListener(isOn => OnToggleValueChanged(this, isOn));
    }

    private void OnDisable()
    {
        // Removes every listener added from code, not only the one added in OnEnable.
        Toggle.onValueChanged.RemoveAllListeners();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses on a non-interactable toggle, such as the empty Locked faction slots, are
        // ignored entirely.
        if (!Toggle.interactable)
            return;

        isPointerHold = true;
        // A new press cancels any earlier hold wait, and no wait starts while a drag is already in
        // progress.
        if (pointerDownCoroutine != null)
            StopCoroutine(pointerDownCoroutine);
        if (!isDragging)
            pointerDownCoroutine = StartCoroutine(OnPointerDownCoroutine(eventData));
    }

    private IEnumerator OnPointerDownCoroutine(PointerEventData eventData)
    {
        // The wait ends after 0.2 seconds or as soon as the pointer rises above maxYToDrag,
        // whichever comes first. Example: for a tile 100 world units tall pressed at Y 500,
        // maxYToDrag is 525.
        var timeout = Time.time + .2f;
        var worldCorners = new Vector3[4];
        RectTransform.GetWorldCorners(worldCorners);
        maxYToDrag = H_UI_Resizer.singletone.CameraUI.ScreenToWorldPoint(Input.mousePosition).y + (worldCorners[1].y - worldCorners[0].y) / 4f;
        yield return new WaitWhile(() => Time.time < timeout && H_UI_Resizer.singletone.CameraUI.ScreenToWorldPoint(Input.mousePosition).y < maxYToDrag);

        // A release during the wait clears isPointerHold through EndDragging, so neither the
        // selection nor the drag below happens.
        if (isPointerHold)
        {
            if (!toggle.isOn)
                toggle.isOn = true;

            if (CanDragging)
            {
                isDragging = true;
                OnDragStateChanged(this, true);
                startParent = transform.parent;
                startPosition = transform.position;
                startSiblingIndex = transform.GetSiblingIndex();
                // The clone keeps the tile's place at the old sibling index so neighbouring tiles
                // don't shift. It is invisible and non-interactable, and EndDragging destroys it.
                copyOnDrag = Instantiate(this);
                copyOnDrag.transform.SetParent(transform.parent);
                copyOnDrag.transform.SetSiblingIndex(startSiblingIndex);
                copyOnDrag.canvasGroup.alpha = 0f;
                copyOnDrag.canvasGroup.interactable = false;
                // worldPositionStays is true, so the tile keeps its on-screen position while
                // changing parent.
                transform.SetParent(ParentOnDrag, true);
                // With raycast blocking off, the pointer reaches whatever lies under the dragged
                // tile.
                canvasGroup.blocksRaycasts = false;
                SetDragPosition();
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // This tile takes the drag events itself, so they are passed on to keep the enclosing
        // scroll view scrollable.
        if (AssignScrollRect)
            AssignScrollRect.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (AssignScrollRect)
            AssignScrollRect.OnDrag(eventData);

        if (isDragging)
            SetDragPosition();
    }

    private void SetDragPosition()
    {
        var mousePos = H_UI_Resizer.singletone.CameraUI.ScreenToWorldPoint(Input.mousePosition);
        // Keeps the original Z so that only X and Y follow the pointer.
        transform.position = new Vector3(mousePos.x, mousePos.y, startPosition.z);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (AssignScrollRect)
            AssignScrollRect.OnEndDrag(eventData);

        EndDragging();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Pointer up and drag end both end dragging; whichever comes second finds isDragging
        // already false.
        EndDragging();
    }

    private void EndDragging()
    {
        isPointerHold = false;
        if (isDragging)
        {
            isDragging = false;
            OnDragStateChanged(this, false);
            if (copyOnDrag)
                Destroy(copyOnDrag.gameObject);
            // Restores the saved parent and sibling index so the tile returns to its slot wherever
            // the pointer was released.
            transform.SetParent(startParent, true);
            transform.SetSiblingIndex(startSiblingIndex);
            canvasGroup.blocksRaycasts = true;
        }
    }
}
