/*
 * Builds the game state for one world map from a text grid. LOAD_MAP clears the water flags, swaps
 * the minimap material, loads the background and reads a whitespace-separated file holding one
 * integer per cell followed by two ship start coordinates. A first pass over the parsed grid
 * places location names on open cells and, for land cells, stores prefab index, rotation, scale,
 * offset, collider and side flags in NewGlobalMap's per-cell arrays. A second pass thins the water
 * flags near land and locations. In DEV_MODE the background and grid come from the
 * BalancingDevMode folder instead of Resources, and Update finishes the background sprite once its
 * WWW request completes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

 
public class MapLoader : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it holds the last instance to awake.
    /// </summary>
    public static MapLoader singletone = null;

    public Transform TovarList;
    public SpriteRenderer MapBG;
    private Sprite sprite;
    private WWW www;
    private bool SpriteSetuped = false;

    /// <summary>
    /// Read from the two tokens that follow the grid in the map file; they keep their previous
    /// values when no map file was loaded.
    /// </summary>
    public static float Ship_StartX, Ship_StartY;

    void Awake()
    {
        singletone = this;
    }

    void Start () {
	
	}
	
	void Update () {
        // Requires DEV_MODE and a pending request. The sprite uses a fixed 2048x1024 rect, a
        // centre pivot and 450 pixels per unit, the same as the Resources path in LOAD_MAP.
        if (H_Core.DEV_MODE && !SpriteSetuped && www != null)
        {
            if (www.isDone)
            {
                SpriteSetuped = true;
                sprite = Sprite.Create(www.texture, new Rect(0, 0, 2048, 1024), new Vector2(0.5f, 0.5f), 450);
                MapBG.sprite = sprite;
            }
        }
	}



    /// <summary>
    /// Filled by LOAD_MAP: alltext from disk in dev mode, asset from Resources otherwise; parsing
    /// goes ahead when either one is non-null.
    /// </summary>
    TextAsset asset = null;
    string alltext;

    /// <summary>
    /// Loads map MapNumber into NewGlobalMap. The map file must hold Width*Height cell integers in
    /// row order (row y, then column x) followed by the ship X and Y. Too few tokens throw when arr
    /// is indexed, and a non-numeric token throws in Int32.Parse.
    /// </summary>
    public void LOAD_MAP(int MapNumber)
    {
        // Marks every cell as water before any pass; both passes below only ever clear these
        // flags. The outer variable walks the height, so the first index is the column, which
        // matches waterIndex[x, y] later.
        for (int x = 0; x < NewGlobalMap.MapGridHeight; x++)
        {
            for (int y = 0; y < NewGlobalMap.MapGridWidth; y++)
            {
                NewGlobalMap.waterIndex[y, x] = true;
            }
        }
        NewGlobalMap.CurrentMapNumber = MapNumber;
        H_Core.GLOBAL_LOAD(false, false, true, false);
        

        // Only maps 0, 1 and 2 have a minimap material; any other number leaves the current one on
        // the ship's MapFP renderer.
        if(T_Core.MyShip != null)
        {
            if(MapNumber == 0)
            {
                T_Core.MyShip.MapFP.GetComponent<Renderer>().material = T_Core.MySelf.MapSmall0;
            }
            else if(MapNumber == 1)
            {
                T_Core.MyShip.MapFP.GetComponent<Renderer>().material = T_Core.MySelf.MapSmall1;
            }
            else if (MapNumber == 2)
            {
                T_Core.MyShip.MapFP.GetComponent<Renderer>().material = T_Core.MySelf.MapSmall2;
            }
        }

        

        if (H_Core.DEV_MODE)
        {
            // The request completes over later frames, and Update creates the sprite then.
            www = new WWW("file://" + "BalancingDevMode\\Map-" + MapNumber.ToString() + ".jpg");  //Necessary preload Sprite
            SpriteSetuped = false;
        }
        else
        {
            // Release builds load the texture synchronously from Resources, with the same rect,
            // pivot and pixels per unit as the dev-mode path in Update.
            MapBG.sprite = Sprite.Create(Resources.Load<Texture2D>("Map-" + MapNumber.ToString()), new Rect(0, 0, 2048, 1024), new Vector2(0.5f, 0.5f), 450);
        }


        int limit_numgen = -1;

        if (H_Core.DEV_MODE)
        {
            alltext = System.IO.File.ReadAllText("BalancingDevMode\\Map_" + MapNumber.ToString() + "_ColisStrt.txt");
            if (alltext == null)
            {
                Debug.Log("no such balancing file");
            }
        }
        else
        {
            asset = (TextAsset)Resources.Load("Map_" + MapNumber.ToString() + "_ColisStrt") as TextAsset;
            if (asset == null)
            {
                Debug.Log("no such file");
            }
        }

        if (alltext != null || asset != null)
        {
            string[] arr;
            if (H_Core.DEV_MODE)
            {
                // Removing one space before each line break stops a trailing space from producing
                // an empty token, which Int32.Parse would reject with a FormatException.
                arr = alltext.Replace(" \n", "\n").Split(new char[] { ' ', '\t', '\n' });
            }
            else
            {
                arr = asset.text.Replace(" \n", "\n").Split(new char[] { ' ', '\t', '\n' });
            }
            // cnt indexes arr; after the grid loop it equals Width*Height and points at the ship
            // start X.
            int cnt = 0;

            // Reads cells row by row with x varying fastest, and resets every prefab field of each
            // cell so nothing carries over from the previous map.
            for (int y = 0; y < NewGlobalMap.MapGridHeight; y++)
            {
                for (int x = 0; x < NewGlobalMap.MapGridWidth; x++)
                {
                    NewGlobalMap.grid[x, y] = Int32.Parse(arr[cnt]);
                    NewGlobalMap.prefLocation[x, y] = string.Empty;
                    NewGlobalMap.prefGO[x, y] = null;
                    NewGlobalMap.prefIndex[x, y] = 0;
                    NewGlobalMap.prefRotate[x, y] = 0;
                    NewGlobalMap.prefScale[x, y] = 0;
                    NewGlobalMap.prefOffsetX[x, y] = 0;
                    NewGlobalMap.prefOffsetY[x, y] = 0;
                    NewGlobalMap.prefCollider[x, y] = false;
                    NewGlobalMap.prefQ_DOWN[x, y] = false;
                    NewGlobalMap.prefQ_UP[x, y] = false;
                    NewGlobalMap.prefQ_LEFT[x, y] = false;
                    NewGlobalMap.prefQ_RGHT[x, y] = false;
                    cnt++;
                }
            }

            // rot, posit and locNum carry across cells for the whole scan, so a cell's rotation,
            // prefab index and location name depend on the cells visited before it.
            int rot = 0;
            float posit = 1;
            int locNum = 1;

            #region Spawning META-OBJECT
            for (int y = 0; y < NewGlobalMap.MapGridHeight; y++)
            {
                for (int x = 0; x < NewGlobalMap.MapGridWidth; x++)
                {
                    // rot gets one extra quarter turn at the start of each row plus one quarter
                    // turn per cell, and wraps to 0 at 360. Tracing from 0: in row 0, cell 0 gets
                    // 180, cell 1 gets 270, cell 2 gets 0 and cell 3 gets 90.
                    if (x == 0)
                    {
                        rot += 90;
                        if (rot >= 360)
                        {
                            rot = 0;
                        }
                    }
                    rot += 90;
                    if (rot >= 360)
                    {
                        rot = 0;
                    }
                    // An open cell gets a location name unless land or an earlier location lies
                    // within 6 cells on both axes, or a qualifying event marker lies within 5.
                    if (NewGlobalMap.grid[x, y] == 0)
                    {
                        bool isNear = false;

                        // The break leaves only the Y loop, but isNear stays true, so the extra X
                        // iterations do not change the result.
                        for (int X = x - 6; X <= x + 6; X++)
                        {
                            if (X >= 0 && X < NewGlobalMap.MapGridWidth)
                            {
                                for (int Y = y - 6; Y <= y + 6; Y++)
                                {
                                    if (Y >= 0 && Y < NewGlobalMap.MapGridHeight)
                                    {
                                        if (NewGlobalMap.prefLocation[X, Y].Length > 1 || NewGlobalMap.grid[X, Y] == 1)
                                        {
                                            isNear = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if (!isNear)
                        {
                            // An event counts only if it is enabled, has no quest, and its first
                            // script step has a visual component, is on this map (param_int[0])
                            // and uses command 34 or 321. Its marker's world x and z are converted
                            // to grid cells.
                            foreach (NewEvent iEvent in Events.Singletone.NewEventsList)
                            {
                                if (iEvent.ENABLE.Get() == 1 && !iEvent.HAVE_QWEST)
                                {
                                    if (iEvent.SCR[0].visualComponent != null)
                                    {
                                        if (iEvent.SCR[0].param_int[0] == MapNumber)
                                        {
                                            int CMD = iEvent.SCR[0].cmd;
                                            if (CMD == 34 || CMD == 321)
                                            {
                                                int MX = NewGlobalMap.WrldToGridX(iEvent.SCR[0].visualComponent.transform.position.x);
                                                int MY = NewGlobalMap.WrldToGridY(iEvent.SCR[0].visualComponent.transform.position.z);
                                                // A marker within 2 cells also clears this cell's
                                                // water flag; that happens before the 5-cell test
                                                // ends the search.
                                                if (MX <= x + 2 && MX >= x - 2 && MY <= y + 2 && MY >= y - 2)
                                                {
                                                    NewGlobalMap.waterIndex[x, y] = false;
                                                }
                                                if (MX <= x + 5 && MX >= x - 5 && MY <= y + 5 && MY >= y - 5)
                                                {
                                                    isNear = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            if (!isNear)
                            {
                                // Location cells take the current value of the rot cycle as their
                                // rotation.
                                NewGlobalMap.prefRotate[x, y] = rot;
                                // Names follow locNum. Values 1 to 5 and 6 to 10 both give
                                // loc_Fight_ followed by the map number plus one, a 0, and 1 to 5,
                                // so map 0 with locNum 7 gives loc_Fight_102. Values 11 to 18 give
                                // loc_QBG_1 to loc_QBG_8, except on map 2, where 11 to 14 give
                                // loc_QBG_snow1 to loc_QBG_snow4.
                                if (locNum <= 10)
                                {
                                    if (locNum <= 5)
                                    {
                                        NewGlobalMap.prefLocation[x, y] = "loc_Fight_" + (MapNumber + 1) + "0" + locNum;
                                    }
                                    else
                                    {
                                        NewGlobalMap.prefLocation[x, y] = "loc_Fight_" + (MapNumber + 1) + "0" + (locNum - 5);
                                    }
                                }
                                else
                                {
                                    if (MapNumber == 2 && locNum - 10 <= 4)
                                    {
                                        NewGlobalMap.prefLocation[x, y] = "loc_QBG_snow" + (locNum - 10);
                                    }
                                    else
                                    {
                                        NewGlobalMap.prefLocation[x, y] = "loc_QBG_" + (locNum - 10);
                                    }
                                }
                                locNum++;
                                // At 19 the counter is set to 1 and then straight to 11. After the
                                // first 18 locations, only locNum 11 to 18 repeat, so fight names
                                // appear only among the first ten.
                                if (locNum == 19)
                                {
                                    locNum = 1;
                                    if (locNum < 11)
                                        locNum = 11;
                                }
                            }
                        }
                    }
                    else
                    {
                        // For a land cell, each Q flag marks a pair of land neighbours meeting at
                        // a corner: DOWN is x+1 and y+1, LEFT is x+1 and y-1, UP is x-1 and y-1,
                        // RGHT is x-1 and y+1. The bounds checks drop pairs that would fall off
                        // the grid.
                        bool Q_DOWN = false;
                        bool Q_UP = false;
                        bool Q_LEFT = false;
                        bool Q_RGHT = false;
                        if (x < NewGlobalMap.MapGridWidth - 1 && y < NewGlobalMap.MapGridHeight - 1)
                        {
                            if (NewGlobalMap.grid[x, (y + 1)] == 1 && NewGlobalMap.grid[(x + 1), y] == 1)
                            {
                                Q_DOWN = true;
                            }
                        }
                        if (x < NewGlobalMap.MapGridWidth - 1 && y > 0)
                        {
                            if (NewGlobalMap.grid[x, (y - 1)] == 1 && NewGlobalMap.grid[(x + 1), y] == 1)
                            {
                                Q_LEFT = true;
                            }
                        }
                        if (x > 0 && y > 0)
                        {
                            if (NewGlobalMap.grid[x, (y - 1)] == 1 && NewGlobalMap.grid[(x - 1), y] == 1)
                            {
                                Q_UP = true;
                            }
                        }
                        if (x > 0 && y < NewGlobalMap.MapGridHeight - 1)
                        {
                            if (NewGlobalMap.grid[x, (y + 1)] == 1 && NewGlobalMap.grid[(x - 1), y] == 1)
                            {
                                Q_RGHT = true;
                            }
                        }

                        float offsetX = 0;
                        float offsetY = 0;

                        // A shift of 1.5 on each axis, toward the two land neighbours, applies
                        // only when exactly one corner flag is set; with none or several flags the
                        // prefab stays centred.
                        if (Q_DOWN && !Q_LEFT && !Q_UP && !Q_RGHT)
                        {
                            offsetX = 1.5f;
                            offsetY = 1.5f;
                        }
                        if (!Q_DOWN && Q_LEFT && !Q_UP && !Q_RGHT)
                        {
                            offsetX = 1.5f;
                            offsetY = -1.5f;
                        }
                        if (!Q_DOWN && !Q_LEFT && Q_UP && !Q_RGHT)
                        {
                            offsetX = -1.5f;
                            offsetY = -1.5f;
                        }
                        if (!Q_DOWN && !Q_LEFT && !Q_UP && Q_RGHT)
                        {
                            offsetX = -1.5f;
                            offsetY = 1.5f;
                        }

                        bool isWColTop = false;
                        bool isWColLeft = false;
                        bool wayToDialog = false;
                        bool isWColAll = false;
                        bool isWENITCH = false;

                        // isWColLeft means land on both sides in x, and isWColTop means land on
                        // both sides in y; wayToDialog needs both, so all four orthogonal
                        // neighbours are land.
                        if (x > 0 && NewGlobalMap.grid[(x - 1), y] == 1 && x < NewGlobalMap.MapGridWidth - 1 && NewGlobalMap.grid[(x + 1), y] == 1)
                        {
                            isWColLeft = true;
                        }
                        if (y > 0 && NewGlobalMap.grid[x, (y - 1)] == 1 && y < NewGlobalMap.MapGridHeight - 1 && NewGlobalMap.grid[x, (y + 1)] == 1)
                        {
                            isWColTop = true;
                        }
                        if (isWColTop && isWColLeft)
                        {
                            wayToDialog = true;
                        }

                        bool NearDOWN = false;
                        bool NearUP = false;
                        bool NearLEFT = false;
                        bool NearRGHT = false;
                        if (wayToDialog)
                        {
                            // isWENITCH also needs all four diagonal neighbours, so the cell is
                            // enclosed on all eight sides. isWColAll further needs the twelve
                            // cells two steps out, which rules out the outer two rows and columns
                            // of the grid.
                            if (x > 0 && y > 0 && NewGlobalMap.grid[x - 1, y - 1] == 1 && x < NewGlobalMap.MapGridWidth - 1 && y < NewGlobalMap.MapGridHeight - 1 && NewGlobalMap.grid[x + 1, y + 1] == 1 && NewGlobalMap.grid[x + 1, y - 1] == 1 && NewGlobalMap.grid[x - 1, y + 1] == 1)
                            {
                                isWENITCH = true;
                                if (x > 1 && NewGlobalMap.grid[x - 2, y] == 1 && x < NewGlobalMap.MapGridWidth - 2 && NewGlobalMap.grid[x + 2, y] == 1 && y > 1 && NewGlobalMap.grid[x, y - 2] == 1 && y < NewGlobalMap.MapGridHeight - 2 && NewGlobalMap.grid[x, y + 2] == 1 && 
                                    y > 1 && x > 1 && NewGlobalMap.grid[x - 2, y - 1] == 1 && x < NewGlobalMap.MapGridWidth - 2 && NewGlobalMap.grid[x + 2, y - 1] == 1 && 
                                    y < NewGlobalMap.MapGridHeight - 2 && x > 1 && NewGlobalMap.grid[x - 2, y + 1] == 1 && x < NewGlobalMap.MapGridWidth - 2 && NewGlobalMap.grid[x + 2, y + 1] == 1 && 
                                    y > 1 && x > 1 && NewGlobalMap.grid[x - 1, y - 2] == 1 && y < NewGlobalMap.MapGridHeight - 2 && NewGlobalMap.grid[x - 1, y + 2] == 1 && 
                                    x < NewGlobalMap.MapGridWidth - 2 && y > 1 && NewGlobalMap.grid[x + 1, y - 2] == 1 && y < NewGlobalMap.MapGridHeight - 2 && NewGlobalMap.grid[x + 1, y + 2] == 1)
                                {
                                    isWColAll = true;
                                }
                            }

                            // The Near flags record which diagonal neighbour is open water (value
                            // 0). Any one of them turns rot by 45 so the prefab sits diagonally,
                            // and the turn is undone after the side flags are written.
                            if (x > 0 && y > 0 && NewGlobalMap.grid[(x - 1), (y - 1)] == 0)
                            {
                                NearDOWN = true;
                            }
                            if (x < NewGlobalMap.MapGridWidth - 1 && y < NewGlobalMap.MapGridHeight - 1 && NewGlobalMap.grid[(x + 1), (y + 1)] == 0)
                            {
                                NearUP = true;
                            }
                            if (x > 0 && y < NewGlobalMap.MapGridHeight - 1 && NewGlobalMap.grid[(x - 1), (y + 1)] == 0)
                            {
                                NearLEFT = true;
                            }
                            if (x < NewGlobalMap.MapGridWidth - 1 && y > 0 && NewGlobalMap.grid[(x + 1), (y - 1)] == 0)
                            {
                                NearRGHT = true;
                            }
                            if (NearDOWN || NearUP || NearLEFT || NearRGHT)
                            {
                                rot += 45;
                            }
                        }

                        // Cells with isWColAll get no prefab data and keep the reset values,
                        // including index 0; posit and rot are left unchanged for them. No
                        // 45-degree turn is pending here, because isWColAll needs all four
                        // diagonals to be land, which leaves every Near flag false.
                        if (!isWColAll)
                        {
                            // posit is a running value. Each prefab cell subtracts 0.2 from it,
                            // multiplies it by Scal_0, and adds 0.7 if the result is 0.5 or less.
                            // Starting from 1 with the default 0.95: 0.76 gives index 73, then
                            // 0.532 gives 52, then 0.3154 gives 33 and rises to 1.0154.
                            posit -= 0.2f;
                            float Scal_0 = 0.95f;
                            float Scal_1 = 1.1f;
                            // Scal_1 becomes the stored scale and Scal_0 feeds posit. A straight
                            // edge (land on one axis only) uses 1.38 and 0.75. A corner with a
                            // shift sets Scal_0 to 0.62 and keeps whichever Scal_1 applies. A cell
                            // with all four orthogonal neighbours uses 1.6 and 0.89; that rule
                            // runs last, so it wins.
                            if (isWColLeft || isWColTop)
                            {
                                if (!wayToDialog)
                                {
                                    Scal_1 = 1.38f;
                                    Scal_0 = 0.75f;
                                }
                            }
                            if (offsetX != 0 || offsetY != 0)
                            {
                                Scal_0 = 0.62f;
                            }
                            if (wayToDialog)
                            {
                                Scal_0 = 0.89f;
                                Scal_1 = 1.6f;
                            }
                            posit *= Scal_0;


                            // Thresholds map posit to prefab indices. The range below 0.48 and the
                            // range from 0.77 to 0.86 both give 44, and the final branch takes
                            // everything from 0.86 up as 95.
                            if (posit < 0.39)
                            {
                                NewGlobalMap.prefIndex[x, y] = 33;
                            }
                            else if (posit < 0.48)
                            {
                                NewGlobalMap.prefIndex[x, y] = 44;
                            }
                            else if (posit < 0.57)
                            {
                                NewGlobalMap.prefIndex[x, y] = 52;
                            }
                            else if (posit < 0.68)
                            {
                                NewGlobalMap.prefIndex[x, y] = 63;
                            }
                            else if (posit < 0.77)
                            {
                                NewGlobalMap.prefIndex[x, y] = 73;
                            }
                            else if (posit < 0.86)
                            {
                                NewGlobalMap.prefIndex[x, y] = 44;
                            }
                            else if (posit >= 0.86)
                            {
                                NewGlobalMap.prefIndex[x, y] = 95;
                            }

                            // Stores rot including any 45-degree turn. The side flags are cleared,
                            // then set for each side whose neighbour is not land, using a
                            // different mapping for each rotation.
                            NewGlobalMap.prefRotate[x, y] = (int)rot;
                            NewGlobalMap.prefQ_DOWN[x, y] = false;
                            NewGlobalMap.prefQ_UP[x, y] = false;
                            NewGlobalMap.prefQ_LEFT[x, y] = false;
                            NewGlobalMap.prefQ_RGHT[x, y] = false;

                            // For the four right angles, the orthogonal neighbours are permuted
                            // onto the flags. At 0, y+1 sets UP and x-1 sets RGHT; at 90, y+1 sets
                            // RGHT and x-1 sets DOWN.
                            if (rot == 0)
                            {
                                if (y < NewGlobalMap.MapGridHeight - 1 && NewGlobalMap.grid[x, (y + 1)] != 1)
                                {
                                    NewGlobalMap.prefQ_UP[x, y] = true;
                                }
                                if (y > 0 && NewGlobalMap.grid[x, (y - 1)] != 1)
                                {
                                    NewGlobalMap.prefQ_DOWN[x, y] = true;
                                }
                                if (x > 0 && NewGlobalMap.grid[(x - 1), y] != 1)
                                {
                                    NewGlobalMap.prefQ_RGHT[x, y] = true;
                                }
                                if (x < NewGlobalMap.MapGridWidth - 1 && NewGlobalMap.grid[(x + 1), y] != 1)
                                {
                                    NewGlobalMap.prefQ_LEFT[x, y] = true;
                                }
                            }
                            else if (rot == 90)
                            {
                                if (y < NewGlobalMap.MapGridHeight - 1 && NewGlobalMap.grid[x, (y + 1)] != 1)
                                {
                                    NewGlobalMap.prefQ_RGHT[x, y] = true;
                                }
                                if (y > 0 && NewGlobalMap.grid[x, (y - 1)] != 1)
                                {
                                    NewGlobalMap.prefQ_LEFT[x, y] = true;
                                }
                                if (x > 0 && NewGlobalMap.grid[(x - 1), y] != 1)
                                {
                                    NewGlobalMap.prefQ_DOWN[x, y] = true;
                                }
                                if (x < NewGlobalMap.MapGridWidth - 1 && NewGlobalMap.grid[(x + 1), y] != 1)
                                {
                                    NewGlobalMap.prefQ_UP[x, y] = true;
                                }
                            }
                            else if (rot == 180)
                            {
                                if (y < NewGlobalMap.MapGridHeight - 1 && NewGlobalMap.grid[x, (y + 1)] != 1)
                                {
                                    NewGlobalMap.prefQ_DOWN[x, y] = true;
                                }
                                if (y > 0 && NewGlobalMap.grid[x, (y - 1)] != 1)
                                {
                                    NewGlobalMap.prefQ_UP[x, y] = true;
                                }
                                if (x > 0 && NewGlobalMap.grid[(x - 1), y] != 1)
                                {
                                    NewGlobalMap.prefQ_LEFT[x, y] = true; ;
                                }
                                if (x < NewGlobalMap.MapGridWidth - 1 && NewGlobalMap.grid[(x + 1), y] != 1)
                                {
                                    NewGlobalMap.prefQ_RGHT[x, y] = true;
                                }
                            }
                            else if (rot == 270)
                            {
                                if (y < NewGlobalMap.MapGridHeight - 1 && NewGlobalMap.grid[x, (y + 1)] != 1)
                                {
                                    NewGlobalMap.prefQ_LEFT[x, y] = true;
                                }
                                if (y > 0 && NewGlobalMap.grid[x, (y - 1)] != 1)
                                {
                                    NewGlobalMap.prefQ_RGHT[x, y] = true;
                                }
                                if (x > 0 && NewGlobalMap.grid[(x - 1), y] != 1)
                                {
                                    NewGlobalMap.prefQ_UP[x, y] = true;
                                }
                                if (x < NewGlobalMap.MapGridWidth - 1 && NewGlobalMap.grid[(x + 1), y] != 1)
                                {
                                    NewGlobalMap.prefQ_DOWN[x, y] = true;
                                }
                            }
                            else if (rot == 45)
                            {
                                if (NearUP)
                                {
                                    NewGlobalMap.prefQ_UP[x, y] = true;
                                }
                                if (NearDOWN)
                                {
                                    NewGlobalMap.prefQ_DOWN[x, y] = true;
                                }
                                if (NearLEFT)
                                {
                                    NewGlobalMap.prefQ_RGHT[x, y] = true;
                                }
                                if (NearRGHT)
                                {
                                    NewGlobalMap.prefQ_LEFT[x, y] = true;
                                }
                            }
                            else if (rot == 135)
                            {
                                if (NearUP)
                                {
                                    NewGlobalMap.prefQ_RGHT[x, y] = true;
                                }
                                if (NearDOWN)
                                {
                                    NewGlobalMap.prefQ_LEFT[x, y] = true;
                                }
                                if (NearLEFT)
                                {
                                    NewGlobalMap.prefQ_DOWN[x, y] = true; ;
                                }
                                if (NearRGHT)
                                {
                                    NewGlobalMap.prefQ_UP[x, y] = true;
                                }
                            }
                            else if (rot == 225)
                            {
                                if (NearUP)
                                {
                                    NewGlobalMap.prefQ_DOWN[x, y] = true;
                                }
                                if (NearDOWN)
                                {
                                    NewGlobalMap.prefQ_UP[x, y] = true;
                                }
                                if (NearLEFT)
                                {
                                    NewGlobalMap.prefQ_LEFT[x, y] = true;
                                }
                                if (NearRGHT)
                                {
                                    NewGlobalMap.prefQ_RGHT[x, y] = true;
                                }
                            }
                            else if (rot == 315)
                            {
                                if (NearUP)
                                {
                                    NewGlobalMap.prefQ_LEFT[x, y] = true;
                                }
                                if (NearDOWN)
                                {
                                    NewGlobalMap.prefQ_RGHT[x, y] = true;
                                }
                                if (NearLEFT)
                                {
                                    NewGlobalMap.prefQ_UP[x, y] = true;
                                }
                                if (NearRGHT)
                                {
                                    NewGlobalMap.prefQ_DOWN[x, y] = true;
                                }
                            }

                            // Removes the 45-degree turn so the next cell continues the
                            // right-angle cycle.
                            if (NearDOWN || NearUP || NearLEFT || NearRGHT)
                            {
                                rot -= 45;
                            }

                            // Five fixed cells on map 2 get scale 0.4 instead of the computed
                            // Scal_1.
                            if (MapNumber == 2)
                            {
                                #region Contest
                                if (x == 23 && y == 24)
                                {
                                    Scal_1 = 0.4f;
                                }
                                else if ((x == 47 || x == 70) && y == 29)
                                {
                                    Scal_1 = 0.4f;
                                }
                                else if (x == 98 && y == 48)
                                {
                                    Scal_1 = 0.4f;
                                }
                                else if (x == 121 && y == 21)
                                {
                                    Scal_1 = 0.4f;
                                }
                                #endregion
                            }
                            NewGlobalMap.prefScale[x, y] = Scal_1;

                            // The offsets are full world positions: the cell's converted
                            // coordinate times SCALE_COORD, plus the corner shift.
                            NewGlobalMap.prefOffsetX[x, y] = NewGlobalMap.GridToWrldX(x) * NewGlobalMap.SCALE_COORD + offsetX;
                            NewGlobalMap.prefOffsetY[x, y] = NewGlobalMap.GridToWrldY(y) * NewGlobalMap.SCALE_COORD + offsetY;

                            // Cells enclosed on all eight sides (isWENITCH) get no collider.
                            NewGlobalMap.prefCollider[x, y] = !isWENITCH;
                            
                            // Without this bump, posit would keep falling and every later cell
                            // would get index 33; the jump of 0.7 makes the index sequence cycle
                            // instead.
                            if (posit <= 0.5f)
                            {
                                posit += 0.7f;
                            }
                        }
                    }
                }
            }
            #endregion

            #region Spawning WATER
            // A water flag that survived the first pass is cleared when any land cell or location
            // lies within 3 columns and 2 rows, a 7 by 5 window. This runs after all locations are
            // placed, so it sees every one of them.
            for (int y = 0; y < NewGlobalMap.MapGridHeight; y++)
            {
                for (int x = 0; x < NewGlobalMap.MapGridWidth; x++)
                {
                    if (NewGlobalMap.waterIndex[x, y])
                    {
                        bool hd = true;

                        for (int X = x - 3; X <= x + 3; X++)
                        {
                            if (X >= 0 && X < NewGlobalMap.MapGridWidth)
                            {
                                for (int Y = y - 2; Y <= y + 2; Y++)
                                {
                                    if (Y >= 0 && Y < NewGlobalMap.MapGridHeight)
                                    {
                                        if (NewGlobalMap.prefLocation[X, Y].Length > 1 || NewGlobalMap.grid[X, Y] == 1)
                                        {
                                            hd = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        if (!hd)
                        {
                            NewGlobalMap.waterIndex[x, y] = false;
                        }
                    }
                }
            }
            #endregion


            // The two tokens after the grid are the ship start X and Y, each rewritten with
            // H_Core's rep_it and rep_on pair before parsing. A missing token throws here, after
            // the grid has already been filled.
            Ship_StartX = (float.Parse(arr[cnt].Replace(H_Core.rep_it, H_Core.rep_on)));
            cnt++;
            Ship_StartY = (float.Parse(arr[cnt].Replace(H_Core.rep_it, H_Core.rep_on)));
            cnt++;
        }
        
        
        NewGlobalMap.FallowShip = true;
        NewGlobalMap.AnyMapMovement = true;

        // Activates only the signature whose index equals MapNumber; a number outside the array
        // leaves them all inactive.
        for (int a = 0; a < NewGlobalMap.singletone.MapSignatures.Length; a++)
        {
            NewGlobalMap.singletone.MapSignatures[a].SetActive(a == MapNumber);
        }
    }


}
