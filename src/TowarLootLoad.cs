/*
 * Builds Loot objects at startup from a whitespace-separated token list, read from a file on disk
 * in dev mode or from the LootLists resource otherwise. A new-entry token clones prefLoot under
 * this object, and the ID and row tokens that follow fill that clone until the next new-entry
 * token. Each row appends one slot to the Loot's four parallel arrays. Parsing stops at the
 * terminator token or the end of the text, and the object then deactivates itself.
 */
using System;
using UnityEngine;

public class TowarLootLoad : MonoBehaviour
{    
    public GameObject prefLoot;
    /// <summary>
    /// Item catalogue: a row's item is stored as the position of the first child whose Tovar._ID
    /// matches, so reordering these children changes what the stored indices point at.
    /// </summary>
    public Transform TovarList;
    TextAsset asset;
    string alltext=null;    
    
    private void Start()
    {
        // The Loot currently being filled stays null until the first new-entry token; every ID or
        // row token writes into whichever Loot was created last.
        Loot act = null;
        int Loot_count = 0;
        if(H_Core.DEV_MODE)
        {
            alltext = System.IO.File.ReadAllText("BalancingDevMode\\LootLists.txt");
            if(alltext == null)
            {
                Debug.Log("no such balancing file");
            }
        }
        else
        {
            asset = Resources.Load("LootLists") as TextAsset;        
            if (asset == null)
            {
                Debug.Log("no such file");
            }
        }
        if((alltext != null)|(asset != null))
        {
            string[] strVals;
            if (H_Core.DEV_MODE)
            {
                // Repeated separators leave empty strings, which match no case. The loop also
                // visits argument tokens, but they only do something if they equal a keyword.
                strVals = alltext.Split(new char[]{' ','\t','\n'});
            }
            else
            {
                strVals = asset.text.Split(new char[]{' ','\t','\n'});
            }         
            int additem_index;
            bool q_break = false;
            for (int Z=0; Z<strVals.Length;Z++)
            {
                switch(strVals[Z])
                {
                    case("<Добавить>"):
                        GameObject obj = Instantiate(prefLoot) as GameObject;
                        obj.name = "Loot"+Loot_count.ToString();
                        obj.transform.parent = gameObject.transform;
                        Loot_count++;
                        act = obj.GetComponent<Loot>();
                    break;
                    case("ID"):
                        act.ID = strVals[Z+1];
                    break;                
                    // These two special tokens carry three numbers and no item ID. They store -1
                    // and -2 in TowarIndex, which cannot collide with a child index because child
                    // indices start at 0.
                    case("Сундук_Пиастры"):
                    // All four arrays grow together, so slot k of each describes the same row, and
                    // new rows go after any entries the prefab already held.
                    additem_index = act.TowarIndex.Length+1;

                    Array.Resize<int>(ref act.TowarIndex, additem_index);
                    Array.Resize<int>(ref act.TowarMin, additem_index);
                    Array.Resize<int>(ref act.TowarMax, additem_index);
                    Array.Resize<int>(ref act.TowarChance, additem_index);

                    act.TowarIndex[additem_index-1] = -1;
                    act.TowarMin[additem_index-1] = int.Parse(strVals[Z+1]);                
                    act.TowarMax[additem_index-1] = int.Parse(strVals[Z+2]);
                    act.TowarChance[additem_index-1] = int.Parse(strVals[Z+3]);
                    break;
                    case("Сундук_Золото"):
                    additem_index = act.TowarIndex.Length+1;

                    Array.Resize<int>(ref act.TowarIndex, additem_index);
                    Array.Resize<int>(ref act.TowarMin, additem_index);
                    Array.Resize<int>(ref act.TowarMax, additem_index);
                    Array.Resize<int>(ref act.TowarChance, additem_index);

                    act.TowarIndex[additem_index-1] = -2;
                    act.TowarMin[additem_index-1] = int.Parse(strVals[Z+1]);
                    act.TowarMax[additem_index-1] = int.Parse(strVals[Z+2]);
                    act.TowarChance[additem_index-1] = int.Parse(strVals[Z+3]);
                    break;
                    // Row form is byID <id> <min> <max> <chance>. For example, byID <id> 1 3 50
                    // with the ID on child 4 appends index 4, min 1, max 3 and chance 50. An
                    // unmatched ID appends nothing and is logged only in dev mode.
                    case("byID"):
                    {
                        int _sys = -1;
                        for(int i = 0; i<TovarList.childCount; i++)
                        {
                            if(TovarList.GetChild(i).GetComponent<Tovar>()._ID == strVals[Z+1])
                            {
                                _sys = i;
                                break;
                            }
                        }
                        if(_sys != -1)
                        {
                            additem_index = act.TowarIndex.Length+1;

                            Array.Resize<int>(ref act.TowarIndex, additem_index);
                            Array.Resize<int>(ref act.TowarMin, additem_index);
                            Array.Resize<int>(ref act.TowarMax, additem_index);
                            Array.Resize<int>(ref act.TowarChance, additem_index);

                            act.TowarIndex[additem_index-1] = _sys;
                            act.TowarMin[additem_index-1] = int.Parse(strVals[Z+2]);                
                            act.TowarMax[additem_index-1] = int.Parse(strVals[Z+3]);
                            act.TowarChance[additem_index-1] = int.Parse(strVals[Z+4]);
                        }
                        else if(H_Core.DEV_MODE)
                        {
                            Debug.Log("LootList\nID of towar not found\n"+strVals[Z+1]);
                        }
                    }
                    break;
                    // Tokens after the terminator are ignored.
                    case("<Конец_файла>"):
                    q_break = true;
                    break;
                }
            if(q_break)break;
            }        
        }
        gameObject.SetActive(false);
    }
}
