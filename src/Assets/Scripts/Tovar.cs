/*
 * Holds the definition of one item: its identity, mass, type, prices, icon data, and the ship and
 * combat stats it provides. The flags computed from _Type group item types into officers,
 * decorations and icons that need rotating.
 */
using UnityEngine;

public class Tovar : MonoBehaviour {
	
	public string	_ID;
	public int		_SysIndex = 0;
	public int	_Mass;
	public int	_UnvrsalSysIndex;
	public bool _CantThrowAway;
	public bool _LostOnDefeat;
	
	public int	_IconID;
	public string	_IconID_filename;
	public Tovar	GetIconHere;
	
	public Sprite spriteIcon;
	
	public WWW	www;
	public bool	IconLoaded;
	
	/// <summary>
	/// Officer items are those with any of the three Officer_ slot types.
	/// </summary>
	public bool IsOfficer	{get{return _Type==AWE_global.SlotType.Officer_Parus || _Type==AWE_global.SlotType.Officer_Abordage || _Type==AWE_global.SlotType.Officer_Canon;}}
	/// <summary>
	/// Decoration covers flags, herbs, hull color and the five decor_ slot types.
	/// </summary>
	public bool IsDecor	{get{return _Type==AWE_global.SlotType.Flag || _Type==AWE_global.SlotType.Herb||_Type==AWE_global.SlotType.decor_nose||_Type==AWE_global.SlotType.Case_color||_Type==AWE_global.SlotType.decor_aura||_Type==AWE_global.SlotType.decor_bort||_Type==AWE_global.SlotType.decor_patch||_Type==AWE_global.SlotType.decor_water;}}
	/// <summary>
	/// Only Flag and Fraction icons are marked as needing rotation.
	/// </summary>
	public bool NeedRotateIcon	{get{return _Type==AWE_global.SlotType.Flag||_Type==AWE_global.SlotType.Fraction;}}
	
	public string	_Desc;
	public AWE_global.SlotType	_Type;
	
	public int _PerkSlotCategory;
	
	public int	_LootSearching;
	public int	_TeamMAX;
	public int	_TeamXP;
	public int	_SlotParus = 0;
	public int	_SlotCase;
	public int	_SlotCanon;
	
	public int	_PrecissionOnUs;
	public int	_TrumExtension;
	
	public	int	_Speed;
	public	int	_Maneur;
	public	int	_ParusOpening;
	
	public 	int_z	_Price;
	public 	int_z	_Price_SELL;
	public 	int_z	_Price_Premium;
	/// <summary>
	/// The count array starts empty, while _Price_TOW and _Price_TOW_PostEncode start null until
	/// they are assigned.
	/// </summary>
	public	int_z[]	_Price_TOW_cnt = new int_z[0];
	public	Tovar[]	_Price_TOW;
	public	string[]	_Price_TOW_PostEncode;
	
	public	int	_ArtefEnergyCost;
	public	int	_ArtefMagicMax;
	public	int	_ArtefMagicPow;
	public	int	_ArtefCulldown;
	
	public	int	_CaseHP;
	public	int	_ParuHP = 0;
	public	int	_TeamHP;
	
	public	int	_ReqEffect_pars;
	public	int	_ReqEffect_case;
	
	public	int	_Def_pars;
	public	int	_Def_team;
	public	int	_Def_case;
	
	public	int	_RepairCase;
	public	int	_RepairPars;
	
	public	int	_AbordReload;
	public	int	_AbordDamage_min;
	public	int	_AbordDamage_max;
	
	public	int	_distance;
	public	int	_damage_TYPE;
	public	int	_damage_case;
	public	int	_damage_parus;
	public	int	_damage_team;
	
	public	int	_CanonsShootCount;
	public	int	_ShootZone_Wide;
	public	int	_Precision;
	public	int	_ShootZone_PrecisTime;
	public	int	_ReloadSpeed;
	
	public	int	_Rotate_limit;
	public	int	_Rotate_speed;	
	public	int	_Zoom;
	public	int	_ScanSpeed;
	public	string	_ScanPARAMS;
}
