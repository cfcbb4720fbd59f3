/*
 * Builds the item catalogue from the tab-separated table that
 * H_LoadText_CSV.LoadTextToArray("ItemsList", false) returns. Each table column becomes one Tovar
 * child under this object, and each labelled row fills one property across all items. The ID row
 * must come first, because it creates the children that every later row reaches by child index j -
 * 1. Prices paid in other items are stored as ID strings while parsing and resolved to Tovar
 * references in a second pass at the end of Awake. Well-known items and team ranks are published
 * through static fields, and in H_Core.DEV_MODE icons load from disk in the background and are
 * finished in Update.
 */
using System;
using UnityEngine;

/// <summary>
/// Owns the item objects: its children, in creation order, are the catalogue. The static shortcuts
/// below stay null until Awake has parsed the Type row.
/// </summary>
public class TowarListLoad : MonoBehaviour
{

    /// <summary>
    /// Prefab instantiated once per item column. It must carry a Tovar component, since the ID row
    /// calls GetComponent&lt;Tovar&gt;() on each copy and writes to it at once. Fields the table
    /// never sets keep whatever value the prefab carries.
    /// </summary>
    public GameObject prefTowar;

    TextAsset asset;
    string alltext;

    /// <summary>
    /// Shortcuts to specific items, set while parsing the Type row when an item's _ID equals one of
    /// the fixed strings tested there. Each is checked only under one type, so it stays null if no
    /// column has that ID together with that type.
    /// </summary>
    public static Tovar XP_pointTowar = null;
    public static Tovar I_was_Here = null;
    public static Tovar Skill_pointTowar = null;
    public static Tovar Rum = null;
    public static Tovar Free_ammo_pirates = null;
    public static Tovar Free_ammo_dominion = null;
    public static Tovar LeviatansClaw = null;
    public static Tovar Oscar = null;

    /// <summary>
    /// Team rank slots 1 to 5 for four team types. The slots of each type fill in column order: the
    /// first item of that type becomes rank 1, the next rank 2, and so on. A sixth or later item of
    /// the same type still gets its _Type but no slot.
    /// </summary>
    public static Tovar TEAM_rank_A1 = null;
    public static Tovar TEAM_rank_P1 = null;
    public static Tovar TEAM_rank_C1 = null;
    public static Tovar TEAM_rank_Wund1 = null;
    public static Tovar TEAM_rank_A2 = null;
    public static Tovar TEAM_rank_P2 = null;
    public static Tovar TEAM_rank_C2 = null;
    public static Tovar TEAM_rank_Wund2 = null;
    public static Tovar TEAM_rank_A3 = null;
    public static Tovar TEAM_rank_P3 = null;
    public static Tovar TEAM_rank_C3 = null;
    public static Tovar TEAM_rank_Wund3 = null;
    public static Tovar TEAM_rank_A4 = null;
    public static Tovar TEAM_rank_P4 = null;
    public static Tovar TEAM_rank_C4 = null;
    public static Tovar TEAM_rank_Wund4 = null;
    public static Tovar TEAM_rank_A5 = null;
    public static Tovar TEAM_rank_P5 = null;
    public static Tovar TEAM_rank_C5 = null;
    public static Tovar TEAM_rank_Wund5 = null;

    /// <summary>
    /// Parses the whole table in one pass, row by row, then links prices paid in other items. Row
    /// order matters in two places: the ID row must precede all others, and the buy-price and
    /// premium-price rows affect each other. Any exception from a parse call ends Awake at that
    /// point, so later rows and the final linking pass never run.
    /// </summary>
    void Awake()
    {
        // Called before any row is read. The decimal rows below replace H_Core.rep_it with
        // H_Core.rep_on before calling float.Parse.
        H_Core.GetReplaceChar();

        // Holds the Tovar being written. After the ID row it points at the last item created, and
        // several rows reassign it for each cell. No row relies on a value carried over from an
        // earlier row.
        Tovar currentTovar = null;

        Debug.Log("parse");
        // One string per table row. Within a row, the first tab-separated field is the row label
        // and field j (j ≥ 1) holds the value for the item at child index j - 1.
        string[] lines = H_LoadText_CSV.LoadTextToArray("ItemsList", false);

        {
            for (int i = 0; i < lines.Length; i++)
            {
                // Every comma becomes a dot before the split, so a decimal cell written as 1,5
                // reaches the parsers as 1.5. After this step no cell in the row contains a comma.
                lines[i] = lines[i].Replace(',', '.');

                // Empty cells survive the split as empty strings, so column positions stay aligned
                // with child indices. Every row below skips empty cells, which leaves the item's
                // earlier value in place.
                string[] fields = lines[i].Split('\t');

                // A row whose label matches no case is ignored. Each case writes through
                // transform.GetChild(j - 1), so a row with more columns than the ID row throws
                // once j - 1 reaches childCount.
                switch (fields[0])
                {
                    // Creates one item per column. The defaults set here are what an item keeps
                    // when a later row leaves its cell empty: _IconID -1 means no icon was given,
                    // all three prices start at zero, and both flags start false.
                    case "ID":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            GameObject newTowar = Instantiate(prefTowar);
                            // Names run Tow0, Tow1 and so on, matching _SysIndex and the child
                            // index that later rows use.
                            newTowar.name = "Tow" + (j - 1);
                            // Parenting is what lets GetChild(j - 1) in later rows find this item.
                            // Child index equals column position only if this transform had no
                            // children before the ID row.
                            newTowar.transform.parent = transform;
                            currentTovar = newTowar.GetComponent<Tovar>();

                            // _ID is the key that the Type row matches for its shortcuts and that
                            // the linking pass at the end of Awake matches for prices paid in
                            // items.
                            currentTovar._ID = fields[j];
                            currentTovar._Mass = 0;
                            currentTovar._PerkSlotCategory = 0;
                            currentTovar._SysIndex = j - 1;

                            currentTovar._Desc = string.Empty;
                            // Each price is an int_z built from a value and an empty string. Later
                            // rows change it through Set and read it through Get.
                            currentTovar._Price = new int_z(0, string.Empty);
                            currentTovar._Price_Premium = new int_z(0, string.Empty);
                            currentTovar._Price_SELL = new int_z(0, string.Empty);

                            currentTovar._IconID = -1;

                            currentTovar._CantThrowAway = false;
                            currentTovar._LostOnDefeat = false;
                        }
                        break;
                    // Text is copied as it stands, apart from commas, which were already turned
                    // into dots at the top of the loop. An empty cell keeps the empty description
                    // set by the ID row.
                    case "Описание":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._Desc = fields[j];
                            }
                        }
                        break;
                    // Flag row: any non-empty cell, whatever its text (even 0 or no), sets the
                    // flag to true. Only an empty cell leaves the false set by the ID row.
                    case "Нельзя_выбросить":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._CantThrowAway = true;
                            }
                        }
                        break;
                    // Same rule as the flag row above: any text in the cell marks the item, and an
                    // empty cell leaves it false.
                    case "Теряется_если_проиграли":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._LostOnDefeat = true;
                            }
                        }
                        break;

                    // A cell is either a number, stored as _IconID, or a file name, optionally
                    // written as two parts separated by '|'.
                    case "Иконка":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // TryParse writes straight into _IconID. When it fails it leaves 0
                                // there, not the -1 set by the ID row, and the cell is then
                                // handled as a file name.
                                if (!int.TryParse(fields[j], out transform.GetChild(j - 1).GetComponent<Tovar>()._IconID))
                                {
                                    //если не получилось перегнать - значит, это

                                    string[] ss = fields[j].Split('|');
                                    string fls = string.Empty;

                                    // Picks the name: a|b gives b and a gives a. Three or more
                                    // parts leave the name empty, and that empty name is still
                                    // stored and searched for below.
                                    if (ss.Length == 2)
                                    {
                                        fls = ss[1];
                                    }
                                    else if (ss.Length == 1)
                                    {
                                        fls = ss[0];
                                    }

                                    // The name is stored before the search, so the search below
                                    // can match this item itself.
                                    transform.GetChild(j - 1).GetComponent<Tovar>()._IconID_filename = fls;

                                    // FindObjectsOfType returns active Tovar objects anywhere in
                                    // the scene. GetIconHere therefore points at the first one
                                    // found with the same file name, which may be this item or
                                    // another item sharing the file.
                                    foreach (Tovar tov in FindObjectsOfType(typeof(Tovar)))
                                    {
                                        if (tov._IconID_filename == fls)
                                        {
                                            transform.GetChild(j - 1).GetComponent<Tovar>().GetIconHere = tov;
                                            break;
                                        }
                                    }

                                    // The texture is loaded only when the search above found a
                                    // Tovar with this file name.
                                    if (transform.GetChild(j - 1).GetComponent<Tovar>().GetIconHere != null)
                                    {
                                        if (H_Core.DEV_MODE)
                                        {
                                            // In DEV_MODE the PNG is requested from the local
                                            // BalancingDevMode\Items folder without waiting.
                                            // IconLoaded false marks the item so Update turns the
                                            // download into a sprite once it finishes.
                                            transform.GetChild(j - 1).GetComponent<Tovar>().www = new WWW("file://BalancingDevMode\\Items\\" + fls + ".png");
                                            transform.GetChild(j - 1).GetComponent<Tovar>().IconLoaded = false;
                                        }
                                        else
                                        {
                                            // Outside DEV_MODE the texture is loaded at once from
                                            // the Resources folder Items. A missing file gives
                                            // null, and reading its width below then throws.
                                            Texture2D texIcon = Resources.Load<Texture2D>("Items/" + fls);

                                            int W = texIcon.width;
                                            int H = texIcon.height;

                                            // The sprite covers the whole texture, with its pivot
                                            // at the centre.
                                            transform.GetChild(j - 1).GetComponent<Tovar>().spriteIcon = Sprite.Create(texIcon, new Rect(0, 0, W, H), new Vector2(0.5f, 0.5f));
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case "Опытность":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // int.Parse accepts only whole numbers here, so a cell such as 1.5
                                // throws and stops Awake before later rows and the linking pass
                                // run.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._TeamXP = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Требуемая_эффективность_парус":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number; an empty cell keeps the value the instantiated
                                // prefab carried.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._ReqEffect_pars = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Требуемая_эффективность_корпус":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number, same rule as the row above; an empty cell keeps
                                // the prefab value.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._ReqEffect_case = int.Parse(fields[j]);
                            }
                        }
                        break;

                    case "Вес":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Weight is a decimal stored in hundredths: a cell of 1.25 gives
                                // Mathf.RoundToInt(125.0) = 125, and digits beyond the hundredths
                                // are rounded away. float.Parse without a culture argument uses
                                // the current culture's decimal separator, which is why the rep_it
                                // to rep_on replacement runs first.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._Mass = Mathf.RoundToInt(float.Parse(fields[j].Replace(H_Core.rep_it, H_Core.rep_on)) * 100);
                            }
                        }
                        break;
                    case "Цена_купить":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Set replaces the zero default from the ID row. A later
                                // premium-price row may still fill this value if it stays zero.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._Price.Set(int.Parse(fields[j]));
                            }
                        }
                        break;
                    case "Цена_продать":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._Price_SELL.Set(int.Parse(fields[j]));
                            }
                        }
                        break;
                    case "Цена_премиум":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // With gold enabled, the cell becomes the premium price. Without
                                // gold, the premium price stays zero and the cell is used only to
                                // fill an unset buy price at 80 per unit: a premium of 5 gives a
                                // buy price of 400.
                                if (H_Core.ENABLED_GOLD)
                                {
                                    transform.GetChild(j - 1).GetComponent<Tovar>()._Price_Premium.Set(int.Parse(fields[j]));
                                }
                                else
                                {
                                    // This tests the buy price parsed so far, so the result
                                    // depends on row order. If the buy-price row comes later, a
                                    // non-empty cell there overwrites the converted value.
                                    if (transform.GetChild(j - 1).GetComponent<Tovar>()._Price.Get() == 0)
                                    {
                                        transform.GetChild(j - 1).GetComponent<Tovar>()._Price.Set(int.Parse(fields[j]) * 80);
                                    }
                                }
                            }
                        }
                        break;
                    case "Цена_товар":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                currentTovar = transform.GetChild(j - 1).GetComponent<Tovar>();

                                // Each non-empty cell appends one entry to three parallel arrays
                                // kept at equal length: the item reference, the count and the ID
                                // text. Several such rows give an item several items in its price.
                                int Arr_Len = currentTovar._Price_TOW.Length;
                                Array.Resize(ref currentTovar._Price_TOW, Arr_Len + 1);
                                Array.Resize(ref currentTovar._Price_TOW_cnt, Arr_Len + 1);
                                Array.Resize(ref currentTovar._Price_TOW_PostEncode, Arr_Len + 1);

                                // Left null here. The loop at the end of Awake fills it once every
                                // item exists, so a price may name an item whose column comes
                                // later.
                                currentTovar._Price_TOW[Arr_Len] = null;

                                // Cell format is an ID, a space, then a count: for example Rum 3
                                // stores Rum and 3. A cell without a space makes ss[1] throw, and
                                // a count that is not a whole number makes int.Parse throw.
                                string[] ss = fields[j].Split(' ');
                                currentTovar._Price_TOW_PostEncode[Arr_Len] = ss[0];
                                currentTovar._Price_TOW_cnt[Arr_Len] = new int_z(int.Parse(ss[1]), string.Empty);

                            }
                        }
                        break;
                    case "Вероятность_лута":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number; an empty cell keeps the prefab value.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._LootSearching = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Тип":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                currentTovar = transform.GetChild(j - 1).GetComponent<Tovar>();

                                // The type is reset first, so unrecognised text leaves the item at
                                // NONE.
                                currentTovar._Type = AWE_global.SlotType.NONE;
                                // Type texts are compared exactly, including case.
                                if (fields[j] == "обычный")
                                {
                                    currentTovar._Type = AWE_global.SlotType.NONE;

                                    // These shortcut IDs are checked only for items of this type.
                                    // An item with one of these IDs but a different type leaves
                                    // its shortcut null.
                                    if (currentTovar._ID == "leviatans_claw")
                                    {
                                        LeviatansClaw = currentTovar;
                                    }
                                    else if (currentTovar._ID == "skill_point")
                                    {
                                        Skill_pointTowar = currentTovar;
                                    }
                                    else if (currentTovar._ID == "Oscar")
                                    {
                                        Oscar = currentTovar;
                                    }
                                    else if (currentTovar._ID == "Rum")
                                    {
                                        Rum = currentTovar;
                                    }
                                }
                                else if (fields[j] == "паруса")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Parus;
                                }
                                else if (fields[j] == "пистолеты")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Guns;
                                }
                                else if (fields[j] == "корпус")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Case;
                                }
                                else if (fields[j] == "подзорная")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Zoom;
                                }
                                else if (fields[j] == "артефакт")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Artefact;
                                }
                                else if (fields[j] == "пушки")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Canon;
                                }
                                else if (fields[j] == "ядра")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Canonballs;

                                    // The two ammo shortcuts are checked only for items of the
                                    // cannonball type, each by its exact _ID.
                                    if (currentTovar._ID == "AmmoB01_free")
                                    {
                                        Free_ammo_pirates = currentTovar;
                                    }

                                    if (currentTovar._ID == "AmmoX01_free")
                                    {
                                        Free_ammo_dominion = currentTovar;
                                    }
                                }
                                else if (fields[j] == "флаг")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Flag;
                                }
                                else if (fields[j] == "фракция")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Fraction;
                                }
                                else if (fields[j] == "герб")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Herb;
                                }
                                else if (fields[j] == "команда_орудий")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Team_Canon;

                                    // Fills the first empty rank slot of this type. Because the
                                    // slots start null, rank follows column order among items of
                                    // this type, and items past the fifth get no slot.
                                    if (TEAM_rank_C1 == null)
                                    {
                                        TEAM_rank_C1 = currentTovar;
                                    }
                                    else if (TEAM_rank_C2 == null)
                                    {
                                        TEAM_rank_C2 = currentTovar;
                                    }
                                    else if (TEAM_rank_C3 == null)
                                    {
                                        TEAM_rank_C3 = currentTovar;
                                    }
                                    else if (TEAM_rank_C4 == null)
                                    {
                                        TEAM_rank_C4 = currentTovar;
                                    }
                                    else if (TEAM_rank_C5 == null)
                                    {
                                        TEAM_rank_C5 = currentTovar;
                                    }
                                }
                                else if (fields[j] == "команда_парус")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Team_Parus;

                                    // Same first-free-slot rule as the cannon team, applied to
                                    // this type's own five slots.
                                    if (TEAM_rank_P1 == null)
                                    {
                                        TEAM_rank_P1 = currentTovar;
                                    }
                                    else if (TEAM_rank_P2 == null)
                                    {
                                        TEAM_rank_P2 = currentTovar;
                                    }
                                    else if (TEAM_rank_P3 == null)
                                    {
                                        TEAM_rank_P3 = currentTovar;
                                    }
                                    else if (TEAM_rank_P4 == null)
                                    {
                                        TEAM_rank_P4 = currentTovar;
                                    }
                                    else if (TEAM_rank_P5 == null)
                                    {
                                        TEAM_rank_P5 = currentTovar;
                                    }
                                }
                                else if (fields[j] == "команда_абордаж")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Team_Abordage;

                                    // Same first-free-slot rule, applied to this type's own five
                                    // slots.
                                    if (TEAM_rank_A1 == null)
                                    {
                                        TEAM_rank_A1 = currentTovar;
                                    }
                                    else if (TEAM_rank_A2 == null)
                                    {
                                        TEAM_rank_A2 = currentTovar;
                                    }
                                    else if (TEAM_rank_A3 == null)
                                    {
                                        TEAM_rank_A3 = currentTovar;
                                    }
                                    else if (TEAM_rank_A4 == null)
                                    {
                                        TEAM_rank_A4 = currentTovar;
                                    }
                                    else if (TEAM_rank_A5 == null)
                                    {
                                        TEAM_rank_A5 = currentTovar;
                                    }
                                }
                                else if (fields[j] == "команда_ранен")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Team_wunded;

                                    // Same first-free-slot rule, applied to this type's own five
                                    // slots.
                                    if (TEAM_rank_Wund1 == null)
                                    {
                                        TEAM_rank_Wund1 = currentTovar;
                                    }
                                    else if (TEAM_rank_Wund2 == null)
                                    {
                                        TEAM_rank_Wund2 = currentTovar;
                                    }
                                    else if (TEAM_rank_Wund3 == null)
                                    {
                                        TEAM_rank_Wund3 = currentTovar;
                                    }
                                    else if (TEAM_rank_Wund4 == null)
                                    {
                                        TEAM_rank_Wund4 = currentTovar;
                                    }
                                    else if (TEAM_rank_Wund5 == null)
                                    {
                                        TEAM_rank_Wund5 = currentTovar;
                                    }
                                }
                                else if (fields[j] == "офицер_парус")
                                {
                                    // This type and the two officer types below get a copied
                                    // texture in Update when their icons finish loading in
                                    // DEV_MODE.
                                    currentTovar._Type = AWE_global.SlotType.Officer_Parus;
                                }
                                else if (fields[j] == "офицер_абордаж")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Officer_Abordage;
                                }
                                else if (fields[j] == "офицер_орудий")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Officer_Canon;
                                }
                                else if (fields[j] == "раскраска_корпуса")
                                {
                                    currentTovar._Type = AWE_global.SlotType.Case_color;
                                }
                                else if (fields[j] == "ДЕКОР_АУРА")
                                {
                                    currentTovar._Type = AWE_global.SlotType.decor_aura;
                                }
                                else if (fields[j] == "ДЕКОР_ВОДА")
                                {
                                    currentTovar._Type = AWE_global.SlotType.decor_water;
                                }
                                else if (fields[j] == "ДЕКОР_ШЛЕЙФ")
                                {
                                    currentTovar._Type = AWE_global.SlotType.decor_patch;
                                }
                                else if (fields[j] == "ДЕКОР_БОРТ")
                                {
                                    currentTovar._Type = AWE_global.SlotType.decor_bort;
                                }
                                else if (fields[j] == "ДЕКОР_НОС")
                                {
                                    currentTovar._Type = AWE_global.SlotType.decor_nose;
                                }
                                else if (fields[j] == "Корабль")
                                {
                                    currentTovar._Type = AWE_global.SlotType.SHIP;
                                }
                                else if (fields[j] == "Очки_опыта")
                                {
                                    // Items of this type also feed two shortcuts, chosen by exact
                                    // _ID.
                                    currentTovar._Type = AWE_global.SlotType.XP_poin;
                                    if (currentTovar._ID == "Xp_point")
                                    {
                                        XP_pointTowar = currentTovar;
                                    }
                                    else if (currentTovar._ID == "iwasHere")
                                    {
                                        I_was_Here = currentTovar;
                                    }
                                }
                            }
                        }
                        break;
                    case "Перк_слот":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number; an empty cell keeps the prefab value.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._PerkSlotCategory = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Урон_корпус":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Must be a whole number. The comma replacement on this line finds
                                // nothing, because commas were already replaced at the top of the
                                // loop, so a decimal cell reaches int.Parse as something like 2.5
                                // and throws.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._damage_case = int.Parse(fields[j].Replace(',', '.'));
                            }
                        }
                        break;
                    case "Урон_парус":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Same whole-number rule as the row above.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._damage_parus = int.Parse(fields[j].Replace(',', '.'));
                            }
                        }
                        break;
                    case "Урон_команд":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Same whole-number rule as the row above.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._damage_team = int.Parse(fields[j].Replace(',', '.'));
                            }
                        }
                        break;
                    case "Урон_тип":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Maps five damage kinds to codes 1 to 5 in the order tested. Any
                                // other text leaves _damage_TYPE at its earlier value.
                                if (fields[j] == "яд")
                                {
                                    transform.GetChild(j - 1).GetComponent<Tovar>()._damage_TYPE = 1;
                                }
                                else if (fields[j] == "ослепление")
                                {
                                    transform.GetChild(j - 1).GetComponent<Tovar>()._damage_TYPE = 2;
                                }
                                else if (fields[j] == "огонь")
                                {
                                    transform.GetChild(j - 1).GetComponent<Tovar>()._damage_TYPE = 3;
                                }
                                else if (fields[j] == "магия")
                                {
                                    transform.GetChild(j - 1).GetComponent<Tovar>()._damage_TYPE = 4;
                                }
                                else if (fields[j] == "лечение")
                                {
                                    transform.GetChild(j - 1).GetComponent<Tovar>()._damage_TYPE = 5;
                                }
                            }
                        }
                        break;
                    case "Количество_выстрелов":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number; an empty cell keeps the prefab value.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._CanonsShootCount = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Абордаж_урон_мин":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Minimum and maximum come from separate rows, and nothing here
                                // checks that the minimum is not above the maximum.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._AbordDamage_min = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Абордаж_урон_макс":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._AbordDamage_max = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Абордаж_перезаряд":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number only, for the same reason as the damage rows above.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._AbordReload = int.Parse(fields[j].Replace(',', '.'));
                            }
                        }
                        break;

                    case "SYS_index":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Taken from the table and separate from _SysIndex, which the ID
                                // row sets to the column position.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._UnvrsalSysIndex = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Расширяет_трюм":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number; an empty cell keeps the prefab value.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._TrumExtension = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Корпус_HP":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number; an empty cell keeps the prefab value.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._CaseHP = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Парус_HP":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._ParuHP = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Команда_HP":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._TeamHP = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Макс_команда_чел":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number; an empty cell keeps the prefab value.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._TeamMAX = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Слоты_парусов":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number; an empty cell keeps the prefab value.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._SlotParus = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Слоты_обшивки":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._SlotCase = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Слоты_орудий":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._SlotCanon = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Дальность":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number only, for the same reason as the damage rows above.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._distance = int.Parse(fields[j].Replace(',', '.'));
                            }
                        }
                        break;
                    case "Ширина_стрельбы":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                currentTovar = transform.GetChild(j - 1).GetComponent<Tovar>();

                                // Stored in tenths: a cell of 2.5 gives 25, and 0.04 gives 0 after
                                // rounding.
                                currentTovar._ShootZone_Wide = Mathf.RoundToInt(float.Parse(fields[j].Replace(H_Core.rep_it, H_Core.rep_on)) * 10);
                            }
                        }
                        break;
                    case "Поворот_макс":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                currentTovar = transform.GetChild(j - 1).GetComponent<Tovar>();

                                // Whole number, unlike the neighbouring rows, which are scaled to
                                // tenths.
                                currentTovar._Rotate_limit = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Поворот_скорость":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                currentTovar = transform.GetChild(j - 1).GetComponent<Tovar>();

                                // Stored in tenths, like the row above: a cell of 1.5 gives 15.
                                currentTovar._Rotate_speed = Mathf.RoundToInt(float.Parse(fields[j].Replace(H_Core.rep_it, H_Core.rep_on)) * 10);
                            }
                        }
                        break;
                    case "Меткость":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                currentTovar = transform.GetChild(j - 1).GetComponent<Tovar>();

                                currentTovar._Precision = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Время_прицеливания":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                currentTovar = transform.GetChild(j - 1).GetComponent<Tovar>();

                                // Stored in tenths: a cell of 0.5 gives 5.
                                currentTovar._ShootZone_PrecisTime = Mathf.RoundToInt(float.Parse(fields[j].Replace(H_Core.rep_it, H_Core.rep_on)) * 10);
                            }
                        }
                        break;
                    case "Скорость_перезаряд":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number only, for the same reason as the damage rows above.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._ReloadSpeed = int.Parse(fields[j].Replace(',', '.'));
                            }
                        }
                        break;
                    case "Броня_парус":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number; an empty cell keeps the prefab value.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._Def_pars = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Броня_команда":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._Def_team = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Броня_корпус":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._Def_case = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Ремонт_корпс_час":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number; an empty cell keeps the prefab value.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._RepairCase = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Ремонт_парус_час":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._RepairPars = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Меткость_по_нам":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._PrecissionOnUs = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Увеличение":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number only, for the same reason as the damage rows above.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._Zoom = int.Parse(fields[j].Replace(',', '.'));
                            }
                        }
                        break;
                    case "Скорость_сканировния":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Stored in tenths: a cell of 1.2 gives 12.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._ScanSpeed = Mathf.RoundToInt(float.Parse(fields[j].Replace(H_Core.rep_it, H_Core.rep_on)) * 10);
                            }
                        }
                        break;
                    case "Степень_сканирования":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Kept as raw text and not parsed here.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._ScanPARAMS = fields[j];
                            }
                        }
                        break;
                    case "Скорость":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number only, for the same reason as the damage rows above.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._Speed = int.Parse(fields[j].Replace(',', '.'));
                            }
                        }
                        break;
                    case "Маневренность":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._Maneur = int.Parse(fields[j].Replace(',', '.'));
                            }
                        }
                        break;
                    case "Открытие_паруса":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._ParusOpening = int.Parse(fields[j].Replace(',', '.'));
                            }
                        }
                        break;
                    case "Затрата_магии":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Whole number; an empty cell keeps the prefab value.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._ArtefEnergyCost = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Магия_запас":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._ArtefMagicMax = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Сила_артефакта_множитель":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                transform.GetChild(j - 1).GetComponent<Tovar>()._ArtefMagicPow = int.Parse(fields[j]);
                            }
                        }
                        break;
                    case "Перезаряд_артефакта":
                        for (int j = 1; j < fields.Length; j++)
                        {
                            if (fields[j].Length > 0)
                            {
                                // Stored in tenths: a cell of 1.5 gives 15.
                                transform.GetChild(j - 1).GetComponent<Tovar>()._ArtefCulldown = Mathf.RoundToInt(float.Parse(fields[j].Replace(H_Core.rep_it, H_Core.rep_on)) * 10);
                            }
                        }
                        break;
                }
            }
        }

        // Second pass: resolves each stored price ID to the first child with that _ID, scanning
        // children in column order. An ID with no match leaves its slot null. The outer loop
        // covers every active Tovar in the scene, not only the children of this object.
        foreach (Tovar t in FindObjectsOfType(typeof(Tovar)))
        {
            if (t._Price_TOW_PostEncode.Length > 0)
            {
                for (int i = 0; i < t._Price_TOW_PostEncode.Length; i++)
                {
                    for (int j = 0; j < transform.childCount; j++)
                    {
                        if (transform.GetChild(j).GetComponent<Tovar>()._ID == t._Price_TOW_PostEncode[i])
                        {
                            t._Price_TOW[i] = transform.GetChild(j).GetComponent<Tovar>();
                            // break keeps the first match when several columns share an ID.
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finishes the DEV_MODE icon loads started in Awake, polling every item each frame until none
    /// is pending, then disables this component. Outside DEV_MODE the body does nothing and the
    /// component stays enabled.
    /// </summary>
    void Update()
    {
        if (H_Core.DEV_MODE)
        {
            // Becomes false if any pending request is still running this frame.
            bool allLoad = true;
            foreach (Tovar t in FindObjectsOfType(typeof(Tovar)))
            {
                if (t.www != null && !t.IconLoaded)
                {
                    if (!t.www.isDone)
                    {
                        allLoad = false;
                    }
                }
                // A request that completes this frame is turned into a sprite in the same pass.
                // Because the first check did not count it as pending, the component can disable
                // itself in that same frame.
                if (t.www != null && !t.IconLoaded)
                {
                    if (t.www.isDone)
                    {
                        // Officer icons are copied pixel by pixel into a new Texture2D created
                        // from the download's width and height, then applied, before the sprite is
                        // made. Other types use the downloaded texture directly.
                        if (t._Type == AWE_global.SlotType.Officer_Parus || t._Type == AWE_global.SlotType.Officer_Abordage || t._Type == AWE_global.SlotType.Officer_Canon)
                        {
                            // IconLoaded is set first, so this item is skipped on later frames.
                            t.IconLoaded = true;
                            Texture2D w = t.www.texture;
                            Texture2D modTex = new Texture2D(w.width, w.height);
                            modTex.SetPixels(w.GetPixels());
                            modTex.Apply();
                            t.spriteIcon = Sprite.Create(modTex, new Rect(0, 0, modTex.width, modTex.height), new Vector2(0.5f, 0.5f));
                        }
                        else
                        {
                            t.IconLoaded = true;
                            t.spriteIcon = Sprite.Create(t.www.texture, new Rect(0, 0, t.www.texture.width, t.www.texture.height), new Vector2(0.5f, 0.5f));
                        }
                    }
                }
            }

            if (allLoad)
            {
                // Disabling stops Update from being called; nothing in this class enables it
                // again.
                enabled = false;
            }
        }
    }
}
