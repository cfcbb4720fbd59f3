/*
 * Drives one equipment slot in the configuration UI. A slot with BuyedPerkSlot false acts as a
 * locked perk slot: clicking it offers to unlock it, and a confirmed purchase the player can
 * afford sets Enabled and BuyedPerkSlot and swaps its sprite. An unlocked slot resolves the Tovar
 * items held by its main slot and up to three perk slots through ConfigPanel's index tables. It
 * then picks the item that belongs to this slot, refreshes the shared equipment panel and switches
 * the camera. The Button click clears Equiped on its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipSlot_new : MonoBehaviour 
{
	public EquipSlot_new singletne;
	public AWE_global.SlotType EquipType;
	/// <summary>
	/// When set, ClickME reports the item as not usable to the equipment panel.
	/// </summary>
	public bool ListOnly;
	public bool CanBeEquipedAnywhere;

	public bool Visible=true;
	public bool Enabled=true;

	/// <summary>
	/// False makes ClickME offer an unlock purchase instead of showing equipment; the purchase
	/// callbacks set it back to true.
	/// </summary>
	public bool BuyedPerkSlot=true;

	/// <summary>
	/// This slot's own index; ClickME compares it with the four link indexes to learn which linked
	/// slot it is.
	/// </summary>
	public int Auto_InedxNumber;
	/// <summary>
	/// Indexes into ConfigPanel's AllSlots_eqindx and AllSlots_New for the main slot and three perk
	/// slots of a group; a negative value means no such slot and is skipped.
	/// </summary>
	public int MyMainLink;
	public int MyPerkLink_1;
	public int MyPerkLink_2;
	public int MyPerkLink_3;

	bool equiped;
	/// <summary>
	/// Setting it turns an attached PopupInfoMobile off while equipped and back on when not;
	/// without that component only the flag changes.
	/// </summary>
	public bool Equiped
	{
		get{return equiped;}
		set{ equiped=value;
			PopupInfoMobile ppi=GetComponent<PopupInfoMobile>();
			if(ppi)
				ppi.enabled=!Equiped;
		}
	}

	void Start ()
	{
		// Wires the slot's Button to clear Equiped; ClickME is not hooked up here.
		Button bt=GetComponent<Button>();
		if(bt)
			bt.onClick.AddListener(()=>UnEquip());
	}
	public void UnEquip(){Equiped=false;}
	
	/// <summary>
	/// Keeps Visible in step with the active state, because ClickME of other slots reads Visible
	/// through AllSlots_New.
	/// </summary>
	public void SetVisible(bool Vis)
	{
		Visible = Vis;
		gameObject.SetActive(Vis);
	}

	public void ClickME()
	{
		// Locked slot: only indexes matching the first two perk links can be bought; any other
		// index does nothing.
		if(!BuyedPerkSlot)
		{
			if(Auto_InedxNumber == MyPerkLink_1)
			{
				// Callback given to H_Message.ShowMessage; when run it charges OpenSlotPrc1 only
				// if PiastrEnought passes, then enables the slot, sets the OpenedPerk sprite and
				// marks it bought.
				H_Core.H_delegate _DEL5 = delegate 
				{ 
					if(ConfigPanel.PiastrEnought(AdvCnfg.OpenSlotPrc1, true))
					{
						ConfigPanel.ChangePiastr(-AdvCnfg.OpenSlotPrc1, true);
						
						Enabled=true;
						GetComponent<UnityEngine.UI.Image>().sprite = ConfigPanel.Singleton.OpenedPerk;
						BuyedPerkSlot = true;
					}
				}; 
				// The localized text carries a 777 placeholder, so a price of 500 shows as 500 in
				// its place.
				string _cst1 = H_Localization.GetTextLang("unl_Price1", string.Empty); _cst1 = _cst1.Replace("777", AdvCnfg.OpenSlotPrc1.ToString());
				H_Message.ShowMessage("OpenModule", 
				                      _cst1, 
				                      "Cancel", 
				                      _DEL5, 
				                      null);
			}
			else
			if(Auto_InedxNumber == MyPerkLink_2)
			{
				H_Core.H_delegate _DEL5 = delegate 
				{ 
					if(ConfigPanel.PiastrEnought(AdvCnfg.OpenSlotPrc2, true))
					{
						ConfigPanel.ChangePiastr(-AdvCnfg.OpenSlotPrc2, true);
						
						Enabled=true;
						GetComponent<UnityEngine.UI.Image>().sprite = ConfigPanel.Singleton.OpenedPerk;
						BuyedPerkSlot = true;
					}
				}; 

				// With gold enabled, the second perk slot offers two prices: OpenSlotPrc2 through
				// _DEL5 and OpenSlotPrc3 in gold through _DEL6.
				if(H_Core.ENABLED_GOLD)
				{
					
					H_Core.H_delegate _DEL6 = delegate 
					{ 
						if(ConfigPanel.GoldEnought(AdvCnfg.OpenSlotPrc3, true))
						{
							ConfigPanel.ChangeGold(-AdvCnfg.OpenSlotPrc3);
							
							Enabled=true;
							GetComponent<UnityEngine.UI.Image>().sprite = ConfigPanel.Singleton.OpenedPerk;
							BuyedPerkSlot = true;
						}
					}; 

					string _cst1 = H_Localization.GetTextLang("unl_Price1", string.Empty); _cst1 = _cst1.Replace("777", AdvCnfg.OpenSlotPrc2.ToString());
					// Replace swaps every 7 in this text for the gold price, not just the first.
					string _cst2 = H_Localization.GetTextLang("unl_Price2", string.Empty); _cst2 = _cst2.Replace("7", AdvCnfg.OpenSlotPrc3.ToString());
						H_Message.ShowMessage("OpenModule", 
					                      _cst2, 
					                      "Cancel", 
					                      _cst1, 
					                      _DEL6, 
					                      null,
					                      _DEL5);
				}
				else
				{
					
					// Without gold, only the OpenSlotPrc2 price is offered for the second perk
					// slot.
					string _cst1 = H_Localization.GetTextLang("unl_Price1", string.Empty); _cst1 = _cst1.Replace("777", AdvCnfg.OpenSlotPrc2.ToString());
					H_Message.ShowMessage("OpenModule", 
					                      _cst1, 
					                      "Cancel", 
					                      _DEL5, 
					                      null);
				}
			}
		}
		else
		{
			// Slots 1 to 4 hold the Tovar and equipment index of the main link and the three perk
			// links; they stay null and -1 when empty.
			Tovar _TowarLink1=null;
			Tovar _TowarLink2=null;
			Tovar _TowarLink3=null;
			Tovar _TowarLink4=null;
			int ___TowarIndex1=-1;
			int ___TowarIndex2=-1;
			int ___TowarIndex3=-1;
			int ___TowarIndex4=-1;

			int ___SelectedEqipmentIndex=-1;
			
			// Ship slots first hide the UI_trum_storage_market and UI_conf_team objects.
			if(EquipType == AWE_global.SlotType.SHIP)
			{
				NEW_UI_aditional.singletne.UI_trum_storage_market.SetActive(false);
				NEW_UI_aditional.singletne.UI_conf_team.SetActive(false);
			}
			
			// Resolves a link in two hops. With MyMainLink 3, AllSlots_eqindx[3] at 12 and
			// Unvrs_item_Towar[12] at 5, ___TowarIndex1 becomes 12 and the Tovar comes from
			// TowarsList child 5. A negative value at any hop leaves the link empty.
			if(MyMainLink >= 0)
			if(ConfigPanel.Singleton.AllSlots_eqindx[MyMainLink].Get()>=0)
			if(ConfigPanel.Unvrs_item_Towar[ConfigPanel.Singleton.AllSlots_eqindx[MyMainLink].Get()].Get()>=0)
			{
				___TowarIndex1 = ConfigPanel.Singleton.AllSlots_eqindx [MyMainLink].Get ();
				_TowarLink1 = ConfigPanel.Singleton.TowarsList.GetChild (ConfigPanel.Unvrs_item_Towar [___TowarIndex1].Get ()).GetComponent<Tovar> ();
			}
			
			if(MyPerkLink_1 >= 0)
			if(ConfigPanel.Singleton.AllSlots_eqindx[MyPerkLink_1].Get()>=0)
			if(ConfigPanel.Unvrs_item_Towar[ConfigPanel.Singleton.AllSlots_eqindx[MyPerkLink_1].Get()].Get()>=0)
			{
				___TowarIndex2 = ConfigPanel.Singleton.AllSlots_eqindx [MyPerkLink_1].Get ();
				_TowarLink2 = ConfigPanel.Singleton.TowarsList.GetChild (ConfigPanel.Unvrs_item_Towar [___TowarIndex2].Get ()).GetComponent<Tovar> ();
			}
			
			if(MyPerkLink_2 >= 0)
			if(ConfigPanel.Singleton.AllSlots_eqindx[MyPerkLink_2].Get()>=0)
			if(ConfigPanel.Unvrs_item_Towar[ConfigPanel.Singleton.AllSlots_eqindx[MyPerkLink_2].Get()].Get()>=0)
			{
				___TowarIndex3 = ConfigPanel.Singleton.AllSlots_eqindx [MyPerkLink_2].Get ();
				_TowarLink3 = ConfigPanel.Singleton.TowarsList.GetChild (ConfigPanel.Unvrs_item_Towar [___TowarIndex3].Get ()).GetComponent<Tovar> ();
			}
			
			if(MyPerkLink_3 >= 0)
			if(ConfigPanel.Singleton.AllSlots_eqindx[MyPerkLink_3].Get()>=0)
			if(ConfigPanel.Unvrs_item_Towar[ConfigPanel.Singleton.AllSlots_eqindx[MyPerkLink_3].Get()].Get()>=0)
			{
				___TowarIndex4 = ConfigPanel.Singleton.AllSlots_eqindx [MyPerkLink_3].Get ();
				_TowarLink4 = ConfigPanel.Singleton.TowarsList.GetChild (ConfigPanel.Unvrs_item_Towar [___TowarIndex4].Get ()).GetComponent<Tovar> ();
			}
			

			
			
			bool _CantThrowAway_ = false;
			int _keep_cnt = 0;
			Tovar _Selection_tovar = null;
			
			// Picks the linked item whose link equals this slot's own index; if several links
			// share that index, the later check wins.
			if(Auto_InedxNumber == MyMainLink && _TowarLink1 != null){_Selection_tovar = _TowarLink1; ___SelectedEqipmentIndex = ___TowarIndex1;}
			if(Auto_InedxNumber == MyPerkLink_1 && _TowarLink2 != null){_Selection_tovar = _TowarLink2; ___SelectedEqipmentIndex = ___TowarIndex2;}
			if(Auto_InedxNumber == MyPerkLink_2 && _TowarLink3 != null){_Selection_tovar = _TowarLink3; ___SelectedEqipmentIndex = ___TowarIndex3;}
			if(Auto_InedxNumber == MyPerkLink_3 && _TowarLink4 != null){_Selection_tovar = _TowarLink4; ___SelectedEqipmentIndex = ___TowarIndex4;}
			
			// With nothing selected, these stay false and zero.
			if(_Selection_tovar != null)
			{
				_CantThrowAway_ = _Selection_tovar._CantThrowAway; 
				_keep_cnt = ConfigPanel.GetTowarCountUNIVERSAL(_Selection_tovar._SysIndex);
			}
			
			// Usable only when the slot is not ListOnly and holds an item.
			bool _CanUseIt = !ListOnly;
			
			if(_CanUseIt && _Selection_tovar == null)
			   _CanUseIt = false;

		
			// Selector is hidden only while UI_slot_predlog is not showing.
			if(!NEW_UI_aditional.singletne.UI_slot_predlog.activeSelf)
			{
				ConfigPanel.Singleton.Selector.SetActive(false);
			}
			// Links below zero report their slot as neither visible nor enabled, which also keeps
			// AllSlots_New from being indexed with -1.
			ConfigPanel.Singleton.Show_Refresh_Equipment_Universal(Auto_InedxNumber, MyMainLink, MyPerkLink_1, MyPerkLink_2, MyPerkLink_3, 
			                                                       _Selection_tovar, 
			                                                       _TowarLink1, _TowarLink2, _TowarLink3, _TowarLink4, null, ___SelectedEqipmentIndex, ___TowarIndex1, ___TowarIndex2, ___TowarIndex3, ___TowarIndex4, -1, false, 
						                                           MyMainLink >= 0 ? ConfigPanel.Singleton.AllSlots_New[MyMainLink].Visible:false, 
						                                           MyPerkLink_1 >= 0 ? ConfigPanel.Singleton.AllSlots_New[MyPerkLink_1].Visible:false, 
						                                           MyPerkLink_2 >= 0 ? ConfigPanel.Singleton.AllSlots_New[MyPerkLink_2].Visible:false, 
						                                           MyPerkLink_3 >= 0 ? ConfigPanel.Singleton.AllSlots_New[MyPerkLink_3].Visible:false, 
						                                           
								                                   MyMainLink >= 0 ? ConfigPanel.Singleton.AllSlots_New[MyMainLink].Enabled:false, 
						                                           MyPerkLink_1 >= 0 ? ConfigPanel.Singleton.AllSlots_New[MyPerkLink_1].Enabled:false, 
						                                           MyPerkLink_2 >= 0 ? ConfigPanel.Singleton.AllSlots_New[MyPerkLink_2].Enabled:false, 
						                                           MyPerkLink_3 >= 0 ? ConfigPanel.Singleton.AllSlots_New[MyPerkLink_3].Enabled:false,
							                                       _CanUseIt, 
							                                       true,
							                                       true, 
							                                       EquipType, 
							                                       false, true, false, _keep_cnt, null);

			// The camera changes only while the global map is hidden. Flag, Fraction, Herb and the
			// decoration slot types each pick a fixed entry of the player ship's
			// LeftRightDamageCamera, and all other types return to H_Camera_Main.
			if(!NewGlobalMap.MapShowed)
			{
					if(EquipType == AWE_global.SlotType.Flag || EquipType == AWE_global.SlotType.Fraction) H_camera.ChangeCamera(T_Core.MyShip.LeftRightDamageCamera[10]);
					else if(EquipType == AWE_global.SlotType.Herb) H_camera.ChangeCamera(T_Core.MyShip.LeftRightDamageCamera[9]);
					else if(EquipType == AWE_global.SlotType.decor_nose) H_camera.ChangeCamera(T_Core.MyShip.LeftRightDamageCamera[8]);
					else if(EquipType == AWE_global.SlotType.decor_bort || EquipType == AWE_global.SlotType.Case_color || EquipType == AWE_global.SlotType.decor_aura || EquipType == AWE_global.SlotType.decor_water) H_camera.ChangeCamera(T_Core.MyShip.LeftRightDamageCamera[11]);
					else H_camera.ChangeCamera("H_Camera_Main");

			}

			
		}
	}
}
