/*
 * Reads an event script of whitespace-separated words and builds NewEvent objects on the global
 * map, each with an SCR array of CMD commands that carry typed parameter arrays. The text comes
 * from a file on disk in dev mode and from a Resources TextAsset otherwise. A single pass over the
 * words acts on keywords: NEW_EVNT creates an event and appends it to
 * Events.Singletone.NewEventsList, and later keywords add commands or parameters to that newest
 * event through local helpers that grow arrays by one. The shared counters index and indexPrm link
 * each keyword to the helpers, and some commands also spawn hidden map markers or area circles. A
 * second pass then resolves the event IDs named by IF_DISABLE into event references.
 */
using UnityEngine;
using UnityEngine.UI;

public class New_Event_Loader : MonoBehaviour
{
    /// <summary>
    /// Set in Start before the script is loaded, so it stays null until this component's Start has
    /// run.
    /// </summary>
    public static New_Event_Loader singletone = null;

    /// <summary>
    /// Parent whose children carry Tovar components. Goods keywords match a child by its _ID, and
    /// for reward and gather commands the child's position under this parent becomes the stored
    /// resource index.
    /// </summary>
    public Transform TovarList;
    /// <summary>
    /// Cloned once per NEW_EVNT keyword. The clone must carry a NewEvent component, because its
    /// fields are filled in straight after instantiation.
    /// </summary>
    public GameObject Event_HOLDER;
    /// <summary>
    /// Marker cloned for the fight, visit, town and fort commands. It must have PointOnMap and
    /// SpriteRenderer components and at least one child for the faction flag. WAIT_RUN_FORT also
    /// reads a third child.
    /// </summary>
    public GameObject Event_Point_Prefab;
    /// <summary>
    /// Circle cloned for the area commands. IF_LEAVE_AREA tints it through its SpriteRenderer, so
    /// the prefab needs that component.
    /// </summary>
    public GameObject Event_Radial_Prefab;
    /// <summary>
    /// Marker sprites picked by the type token. The parser reads slots 0 to 10, so the array needs
    /// at least eleven entries.
    /// </summary>
    public Sprite[] Points_View_List;
    public Sprite[] Points_View_Small;
    /// <summary>
    /// Running counter that goes into each event object's name. It is static and never reset here,
    /// so the numbers keep rising across loads.
    /// </summary>
    public static int EveIDFill = 0;

    /// <summary>
    /// Parent whose children carry Loot components. A ship line's "loot:" argument is matched
    /// against their ID.
    /// </summary>
    public Transform LootList;
    public Transform ShipEnemyList;

    /// <summary>
    /// Newest event. Every keyword except NEW_EVNT writes into it, so a script must start with
    /// NEW_EVNT before any other recognised keyword.
    /// </summary>
    public NewEvent lastCreated = null;

    /// <summary>
    /// Holds the loaded resource when not in dev mode. In dev mode alltext holds the raw file text
    /// instead, so only one of the two is set on a successful load.
    /// </summary>
    private TextAsset asset;
    private string alltext;

    /// <summary>
    /// Parses the named script and appends the events it describes to
    /// Events.Singletone.NewEventsList. Nothing is returned. The events, their commands and any map
    /// markers are created as side effects. Events that are already in the list stay there and can
    /// be referenced by the new ones.
    /// </summary>
    public void LoadEventFile(string Filename)
    {
        // Both sources are cleared so that text from a previous call cannot be parsed again when
        // this load fails.
        alltext = null;
        asset = null;

        if (H_Core.DEV_MODE)
        {
            // The path is relative to the process working directory, uses a backslash separator
            // and adds ".txt" to the given name.
            alltext = System.IO.File.ReadAllText("BalancingDevMode\\" + Filename + ".txt");
            if (alltext == null)
            {
                Debug.Log("no such balancing file");
            }
        }
        else
        {
            // Resources.Load takes the name without an extension. The "as" cast also yields null
            // when the resource exists but is not a TextAsset, and in either case the message
            // below is logged.
            asset = Resources.Load(Filename) as TextAsset;
            if (asset == null)
            {
                Debug.Log("no such file");
            }
        }
        Debug.Log("parse");
        // Parsing only runs when one of the two sources was found. Otherwise the call only logs
        // messages.
        if (alltext != null || asset != null)
        {
            string[] words;
            if (H_Core.DEV_MODE)
            {
                // Repeated separators produce empty words, which match no case and are skipped. A
                // carriage return is not in the separator set, so it stays attached to the word
                // before it.
                words = alltext.Split(new char[] { ' ', '\t', '\n' });
            }
            else
            {
                words = asset.text.Split(new char[] { ' ', '\t', '\n' });
            }

            // Position in lastCreated.SCR of the command being filled. E_Core_AddCMD sets it, and
            // NEW_EVNT briefly reuses it for the list position, so a command keyword must come
            // before its parameter keywords.
            int index = 0;
            // Every helper sets this to the slot it just wrote. Code right after a helper call
            // reads it to clamp or check the value that was just added.
            int indexPrm = 0;
            // Set by the end marker. The check after the switch then leaves the loop, and every
            // later word is ignored.
            bool BREACK_LOAD = false;

            // Resource code for reward and gather commands. The value -100 means not found, -2
            // means piastr, -1 means gold, and 0 or more is a child index in TovarList.
            int ResRev = -100;
            // Numbers the reward commands that follow a WAIT_ACCEPT. For example, WAIT_ACCEPT
            // followed by two DO_REVARD lines stores 0 and then 1 as the third int of each reward.
            int baff = 0;
            // Keywords read their arguments at fixed offsets such as i+1 and i+2, and the loop
            // still visits those argument words afterwards. An argument that happens to spell a
            // keyword would therefore be acted on as one.
            for (int i = 0; i < words.Length; i++)
            {
                switch (words[i])
                {
                    case "NEW_EVNT":
                        GameObject EventObj = Instantiate(Event_HOLDER);
                        // For example, with EveIDFill at 3 and the ID "X", the object is named
                        // "NE3=X". WAIT_RUN_TOWN later searches this name for substrings.
                        EventObj.name = "NE" + EveIDFill.ToString() + "=" + words[i + 1];
                        EventObj.transform.parent = NewGlobalMap.singletone.transform;
                        // The event object sits at the map's origin with a fixed local depth.
                        EventObj.transform.localPosition = new Vector3(0f, 0f, 3.743271f);
                        EveIDFill += 1;

                        lastCreated = EventObj.GetComponent<NewEvent>();

                        lastCreated.ID = words[i + 1];

                        lastCreated.IS_LEGEND = false;
                        lastCreated.NAME = lastCreated.ID;
                        // The counter starts at zero, and debug_EXE mirrors its value at creation.
                        lastCreated.EXE = new int_z(0);
                        lastCreated.debug_EXE = lastCreated.EXE.Get();


                        // The event starts with no commands. E_Core_AddCMD grows this array one
                        // command at a time.
                        lastCreated.SCR = new CMD[0]; //clear massive events

                        // Both day counters start at zero for every new event.
                        lastCreated.DaysTo_Block = new int_z(0);
                        lastCreated.DaysTo_Unblock = new int_z(0);

                        // The global list grows by one and the new event is stored last. Lookups
                        // by ID can therefore find only the events created before the current
                        // word.
                        index = Events.Singletone.NewEventsList.Length;
                        System.Array.Resize(ref Events.Singletone.NewEventsList, index + 1);
                        Events.Singletone.NewEventsList[index] = lastCreated;
                        break;
                    // This sets both the live flag and the default. If neither enabled nor
                    // disabled appears, ENABLE keeps whatever the holder prefab provided.
                    case "enabled":
                        lastCreated.ENABLE = new int_z(1);
                        lastCreated.StartEnablingByDefault = true;
                        break;
                    case "disabled":
                        lastCreated.ENABLE = new int_z(0);
                        lastCreated.StartEnablingByDefault = false;
                        break;
                    // The cheat check reads ENABLE as it stands at this word. An enabled or
                    // disabled keyword placed later in the file overrides it.
                    case "isLegend":
                        lastCreated.IS_LEGEND = true;
                        if (H_Core.CHEATS)
                        {
                            //force open quest event
                            if (lastCreated.ENABLE.Get() == 0)
                            {
                                lastCreated.ENABLE.Set(1);
                            }
                        }
                        break;
                    case "isQuest":
                        lastCreated.HAVE_QWEST = true;
                        break;
                    // The name is a single word, because spaces split words, and it replaces the
                    // default of using the ID.
                    case "CUSTOM_NAME":
                        lastCreated.NAME = words[i + 1];
                        break;
                    // Adds command code 1 with the WAIT flag and one int. Under cheats that int is
                    // capped, so "WAIT 30" is stored as 12 and "WAIT 5" stays 5.
                    case "WAIT":
                        E_Core_AddCMD(1);
                        lastCreated.SCR[index].WAIT = true;
                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        if (H_Core.CHEATS)
                        {
                            // indexPrm still points at the int that E_Core_AddIntParam just
                            // appended, so only this new value is capped.
                            if (lastCreated.SCR[index].param_int[indexPrm] > 12)
                            {
                                lastCreated.SCR[index].param_int[indexPrm] = 12;
                            }
                        }
                        // Per-command progress counter, starting at zero.
                        lastCreated.SCR[index].param_int_save = new int_z(0);
                        break;
                    // Uses the same command code 1 as WAIT and the same cheat cap, but sets the IF
                    // flag instead of WAIT.
                    case "IF_WAIT":
                        E_Core_AddCMD(1);
                        lastCreated.SCR[index].IF = true;

                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        if (H_Core.CHEATS)
                        {
                            if (lastCreated.SCR[index].param_int[indexPrm] > 12)
                            {
                                lastCreated.SCR[index].param_int[indexPrm] = 12;
                            }
                        }
                        lastCreated.SCR[index].param_int_save = new int_z(0);
                        break;
                    // Adds command code 77 with both the WAIT and IF flags. It stores four ints,
                    // and the fourth is raised by 100. For example, "1 2 3 4" is stored as 1, 2,
                    // 3, 104.
                    case "WAITIF_NEW_FIGHT":
                        E_Core_AddCMD(77);
                        lastCreated.SCR[index].WAIT = true;
                        lastCreated.SCR[index].IF = true;
                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        E_Core_AddIntParam(int.Parse(words[i + 2]));
                        E_Core_AddIntParam(int.Parse(words[i + 3]));
                        E_Core_AddIntParam(int.Parse(words[i + 4]) + 100);

                        // aft is the offset of the marker type word. It moves from 5 to 6 when an
                        // optional numeric quantity comes first.
                        int aft = 5;
                        int quantitySave = -1;
                        // For example, "... 4 5 _ship 10 20" stores 205 (5 + 200) and reads
                        // "_ship" at offset 6. With "... 4 _ship 10 20" the parse fails, nothing
                        // is added and aft stays 5.
                        if(int.TryParse(words[i + aft], out quantitySave))
                        {
                            aft = 6;
                            E_Core_AddIntParam(quantitySave + 200);
                        }

                        // Only these four type words add the two coordinate floats and a marker.
                        // Any other word leaves the command without floats or a visual.
                        if (words[i + aft] == "_ship" || words[i + aft] == "_monstr" || words[i + aft] == "_skull" || words[i + aft] == "_chest")
                        {
                            // Each coordinate has H_Core.rep_it replaced by H_Core.rep_on before
                            // float.Parse, which uses the current culture's number format.
                            E_Core_AddFloatParam(float.Parse(words[i + aft + 1].Replace(H_Core.rep_it, H_Core.rep_on)));
                            E_Core_AddFloatParam(float.Parse(words[i + aft + 2].Replace(H_Core.rep_it, H_Core.rep_on)));
                            GameObject EventPoint = null;

                            EventPoint = Instantiate(Event_Point_Prefab);
                            lastCreated.SCR[index].visualComponent = EventPoint;
                            EventPoint.transform.parent = NewGlobalMap.singletone.transform;
                            // The two floats are used unscaled as map x and z, with height 0. This
                            // differs from WAIT_VISIT_CIRCLE, which divides by
                            // NewGlobalMap.SCALE_COORD.
                            EventPoint.transform.position = new Vector3(lastCreated.SCR[index].param_flo[0], 0f,
                                                                        lastCreated.SCR[index].param_flo[1]);
                            // A 90 degree turn around x lays the sprite flat on the map plane.
                            EventPoint.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
                            // The marker is created hidden. This method never turns it back on.
                            EventPoint.SetActive(false);

                            // The back-links let the marker know which event it belongs to and
                            // which command slot in that event's SCR array.
                            EventPoint.GetComponent<PointOnMap>().MyEvent = lastCreated;
                            EventPoint.GetComponent<PointOnMap>().MyCMDindex = index;
                            EventPoint.GetComponent<PointOnMap>().mypos = new Vector2(lastCreated.SCR[index].param_flo[0],
                                                                                      lastCreated.SCR[index].param_flo[1]);

                            // Every child, including the flag slot, starts hidden for this
                            // command.
                            for (int ip = 0; ip < EventPoint.transform.childCount; ip++)
                            {
                                EventPoint.transform.GetChild(ip).gameObject.SetActive(false);
                            }

                            // Each type word picks one sprite slot: _ship uses 6, _monstr 7,
                            // _skull 8 and _chest 9.
                            if (words[i+aft] == "_ship")
                            {
                                EventPoint.GetComponent<SpriteRenderer>().sprite = Points_View_List[6];
                            }
                            else if (words[i + aft] == "_monstr")
                            {
                                EventPoint.GetComponent<SpriteRenderer>().sprite = Points_View_List[7];
                            }
                            else if (words[i + aft] == "_skull")
                            {
                                EventPoint.GetComponent<SpriteRenderer>().sprite = Points_View_List[8];
                            }
                            else if (words[i + aft] == "_chest")
                            {
                                EventPoint.GetComponent<SpriteRenderer>().sprite = Points_View_List[9];
                            }
                        }

                        break;

                    // Adds no command. Team code 1 is appended to the current command, usually a
                    // preceding WAITIF_NEW_FIGHT. The ship is searched for by ID among the
                    // children of ShipListLoader.SingletoneEnemy.
                    case "TEAM_ENEMY":
                        E_Core_AddShip_team(1);
                        for (int ihq = 0; ihq < ShipListLoader.SingletoneEnemy.transform.childCount; ihq++)
                        {
                            if (ShipListLoader.SingletoneEnemy.transform.GetChild(ihq).GetComponent<ShipParams>().ID ==
                                words[i + 1])
                            {
                                E_Core_AddShip(
                                    ShipListLoader.SingletoneEnemy.transform.GetChild(ihq).GetComponent<ShipParams>());
                                break;
                            }
                        }

                        // A null loot entry is added for every ship line and replaced below when
                        // "loot:" is followed by a known ID. This keeps one loot slot per ship
                        // line.
                        E_Core_AddLootForShip(null);
                        if (words[i + 2] == "loot:")
                        {
                            for (int iq = 0; iq < LootList.childCount; iq++)
                            {
                                if (LootList.GetChild(iq).GetComponent<Loot>().ID == words[i + 3])
                                {
                                    E_Core_LastLootForShip(LootList.GetChild(iq).GetComponent<Loot>());
                                    break;
                                }
                            }
                        }

                        break;
                    // Same as TEAM_ENEMY but with team code 2. The ship is still looked up in the
                    // same enemy ship list.
                    case "TEAM_ENEMY_OF_ENEMY":
                        E_Core_AddShip_team(2);
                        for (int ihq = 0; ihq < ShipListLoader.SingletoneEnemy.transform.childCount; ihq++)
                        {
                            if (ShipListLoader.SingletoneEnemy.transform.GetChild(ihq).GetComponent<ShipParams>().ID ==
                                words[i + 1])
                            {
                                E_Core_AddShip(
                                    ShipListLoader.SingletoneEnemy.transform.GetChild(ihq).GetComponent<ShipParams>());
                                break;
                            }
                        }

                        E_Core_AddLootForShip(null);
                        if (words[i + 2] == "loot:")
                        {
                            for (int iq = 0; iq < LootList.childCount; iq++)
                            {
                                if (LootList.GetChild(iq).GetComponent<Loot>().ID == words[i + 3])
                                {
                                    E_Core_LastLootForShip(LootList.GetChild(iq).GetComponent<Loot>());
                                    break;
                                }
                            }
                        }
                        break;
                    // Same as TEAM_ENEMY but with team code 0. Allied ships are also taken from
                    // the enemy ship list.
                    case "TEAM_ALLAY":
                        E_Core_AddShip_team(0);
                        for (int ihq = 0; ihq < ShipListLoader.SingletoneEnemy.transform.childCount; ihq++)
                        {
                            if (ShipListLoader.SingletoneEnemy.transform.GetChild(ihq).GetComponent<ShipParams>().ID ==
                                words[i + 1])
                            {
                                E_Core_AddShip(
                                    ShipListLoader.SingletoneEnemy.transform.GetChild(ihq).GetComponent<ShipParams>());
                                break;
                            }
                        }

                        E_Core_AddLootForShip(null);
                        if (words[i + 2] == "loot:")
                        {
                            for (int iq = 0; iq < LootList.childCount; iq++)
                            {
                                if (LootList.GetChild(iq).GetComponent<Loot>().ID == words[i + 3])
                                {
                                    E_Core_LastLootForShip(LootList.GetChild(iq).GetComponent<Loot>());
                                    break;
                                }
                            }
                        }

                        break;

                    // Adds command code 7 with one int. Under cheats that int is capped at 2.
                    case "IF_KILL_HERE":
                        E_Core_AddCMD(7);
                        lastCreated.SCR[index].IF = true;

                        lastCreated.SCR[index].param_int_save = new int_z(0);

                        E_Core_AddIntParam(int.Parse(words[i + 1])); //result of battle

                        if (H_Core.CHEATS)
                        {
                            if (lastCreated.SCR[index].param_int[indexPrm] > 2)
                            {
                                lastCreated.SCR[index].param_int[indexPrm] = 2;
                            }
                        }
                        break;
                    // Adds command code 14 with a progress counter and one int.
                    case "IF_ABRD_HERE":
                        E_Core_AddCMD(14);
                        lastCreated.SCR[index].IF = true;

                        lastCreated.SCR[index].param_int_save = new int_z(0);

                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        break;
                    // Adds command code 9. It resets the reward numbering, then adds one bool set
                    // to false and one string. The two words after that string may each add 1 for
                    // "will_recive" or 2 for "select_revard". For example, "T will_recive
                    // select_revard" stores the ints 1 and 2.
                    case "WAIT_ACCEPT":
                        {
                            baff = 0;
                            E_Core_AddCMD(9);
                            lastCreated.SCR[index].WAIT = true;
                            E_Core_AddBoolParam(false);
                            E_Core_AddStringParam(words[i + 1]);
                            if (words[i + 2] == "will_recive")
                            {
                                E_Core_AddIntParam(1);
                            }
                            if (words[i + 3] == "will_recive")
                            {
                                E_Core_AddIntParam(1);
                            }

                            if (words[i + 2] == "select_revard")
                            {
                                E_Core_AddIntParam(2);
                            }
                            if (words[i + 3] == "select_revard")
                            {
                                E_Core_AddIntParam(2);
                            }

                            // The journal counter is created only if isLegend appeared earlier for
                            // this event, because the flag is read at this word.
                            if (lastCreated.IS_LEGEND)
                            {
                                lastCreated.SCR[index].param_journ_save = new int_z(0);
                            }
                        }
                        break;
                    // Adds command code 78. It stores an int, a -1 placeholder, a string and three
                    // floats. The placeholder at param_int[1] is overwritten below when a faction
                    // is given.
                    case "WAIT_VISIT_CIRCLE":
                        E_Core_AddCMD(78);
                        lastCreated.SCR[index].WAIT = true;
                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        E_Core_AddIntParam(-1);
                        E_Core_AddStringParam(words[i + 2]);
                        E_Core_AddFloatParam(float.Parse(words[i + 3].Replace(H_Core.rep_it, H_Core.rep_on))); //coords
                        E_Core_AddFloatParam(float.Parse(words[i + 4].Replace(H_Core.rep_it, H_Core.rep_on)));
                        E_Core_AddFloatParam(float.Parse(words[i + 5].Replace(H_Core.rep_it, H_Core.rep_on)));

                        GameObject EventPoint2 = null;

                        EventPoint2 = Instantiate(Event_Point_Prefab);
                        lastCreated.SCR[index].visualComponent = EventPoint2;
                        EventPoint2.transform.parent = NewGlobalMap.singletone.transform;
                        // Unlike the other markers, the coordinates here are divided by
                        // NewGlobalMap.SCALE_COORD before placement. The third float is stored but
                        // not used for placement.
                        EventPoint2.transform.position = new Vector3(
                           lastCreated.SCR[index].param_flo[0] / NewGlobalMap.SCALE_COORD, 0f,
                           lastCreated.SCR[index].param_flo[1] / NewGlobalMap.SCALE_COORD);
                        EventPoint2.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
                        EventPoint2.SetActive(false);

                        EventPoint2.GetComponent<PointOnMap>().MyEvent = lastCreated;
                        EventPoint2.GetComponent<PointOnMap>().MyCMDindex = index;
                        EventPoint2.GetComponent<PointOnMap>().mypos = new Vector2(
                            lastCreated.SCR[index].param_flo[0] / NewGlobalMap.SCALE_COORD,
                            lastCreated.SCR[index].param_flo[1] / NewGlobalMap.SCALE_COORD);

                        for (int ip = 0; ip < EventPoint2.transform.childCount; ip++)
                        {
                            EventPoint2.transform.GetChild(ip).gameObject.SetActive(false);
                        }

                        // The type word at offset 6 picks the sprite: _fort uses 4, _ship 6,
                        // _monstr 7, _skull 8, _chest 9 and _map 10. Any other word keeps the
                        // prefab's sprite.
                        if (words[i + 6] == "_fort")
                        {
                            EventPoint2.GetComponent<SpriteRenderer>().sprite = Points_View_List[4];
                        }
                        else if (words[i + 6] == "_ship")
                        {
                            EventPoint2.GetComponent<SpriteRenderer>().sprite = Points_View_List[6];
                        }
                        else if (words[i + 6] == "_monstr")
                        {
                            EventPoint2.GetComponent<SpriteRenderer>().sprite = Points_View_List[7];
                        }
                        else if (words[i + 6] == "_skull")
                        {
                            EventPoint2.GetComponent<SpriteRenderer>().sprite = Points_View_List[8];
                        }
                        else if (words[i + 6] == "_chest")
                        {
                            EventPoint2.GetComponent<SpriteRenderer>().sprite = Points_View_List[9];
                        }
                        else if (words[i + 6] == "_map")
                        {
                            EventPoint2.GetComponent<SpriteRenderer>().sprite = Points_View_List[10];
                        }

                        // The faction index replaces the -1 placeholder and picks a flag sprite
                        // shown on child 0. The flag is shrunk to 0.8 of its size and moved 0.15
                        // left.
                        if (words[i + 7] == "fraction")
                        {
                            int fractionFlagIndex = int.Parse(words[i + 8]);
                            lastCreated.SCR[index].param_int[1] = fractionFlagIndex;
                            EventPoint2.transform.GetChild(0).gameObject.SetActive(true);
                            EventPoint2.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite =
                                NewGlobalMap.singletone.FractionFlags[fractionFlagIndex];
                            EventPoint2.transform.GetChild(0).transform.localScale *= 0.8f;
                            EventPoint2.transform.GetChild(0).transform.localPosition -= new Vector3(0.15f, 0f, 0f);
                        }
                        break;

                    // With gold enabled, every reward word creates command code 11. It stores the
                    // resource code, the amount and the reward number, or shows a "not found"
                    // message and adds no ints.
                    case "DO_REVARD":
                        if (H_Core.ENABLED_GOLD)
                        {
                            E_Core_AddCMD(11);
                            lastCreated.SCR[index].DO = true;
                            ResRev = -100;
                            if (words[i + 1] == "piastr")
                            {
                                ResRev = -2;
                            }
                            else if (words[i + 1] == "gold")
                            {
                                ResRev = -1;
                            }
                            else
                            {
                                for (int ut = 0; ut < TovarList.childCount; ut++)
                                {
                                    if (TovarList.GetChild(ut).GetComponent<Tovar>()._ID == words[i + 1])
                                    {
                                        ResRev = ut;
                                        break;
                                    }
                                }
                            }

                            if (ResRev != -100)
                            {
                                E_Core_AddIntParam(ResRev);
                                E_Core_AddIntParam(int.Parse(words[i + 2]));
                                E_Core_AddIntParam(baff);
                                baff += 1;
                            }
                            else
                            {
                                H_Message.ShowMessage(words[i + 1] + " not found", "ok", null);
                            }
                        }
                        else
                        {
                            // With gold disabled, a gold reward creates no command. The amount
                            // times 80 is added to param_int[1] of the current command, so "gold
                            // 5" adds 400. That command must already have at least two ints.
                            if (words[i + 1] == "gold")
                            {
                                lastCreated.SCR[index].param_int[1] += int.Parse(words[i + 2]) * 80;
                            }
                            else
                            {
                                // Rewards other than gold build command code 11 the same way as
                                // the gold-enabled branch.
                                E_Core_AddCMD(11);
                                lastCreated.SCR[index].DO = true;
                                ResRev = -100;
                                if (words[i + 1] == "piastr")
                                {
                                    ResRev = -2;
                                }
                                else if (words[i + 1] == "gold")
                                {
                                    ResRev = -1;
                                }
                                else
                                {
                                    for (int ut = 0; ut < TovarList.childCount; ut++)
                                    {
                                        if (TovarList.GetChild(ut).GetComponent<Tovar>()._ID == words[i + 1])
                                        {
                                            ResRev = ut;
                                            break;
                                        }
                                    }
                                }

                                if (ResRev != -100)
                                {
                                    E_Core_AddIntParam(ResRev);
                                    E_Core_AddIntParam(int.Parse(words[i + 2]));
                                    E_Core_AddIntParam(baff);
                                    baff += 1;
                                }
                                else
                                {
                                    H_Message.ShowMessage(words[i + 1] + " not found", "ok", null);
                                }
                            }
                        }
                        break;
                    // Adds command code 17. It takes goods only, not piastr or gold. If the goods
                    // are found, it stores the index and amount and links the event named at
                    // offset 3, which must already be defined earlier in the file.
                    case "DO_REVARD_PORT":
                        E_Core_AddCMD(17);
                        lastCreated.SCR[index].DO = true;
                        ResRev = -100;
                        for (int ut = 0; ut < TovarList.childCount; ut++)
                        {
                            if (TovarList.GetChild(ut).GetComponent<Tovar>()._ID == words[i + 1])
                            {
                                ResRev = ut;
                                break;
                            }
                        }

                        if (ResRev != -100)
                        {
                            E_Core_AddIntParam(ResRev);
                            E_Core_AddIntParam(int.Parse(words[i + 2]));

                            // Only events created before this word can match here. A later event
                            // with that ID is not linked.
                            foreach (NewEvent tg in Events.Singletone.NewEventsList)
                            {
                                if (tg.ID == words[i + 3])
                                {
                                    E_Core_AddEvent(tg);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            H_Message.ShowMessage(words[i + 1] + " not found", "ok", null);
                        }

                        break;
                    // Adds command code 12 with two ints.
                    case "DO_FRAC_RATE":
                        E_Core_AddCMD(12);
                        lastCreated.SCR[index].DO = true;
                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        E_Core_AddIntParam(int.Parse(words[i + 2]));
                        break;
                    // Adds command code 20 and stores only the event ID string. The reference is
                    // resolved after parsing, so the named event may come later in the file.
                    case "IF_DISABLE":

                        E_Core_AddCMD(20);
                        lastCreated.SCR[index].IF = true;
                        E_Core_AddStringParam(words[i + 1]);
                        break;
                    // Adds command code 21 with a start and an end int.
                    case "IF_DAY_FROM_TO":
                        E_Core_AddCMD(21);
                        lastCreated.SCR[index].IF = true;

                        E_Core_AddIntParam(int.Parse(words[i + 1])); //start
                        E_Core_AddIntParam(int.Parse(words[i + 2])); //end
                        break;
                    // Adds command code 3 with a start and an end int.
                    case "IF_HOUR_FROM_TO":
                        E_Core_AddCMD(3);
                        lastCreated.SCR[index].IF = true;

                        E_Core_AddIntParam(int.Parse(words[i + 1])); //start
                        E_Core_AddIntParam(int.Parse(words[i + 2])); //end
                        break;
                    // Adds command code 22 with a start and an end int.
                    case "IF_MONTH_FROM_TO":
                        E_Core_AddCMD(22);
                        lastCreated.SCR[index].IF = true;

                        E_Core_AddIntParam(int.Parse(words[i + 1])); //start
                        E_Core_AddIntParam(int.Parse(words[i + 2])); //end
                        break;
                    // Adds command code 23 with a lower bound, an upper bound and a third int.
                    case "IF_FRAC_RATE_FROM_TO":
                        E_Core_AddCMD(23);
                        lastCreated.SCR[index].IF = true;

                        E_Core_AddIntParam(int.Parse(words[i + 1])); //from
                        E_Core_AddIntParam(int.Parse(words[i + 2])); //to
                        E_Core_AddIntParam(int.Parse(words[i + 3]));
                        break;
                    // Adds command code 24 and attaches the matching Tovar object itself. If no ID
                    // matches, the command has no goods entry.
                    case "IF_EQUIPED":
                        E_Core_AddCMD(24);
                        lastCreated.SCR[index].IF = true;

                        ResRev = -100;
                        for (int ut = 0; ut < TovarList.childCount; ut++)
                        {
                            if (TovarList.GetChild(ut).GetComponent<Tovar>()._ID == words[i + 1])
                            {
                                E_Core_AddTovar(TovarList.GetChild(ut).GetComponent<Tovar>());
                                break;
                            }
                        }

                        break;
                    // Adds command code 27 with two ints. Under cheats the second one is capped at
                    // 1.
                    case "IF_ABRD_GLOB":
                        E_Core_AddCMD(27);
                        lastCreated.SCR[index].IF = true;
                        lastCreated.SCR[index].param_int_save = new int_z(0);
                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        E_Core_AddIntParam(int.Parse(words[i + 2]));
                        if (H_Core.CHEATS)
                        {
                            if (lastCreated.SCR[index].param_int[indexPrm] > 1)
                            {
                                lastCreated.SCR[index].param_int[indexPrm] = 1;
                            }
                        }
                        break;
                    // Adds command code 29 with two ints. Under cheats the second one is capped at
                    // 2.
                    case "IF_KILL_GLOB":
                        E_Core_AddCMD(29);
                        lastCreated.SCR[index].IF = true;
                        lastCreated.SCR[index].param_int_save = new int_z(0);
                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        E_Core_AddIntParam(int.Parse(words[i + 2])); //result of battle
                        if (H_Core.CHEATS)
                        {
                            if (lastCreated.SCR[index].param_int[indexPrm] > 2)
                            {
                                lastCreated.SCR[index].param_int[indexPrm] = 2;
                            }
                        }
                        break;
                    // Adds command code 30 with two ints. Under cheats the second one is capped at
                    // 1.
                    case "IF_KILL_FORT":
                        E_Core_AddCMD(30);
                        lastCreated.SCR[index].IF = true;
                        lastCreated.SCR[index].param_int_save = new int_z(0);
                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        E_Core_AddIntParam(int.Parse(words[i + 2])); //result of battle
                        if (H_Core.CHEATS)
                        {
                            if (lastCreated.SCR[index].param_int[indexPrm] > 1)
                            {
                                lastCreated.SCR[index].param_int[indexPrm] = 1;
                            }
                        }
                        break;
                    // Adds command code 31 with an event ID string, plus a day count int only when
                    // the next word is ON_DAYS.
                    case "DO_ENABLE":
                        E_Core_AddCMD(31);
                        lastCreated.SCR[index].DO = true;
                        E_Core_AddStringParam(words[i + 1]);
                        if (words[i + 2] == "ON_DAYS")
                        {
                            E_Core_AddIntParam(int.Parse(words[i + 3]));
                        }
                        break;
                    // Adds command code 32 with the same layout as DO_ENABLE.
                    case "DO_DISABLE":
                        E_Core_AddCMD(32);

                        lastCreated.SCR[index].DO = true;
                        E_Core_AddStringParam(words[i + 1]);
                        if (words[i + 2] == "ON_DAYS")
                        {
                            E_Core_AddIntParam(int.Parse(words[i + 3]));
                        }
                        break;
                    // Adds command code 33 with one int.
                    case "DO_LOAD_MAP":
                        E_Core_AddCMD(33);
                        lastCreated.SCR[index].DO = true;
                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        break;
                    // Adds command code 34. The word at offset 1 picks the sprite, offset 2 is an
                    // int, and offsets 3 and 4 are map x and z. A -1 placeholder is added after
                    // the sprite choice and replaced by the faction index if one follows.
                    case "WAIT_RUN_TOWN":
                        E_Core_AddCMD(34);
                        lastCreated.SCR[index].WAIT = true;
                        E_Core_AddIntParam(int.Parse(words[i + 2]));
                        E_Core_AddFloatParam(float.Parse(words[i + 3].Replace(H_Core.rep_it, H_Core.rep_on)));
                        E_Core_AddFloatParam(float.Parse(words[i + 4].Replace(H_Core.rep_it, H_Core.rep_on)));
                        GameObject PointTown = null;
                        PointTown = Instantiate(Event_Point_Prefab);
                        lastCreated.SCR[index].visualComponent = PointTown;
                        PointTown.transform.parent = NewGlobalMap.singletone.transform;
                        PointTown.transform.position = new Vector3(lastCreated.SCR[index].param_flo[0], 0f,
                                                                   lastCreated.SCR[index].param_flo[1]);
                        PointTown.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
                        // Town markers are drawn 1.4 times the prefab size.
                        PointTown.transform.localScale *= 1.4f;
                        PointTown.SetActive(false);
                        PointTown.GetComponent<PointOnMap>().MyEvent = lastCreated;
                        PointTown.GetComponent<PointOnMap>().MyCMDindex = index;
                        PointTown.GetComponent<PointOnMap>().mypos = new Vector2(lastCreated.SCR[index].param_flo[0],
                                                                                 lastCreated.SCR[index].param_flo[1]);

                        for (int os = 0; os < PointTown.transform.childCount; os++)
                        {
                            PointTown.transform.GetChild(os).gameObject.SetActive(false);
                        }

                        // Exact string matches keep the cases apart: "_town***" uses slot 0,
                        // "_town**" 1, "_town*" 2, "_town" 3 and "_monstr" 7.
                        if (words[i + 1] == "_town***")
                        {
                            PointTown.GetComponent<SpriteRenderer>().sprite = Points_View_List[0];
                        }
                        if (words[i + 1] == "_town**")
                        {
                            PointTown.GetComponent<SpriteRenderer>().sprite = Points_View_List[1];
                        }
                        if (words[i + 1] == "_town*")
                        {
                            PointTown.GetComponent<SpriteRenderer>().sprite = Points_View_List[2];
                        }
                        if (words[i + 1] == "_town")
                        {
                            PointTown.GetComponent<SpriteRenderer>().sprite = Points_View_List[3];
                        }
                        if (words[i + 1] == "_monstr")
                        {
                            PointTown.GetComponent<SpriteRenderer>().sprite = Points_View_List[7];
                        }
                        // For example, "WAIT_RUN_TOWN _town* 5 10 20 fraction 2" ends with the
                        // ints 5 and 2 and shows FractionFlags[2] on child 0.
                        E_Core_AddIntParam(-1);
                        if (words[i + 5] == "fraction")
                        {
                            int fractionFlagIndex = int.Parse(words[i + 6]);
                            // The faction index goes into the last int slot, which is the -1 that
                            // was just added.
                            lastCreated.SCR[index].param_int[lastCreated.SCR[index].param_int.Length - 1] =
                                fractionFlagIndex;

                            PointTown.transform.GetChild(0).gameObject.SetActive(true);
                            PointTown.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite =
                                NewGlobalMap.singletone.FractionFlags[fractionFlagIndex];
                        }
                        // These checks use the event object's name, which holds the script ID. A
                        // copy of the marker as configured so far is stored on TUT.
                        if (PointTown.GetComponent<PointOnMap>().MyEvent.name.Contains("Janetta"))
                        {
                            TUT.JanettaTown = Instantiate(PointTown);
                        }
                        if (PointTown.GetComponent<PointOnMap>().MyEvent.name.Contains("Amelia"))
                        {
                            TUT.AmeliaTown = Instantiate(PointTown);
                        }

                        break;
                    // Adds no command. It sets the current command's location string and adds one
                    // float. If the word at offset 2 is not a number, the float is 0.
                    case "LOCATION":
                        lastCreated.SCR[index].param_strLOC = words[i + 1];
                        float pak = 0;
                        if (float.TryParse(words[i + 2], out pak))
                        {
                        }

                        E_Core_AddFloatParam(pak);
                        break;
                    // Sets a value on the event, not on a command.
                    case "SAVE_INDEX":
                        lastCreated.SaveIndex = int.Parse(words[i + 1]);
                        break;
                    // Sets both the current command's counter and its base price from the same
                    // int.
                    case "PRICE":
                        lastCreated.SCR[index].param_int_save = new int_z(int.Parse(words[i + 1]));

                        lastCreated.SCR[index].BasicPriceSave = int.Parse(words[i + 1]);
                        break;
                    // The service keywords append fixed codes to the current command's strings:
                    // repair "1", equip "2", storage "4", market "5", tavern "6".
                    case "SERV_REPAIR":
                        E_Core_AddStringParam("1");
                        break;
                    case "SERV_EQUIP":
                        E_Core_AddStringParam("2");
                        break;
                    case "SERV_STORAGE":
                        E_Core_AddStringParam("4");
                        break;
                    case "SERV_MARKET":
                        E_Core_AddStringParam("5");
                        break;
                    case "SERV_TABERN":
                        E_Core_AddStringParam("6");
                        break;
                    // Attaches a Tovar object to the current command. An unknown ID adds nothing.
                    case "SALE":
                        ResRev = -100;
                        for (int ut = 0; ut < TovarList.childCount; ut++)
                        {
                            if (TovarList.GetChild(ut).GetComponent<Tovar>()._ID == words[i + 1])
                            {
                                E_Core_AddTovar(TovarList.GetChild(ut).GetComponent<Tovar>());
                                break;
                            }
                        }
                        break;
                    // Adds command code 19 with a resource code and an amount. Unlike DO_REVARD, a
                    // missing goods ID is stored as -100 instead of being reported.
                    case "IF_GEATHER":
                        E_Core_AddCMD(19);
                        lastCreated.SCR[index].IF = true;
                        ResRev = -100;
                        if (words[i + 1] == "piastr")
                        {
                            ResRev = -2;
                        }
                        else if (words[i + 1] == "gold")
                        {
                            ResRev = -1;
                        }
                        else
                        {
                            for (int ut = 0; ut < TovarList.childCount; ut++)
                            {
                                if (TovarList.GetChild(ut).GetComponent<Tovar>()._ID == words[i + 1])
                                {
                                    ResRev = ut;
                                    break;
                                }
                            }
                        }

                        E_Core_AddIntParam(ResRev);
                        E_Core_AddIntParam(int.Parse(words[i + 2]));
                        break;
                    // Adds command code 35. If the goods are found, it attaches them with the
                    // amount and then the event named at offset 3. If they are not found, the
                    // command gets no parameters.
                    case "IF_GEATHER_PORT":
                        E_Core_AddCMD(35);
                        lastCreated.SCR[index].IF = true;

                        for (int ut = 0; ut < TovarList.childCount; ut++)
                        {
                            if (TovarList.GetChild(ut).GetComponent<Tovar>()._ID == words[i + 1])
                            {
                                E_Core_AddTovar(TovarList.GetChild(ut).GetComponent<Tovar>());
                                ResRev = ut;
                                E_Core_AddIntParam(int.Parse(words[i + 2]));
                                foreach (NewEvent to in Events.Singletone.NewEventsList)
                                {
                                    if (to.ID == words[i + 3])
                                    {
                                        E_Core_AddEvent(to);
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        break;
                    // Adds command code 36. The event reference and its progress counter are added
                    // only when an earlier event has the ID.
                    case "IF_VISIT_NPC":
                        E_Core_AddCMD(36);
                        lastCreated.SCR[index].IF = true;

                        foreach (NewEvent hj in Events.Singletone.NewEventsList)
                        {
                            if (hj.ID == words[i + 1])
                            {
                                E_Core_AddEvent(hj);
                                lastCreated.SCR[index].param_int_save = new int_z(0);
                                break;
                            }
                        }
                        break;
                    // Adds command code 37 with a progress counter and one int.
                    case "IF_VISIT_TOWNS":
                        E_Core_AddCMD(37);
                        lastCreated.SCR[index].IF = true;
                        lastCreated.SCR[index].param_int_save = new int_z(0);
                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        break;
                    // Adds no command. It attaches an earlier event, a string and a false bool to
                    // the current command, and only if the event ID is found.
                    case "TOWN":
                        foreach (NewEvent bg in Events.Singletone.NewEventsList)
                        {
                            if (bg.ID == words[i + 1])
                            {
                                E_Core_AddEvent(bg);
                                E_Core_AddStringParam(words[i + 2]);
                                E_Core_AddBoolParam(false);
                                break;
                            }
                        }
                        break;
                    // Adds command code 38 with a string, and marks the event as having a quest.
                    case "DO_WRITE_QUEST_TASK":
                        E_Core_AddCMD(38);
                        lastCreated.SCR[index].DO = true;
                        lastCreated.HAVE_QWEST = true;
                        E_Core_AddStringParam(words[i + 1]);
                        break;
                    // Adds command code 301 with no parameters.
                    case "DO_WRITE_QUEST_TASK_EMPTY":
                        E_Core_AddCMD(301);
                        lastCreated.SCR[index].DO = true;
                        break;
                    // Adds command code 40. It links an earlier event and an int, and adds neither
                    // when the ID is unknown.
                    case "DO_SET_PRICE":
                        E_Core_AddCMD(40);
                        lastCreated.SCR[index].DO = true;
                        foreach (NewEvent bg in Events.Singletone.NewEventsList)
                        {
                            if (bg.ID == words[i + 1])
                            {
                                E_Core_AddEvent(bg);
                                E_Core_AddIntParam(int.Parse(words[i + 2]));
                                break;
                            }
                        }
                        break;
                    // The vector holds map x and z in its x and y, and the radius in z. When the
                    // current command is already code 41, this word adds another area to it.
                    // Otherwise it starts a new code 41 command.
                    case "IF_VISIT_AREA":
                        if (lastCreated.SCR.Length > 0 && lastCreated.SCR[index].cmd == 41)
                        {
                            E_Core_AddVec3(new Vector3(float.Parse(words[i + 2].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                       float.Parse(words[i + 3].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                       float.Parse(words[i + 4].Replace(H_Core.rep_it, H_Core.rep_on))));

                            // Extra circles are drawn only when the first area was visible. They
                            // are parented to that first circle, so they are shown and hidden
                            // along with it.
                            if (lastCreated.SCR[index].param_bool[0] == true)
                            {
                                GameObject Circle = Instantiate(Event_Radial_Prefab);
                                // indexPrm was just set by E_Core_AddVec3, so this reads the new
                                // area. For example, a radius of 10 gives a scale of 8.1.
                                float scaled_rad = lastCreated.SCR[index].param_vec3[indexPrm].z;
                                scaled_rad *= 0.81f;
                                Circle.transform.localScale = new Vector3(scaled_rad, scaled_rad, scaled_rad);
                                Circle.transform.position =
                                    new Vector3(lastCreated.SCR[index].param_vec3[indexPrm].x, 0f,
                                                lastCreated.SCR[index].param_vec3[indexPrm].y);
                                Circle.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

                                Circle.transform.parent = lastCreated.SCR[index].visualComponent.transform;
                                Circle.SetActive(true);
                            }
                        }
                        else
                        {
                            // The new command stores an int from offset 1, the area vector, an int
                            // from offset 5, a progress counter and a visibility bool that
                            // defaults to true.
                            E_Core_AddCMD(41);
                            lastCreated.SCR[index].IF = true;

                            E_Core_AddIntParam(int.Parse(words[i + 1]));
                            E_Core_AddVec3(new Vector3(float.Parse(words[i + 2].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                       float.Parse(words[i + 3].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                       float.Parse(words[i + 4].Replace(H_Core.rep_it, H_Core.rep_on))));
                            E_Core_AddIntParam(int.Parse(words[i + 5]));
                            lastCreated.SCR[index].param_int_save = new int_z(0);
                            E_Core_AddBoolParam(true);
                            // The word "invisible" at offset 6 turns the visibility bool off, and
                            // then no circle is created.
                            if (words[i + 6] == "invisible")
                            {
                                lastCreated.SCR[index].param_bool[0] = false; //visible circle
                            }

                            // indexPrm points at the bool just added, which is slot 0 on a new
                            // command, so this reads the same flag as the line above.
                            if (lastCreated.SCR[index].param_bool[indexPrm])
                            {
                                GameObject Circle = Instantiate(Event_Radial_Prefab);
                                lastCreated.SCR[index].visualComponent = Circle;

                                Circle.transform.parent = NewGlobalMap.singletone.transform;
                                Circle.transform.position =
                                    new Vector3(lastCreated.SCR[index].param_vec3[0].x, 0f,
                                                lastCreated.SCR[index].param_vec3[0].y);
                                float scaled_rad = lastCreated.SCR[index].param_vec3[0].z;
                                scaled_rad *= 0.81f;


                                Circle.transform.localScale = new Vector3(scaled_rad, scaled_rad, scaled_rad);
                                Circle.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
                                // The first circle becomes the command's visual and starts hidden.
                                // Extra areas added later are attached to it.
                                Circle.SetActive(false);
                            }
                        }
                        break;
                    // Works like IF_VISIT_AREA with command code 42. There is no second int, so
                    // "invisible" is read at offset 5, and every circle is tinted with Color32(94,
                    // 29, 0, 255).
                    case "IF_LEAVE_AREA":
                        if (lastCreated.SCR.Length > 0 && lastCreated.SCR[index].cmd == 42)
                        {
                            E_Core_AddVec3(new Vector3(float.Parse(words[i + 2].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                       float.Parse(words[i + 3].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                       float.Parse(words[i + 4].Replace(H_Core.rep_it, H_Core.rep_on))));
                            if (lastCreated.SCR[index].param_bool[0] == true)
                            {
                                GameObject Circle = Instantiate(Event_Radial_Prefab);
                                float scaled_rad = lastCreated.SCR[index].param_vec3[indexPrm].z;

                                scaled_rad *= 0.81f;

                                Circle.transform.localScale = new Vector3(scaled_rad, scaled_rad, scaled_rad);

                                Circle.transform.position =
                                    new Vector3(lastCreated.SCR[index].param_vec3[indexPrm].x, 0f,
                                                lastCreated.SCR[index].param_vec3[indexPrm].y);
                                Circle.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
                                Circle.GetComponent<SpriteRenderer>().color = new Color32(94, 29, 0, 255);

                                Circle.transform.parent = lastCreated.SCR[index].visualComponent.transform;
                                Circle.SetActive(true);
                            }
                        }
                        else
                        {
                            E_Core_AddCMD(42);
                            lastCreated.SCR[index].IF = true;

                            E_Core_AddIntParam(int.Parse(words[i + 1])); //type
                            E_Core_AddVec3(new Vector3(float.Parse(words[i + 2].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                       float.Parse(words[i + 3].Replace(H_Core.rep_it, H_Core.rep_on)),
                                                       float.Parse(words[i + 4].Replace(H_Core.rep_it, H_Core.rep_on))));
                            E_Core_AddBoolParam(true);
                            if (words[i + 5] == "invisible")
                            {
                                lastCreated.SCR[index].param_bool[0] = false;
                            }

                            if (lastCreated.SCR[index].param_bool[indexPrm])
                            {
                                GameObject Circle = Instantiate(Event_Radial_Prefab);
                                lastCreated.SCR[index].visualComponent = Circle;

                                Circle.transform.parent = NewGlobalMap.singletone.transform;
                                Circle.transform.position =
                                    new Vector3(lastCreated.SCR[index].param_vec3[0].x, 0f,
                                                lastCreated.SCR[index].param_vec3[0].y);

                                float scaled_rad = lastCreated.SCR[index].param_vec3[0].z;
                                scaled_rad *= 0.81f;
                                Circle.transform.localScale = new Vector3(scaled_rad, scaled_rad, scaled_rad);
                                Circle.GetComponent<SpriteRenderer>().color = new Color32(94, 29, 0, 255);

                                Circle.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
                                Circle.SetActive(false);
                            }
                        }
                        break;
                    // Adds command code 303 with the DO flag and no parameters.
                    case "___LOOP___":
                        E_Core_AddCMD(303);
                        lastCreated.SCR[index].DO = true;
                        break;
                    // Adds command code 321. It stores an int and map x and z, and uses the fort
                    // sprite in slot 4. A -1 placeholder follows, replaced by the faction index
                    // when "fraction" comes at offset 4.
                    case "WAIT_RUN_FORT":
                        E_Core_AddCMD(321);
                        lastCreated.SCR[index].WAIT = true;
                        E_Core_AddIntParam(int.Parse(words[i + 1]));
                        E_Core_AddFloatParam(float.Parse(words[i + 2].Replace(H_Core.rep_it, H_Core.rep_on)));
                        E_Core_AddFloatParam(float.Parse(words[i + 3].Replace(H_Core.rep_it, H_Core.rep_on)));


                        // Reuses the variable declared in the WAIT_RUN_TOWN case, because all
                        // cases of a switch share one scope.
                        PointTown = null;


                        PointTown = Instantiate(Event_Point_Prefab);
                        lastCreated.SCR[index].visualComponent = PointTown;
                        PointTown.transform.parent = NewGlobalMap.singletone.transform;
                        PointTown.transform.position = new Vector3(lastCreated.SCR[index].param_flo[0], 0f,
                                                                   lastCreated.SCR[index].param_flo[1]);
                        PointTown.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
                        PointTown.SetActive(false);
                        PointTown.GetComponent<PointOnMap>().MyEvent = lastCreated;
                        PointTown.GetComponent<PointOnMap>().MyCMDindex = index;
                        PointTown.GetComponent<PointOnMap>().mypos = new Vector2(lastCreated.SCR[index].param_flo[0],
                                                                                 lastCreated.SCR[index].param_flo[1]);

                        for (int os = 0; os < PointTown.transform.childCount; os++)
                        {
                            PointTown.transform.GetChild(os).gameObject.SetActive(false);
                        }

                        PointTown.GetComponent<SpriteRenderer>().sprite = Points_View_List[4];
                        // Disables the renderer on the third child. The marker prefab therefore
                        // needs at least three children.
                        PointTown.transform.GetChild(2).GetComponent<SpriteRenderer>().enabled = false;

                        E_Core_AddIntParam(-1);
                        if (words[i + 4] == "fraction")
                        {
                            int fractionFlagIndex = int.Parse(words[i + 5]);
                            lastCreated.SCR[index].param_int[lastCreated.SCR[index].param_int.Length - 1] =
                                fractionFlagIndex;

                            PointTown.transform.GetChild(0).gameObject.SetActive(true);
                            PointTown.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite =
                                NewGlobalMap.singletone.FractionFlags[fractionFlagIndex];
                            PointTown.transform.GetChild(0).transform.localScale *= 0.8f;
                            PointTown.transform.GetChild(0).transform.localPosition -= new Vector3(0.15f, 0f, 0f);
                        }

                        break;
                    // Marks the end of the script. Words after it are never read.
                    case "END_______________LOADING":
                        BREACK_LOAD = true;
                        break;
                }

                if (BREACK_LOAD)
                {
                    break;
                }
            }
            // For every command with code 20, this looks up the event named by its first string
            // across the whole list and appends it. This allows references to events defined after
            // the command.
            foreach (NewEvent te in Events.Singletone.NewEventsList)
            {
                for (int ty = 0; ty < te.SCR.Length; ty++)
                {
                    if (te.SCR[ty].cmd == 20)
                    {
                        foreach (NewEvent ysd in Events.Singletone.NewEventsList)
                        {
                            if (ysd.ID == te.SCR[ty].param_str[0])
                            {
                                // This pass writes directly and does not use the helpers, so it
                                // reuses indexPrm as a plain slot counter.
                                indexPrm = te.SCR[ty].param_event.Length;
                                System.Array.Resize(ref te.SCR[ty].param_event, indexPrm + 1);
                                te.SCR[ty].param_event[indexPrm] = ysd;
                                break;
                            }
                        }
                    }
                }
            }

            // The local helpers share lastCreated, index and indexPrm with the loop. Each one
            // grows one array on SCR[index] by a single slot, writes the value and leaves indexPrm
            // on that slot. They require that a command was created first and that its arrays are
            // not null.
            void E_Core_AddFloatParam(float value)
            {
                indexPrm = lastCreated.SCR[index].param_flo.Length;
                System.Array.Resize(ref lastCreated.SCR[index].param_flo, indexPrm + 1);
                lastCreated.SCR[index].param_flo[indexPrm] = value;
            }

            void E_Core_AddIntParam(int value)
            {
                indexPrm = lastCreated.SCR[index].param_int.Length;
                System.Array.Resize(ref lastCreated.SCR[index].param_int, indexPrm + 1);
                lastCreated.SCR[index].param_int[indexPrm] = value;
            }

            void E_Core_AddStringParam(string value)
            {
                indexPrm = lastCreated.SCR[index].param_str.Length;
                System.Array.Resize(ref lastCreated.SCR[index].param_str, indexPrm + 1);
                lastCreated.SCR[index].param_str[indexPrm] = value;
            }

            void E_Core_AddBoolParam(bool value)
            {
                indexPrm = lastCreated.SCR[index].param_bool.Length;
                System.Array.Resize(ref lastCreated.SCR[index].param_bool, indexPrm + 1);
                lastCreated.SCR[index].param_bool[indexPrm] = value;
            }

            void E_Core_AddLootForShip(Loot value)
            {
                indexPrm = lastCreated.SCR[index].param_loot.Length;
                System.Array.Resize(ref lastCreated.SCR[index].param_loot, indexPrm + 1);
                lastCreated.SCR[index].param_loot[indexPrm] = value;
            }

            void E_Core_AddEvent(NewEvent value)
            {
                indexPrm = lastCreated.SCR[index].param_event.Length;
                System.Array.Resize(ref lastCreated.SCR[index].param_event, indexPrm + 1);
                lastCreated.SCR[index].param_event[indexPrm] = value;
            }

            // Replaces the last loot entry, the null placeholder, without growing the array. At
            // least one entry must already exist.
            void E_Core_LastLootForShip(Loot value)
            {
                indexPrm = lastCreated.SCR[index].param_loot.Length - 1;
                lastCreated.SCR[index].param_loot[indexPrm] = value;
            }

            void E_Core_AddShip(ShipParams value)
            {
                indexPrm = lastCreated.SCR[index].param_ship.Length;
                System.Array.Resize(ref lastCreated.SCR[index].param_ship, indexPrm + 1);
                lastCreated.SCR[index].param_ship[indexPrm] = value;
            }

            void E_Core_AddShip_team(int value)
            {
                indexPrm = lastCreated.SCR[index].param_ship_team.Length;
                System.Array.Resize(ref lastCreated.SCR[index].param_ship_team, indexPrm + 1);
                lastCreated.SCR[index].param_ship_team[indexPrm] = value;
            }

            void E_Core_AddVec3(Vector3 value)
            {
                indexPrm = lastCreated.SCR[index].param_vec3.Length;
                System.Array.Resize(ref lastCreated.SCR[index].param_vec3, indexPrm + 1);
                lastCreated.SCR[index].param_vec3[indexPrm] = value;
            }

            void E_Core_AddTovar(Tovar tvar)
            {
                indexPrm = lastCreated.SCR[index].param_tovar.Length;
                System.Array.Resize(ref lastCreated.SCR[index].param_tovar, indexPrm + 1);
                lastCreated.SCR[index].param_tovar[indexPrm] = tvar;
            }

            // Appends a fresh CMD with the given code and points index at it. Every later
            // parameter helper then writes into this command.
            void E_Core_AddCMD(int CMDgo)
            {
                index = lastCreated.SCR.Length;
                System.Array.Resize(ref lastCreated.SCR, lastCreated.SCR.Length + 1);

                lastCreated.SCR[lastCreated.SCR.Length - 1] = new CMD();
                lastCreated.SCR[lastCreated.SCR.Length - 1].cmd = CMDgo;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // The static reference is set before loading, so code reached during parsing can already
        // use it.
        singletone = this;

        // All events come from the "Events_NEW" script, which is a file on disk in dev mode and a
        // Resources text asset otherwise.
        LoadEventFile("Events_NEW");

        // The object deactivates itself once loading finishes. Its events and markers stay,
        // because they are not its children.
        gameObject.SetActive(false);
    }
}
