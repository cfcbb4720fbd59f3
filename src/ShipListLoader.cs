/*
 * Builds ship configurations from a whitespace-separated balancing text, read from a file under
 * BalancingDevMode in dev mode or from a Resources text asset otherwise, and turns it into
 * ShipParams children of this object. A record marker either instantiates a new prefab copy or
 * clones the previous record. Each key that follows writes the next token (two for boarding
 * damage) into that current record, resolving loot, ammunition and artefact IDs by searching the
 * loot table and TovarList children. Parsing stops at the end-of-file marker or the end of the
 * tokens, after which this object deactivates itself along with the configs beneath it.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class ShipListLoader : MonoBehaviour
{
	/// <summary>
	/// Static handle set in Awake, so other code can reach this loader once it has woken.
	/// </summary>
	public static ShipListLoader SingletoneEnemy;
	public GameObject prefShip;
	public Transform TovarList;
	public string Filename;
	TextAsset asset;
	string alltext;
    static Dictionary<string, int> vv;

	void Awake()
	{
		SingletoneEnemy = this;
	}

	void Start()
	{
		ShipParams I = null;

		int counter = 0;

		if(H_Core.DEV_MODE)
		{
			alltext = System.IO.File.ReadAllText("BalancingDevMode\\" + Filename + ".txt");

			if(alltext == null)
				Debug.Log("no such balancing file");
		}
		else
		{
			asset = Resources.Load(Filename) as TextAsset;

			if(asset == null)
				Debug.Log("no such file");
		}

		if(alltext != null || asset != null)
		{
			string[] strArray;

			if(H_Core.DEV_MODE)
			{
				// Splitting on space, tab and newline means consecutive separators leave empty
				// tokens, which match no case and are passed over.
				strArray = alltext.Split(new char[]{' ', '\t', '\n'});
			}
			else
			{
				strArray = asset.text.Split(new char[]{' ', '\t', '\n'});
			}
			bool mission_fin = false;

			int i_art = 0;
			int i_weap = 0;

			int copys = 0;

			for(int i=0; i<strArray.Length; i++)
			{
				
				// Property keys write into the current record I, which only the two record markers
				// assign, so the text must open with one of them before any key.
				switch(strArray[i])
				{
					case "<Добавить>":
					{
						i_art = 0;
						i_weap = 0;

						GameObject ship_I = (GameObject)Instantiate(prefShip);
						ship_I.name = "ShipConf"+counter.ToString();
						ship_I.transform.parent = transform;
						counter++;

						I = ship_I.GetComponent<ShipParams>();

						// copys and counter rise together, so the first record is ShipConf0 with
						// MyArrayNumber -1 and the second is ShipConf1 with -2.
						copys++;
						I.MyArrayNumber = -copys;
						// Default precision-on-us for a new record, overwritten if the record has
						// a Меткость_по_нам key.
						I._PrecissionOnUs = 100;

						break;
					}
					case "ID":
					I.ID = strArray[i+1];
					break;
					case "Название":
					I.NameLang = strArray[i+1];
					break;
					case "Корпус":
					// The file counts hulls from 1 and the index counts from 0, so Корпус 3 gives
					// CaseIndex 2.
					I.CaseIndex = int.Parse(strArray[i+1]) -1;
					break;
					case "Декор_корпуса":
					I.CaseDecor = int.Parse(strArray[i+1]);
					break;
					case "Раскраска":
					I.CaseColor = int.Parse(strArray[i+1]);
					break;
					case "Декор_нос":
					I.dcr_nose = int.Parse(strArray[i+1]);
					break;
					case "Декор_борт":
					I.dcr_bort = int.Parse(strArray[i+1]);
					break;
					case "Декор_аура":
					I.dcr_aura = int.Parse(strArray[i+1]);
					break;
					case "Декор_вода":
					I.dcr_watr = int.Parse(strArray[i+1]);
					break;
					case "Декор_шлейф":
					I.dcr_ptch = int.Parse(strArray[i+1]);
					break;
					case "Меткость_по_нам":
					I._PrecissionOnUs = int.Parse(strArray[i+1]);
					break;
					case "Фракция":
					I.Fraction = T_Core.ParseFraction(strArray[i+1]);
					break;
					case "Герб":
					I.Herb = int.Parse(strArray[i+1]);
					break;
					case "Лут":
					{
						// If no loot child has the ID, ShipLoot keeps whatever it held before.
						for(int j=0; j<T_Core.MySelf.LootTable.childCount; j++)
						{
							if(T_Core.MySelf.LootTable.GetChild(j).GetComponent<Loot>().ID == strArray[i+1])
							{
								I.ShipLoot = T_Core.MySelf.LootTable.GetChild(j).GetComponent<Loot>();
								break;
							}
						}
						break;
					}
					case "Скорость":
					I.Base_Speed = int.Parse(strArray[i+1]);
					break;
				case "Скорость_открытия_парусов":
					I.Base_Parus_Open = int.Parse(strArray[i + 1]);
					break;
				case "Маневренность":
					I.Base_Maneur = int.Parse(strArray[i+1]);
					break;
					case "Перезаряд":
					I.Base_Reload = int.Parse(strArray[i+1]);
					break;
					case "Меткость_ИИ":
					I.Base_Precission = int.Parse(strArray[i+1]);
					break;
					case "Ширина_зоны_атаки_ИИ":
					I.Base_Width = int.Parse(strArray[i+1]);
					break;
					case "Опыт_и_известность":
					I.XP_and_POP = int.Parse(strArray[i+1]);
					break;
					case "Количество_выстрелов":
					I.Base_Shoot_count = int.Parse(strArray[i+1]);
					break;
					case "Абордаж_урон":
					I.Base_Abord_min = int.Parse(strArray[i+1]);
					I.Base_Abord_max = int.Parse(strArray[i+2]);
					break;
					case "Абордаж_перезаряд":
					I.Base_Abord_rel = int.Parse(strArray[i+1]);
					break;
					case "Дальность":
					I.Base_Range = int.Parse(strArray[i+1]);
					break;
					case "Броня_корпус":
					I.Base_DefCase = int.Parse(strArray[i+1]);
					break;
					case "Броня_команда":
					I.Base_DefTeam = int.Parse(strArray[i+1]);
					break;
					case "Броня_парус":
					I.Base_DefParu = int.Parse(strArray[i+1]);
					break;
					case "Корпус_HP":
					I.Base_MaxHP_Case = int.Parse(strArray[i+1]);
					break;
				case "Парус_HP":
					I.Base_MaxHP_Paru = int.Parse(strArray[i + 1]);
					break;
				case "Команда_HP":
					I.Base_MaxHP_Team = int.Parse(strArray[i + 1]);
					break;
				case "Артефакт":
					{
						// Only four artefact slots exist. An ID not found in TovarList does not
						// use up a slot, and keys past the fourth are dropped.
						if (i_art != 4)
						{
							for (int j = 0; j < TovarList.childCount; j++)
							{
								if (TovarList.GetChild(j).GetComponent<Tovar>()._ID == strArray[i + 1])
								{
									I.ArtefactOnBoard[i_art] = TovarList.GetChild(j).GetComponent<Tovar>();
									i_art++;
									break;
								}
							}
						}
						break;
					}
					
					case "Ядра_корпус":
					{
						for(int j=0; j<TovarList.childCount; j++)
						{
							if(TovarList.GetChild(j).GetComponent<Tovar>()._ID == strArray[i+1])
							{
								I.Amunition_case = TovarList.GetChild(j).GetComponent<Tovar>();
								break;
							}
						}
						break;
					}
					case "Ядра_парус":
					{
						for(int j=0; j<TovarList.childCount; j++)
						{
							if(TovarList.GetChild(j).GetComponent<Tovar>()._ID == strArray[i+1])
							{
								I.Amunition_paru = TovarList.GetChild(j).GetComponent<Tovar>();
								break;
							}
						}
						break;
					}
					case "Ядра_команда":
					{
						for(int j=0; j<TovarList.childCount; j++)
						{
							if(TovarList.GetChild(j).GetComponent<Tovar>()._ID == strArray[i+1])
							{
								I.Amunition_team = TovarList.GetChild(j).GetComponent<Tovar>();
								break;
							}
						}
						break;
					}
					case "<Копировать_предыдущий>":
					{
						i_art = 0;

						// The clone starts with every field of the previous record, including its
						// _PrecissionOnUs, so only the keys that follow need to differ. Artefacts
						// are the exception and are cleared, along with i_art.
						GameObject ship_I = (GameObject)Instantiate(I.gameObject);
						ship_I.name = "ShipConf"+counter.ToString();
						ship_I.transform.parent = transform;
						counter++;

						I = ship_I.GetComponent<ShipParams>();

						I.ArtefactOnBoard[0] = null;
						I.ArtefactOnBoard[1] = null;
						I.ArtefactOnBoard[2] = null;
						I.ArtefactOnBoard[3] = null;
						
						copys++;
						I.MyArrayNumber = -copys;

						break;
					}
					case "<Конец_файла>":
					mission_fin = true;
					break;
				}
				if(mission_fin)break;
			}
		}

		gameObject.SetActive(false);
	}
	
	
}
