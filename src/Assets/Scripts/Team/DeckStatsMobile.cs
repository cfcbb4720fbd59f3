/*
 * Stats block for one ship deck: efficiency, extra stat rows and a row of officer slots.
 * SetOfficers records the officer type and fills the slots from ConfigTeamMobile.GetOfficersData;
 * a click on a slot opens the officers window with that type, the slot, its officer and every
 * slot's EquipSlot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DeckStatsMobile : BaseMonoBehaviour
{
	[SerializeField]
	private OfficersWindowMobile officersWindow;

	[SerializeField]
	private DeckStatsMobile.TwoTextControls efficiencyControls;

	[SerializeField]
	private DeckStatsMobile.TwoTextControls[] extraStatsControls;

	[SerializeField]
	private DeckStatsMobile.OfficerSlot[] officerSlots;

	private AWE_global.SlotType officersType;

	public void SetEfficiencyVisible(bool isVisible)
	{
		this.efficiencyControls.Key.gameObject.SetActive(isVisible);
	}

	public void SetEfficiency(int efficiency)
	{
		// An efficiency of 75 is shown as 75%.
		this.efficiencyControls.Value.text = efficiency.ToString() + '%';
	}

	public void SetExtraStat(int index, string value)
	{
		this.extraStatsControls[index].Value.text = value;
	}

	public void SetExtraStatVisible(int index, bool isVisible)
	{
		this.extraStatsControls[index].Key.gameObject.SetActive(isVisible);
	}

	public void SetOfficers(AWE_global.SlotType officersType)
	{
		this.officersType = officersType;
		List<OfficerData> officersData = SingletonMonoBehaviour<ConfigTeamMobile>.Instance.GetOfficersData(officersType);
		// Officers not equipped in any slot; each one lets a single empty slot show the add icon.
		int count = officersData.FindAll((OfficerData o) => o.SlotIndex == -1).Count;
		for (int i = 0; i < this.officerSlots.Length; i++)
		{
			DeckStatsMobile.OfficerSlot officerSlot = this.officerSlots[i];
			// A slot shows the officer whose SlotIndex equals its Auto_InedxNumber. With one
			// equipped officer and one spare across three slots, the equipped slot shows its icon,
			// the first other slot in array order the add icon, and the last the disabled
			// no-officer icon.
			OfficerData officerData = officersData.Find((OfficerData o) => o.SlotIndex == officerSlot.EquipSlot.Auto_InedxNumber);
			if (officerData != null)
			{
				officerSlot.Icon.sprite = officerData.Tovar.spriteIcon;
				officerSlot.Button.interactable = true;
				officerSlot.EquippedOfficerData = officerData;
			}
			else if (count > 0)
			{
				officerSlot.Icon.sprite = SingletonMonoBehaviour<ConfigTeamMobile>.Instance.AddSprite;
				officerSlot.Button.interactable = true;
				officerSlot.EquippedOfficerData = null;
				count--;
			}
			else
			{
				officerSlot.Icon.sprite = SingletonMonoBehaviour<ConfigTeamMobile>.Instance.NoOfficerSprite;
				officerSlot.Button.interactable = false;
				officerSlot.EquippedOfficerData = null;
			}
		}
	}

	public void OfficerSlotOnClick(int index)
	{
		DeckStatsMobile.OfficerSlot officerSlot = this.officerSlots[index];
		this.officersWindow.Show(this.officersType, officerSlot.EquipSlot, officerSlot.EquippedOfficerData, (from s in this.officerSlots
		select s.EquipSlot).ToArray<EquipSlot_new>());
	}

	/// <summary>
	/// Key is the row object toggled for visibility, Value the text it shows.
	/// </summary>
	[Serializable]
	private class TwoTextControls : KeyValuePairClass<GameObject, Text>
	{
	}

	[Serializable]
	public class OfficerSlot
	{
		[SerializeField]
		private EquipSlot_new equipSlot;

		[SerializeField]
		private Image icon;

		[SerializeField]
		private Button button;

		[SerializeField]
		private PopupInfoMobile popupInfo;

		private OfficerData equippedOfficerData;

		public EquipSlot_new EquipSlot
		{
			get
			{
				return this.equipSlot;
			}
		}

		public Image Icon
		{
			get
			{
				return this.icon;
			}
		}

		public Button Button
		{
			get
			{
				return this.button;
			}
		}

		public OfficerData EquippedOfficerData
		{
			get
			{
				return this.equippedOfficerData;
			}
			set
			{
				this.equippedOfficerData = value;
				// The popup is enabled only while the slot is empty.
				this.popupInfo.enabled = (this.EquippedOfficerData == null);
			}
		}
	}
}
