/*
 * Builds a location from a text description split on whitespace. The text holds seven player spawn
 * points, then an object count and that many object records. Each record either spawns a prefab
 * under a fresh holder object or becomes a loot pickup, a night NPC, a quest ship or a ship
 * spawner. In dev mode the text comes from a loose file under BalancingDevMode, and otherwise from
 * Resources. All records share one token cursor, so every optional extra token must be read in the
 * same order the file writes it. After parsing, the holder is rotated and placed on the map, and
 * the spawn points are detached again.
 */
using UnityEngine;
using System.IO;

public class Location_Load : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake to the latest instance, which gives other code static access to LOAD.
	/// </summary>
	public static Location_Load singletone;
	
    /// <summary>
    /// LOAD indexes entries 0 through 6, so this array must hold at least seven transforms.
    /// </summary>
    public Transform[] PlayerSpoun;
	
    /// <summary>
    /// Spawned in place of the prefab at index 53 when DayProc is at most 6 or above 20.
    /// </summary>
    public GameObject NPC_night;
	
	/// <summary>
	/// Cloned once per LOAD to act as the parent of every spawned object and loot pickup.
	/// </summary>
	public GameObject Loca_Holder;
	
	/// <summary>
	/// Indexed directly by the prefab number read from the file. Numbers at or beyond its length
	/// spawn nothing.
	/// </summary>
	public GameObject[] Prefabs;
	
	void Awake()
	{
		singletone = this;
	}
	
	/// <summary>
	/// Holds the extra token of the last record with prefab 55, 87 or 88. It is static and never
	/// reset here, so a location without such a record leaves the previous value in place.
	/// </summary>
	public static string ReconfigCreatures = string.Empty; 
	
	public GameObject LOAD(string filename, Vector3 CoordOnMap ,float LocRotation, bool SETPLAYERSPOUN, bool INIT_AS_QUEST = false) 
	{
        GameObject LocationGameobject = null;
        
		// Raised for the whole load and cleared just before returning.
		T_Core.LocaLoad = true;
		
		string[] LoadedString = {};
			
        if (H_Core.DEV_MODE)
        {
            if (File.Exists("BalancingDevMode\\Locations\\" + filename + ".txt"))
            {
                string Content = File.ReadAllText("BalancingDevMode\\Locations\\" + filename + ".txt");
                // Tokens are split only on space, tab and newline, so a loot or configuration
                // token cannot contain those characters. Loot strings use '^' in place of spaces.
                LoadedString = Content.Split(new char[] { ' ', '\t', '\n' });
            }
            else
            {
                H_Message.ShowMessage("No Location file with name: " + filename + ".txt", "ok");
                // Creates an empty holder so the placement steps at the end still have an object
                // to move. LoadedString stays empty, so no records are parsed.
                LocationGameobject = (GameObject)Instantiate(Loca_Holder, Vector3.zero, H_math.ZeroAngle);
            }
        }
        else
        {
            TextAsset NewFile = Resources.Load("Locations/" + filename) as TextAsset;
            LoadedString = NewFile.text.Split(new char[] { ' ', '\t', '\n' });
        }
		
        if (LoadedString.Length > 0)
        {
			bool NeedSpawnNPC_night = false;
			
            LocationGameobject = (GameObject)Instantiate(Loca_Holder, Vector3.zero, H_math.ZeroAngle);

            int StringTokenIndex = 0;

            // Each spawn point uses six tokens: x, y, z, an ignored token, the Y rotation in
            // degrees, and another ignored token. That puts the object count at token 42. The
            // tokens are consumed even when SETPLAYERSPOUN is false.
            for (int i = 0;i < 7; i++)
            {
                Vector3 SpounCoord;
                // Each numeric token has H_Core.rep_it replaced by H_Core.rep_on before it is
                // parsed.
                SpounCoord.x = float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)); StringTokenIndex++;
                SpounCoord.y = float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)); StringTokenIndex++;
                SpounCoord.z = float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)); StringTokenIndex++;

                StringTokenIndex++;
                if (SETPLAYERSPOUN) PlayerSpoun[i].rotation = Quaternion.Euler(0.0f, float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)), 0.0f);
                StringTokenIndex++;
				StringTokenIndex++;
				if (SETPLAYERSPOUN) PlayerSpoun[i].position = SpounCoord;
                // Parenting to the holder lets the final rotation and placement of the location
                // carry the spawn points along with it.
                if (SETPLAYERSPOUN) PlayerSpoun[i].parent = LocationGameobject.transform;
            }

            // The object count follows the 42 spawn tokens. A count of zero leaves only the empty
            // holder.
            int NumberOfObjects = int.Parse(LoadedString[StringTokenIndex]); StringTokenIndex++;
            
			int WaterQualitySelector = 0;
			
			// Each record has ten tokens: the prefab index, position xyz, Euler rotation xyz and
			// scale xyz. Prefabs 82, 55, 87, 88, 100 and 101 add one extra token when their index
			// lies within Prefabs.
			for (int i = 0; i < NumberOfObjects; i++)
            {
                int PrefabIndex = int.Parse(LoadedString[StringTokenIndex]); StringTokenIndex++;

                Vector3 ObjectPosition = new Vector3(float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                     float.Parse(LoadedString[StringTokenIndex + 1].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                     float.Parse(LoadedString[StringTokenIndex + 2].Replace(H_Core.rep_it, H_Core.rep_on))); StringTokenIndex += 3;

                float RotX = float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)); StringTokenIndex++;
                float RotY = float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)); StringTokenIndex++;
                float RotZ = float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)); StringTokenIndex++;
                Quaternion ObjectRotation = Quaternion.Euler(RotX, RotY, RotZ);

                // Indices 78 to 80 set ColossusAttack.AttackCount to 4 outside the tutorial. The
                // index is then pushed past the end of Prefabs, so the record's scale is still
                // read but nothing is spawned.
                if (PrefabIndex == 78 || PrefabIndex == 79 || PrefabIndex == 80)
                {
                    if (!TUT.TUT_enabled)
                    {
						ColossusAttack.AttackCount = 4;
					}
                    
                    PrefabIndex = (Prefabs.Length + 100);
                }

                Vector3 ObjectScale = new Vector3(float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                  float.Parse(LoadedString[StringTokenIndex + 1].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                  float.Parse(LoadedString[StringTokenIndex + 2].Replace(H_Core.rep_it, H_Core.rep_on))); StringTokenIndex += 3;

                if (PrefabIndex < Prefabs.Length)
                {
                    // Prefab 82 spawns no object itself. Its extra token, with '^' standing for
                    // spaces, describes a possible loot pickup at the record's position.
                    if (PrefabIndex == 82)
                    {
                        //Загрузка и спаун лута.
                        string TmpStr = LoadedString[StringTokenIndex].Replace('^',' ');  StringTokenIndex++;
                        
                        string[] LootStr = TmpStr.Split(new char[] { ' ', '\t' });
                        
                        // The chest format is kind, minimum, maximum and chance percent. For
                        // example, kind^10^50^30 gives a 30 percent chance (Random.Range(0, 100) <
                        // 30) of a pickup of 10 to 49, because integer Random.Range excludes its
                        // upper bound.
                        if (LootStr[0] == "Сундук_Пиастры")
                        {
                            if (Random.Range(0, 100) < int.Parse(LootStr[3]))
                            {
                                // This chest kind passes item index -1 and the next kind passes
                                // -2, while byID records pass the list position they found.
                                T_Core.MySelf.Put_PickUp(ObjectPosition,
                                                         -1,
                                                         Random.Range(int.Parse(LootStr[1].Replace(H_Core.rep_it, H_Core.rep_on)), int.Parse(LootStr[2].Replace(H_Core.rep_it, H_Core.rep_on))),
                                                         false,
                                                         LocationGameobject.transform);
                            }
                        }
                        else
                        if (LootStr[0] == "Сундук_Золото")
                        {
                            if (Random.Range(0, 100) < int.Parse(LootStr[3]))
                            {
                                T_Core.MySelf.Put_PickUp(ObjectPosition,
                                                         -2,
                                                         Random.Range(int.Parse(LootStr[1].Replace(H_Core.rep_it, H_Core.rep_on)), int.Parse(LootStr[2].Replace(H_Core.rep_it, H_Core.rep_on))),
                                                         false,
                                                         LocationGameobject.transform);
                            }
                        }
                        else
                        if (LootStr[0] == "byID")
                        {
                            // The byID format is kind, item ID, minimum, maximum and chance. The
                            // ID is matched against the Tovar components under ConfigPanel's
                            // TowarsList, and the first match's child position becomes the item
                            // index. An ID with no match spawns nothing.
                            int FindIndex = -1;
                            for (int q = 0; q < ConfigPanel.Singleton.TowarsList.childCount; q++)
                            {
                                Tovar TmpTovar = ConfigPanel.Singleton.TowarsList.GetChild(q).GetComponent<Tovar>();
                                if (TmpTovar._ID == LootStr[1])
                                {
                                    FindIndex = q;
                                    break;
                                }
                            }
                            
                            if (FindIndex > -1)
                            {
                                if (Random.Range(0, 100) < int.Parse(LootStr[4]))
                                {
                                    T_Core.MySelf.Put_PickUp(ObjectPosition,
                                                             FindIndex,
                                                             Random.Range(int.Parse(LootStr[2]), int.Parse(LootStr[3])),
                                                             false,
                                                             LocationGameobject.transform);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Hostile creature records carry one configuration token. It is stored in
                        // the static field, not applied here.
                        if (PrefabIndex == 55 || PrefabIndex == 88 || PrefabIndex == 87)
                        {
                            //Конфигурация враждебных NPC
                            ReconfigCreatures = LoadedString[StringTokenIndex]; StringTokenIndex++;
                        }
                        
                        bool CanLoadObj = true;

                        // One counter thins all four water prefabs together. With WaterQuality
                        // nonzero it runs 1, 0, 1, 0, so the first, third and fifth water objects
                        // load. With zero it runs 1, 2, 0, 1, 2, so only the second of every three
                        // loads.
                        if (PrefabIndex == 32 || PrefabIndex == 33 || PrefabIndex == 56 || PrefabIndex == 57)
                        {
                            if (H_input.WaterQuality != 0)
                            {
                                WaterQualitySelector++;

                                if (WaterQualitySelector == 2) WaterQualitySelector = 0;

                                CanLoadObj = WaterQualitySelector == 1;
                            }
                            else
                            {
                                WaterQualitySelector++;

                                if (WaterQualitySelector == 3) WaterQualitySelector = 0;

                                CanLoadObj = WaterQualitySelector == 2;
                            }
                        }

                        if (CanLoadObj)
                        {
                            GameObject LoadedObj;
                            // At night, prefab 53 becomes NPC_night. Either variant then goes
                            // through the prefab 53 branch further down.
                            if (PrefabIndex == 53)
                            {
                                if (NewGlobalMap.DayProc <= 6 || NewGlobalMap.DayProc > 20)
                                {
                                    LoadedObj = (GameObject)Instantiate(NPC_night, ObjectPosition, ObjectRotation);
                                    LoadedObj.transform.localScale = ObjectScale;
                                }
                                else
                                {
                                    LoadedObj = (GameObject)Instantiate(Prefabs[PrefabIndex], ObjectPosition, ObjectRotation);
                                    LoadedObj.transform.localScale = ObjectScale;
                                }
                            }
                            else
                            {
                                LoadedObj = (GameObject)Instantiate(Prefabs[PrefabIndex], ObjectPosition, ObjectRotation);
                                LoadedObj.transform.localScale = ObjectScale;
                            }
                            
							// Quest setup flags the Ship component. Prefab 87 keeps it on its
							// fourth child and the others keep it on the root. Prefab 53 is not in
							// this list, so it always reaches the next branch.
							if (INIT_AS_QUEST && (PrefabIndex == 55 || PrefabIndex == 88 || PrefabIndex == 87 || (PrefabIndex >= 58 && PrefabIndex <= 65)))
                            {
                                if (PrefabIndex == 87)
                                {
                                    LoadedObj.transform.GetChild(3).GetComponent<Ship>().IsQwest = true;
                                }
                                else
                                {
                                    LoadedObj.GetComponent<Ship>().IsQwest = true;
                                }

                            }
                            else
                            if (PrefabIndex == 53)
                            {
                                // Both the day and night variants are lifted slightly and
                                // deactivated, and the flag triggers a second pass over the spawn
                                // points.
                                LoadedObj.transform.position += new Vector3(0.0f, 0.007f, 0.0f);
                                LoadedObj.SetActive(false);
                                NeedSpawnNPC_night = true;
                            }
                            
                            LoadedObj.transform.parent = LocationGameobject.transform;
                            
                            // Ship spawners read their ship ID only after they are spawned. They
                            // are never water prefabs, so CanLoadObj is true for them and the
                            // token is always consumed.
                            if (PrefabIndex == 100 || PrefabIndex == 101)
                            {
                                LoadedObj.GetComponent<ShipSpoun>().ShipID = LoadedString[StringTokenIndex]; StringTokenIndex++;
                            }
                            
                        }
                    }
                }
            }
			
            if (NeedSpawnNPC_night)
            {
                // Rereads the 42 spawn tokens from the start and applies them with no check of
                // SETPLAYERSPOUN, so the spawn points are set whenever a prefab 53 record was
                // loaded.
                StringTokenIndex = 0;
                for (int i = 0; i < 7; i++)
                {
                    Vector3 SpounCoord;
                    SpounCoord.x = float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)); StringTokenIndex++;
                    SpounCoord.y = float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)); StringTokenIndex++;
                    SpounCoord.z = float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)); StringTokenIndex++;
                    StringTokenIndex++;
                    PlayerSpoun[i].rotation = Quaternion.Euler(0.0f, float.Parse(LoadedString[StringTokenIndex].Replace(H_Core.rep_it, H_Core.rep_on)), 0.0f);
                    StringTokenIndex++;
                    StringTokenIndex++;
                    PlayerSpoun[i].position = SpounCoord;
                    PlayerSpoun[i].parent = LocationGameobject.transform;
                }
            }
        }
		
		// Rotation is applied before position. Any spawn points parented above move with both
		// steps.
		LocationGameobject.transform.rotation = Quaternion.Euler(0.0f, LocRotation, 0.0f);
		
		CoordOnMap.y = 0.0f;
		
		// Only the horizontal map coordinate counts: CoordOnMap (3, 9, 7) places the holder at (3,
		// 0, 7) times SCALE_COORD minus OFFSET.
		LocationGameobject.transform.position = CoordOnMap * NewGlobalMap.SCALE_COORD - NewGlobalMap.OFFSET;

		// Detaching keeps each spawn point's world pose, so it stays where the placement put it
		// but is no longer a child of the holder.
		for (int i = 0; i < 7; i++)PlayerSpoun[i].parent = null;
		
		T_Core.LocaLoad = false;
        
		return LocationGameobject;
	}
}
