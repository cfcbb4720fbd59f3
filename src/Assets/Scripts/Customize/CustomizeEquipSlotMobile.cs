/*
 * Equipment slot in the mobile customize screen that only reports input: a click or an accepted
 * drop is raised through static events, and the listeners do the equipping. A drop is accepted
 * only when the dragged object has a CustomizeItemMobile that can be dragged and whose Tovar type
 * matches the slot's EquipType.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomizeEquipSlotMobile : RectTransformMonoBehaviour, IDropHandler
{
	[SerializeField]
	private EquipSlot_new equipSlot;
	[SerializeField]
	private Image iconImage;
	[SerializeField]
	private Image highlightImage;
	[SerializeField]
	private PopupInfoMobile popupInfo;

	/// <summary>
	/// Starts with an empty delegate so it can be raised without a null check.
	/// </summary>
	public static event Action<CustomizeEquipSlotMobile> OnClick = delegate(CustomizeEquipSlotMobile a)
	{
	};

	public static event Action<CustomizeEquipSlotMobile, CustomizeItemMobile> OnAcceptDrop = delegate(CustomizeEquipSlotMobile a, CustomizeItemMobile b)
	{
	};

	public EquipSlot_new EquipSlot
	{
		get
		{
			return this.equipSlot;
		}
	}

	public Image IconImage
	{
		get
		{
			return this.iconImage;
		}
	}

	public Image HighlightImage
	{
		get
		{
			return this.highlightImage;
		}
	}

	public PopupInfoMobile PopupInfo
	{
		get
		{
			return this.popupInfo;
		}
	}

	public TovarData EquippedTovarData { get; set; }

	public void CustomizeSlotOnClick()
	{
		CustomizeEquipSlotMobile.OnClick(this);
	}

	public void OnDrop(PointerEventData eventData)
	{
		CustomizeItemMobile component = eventData.pointerDrag.GetComponent<CustomizeItemMobile>();
		if (component && component.CanDragging && component.TovarData.Tovar._Type == this.EquipSlot.EquipType)
		{
			CustomizeEquipSlotMobile.OnAcceptDrop(this, component);
		}
	}
}
