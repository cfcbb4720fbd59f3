/*
 * Shows an alert image while watched equipment slots are empty, judged by a negative entry in
 * ConfigPanel's AllSlots_eqindx. The image is left unchanged while UI_Equip.isNewEquip is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigAlert : MonoBehaviour {

	public EquipSlot_new slotCheck;
	public EquipSlot_new slotCheck_OR;
	public EquipSlot_new slotCheck_OR2;

	Image MyImage;

	// Use this for initialization
	void Start () {
		MyImage = GetComponent<Image>();
	}

	void FixedUpdate () {
		if (!UI_Equip.isNewEquip){
			// With no alternative slots, slotCheck alone decides; otherwise all three slots must
			// be active and empty.
			if (slotCheck_OR == null && slotCheck_OR2 == null){
				MyImage.enabled 
				= (slotCheck.gameObject.activeSelf && ConfigPanel.Singleton.AllSlots_eqindx[slotCheck.Auto_InedxNumber].Get() < 0);
			}else{
				MyImage.enabled 
					= (slotCheck.gameObject.activeSelf && ConfigPanel.Singleton.AllSlots_eqindx[slotCheck.Auto_InedxNumber].Get() < 0)
						&& (slotCheck_OR.gameObject.activeSelf && ConfigPanel.Singleton.AllSlots_eqindx[slotCheck_OR.Auto_InedxNumber].Get() < 0)
						&& (slotCheck_OR2.gameObject.activeSelf 
							&& ConfigPanel.Singleton.AllSlots_eqindx[slotCheck_OR2.Auto_InedxNumber].Get() < 0);
			}
		}
	}

}
