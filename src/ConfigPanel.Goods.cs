/*
 * Formats item stats into localized display text and manages the shared inventory arrays for
 * ConfigPanel. Each stat is one integer that is skipped when zero and scaled by 10 or 100 when it
 * holds a fractional value. The stats are assembled either into one combined string or into a
 * label column and a line-aligned value column for desc_CURRENT. Stacks live in the parallel
 * arrays Unvrs_item_Towar, Unvrs_item_Where and Unvrs_item_Count, which share one index per stack.
 * Adding to a stack may auto-equip it by writing that index into Singleton.AllSlots_eqindx.
 * RecalcMass reads the same arrays for location 0 and turns the total mass into the GRUZOPODJOMmul
 * multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ConfigPanel : MonoBehaviour
{
	/// <summary>
	/// Appends one line to intout: the value, a space and Ending, three spaces, then the localized
	/// label for key lang. A zero value appends nothing. Positive values get a leading plus when
	/// HavePlus is set; negatives carry their own minus sign. SmallNumber shows the stored integer
	/// divided by 10, and with it VerySmallNumber divides by 100 instead. VerySmallNumber alone has
	/// no effect because it is only checked after SmallNumber.
	/// </summary>
	public static void param(ref string intout, int param, string lang, string Ending="", bool HavePlus=true, bool SmallNumber=false, bool VerySmallNumber=false)
	{
		// Ending always gains a leading space, so an empty Ending still leaves a trailing space
		// after the number.
		Ending = " " + Ending;
		if (param != 0)
		{
			if (!SmallNumber)
			{
				if (param > 0 && HavePlus)
				{
					intout = intout + "+" + param.ToString() + Ending + "   " + H_Localization.GetTextLang(lang) + "\n";
				}
				else
				{
					intout = intout + param.ToString() + Ending + "   " + H_Localization.GetTextLang(lang) + "\n";
				}
			}
			else if (VerySmallNumber)
			{
				// A nonzero remainder means the scaled float prints its own fraction, e.g. 250
				// shows as 2.5. A whole multiple of 100 prints without one, so ".0" is appended:
				// 300 shows as 3.0. C# integer division truncates toward zero, so the test also
				// works for negatives: -250 - (-2 * 100) = -50.
				if (param - param / 100 * 100 != 0)
				{
					if (param > 0 && HavePlus)
					{
						intout = intout + "+" + ((float)param * 0.01f).ToString() + Ending + "   " + H_Localization.GetTextLang(lang) + "\n";
					}
					else
					{
						intout = intout + ((float)param * 0.01f).ToString() + Ending + "   " + H_Localization.GetTextLang(lang) + "\n";
					}
				}
				else if (param > 0 && HavePlus)
				{
					intout = intout + "+" + ((float)param * 0.01f).ToString() + ".0" + Ending + "   " + H_Localization.GetTextLang(lang) + "\n";
				}
				else
				{
					intout = intout + ((float)param * 0.01f).ToString() + ".0" + Ending + "   " + H_Localization.GetTextLang(lang) + "\n";
				}
			}
			else if (param - param / 10 * 10 != 0)
			{
				if (param > 0 && HavePlus)
				{
					intout = intout + "+" + ((float)param * 0.1f).ToString() + Ending + "   " + H_Localization.GetTextLang(lang) + "\n";
				}
				else
				{
					intout = intout + ((float)param * 0.1f).ToString() + Ending + "   " + H_Localization.GetTextLang(lang) + "\n";
				}
			}
			else if (param > 0 && HavePlus)
			{
				intout = intout + "+" + ((float)param * 0.1f).ToString() + ".0" + Ending + "   " + H_Localization.GetTextLang(lang) + "\n";
			}
			else
			{
				intout = intout + ((float)param * 0.1f).ToString() + ".0" + Ending + "   " + H_Localization.GetTextLang(lang) + "\n";
			}
		}
	}

	/// <summary>
	/// Column version of param. The localized label goes to intout_Name and the value with Ending
	/// goes to intout1, one line each, so the two strings stay line-aligned when shown side by
	/// side. Zero values add nothing to either string. The number formatting branches match param.
	/// </summary>
	public static void paramDual(ref string intout_Name, ref string intout1, int param1, string lang, string Ending="", bool HavePlus=true, bool SmallNumber=false, bool VerySmallNumber=false)
	{
		Ending = " " + Ending;
		if (param1 != 0)
		{
			// For the three damage keys, any parenthesized part of the localized label is wrapped
			// in a rich-text color tag, with a different color per key; text outside the
			// parentheses is unchanged.
			if (lang.Equals("_damage_case") || lang.Equals("_damage_parus") || lang.Equals("_damage_team"))
			{
				if (lang.Equals("_damage_case"))
				{
					intout_Name = intout_Name + H_Localization.GetTextLang(lang).Replace("(", "(<color=#7ff000ff>").Replace(")", "</color>)") + "\n";
				}
				if (lang.Equals("_damage_parus"))
				{
					intout_Name = intout_Name + H_Localization.GetTextLang(lang).Replace("(", "(<color=#0000ffff>").Replace(")", "</color>)") + "\n";
				}
				if (lang.Equals("_damage_team"))
				{
					intout_Name = intout_Name + H_Localization.GetTextLang(lang).Replace("(", "(<color=#e60000ff>").Replace(")", "</color>)") + "\n";
				}
			}
			else
			{
				// These two keys return before writing either column, so they never appear here
				// even with a nonzero value. Because neither string is touched, the columns stay
				// aligned. param has no such exclusion.
				if (lang.Equals("_Rotate_speed") || lang.Equals("_Rotate_limit"))
				{
					return;
				}
				intout_Name = intout_Name + H_Localization.GetTextLang(lang) + "\n";
			}
			// Values carry no three-space label suffix here, since the label lives in the other
			// column.
			if (!SmallNumber)
			{
				if (param1 > 0 && HavePlus)
				{
					intout1 = intout1 + "+" + param1.ToString() + Ending + "\n";
				}
				else
				{
					intout1 = intout1 + param1.ToString() + Ending + "\n";
				}
			}
			else if (VerySmallNumber)
			{
				if (param1 - param1 / 100 * 100 != 0)
				{
					if (param1 > 0 && HavePlus)
					{
						intout1 = intout1 + "+" + ((float)param1 * 0.01f).ToString() + Ending + "\n";
					}
					else
					{
						intout1 = intout1 + ((float)param1 * 0.01f).ToString() + Ending + "\n";
					}
				}
				else if (param1 > 0 && HavePlus)
				{
					intout1 = intout1 + "+" + ((float)param1 * 0.01f).ToString() + ".0" + Ending + "\n";
				}
				else
				{
					intout1 = intout1 + ((float)param1 * 0.01f).ToString() + ".0" + Ending + "\n";
				}
			}
			else if (param1 - param1 / 10 * 10 != 0)
			{
				if (param1 > 0 && HavePlus)
				{
					intout1 = intout1 + "+" + ((float)param1 * 0.1f).ToString() + Ending + "\n";
				}
				else
				{
					intout1 = intout1 + ((float)param1 * 0.1f).ToString() + Ending + "\n";
				}
			}
			else if (param1 > 0 && HavePlus)
			{
				intout1 = intout1 + "+" + ((float)param1 * 0.1f).ToString() + ".0" + Ending + "\n";
			}
			else
			{
				intout1 = intout1 + ((float)param1 * 0.1f).ToString() + ".0" + Ending + "\n";
			}
		}
	}

	/// <summary>
	/// Adds Count units of catalog entry Type at location where and returns whether they were
	/// stored. Items of the listed cosmetic, flag, fraction, herb and officer types are refused
	/// once GetTowarCountUNIVERSAL reports at least one; that refusal returns false with no
	/// notification. Only the no-free-entry failure notifies the player.
	/// </summary>
	public static bool AddTovarUNIVERSAL(int Type, int Count, int where, bool AUTOEQUIP=false, bool Upd_MainPanel=true)
	{
		// While the tutorial is active and its progress is past 90, auto-equip is turned off even
		// if the caller requested it.
		if (AUTOEQUIP && TUT.TUT_enabled && TUT.proc > 90)
		{
			AUTOEQUIP = false;
		}
		// Type is a child index into Singleton.TowarsList. The Tovar found there supplies the
		// type, officer flag and perk category used by every check below.
		Tovar tovar = Singleton.TowarsList.GetChild(Type).GetComponent<Tovar>();
		bool canAdd = true;
		if ((tovar._Type == AWE_global.SlotType.Case_color || tovar._Type == AWE_global.SlotType.Flag || tovar._Type == AWE_global.SlotType.Fraction || tovar._Type == AWE_global.SlotType.Herb || tovar._Type == AWE_global.SlotType.decor_aura || tovar._Type == AWE_global.SlotType.decor_bort || tovar._Type == AWE_global.SlotType.decor_nose || tovar._Type == AWE_global.SlotType.decor_patch || tovar._Type == AWE_global.SlotType.decor_water || tovar._Type == AWE_global.SlotType.Officer_Abordage || tovar._Type == AWE_global.SlotType.Officer_Canon || tovar._Type == AWE_global.SlotType.Officer_Parus) && ConfigPanel.GetTowarCountUNIVERSAL(tovar._SysIndex, 0) >= 1)
		{
			canAdd = false;
		}
		bool result = false;
		if (canAdd)
		{
			int itemNum = -1;
			// First pass: merge into an existing live stack with the same type and location. An
			// entry with count 0 is treated as free, whatever type it still stores.
			for (int i = 0; i < Unvrs_item_Count.Length; i++)
			{
				if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Towar[i].Get() == Type && Unvrs_item_Where[i].Get() == where)
				{
					Unvrs_item_Count[i] += Count;
					result = true;
					itemNum = i;
					break;
				}
			}
			if (!result)
			{
				// Second pass: claim the first free entry, writing type, location and count. If
				// every entry has a nonzero count, result stays false.
				for (int j = 0; j < Unvrs_item_Count.Length; j++)
				{
					if (Unvrs_item_Count[j].Get() == 0)
					{
						Unvrs_item_Towar[j].Set(Type);
						Unvrs_item_Where[j].Set(where);
						Unvrs_item_Count[j].Set(Count);
						result = true;
						itemNum = j;
						break;
					}
				}
			}
			// Auto-equip applies only to location 0. It stores itemNum, the stack index, in the
			// slot's Singleton.AllSlots_eqindx entry; the code treats a negative entry as an empty
			// slot.
			if (AUTOEQUIP && result && where == 0)
			{
				if (tovar.IsOfficer)
				{
					// Officers go into the first visible empty slot of their equip type, and ship
					// parameters are then recalculated.
					for (int k = 0; k < Singleton.AllSlots_New.Length; k++)
					{
						if (Singleton.AllSlots_New[k].EquipType == tovar._Type && Singleton.AllSlots_New[k].Visible && Singleton.AllSlots_eqindx[k].Get() < 0)
						{
							Singleton.AllSlots_eqindx[k].Set(itemNum);
							CalculateShipParametrs(true, true);
							break;
						}
					}
				}
				else if (tovar._PerkSlotCategory == 0)
				{
					// Items whose perk slot category is not 0 are never auto-equipped. A regular
					// item needs a visible, empty slot of its type whose Auto_InedxNumber equals
					// its MyMainLink.
					for (int l = 0; l < Singleton.AllSlots_New.Length; l++)
					{
						if (Singleton.AllSlots_New[l].EquipType == tovar._Type && Singleton.AllSlots_New[l].Auto_InedxNumber == Singleton.AllSlots_New[l].MyMainLink && Singleton.AllSlots_New[l].Visible && Singleton.AllSlots_eqindx[l].Get() < 0)
						{
							// The same stack must not already sit in a slot up to two positions
							// before or after. For example, if the same itemNum is already at
							// index l-2, slot l is skipped and the loop tries the next one. The
							// bounds checks keep the neighbour reads inside the array.
							bool equippedNearby = false;
							if (l > 0 && Singleton.AllSlots_eqindx[l - 1].Get() == itemNum)
							{
								equippedNearby = true;
							}
							if (l > 1 && Singleton.AllSlots_eqindx[l - 2].Get() == itemNum)
							{
								equippedNearby = true;
							}
							if (l + 1 < Singleton.AllSlots_New.Length && Singleton.AllSlots_eqindx[l + 1].Get() == itemNum)
							{
								equippedNearby = true;
							}
							if (l + 2 < Singleton.AllSlots_New.Length && Singleton.AllSlots_eqindx[l + 2].Get() == itemNum)
							{
								equippedNearby = true;
							}
							if (!equippedNearby)
							{
								Singleton.AllSlots_eqindx[l].Set(itemNum);
								// Only cannonballs trigger a recalculation here, followed by
								// SetAmunitionIfEmpty. Other regular items are equipped without a
								// recalculation in this method.
								if (tovar._Type == AWE_global.SlotType.Canonballs)
								{
									CalculateShipParametrs(false, true);
									NewControlling.singletone.SetAmunitionIfEmpty();
								}
								break;
							}
						}
					}
				}
			}
			if (!result)
			{
				// A negative location and any other location use different localization keys for
				// the same overload notification.
				if (where < 0)
				{
					H_Notify.AddNotify(H_Notify.singletone.Overload, 5f, false, H_Localization.GetTextLang("trum_no_place"), false, false, false);
				}
				else
				{
					H_Notify.AddNotify(H_Notify.singletone.Overload, 5f, false, H_Localization.GetTextLang("sklad_no_place"), false, false, false);
				}
			}
			else if (tovar._Type == AWE_global.SlotType.Canonballs && Upd_MainPanel)
			{
				// After a successful add, cannonballs refresh the main panel unless the caller
				// passed Upd_MainPanel as false.
				NewControlling.singletone.UpdatemainPanel();
			}
		}
		return result;
	}

	/// <summary>
	/// Fills three UI Text fields for desc_CURRENT: the localized name, a label column and a
	/// matching value column built with paramDual. Each flag turns a group of stats on or off. With
	/// no current item the name is cleared and both columns get a single space.
	/// </summary>
	public void GenerateDescription_NEW(ref Text TovName, ref Text Out_Title, ref Text Out_1, bool Movement=true, bool ShootParam=true, bool TelegraphParam=true, bool TeamAbordageInfo=true, bool DefenceInfo=true, bool TeamCountParams=true, bool ArtefactInfo=true, bool ShipParams=true, bool Effectivity=true, bool Zoom=true, bool mass=true)
	{
		string intout_Name = string.Empty;
		string intout = string.Empty;
		if (desc_CURRENT != null)
		{
			// Regular (perk category 0) ships, cannonballs, artefacts and zoom items show positive
			// stats without a leading plus. Every other item, including any perk item, gets plus
			// signs on positive values.
			bool HavePlus = !(desc_CURRENT != null && desc_CURRENT._PerkSlotCategory == 0 && (desc_CURRENT._Type == AWE_global.SlotType.SHIP || desc_CURRENT._Type == AWE_global.SlotType.Canonballs || desc_CURRENT._Type == AWE_global.SlotType.Artefact || desc_CURRENT._Type == AWE_global.SlotType.Zoom));
			TovName.text = H_Localization.GetTextLang(desc_CURRENT._ID, "...");
			if (Movement)
			{
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Speed, "_Speed", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Maneur, "_Maneur", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._ParusOpening, "_ParusOpening", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._TrumExtension, "_TrumExtension", string.Empty, HavePlus);
				// Loot searching always shows a plus, whatever HavePlus is.
				paramDual(ref intout_Name, ref intout, desc_CURRENT._LootSearching, "_LootSearching", "%", true);
			}
			if (ShootParam)
			{
				paramDual(ref intout_Name, ref intout, desc_CURRENT._damage_case, "_damage_case", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._damage_parus, "_damage_parus", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._damage_team, "_damage_team", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._ReloadSpeed, "_ReloadSpeed", H_Localization.GetTextLang("sec"), HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._distance, "_distance", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._CanonsShootCount, "_CanonsShootCount", string.Empty, HavePlus);
				// Both rotate stats are passed in, but paramDual drops these two keys, so they
				// never show in this view.
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Rotate_limit, "_Rotate_limit", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Rotate_speed, "_Rotate_speed", string.Empty, HavePlus, true);
			}
			if (TelegraphParam)
			{
				paramDual(ref intout_Name, ref intout, desc_CURRENT._ShootZone_Wide, "_ShootZone_Wide", string.Empty, HavePlus, true);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Precision, "_Shoot_Precis", "%", HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._ShootZone_PrecisTime, "_ShootZone_PrecisTime", H_Localization.GetTextLang("sec"), HavePlus, true);
			}
			if (TeamAbordageInfo)
			{
				paramDual(ref intout_Name, ref intout, desc_CURRENT._AbordReload, "_AbordReload", H_Localization.GetTextLang("sec"), HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._AbordDamage_min, "_AbordDamage_min", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._AbordDamage_max, "_AbordDamage_max", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._TeamXP, "_TeamXP", string.Empty, HavePlus);
			}
			if (DefenceInfo)
			{
				paramDual(ref intout_Name, ref intout, desc_CURRENT._ParuHP, "_ParuHP", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._TeamHP, "_TeamHP", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._CaseHP, "_CaseHP", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Def_pars, "_Def_pars", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Def_team, "_Def_team", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Def_case, "_Def_case", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._RepairCase, "_RepairCase", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._RepairPars, "_RepairPars", string.Empty, HavePlus);
			}
			if (TeamCountParams)
			{
				paramDual(ref intout_Name, ref intout, desc_CURRENT._TeamMAX, "_TeamMAX", string.Empty, HavePlus);
			}
			if (ArtefactInfo)
			{
				paramDual(ref intout_Name, ref intout, desc_CURRENT._ArtefEnergyCost, "_ArtefEnergyCost", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._ArtefMagicMax, "_ArtefMagicMax", string.Empty, HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._ArtefMagicPow, "_ArtefMagicRes", "%", HavePlus);
				// Cooldown here always passes true for the plus flag, while GenerateDescription
				// passes HavePlus; in both it is scaled by 10.
				paramDual(ref intout_Name, ref intout, desc_CURRENT._ArtefCulldown, "_ArtefCulldown", H_Localization.GetTextLang("sec"), true, true);
			}
			if (ShipParams)
			{
			}
			if (Effectivity)
			{
				paramDual(ref intout_Name, ref intout, desc_CURRENT._ReqEffect_pars, "_ReqEffect_pars", string.Empty, HavePlus);
			}
			if (Zoom)
			{
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Zoom, "_Zoom", "x", HavePlus);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._ScanSpeed, "_ScanSpeed", H_Localization.GetTextLang("sec"), HavePlus, true);
			}
			if (mass)
			{
				// Mass is shown divided by 100 and never with a plus. Both prices are shown as
				// whole numbers without a plus.
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Mass, "_Mass", string.Empty, false, true, true);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Price.Get(), "_PriceBuy", string.Empty, false);
				paramDual(ref intout_Name, ref intout, desc_CURRENT._Price_SELL.Get(), "_Price", string.Empty, false);
			}
			Out_Title.text = intout_Name;
			Out_1.text = intout;
		}
		else
		{
			TovName.text = string.Empty;
			Out_Title.text = " ";
			Out_1.text = " ";
		}
	}

	/// <summary>
	/// Returns a single-string description of T: the optional localized name, then the optional
	/// description followed by a blank line. After that, each enabled stat group is added as param
	/// lines, in the same order as GenerateDescription_NEW. Unlike the column view, rotate limit
	/// and rotate speed are included when nonzero.
	/// </summary>
	public string GenerateDescription(Tovar T, bool name=true, bool desc=true, bool Movement=true, bool ShootParam=true, bool TelegraphParam=true, bool TeamAbordageInfo=true, bool DefenceInfo=true, bool TeamCountParams=true, bool ArtefactInfo=true, bool ShipParams=true, bool Effectivity=true, bool Zoom=true, bool mass=true)
	{
		string intout = string.Empty;
		// Same plus-sign rule as GenerateDescription_NEW, applied to T.
		bool HavePlus = !(T._PerkSlotCategory == 0 && (T._Type == AWE_global.SlotType.SHIP || T._Type == AWE_global.SlotType.Canonballs || T._Type == AWE_global.SlotType.Artefact || T._Type == AWE_global.SlotType.Zoom));
		if (name)
		{
			intout = intout + H_Localization.GetTextLang(T._ID, "...") + "\n";
		}
		if (desc && T._Desc.Length > 0)
		{
			intout = intout + H_Localization.GetTextLang(T._Desc) + "\n\n";
		}
		if (Movement)
		{
			param(ref intout, T._Speed, "_Speed", string.Empty, HavePlus);
			param(ref intout, T._Maneur, "_Maneur", string.Empty, HavePlus);
			param(ref intout, T._ParusOpening, "_ParusOpening", string.Empty, HavePlus);
			param(ref intout, T._TrumExtension, "_TrumExtension", string.Empty, HavePlus);
			param(ref intout, T._LootSearching, "_LootSearching", "%", true);
		}
		if (ShootParam)
		{
			param(ref intout, T._damage_case, "_damage_case", string.Empty, HavePlus);
			param(ref intout, T._damage_parus, "_damage_parus", string.Empty, HavePlus);
			param(ref intout, T._damage_team, "_damage_team", string.Empty, HavePlus);
			param(ref intout, T._ReloadSpeed, "_ReloadSpeed", H_Localization.GetTextLang("sec"), HavePlus);
			param(ref intout, T._distance, "_distance", string.Empty, HavePlus);
			param(ref intout, T._CanonsShootCount, "_CanonsShootCount", string.Empty, HavePlus);
			param(ref intout, T._Rotate_limit, "_Rotate_limit", string.Empty, HavePlus);
			param(ref intout, T._Rotate_speed, "_Rotate_speed", string.Empty, HavePlus, true);
		}
		if (TelegraphParam)
		{
			param(ref intout, T._ShootZone_Wide, "_ShootZone_Wide", string.Empty, HavePlus, true);
			param(ref intout, T._Precision, "_Shoot_Precis", "%", HavePlus);
			param(ref intout, T._ShootZone_PrecisTime, "_ShootZone_PrecisTime", H_Localization.GetTextLang("sec"), HavePlus, true);
		}
		if (TeamAbordageInfo)
		{
			param(ref intout, T._AbordReload, "_AbordReload", H_Localization.GetTextLang("sec"), HavePlus);
			param(ref intout, T._AbordDamage_min, "_AbordDamage_min", string.Empty, HavePlus);
			param(ref intout, T._AbordDamage_max, "_AbordDamage_max", string.Empty, HavePlus);
			param(ref intout, T._TeamXP, "_TeamXP", string.Empty, HavePlus);
		}
		if (DefenceInfo)
		{
			param(ref intout, T._ParuHP, "_ParuHP", string.Empty, HavePlus);
			param(ref intout, T._TeamHP, "_TeamHP", string.Empty, HavePlus);
			param(ref intout, T._CaseHP, "_CaseHP", string.Empty, HavePlus);
			param(ref intout, T._Def_pars, "_Def_pars", string.Empty, HavePlus);
			param(ref intout, T._Def_team, "_Def_team", string.Empty, HavePlus);
			param(ref intout, T._Def_case, "_Def_case", string.Empty, HavePlus);
			param(ref intout, T._RepairCase, "_RepairCase", string.Empty, HavePlus);
			param(ref intout, T._RepairPars, "_RepairPars", string.Empty, HavePlus);
		}
		if (TeamCountParams)
		{
			param(ref intout, T._TeamMAX, "_TeamMAX", string.Empty, HavePlus);
		}
		if (ArtefactInfo)
		{
			param(ref intout, T._ArtefEnergyCost, "_ArtefEnergyCost", string.Empty, HavePlus);
			param(ref intout, T._ArtefMagicMax, "_ArtefMagicMax", string.Empty, HavePlus);
			param(ref intout, T._ArtefMagicPow, "_ArtefMagicRes", "%", HavePlus);
			param(ref intout, T._ArtefCulldown, "_ArtefCulldown", H_Localization.GetTextLang("sec"), HavePlus, true);
		}
		if (ShipParams)
		{
		}
		if (Effectivity)
		{
			param(ref intout, T._ReqEffect_pars, "_ReqEffect_pars", string.Empty, HavePlus);
		}
		if (Zoom)
		{
			param(ref intout, T._Zoom, "_Zoom", "x", HavePlus);
			param(ref intout, T._ScanSpeed, "_ScanSpeed", H_Localization.GetTextLang("sec"), HavePlus, true);
		}
		if (mass)
		{
			// A blank line separates mass and prices from the stats above. It is added even if
			// mass and both prices are zero and nothing follows it.
			intout += "\n";
			param(ref intout, T._Mass, "_Mass", string.Empty, false, true, true);
			param(ref intout, T._Price.Get(), "_PriceBuy", string.Empty, false);
			param(ref intout, T._Price_SELL.Get(), "_Price", string.Empty, false);
		}
		return intout;
	}

	/// <summary>
	/// Recomputes __Mass as the sum of item mass times count over live stacks at location 0 with a
	/// non-negative type; stacks at other locations add no mass. It then derives GRUZOPODJOMmul
	/// from the load ratio, which is mass divided by 100, over __TrumExtension.
	/// </summary>
	public static void RecalcMass()
	{
		__Mass = 0;
		
		for (int i = 0; i < Unvrs_item_Towar.Length; i++)
		{
			if (Unvrs_item_Count[i].Get() > 0 && Unvrs_item_Where[i].Get() == 0 && Unvrs_item_Towar[i].Get() >= 0)
			{
				Tovar tovar = Singleton.TowarsList.GetChild(Unvrs_item_Towar[i].Get()).GetComponent<Tovar>();
				__Mass += tovar._Mass * Unvrs_item_Count[i].Get();
			}
		}
		
		// For example, __Mass 5000 with __TrumExtension 100 gives a ratio of 0.5 and a multiplier
		// of 1.1 - 0.15 = 0.95. Any ratio up to 1/3 is capped at 1, and a ratio of exactly 1 gives
		// 0.8. Above 1 the multiplier drops straight to 0.
		float loadRatio = (float)__Mass * 0.01f / (float)__TrumExtension;
		GRUZOPODJOMmul = 1.1f - loadRatio * 0.3f;
		if (loadRatio > 1f)
		{
			GRUZOPODJOMmul = 0f;
		}
		if (GRUZOPODJOMmul > 1f)
		{
			GRUZOPODJOMmul = 1f;
		}
		// A zero multiplier also raises the overload notification, on each call made while
		// overloaded.
		if (GRUZOPODJOMmul <= 0f)
		{
			GRUZOPODJOMmul = 0f;
			H_Notify.AddNotify(H_Notify.singletone.Overload, 7f, true, "notf_overload", false, true, false);
		}
	}
}
