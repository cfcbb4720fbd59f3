using UnityEngine;

public class ShipParams : MonoBehaviour
{
    
    public int MyArrayNumber;// индекс в ShipLoaded.AI_ShipList_Active, если не load; отрицательный - индекс в ShipListLoader;

    public string ID;
    public string NameLang;
    public int XP_and_POP;

    //ВИЗУАЛ
    public int CaseIndex;
    public int CaseDecor;
    public int CaseColor;
    public int Herb;
    public int dcr_nose = -1;//носовая фигура
    public int dcr_bort = -1;//доп на борту
    public int dcr_watr = -1;//эффект от воды
    public int dcr_aura = -1;//аура
    public int dcr_ptch = -1;//шлейф сзади

    public Loot ShipLoot;

    //БАЗОВЫЕЕ ПАРАМЕТРЫ ТИПА КОРАБЛЯ
    public int _PrecissionOnUs = 100;
    public int Fraction = -1;
    public int Base_Speed ;
	public int Base_Parus_Open ;
	public int Base_Maneur ;
	public int Base_Reload ;
	public int Base_Precission ;
	public int Base_Width ;
	/// <summary>
	/// Used when the file gives no HP value for a ship.
	/// </summary>
	public int Base_MaxHP_Case = 10;
	public int Base_MaxHP_Paru = 10;
	public int Base_MaxHP_Team = 10;
	public int Base_Shoot_count ;
	public int Base_Abord_min ;
	public int Base_Abord_max ;
	public int Base_Abord_rel ;
	public int Base_Range ;
	public int Base_DefCase;
	public int Base_DefTeam;
	public int Base_DefParu;
	public Tovar Amunition_case;
	public Tovar Amunition_paru;
	public Tovar Amunition_team;
    /// <summary>
    /// Fixed at four slots; the loader fills at most four of them.
    /// </summary>
    public Tovar[] ArtefactOnBoard = new Tovar[4];
}
