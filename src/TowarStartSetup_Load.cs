/*
 * Loads the player's starting inventory as item indices and counts, then deactivates its object.
 * Start publishes the instance through the static singletone. Only in dev mode does it read
 * StartInventorySetup.txt from disk, appending one entry per matched byID line to StartType and
 * StartCount; outside dev mode both arrays keep their inspector values. Parsing stops at the
 * terminator token.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TowarStartSetup_Load : MonoBehaviour {

    /// <summary>
    /// It is assigned at the top of Start, so other objects can reach the instance even after this
    /// object deactivates itself.
    /// </summary>
    public static TowarStartSetup_Load singletone;
    public Transform TovarList;
    TextAsset asset;
    string alltext = null;
    /// <summary>
    /// These are parallel arrays: StartType[k] is a TovarList child index and StartCount[k] is its
    /// amount, and both grow together.
    /// </summary>
    public int[] StartType;
    public int[] StartCount;
    
    private void Start () {

        singletone = this;

        if (H_Core.DEV_MODE)
        {
            Loot act = null;
            int Loot_count = 0;
            if (H_Core.DEV_MODE)
            {
                alltext = System.IO.File.ReadAllText("BalancingDevMode\\StartInventorySetup.txt");
                if (alltext == null)
                {
                    Debug.Log("no such balancing file");
                }
            }
            else
            {
                asset = Resources.Load("StartInventorySetup") as TextAsset;
                if (asset == null)
                {
                    Debug.Log("no such file");
                }
            }
            if ((alltext != null) | (asset != null))
            {
                string ProccessID = string.Empty;
                string[] strVals;
                if (H_Core.DEV_MODE)
                {
                    strVals = alltext.Split(new char[] { ' ', '\t', '\n' });
                }
                else
                {
                    strVals = asset.text.Split(new char[] { ' ', '\t', '\n' });
                }
                int last_add_index = -1;
                bool q_break = false;
                for (int Z = 0; Z < strVals.Length; Z++)
                {
                    switch (strVals[Z])
                    {
                        // Line form is byID <id> <count>. With the ID on child 2 and a count of 5,
                        // both arrays grow by one after any existing entries and receive 2 and 5.
                        // An unknown ID adds nothing and is logged.
                        case ("byID"):
                            {
                                int _sys = -1;
                                for (int i = 0; i < TovarList.childCount; i++)
                                {
                                    if (TovarList.GetChild(i).GetComponent<Tovar>()._ID == strVals[Z + 1])
                                    {
                                        _sys = i;
                                        break;
                                    }
                                }
                                if (_sys != -1)
                                {
                                    last_add_index = StartType.Length + 1;
                                    Array.Resize<int>(ref StartType, last_add_index);
                                    Array.Resize<int>(ref StartCount, last_add_index);
                                    StartType[last_add_index - 1] = _sys;
                                    StartCount[last_add_index - 1] = int.Parse(strVals[Z + 2]);
                                }
                                else if (H_Core.DEV_MODE)
                                {
                                    Debug.Log("StartItems\nID of towar not found\n" + strVals[Z + 1]);
                                }
                            }
                            break;                       
                        // Tokens after the terminator are ignored.
                        case ("<Конец_файла>"):
                            q_break = true;
                            break;
                    }
                    if (q_break) break;
                }
            }
        }
        gameObject.SetActive(false);
    }
}
