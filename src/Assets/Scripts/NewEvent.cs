using UnityEngine;



/// <summary>
/// Serializable so Unity stores each CMD inline in a NewEvent's SCR array and shows it in the
/// inspector.
/// </summary>
[System.Serializable]
public class CMD {
	public bool IF = false; public bool WAIT = false; public bool PassThisIF;
	public bool DO=false;
	public int cmd;
	public string param_strLOC;
	/// <summary>
	/// The parameter arrays start empty rather than null, so a CMD built with new can be looped
	/// over without null checks.
	/// </summary>
	public string[] param_str = new string[0];
	public float[] param_flo = new float[0];
	public Vector3[] param_vec3 = new Vector3[0];
	public bool[] param_bool = new bool[0];
	public int[] param_int = new int[0];
	public int_z param_int_save;
	public int BasicPriceSave=0;
	public int_z param_journ_save;
	// храним состав кораблей в веде массива из int  бит за бит 
	public ShipParams[] param_ship = new ShipParams[0];
	public int[] param_ship_team = new int[0];  // состав кораблей каждого игрока из двенадцати
	public Loot[] param_loot = new Loot[0];  
	public Tovar[] param_tovar = new Tovar[0];  
	public GameObject visualComponent = null;  	//Позиция ровно где стоит игрок в редакторе
	public GameObject microLocation=null;// позиция корабля ровно там наший
	public NewEvent[] param_event = new NewEvent[0];
}

public class NewEvent : MonoBehaviour {
	
	public bool StartEnablingByDefault = false;
	public bool Answer_FORVARD = false;
	public bool Answer_BACK = false;
		
	public string ID;
	public string NAME;
	
	public int_z ENABLE; // что бы не потерять значение надо инвертировать Enable

	public bool IS_LEGEND;
	public bool HAVE_QWEST = false;
	public int_z DaysTo_Block;
	public int_z DaysTo_Unblock;
	public bool NewQwestInJournal;

	public int SaveIndex = -1; // копия текущего EXE для save
	public int SET_EXE = -1;
	public bool ShowOnMap = true;
	
	public int_z EXE;
	public int debug_EXE;


	public CMD[] SCR;
	public GameObject loadedLocation=null;
}
