/*
 * Runs the world-map mode: it turns presses on the map into a waypoint track, moves the ship
 * marker along that track while advancing the in-game clock, and on leaving the map rebuilds the
 * open-world scene around the ship from per-cell data. Map space and open-world space are linked
 * by SCALE_COORD and OFFSET. Leaving the map sets OFFSET to the marker position times SCALE_COORD
 * and puts the ship near the origin, and entering the map converts back with (ship position +
 * OFFSET) / SCALE_COORD. The static 140 by 70 grids hold per-cell terrain and prefab data that
 * OpenWorld streams in and out, and FindWave searches the same grid for routes through cells whose
 * grid value is 0. Update feeds input into the shared track fields, DayProcAdd and NextDay drive
 * hours, days, healing, pay and event timers, and ShowMap switches modes through black-screen
 * delegates.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Awake stores the instance in the static singletone, and the static methods (DayProcAdd,
/// ClearMapTrack) reach the scene objects through it, so Awake must have run before they are
/// called.
/// </summary>
public class NewGlobalMap : MonoBehaviour
{
    /// <summary>
    /// Set when a press starts on the ship marker or a quick tap picks a destination. While it is
    /// set, the waypoint writer in Update keeps adding points and a held press does not turn on
    /// camera panning.
    /// </summary>
    private bool isShipSelected = false;
    /// <summary>
    /// Set when the next waypoint falls on a cell that is not passable. While set, the marker stops
    /// moving and the camera stops using the track midpoint, until the block near the end of Update
    /// clears the track and resets it.
    /// </summary>
    private bool wasBreakWhileDrag = false;
    public Transform QwestList;
    public Transform QwestListShadow;
    public Vector3 offset1;
    public Vector3 offset2;
    public Text QwestListText;
    public static int WriteFromOpenWorld = 0;
    /// <summary>
    /// Written when leaving the map after movement: the marker's map position multiplied by
    /// SCALE_COORD.
    /// </summary>
    public static Vector3 OpenWrldLastCrd;
    public CanvasGroup MainUIenablCheck;
    /// <summary>
    /// Number of open-world units per map unit. Example: a marker at map x 0.5 gives an OFFSET.x of
    /// 0.5 * 320 = 160 when the map is left.
    /// </summary>
    public static float SCALE_COORD = 320f;
    /// <summary>
    /// Open-world coordinates are local to this shift: stored cell positions have OFFSET subtracted
    /// before spawning, and map positions are recovered by adding it back and dividing by
    /// SCALE_COORD.
    /// </summary>
    public static Vector3 OFFSET = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Marks that the marker moved on this map visit. ShowMap reads it on leaving to decide whether
    /// the ship is rotated and OpenWorld repositions it; it is also set on map entry while FirstRun
    /// is set and by the cheat teleport.
    /// </summary>
    public static bool AnyMapMovement = false;
    public GameObject[] MapSignatures;
    public GameObject MapHider;
    /// <summary>
    /// One renderer per fog tile, filled by Awake in 16 rows of 32 columns, so the index is row *
    /// 32 + column.
    /// </summary>
    public static SpriteRenderer[] FogOfWar = new SpriteRenderer[512];
    public static MapHider[] FogOfWar_mh = new MapHider[512];
    public Sprite[] AllMapSliced;
    /// <summary>
    /// Compared with event param_int[0] to filter events by map; on map 2, FindWave and the
    /// movement check also treat five fixed cells as passable.
    /// </summary>
    public static int CurrentMapNumber = 0;
    /// <summary>
    /// MapTargetShowed changes at once in ShowMap, while MapShowed only follows when the
    /// black-screen delegate runs, so the two differ during the transition.
    /// </summary>
    public static bool MapShowed = false;
    public static bool MapTargetShowed = false;
    public static NewGlobalMap singletone;
    /// <summary>
    /// While set, Update pans the camera to the marker; any press that is not on the GUI clears it.
    /// </summary>
    public static bool FallowShip = false;
    /// <summary>
    /// One-shot pan request: when ShowPoint is set and the camera is following, Update pans to this
    /// point once and clears both flags.
    /// </summary>
    public static Vector2 PointToShow = new Vector2();
    public static bool ShowPoint = false;
    public AudioClip MapSound;
    public Sprite[] FractionFlags;
    public Transform MySelection;
    public static bool DraggingFlag = false;
    /// <summary>
    /// Grid cells returned by FindWave, from the first step after the start cell up to the target,
    /// read by the waypoint writer when isManualPoint is false.
    /// </summary>
    public Vector2[] Drag_free = new Vector2[0];
    /// <summary>
    /// Map-space point from which each manual waypoint is stepped; it starts at ShipPointVirtual
    /// and moves 0.044 per written point.
    /// </summary>
    public Vector2 Drag_curr = new Vector2();
    public Vector2 Drag_targ = new Vector2();
    public Transform ShipPoint;
    /// <summary>
    /// Unsmoothed marker position that the movement code advances; ShipPoint itself only eases
    /// toward it each frame.
    /// </summary>
    public Vector3 ShipPointVirtual = new Vector3();
    /// <summary>
    /// The track: x and z are map coordinates, y holds the marker rotation in degrees (0 for points
    /// copied from a FindWave path). Its 270 entries cap manual tracks.
    /// </summary>
    private static Vector3[] MyWay = new Vector3[270];
    /// <summary>
    /// Number of track points written so far, which is also the next write index; ClearMapTrack
    /// resets it to 0.
    /// </summary>
    public static int lastPointWrite = 0;
    /// <summary>
    /// Set once no more points can be written and the player is not dragging, which stops the
    /// writer until ClearMapTrack.
    /// </summary>
    public static bool GainEnding = false;
    /// <summary>
    /// Index of the waypoint the marker is moving toward; movement runs while it is below
    /// lastPointWrite.
    /// </summary>
    public static int SwimTo = 0;
    public SpriteRenderer[] WayPoints;
    public Sprite NewPointWay;
    public Sprite PassedPointWay;
    public Text DateOutput;
    public Text Timer;
    /// <summary>
    /// Calendar fields advanced by NextDay, which uses 30-day months and 12 months per year.
    /// </summary>
    public static int_z Year;
    public static int_z Month;
    public static int_z Day;
    /// <summary>
    /// Hour of day as a float; its integer part is the displayed hour. It starts at 7, and values
    /// above 24 roll into the next day in DayProcAdd.
    /// </summary>
    public static float DayProc = 7f;
    /// <summary>
    /// Prefabs spawned by OpenWorld for cells whose prefIndex is 33, 44, 52, 63, 73 or 95, matched
    /// by the number in the field name.
    /// </summary>
    public GameObject CONT_33;
    public GameObject CONT_44;
    public GameObject CONT_52;
    public GameObject CONT_63;
    public GameObject CONT_73;
    public GameObject CONT_95;
    /// <summary>
    /// Ensures the automatic heal in DayProcAdd is rolled at most once per day: it is cleared in
    /// hours 0 to 5 and set on the first roll after hour 5.
    /// </summary>
    public static bool healToday = false;
    public const int MapGridWidth = 140, MapGridHeight = 70;
    /// <summary>
    /// Per-cell terrain: FindWave and the marker movement only enter cells with value 0, and the
    /// press handler in Update treats value 1 as a cell to step out of.
    /// </summary>
    public static int[,] grid = new int[140, 70];
    /// <summary>
    /// Location path loaded for a cell when its prefIndex is not positive; only strings longer than
    /// one character are used.
    /// </summary>
    public static string[,] prefLocation = new string[140, 70];
    /// <summary>
    /// Objects currently spawned for each cell; OpenWorld fills and destroys them, and the Unity
    /// null check on a destroyed entry is what lets a cell be spawned again.
    /// </summary>
    public static GameObject[,] prefGO = new GameObject[140, 70];
    public static int[,] prefIndex = new int[140, 70];
    /// <summary>
    /// Y rotation in degrees applied when the cell's prefab or location is spawned.
    /// </summary>
    public static int[,] prefRotate = new int[140, 70];
    public static bool[,] waterIndex = new bool[140, 70];
    /// <summary>
    /// Multiplier applied to the spawned prefab's own local scale.
    /// </summary>
    public static float[,] prefScale = new float[140, 70];
    /// <summary>
    /// Open-world position of the cell prefab before OFFSET is subtracted.
    /// </summary>
    public static float[,] prefOffsetX = new float[140, 70];
    public static float[,] prefOffsetY = new float[140, 70];
    /// <summary>
    /// When false, the spawned prefab's Collider component is removed.
    /// </summary>
    public static bool[,] prefCollider = new bool[140, 70];
    /// <summary>
    /// The four side flags map to children of the spawned prefab: UP to child 0, LEFT to 1, DOWN to
    /// 2, RGHT to 3; a false flag destroys that child.
    /// </summary>
    public static bool[,] prefQ_DOWN = new bool[140, 70];
    public static bool[,] prefQ_UP = new bool[140, 70];
    public static bool[,] prefQ_LEFT = new bool[140, 70];
    public static bool[,] prefQ_RGHT = new bool[140, 70];
    public HelpContentData HelpData;
    /// <summary>
    /// Set when the camera zoom changes during a held press; while set, the press is not taken as a
    /// drag or tap on the map.
    /// </summary>
    private bool wasCameraZoom = false;
    /// <summary>
    /// Seconds left before a held press may start a drag; set to 0.2 on each press and counted down
    /// every frame.
    /// </summary>
    private float ZoomAwait = 0f;
    private float wasZoom_targ = 0f;
    /// <summary>
    /// How long the current press has been held; presses released under 0.15 seconds count as taps
    /// that pick a destination.
    /// </summary>
    private float MoveCameraTime = 0f;
    /// <summary>
    /// Set when a press opened the quest hint list; it blocks dragging and tapping until the press
    /// is released.
    /// </summary>
    private bool ShowedQwestListNow;

    /// <summary>
    /// Builds a new list on every read from the direct children of this object that carry a
    /// PointOnMap; deeper descendants are not included. Update searches it when the marker reaches
    /// the end of its track.
    /// </summary>
    public List<PointOnMap> PointsOnMap 
    {
        get 
        {
            List<PointOnMap> points = new List<PointOnMap> ();
            for (int i = 0; i < transform.childCount; i++)
            {
                PointOnMap p = transform.GetChild (i).GetComponent<PointOnMap> ();
                if (p)
                {
                    points.Add (p);
                }
            }

            return points;
        }
    }

    /// <summary>
    /// Removes everything the open world spawned: all cell objects, then each event's location and
    /// every micro-location of its commands.
    /// </summary>
    public void ClearOpenWorld()
    {
        for (int i = 0; i < 140; i++)
        {
            for (int ii = 0; ii < 70; ii++)
            {
                if (prefGO[i,ii] != null)
                {
                    // DestroyImmediate makes the prefGO entries compare equal to null right away,
                    // so a following OpenWorld call spawns those cells again in the same frame.
                    DestroyImmediate(prefGO[i,ii]);
                }
            }
        }
        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            if (NE.loadedLocation != null)
            {
                // Event locations use Destroy, which removes them at the end of the frame, so
                // their references still compare non-null until then.
                Destroy(NE.loadedLocation);
            }
            for (int o = 0; o < NE.SCR.Length; o++)
            {
                if (NE.SCR[o].microLocation != null)
                {
                    Destroy(NE.SCR[o].microLocation);
                }
            }
        }
    }

    /// <summary>
    /// Returns true when an enabled event's first-command visual lies in the 5 by 5 block of cells
    /// centred on the given cell. Unlike OpenWorld, it does not check the event's map number or
    /// command type.
    /// </summary>
    public bool isTown(int gridX, int gridY)
    {
        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            if (NE.ENABLE.Get() == 1 && NE.SCR[0].visualComponent != null)
            {
                // The visual's position goes straight into WrldToGridX and WrldToGridY, so these
                // markers are placed in map space.
                int igx = WrldToGridX(NE.SCR[0].visualComponent.transform.position.x);
                int igy = WrldToGridY(NE.SCR[0].visualComponent.transform.position.z);
                if (igx >= gridX-2 && igx <= gridX+2 && igy >= gridY-2 && igy <= gridY+2)
                {
                    if (Mathf.Abs(igy) != 2 || Mathf.Abs(igx) != 2)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Streams the open world around the ship in four passes: event locations within 4 cells of the
    /// map marker, an optional spawn at a highlighted town, cell prefabs and locations within 3
    /// cells of the ship, and micro-locations of command 78 within 4 cells. RepositionOfPlayer then
    /// pushes the ship forward until probes find clear space, and allowSpoun false skips the town
    /// spawn.
    /// </summary>
    public void OpenWorld(bool RepositionOfPlayer = false, bool allowSpoun = true)
    {
        // Cell of the map marker, used for the event and micro-location windows.
        int GridX = WrldToGridX(ShipPoint.position.x);
        int GridY = WrldToGridY(ShipPoint.position.z);
        bool TownFlag = false;
        bool isTownFlag = false;
        // Enabled events on the current map with a visual get their location loaded when inside
        // the 9 by 9 window; every other event with a loaded location loses it.
        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            if (NE.ENABLE.Get() == 1)
            {
                if ((NE.SCR[0].visualComponent != null) && (NE.SCR[0].param_int[0] == CurrentMapNumber))
                {
                    int igx = WrldToGridX(NE.SCR[0].visualComponent.transform.position.x);
                    int igy = WrldToGridY(NE.SCR[0].visualComponent.transform.position.z);
                    if (igx >= GridX - 4 && igx <= GridX + 4 && igy >= GridY - 4 && igy <= GridY + 4)
                    {
                        if (Mathf.Abs(igy) != 4 || Mathf.Abs(igx) != 4)
                        {
                            if (NE.SCR[0].param_strLOC != null)
                            {
                                bool isTownLocal = false;
                                // Command 34 is handled as a town: isTownLocal comes from whether
                                // its map marker's ClickHighlight is active, and isTownFlag
                                // records that at least one such highlighted town is in range.
                                if (NE.SCR[0].cmd == 34)
                                {
                                    isTownLocal = NE.SCR[0].visualComponent.GetComponent<PointOnMap>().ClickHighlight.activeSelf;
                                    if (isTownFlag == false)
                                        isTownFlag = isTownLocal;
                                }
                                // A location is loaded only once per event;
                                // Events.InTownFortFraction is set from param_int[1] just before
                                // the load.
                                if (NE.loadedLocation == null)
                                {
                                    Events.InTownFortFraction = NE.SCR[0].param_int[1];
                                    string locpath = NE.SCR[0].param_strLOC;
                                    NE.loadedLocation = Location_Load.singletone.LOAD(locpath, NE.SCR[0].visualComponent.transform.position, NE.SCR[0].param_flo[2], isTownLocal, false);
                                }
                            }
                            if (NE.SCR[0].cmd == 34)
                            {
                                TownFlag = true;
                                // The detector is added only if the location has none yet, so
                                // repeated OpenWorld calls keep the existing timer and link.
                                if (NE.loadedLocation.GetComponent<TownDetector>() == null)
                                {
                                    NE.loadedLocation.AddComponent<TownDetector>();
                                    TownDetector A = NE.loadedLocation.GetComponent<TownDetector>();
                                    A.timer = 100f;
                                    A.eventLink = NE;
                                    A.eventLinkEXE = 0;
                                }
                            }
                            if (NE.SCR[0].cmd == 321)
                            {
                                if (NE.loadedLocation.GetComponent<FortDetector>() == null)
                                {
                                    NE.loadedLocation.AddComponent<FortDetector>();
                                    FortDetector A = NE.loadedLocation.GetComponent<FortDetector>();
                                    A.timer = 100f;
                                    A.Fraction = NE.SCR[0].param_int[1];
                                }
                            }
                            // Skips the destroy below, so only events outside the window lose
                            // their location.
                            continue;
                        }
                    }
                    if (NE.loadedLocation != null)
                    {
                        Destroy(NE.loadedLocation);
                    }
                }
            }
            else
            {
                if (NE.loadedLocation != null)
                {
                    Destroy(NE.loadedLocation);
                }
            }
        }
        // Spawning at a town only happens while the map is still showing, that is during the
        // switch back to the open world, and only when allowSpoun is true.
        if (isTownFlag)
        {
            if (MapShowed && allowSpoun)
            {
                // The integer overload of Random.Range excludes its upper bound, so one of spawn
                // points 0 to 6 is chosen and PlayerSpoun needs at least seven entries.
                int R_DATA = UnityEngine.Random.Range(0, 7);
                Debug.Log("SPOUN_WORK");
                T_Core.MyShip.transform.position = Location_Load.singletone.PlayerSpoun[R_DATA].position;
                T_Core.MyShip.transform.rotation = Quaternion.Euler(0f, Location_Load.singletone.PlayerSpoun[R_DATA].rotation.eulerAngles.y, 0f);
                // Every camera angle is set to the spawn point's yaw minus 120 so the camera
                // starts already lined up instead of swinging around.
                Auto_camera.TargRot = Auto_camera.CurRot = Auto_camera.singletone.Rot_wasZ = H_camera.CurCamera.Rot_Z = H_camera.CurCamera.Targ_Rot_Z = Location_Load.singletone.PlayerSpoun[R_DATA].rotation.eulerAngles.y - 120f;

                if (TownFlag)
                {
                    // Stops the ship, sets the speed icon to zero and moves the ship to layer 11.
                    NewControlling.singletone.Set_spd_Icon(0);
                    T_Core.MyShip.Ship_CurrentSpeed = 0f;
                    T_Core.MyShip.Ship_TargetSpeed = 0f;
                    T_Core.MyShip.gameObject.layer = 11;
                    Debug.Log("LAYER 11 for players ship SETTED!");
                }
                else
                {
                    NewControlling.singletone.Set_spd_Icon(100);
                    T_Core.MyShip.Ship_CurrentSpeed = 0.6f;
                    T_Core.MyShip.Ship_TargetSpeed = 1f;
                }
            }
        }
        // The cell is now taken from the ship's open-world position, converted back to map space.
        // Example: ship at the origin with OFFSET (160, 0, 96) gives map (0.5, 0.3), so cells
        // round(2.71 / 0.0318) = 85 and round(1.37 / 0.031) = 44.
        GridX = WrldToGridX((T_Core.MyShip.transform.position.x + OFFSET.x) / SCALE_COORD);
        GridY = WrldToGridY((T_Core.MyShip.transform.position.z + OFFSET.z) / SCALE_COORD);
        // Clears every cell outside the 7 by 7 window first; DestroyImmediate makes those entries
        // null at once.
        for (int i = 0; i < 140; i++)
        {
            for (int ii = 0; ii < 70; ii++)
            {
                if (i < GridX - 3 || i > GridX + 3 || ii < GridY - 3 || ii > GridY + 3)
                {
                    if (prefGO[i, ii] != null)
                    {
                        DestroyImmediate(prefGO[i, ii]);
                    }
                }
            }
        }
        // Fills the 7 by 7 window; indices are checked against 0..139 and 0..69 because the window
        // can cross the grid edge.
        for (int i = (GridX - 3); i <= (GridX + 3); i++)
        {
            if (i >= 0 && i < 140)
            {
                for (int ii = (GridY - 3); ii <= (GridY + 3); ii++)
                {
                    if (ii >= 0 && ii < 70)
                    {
                        if (Mathf.Abs(i) != 3 || Mathf.Abs(ii) != 3)
                        {
                            // A positive prefIndex picks a prefab; otherwise the cell may name a
                            // location file instead.
                            if (prefIndex[i, ii] > 0)
                            {
                                if (prefGO[i, ii] == null)
                                {
                                    if (prefIndex[i, ii] == 33)
                                    {
                                        // Stored offsets are open-world coordinates, so
                                        // subtracting OFFSET places the prefab relative to the
                                        // current shifted origin.
                                        prefGO[i, ii] = (GameObject)Instantiate(CONT_33, new Vector3(prefOffsetX[i, ii] - OFFSET.x, 0f, prefOffsetY[i, ii] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, ii], 0f));
                                    }
                                    else if (prefIndex[i, ii] == 44)
                                    {
                                        prefGO[i, ii] = (GameObject)Instantiate(CONT_44, new Vector3(prefOffsetX[i, ii] - OFFSET.x, 0f, prefOffsetY[i, ii] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, ii], 0f));
                                    }
                                    else if (prefIndex[i, ii] == 52)
                                    {
                                        prefGO[i, ii] = (GameObject)Instantiate(CONT_52, new Vector3(prefOffsetX[i, ii] - OFFSET.x, 0f, prefOffsetY[i, ii] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, ii], 0f));
                                    }
                                    else if (prefIndex[i, ii] == 63)
                                    {
                                        prefGO[i, ii] = (GameObject)Instantiate(CONT_63, new Vector3(prefOffsetX[i, ii] - OFFSET.x, 0f, prefOffsetY[i, ii] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, ii], 0f));
                                    }
                                    else if (prefIndex[i, ii] == 73)
                                    {
                                        prefGO[i, ii] = (GameObject)Instantiate(CONT_73, new Vector3(prefOffsetX[i, ii] - OFFSET.x, 0f, prefOffsetY[i, ii] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, ii], 0f));
                                    }
                                    else if (prefIndex[i, ii] == 95)
                                    {
                                        prefGO[i, ii] = (GameObject)Instantiate(CONT_95, new Vector3(prefOffsetX[i, ii] - OFFSET.x, 0f, prefOffsetY[i, ii] - OFFSET.z), Quaternion.Euler(0f, prefRotate[i, ii], 0f));
                                    }
                                    // Side parts are removed from the highest child index down;
                                    // destroying by index in this order keeps the lower indices
                                    // pointing at the intended children.
                                    if (prefQ_RGHT[i, ii] == false)
                                    {
                                        Destroy(prefGO[i, ii].transform.GetChild(3).gameObject);
                                    }
                                    if (prefQ_DOWN[i, ii] == false)
                                    {
                                        Destroy(prefGO[i, ii].transform.GetChild(2).gameObject);
                                    }
                                    if (prefQ_LEFT[i, ii] == false)
                                    {
                                        Destroy(prefGO[i, ii].transform.GetChild(1).gameObject);
                                    }
                                    if (prefQ_UP[i, ii] == false)
                                    {
                                        Destroy(prefGO[i, ii].transform.GetChild(0).gameObject);
                                    }
                                    if (prefCollider[i, ii] == false)
                                    {
                                        Destroy(prefGO[i, ii].GetComponent<Collider>());
                                    }
                                    prefGO[i, ii].transform.localScale *= prefScale[i, ii];
                                }
                            }
                            else
                            {
                                if (prefLocation[i, ii].Length > 1)
                                {
                                    if (prefGO[i, ii] == null)
                                    {
                                        // Locations are placed at the cell's map-space position
                                        // from GridToWrldX and GridToWrldY, not at an
                                        // OFFSET-shifted position.
                                        prefGO[i, ii] = Location_Load.singletone.LOAD(prefLocation[i, ii], new Vector3(GridToWrldX(i), 0f, GridToWrldY(ii)), prefRotate[i, ii], false, false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Micro-locations belong to command 78 anywhere in an event's script, not only its first
        // command, and are filtered by the map number in param_int[0].
        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            for (int o = 0; o < NE.SCR.Length; o++)
            {
                if (NE.SCR[o].cmd == 78)
                {
                    if (NE.SCR[o].param_int[0] == CurrentMapNumber)
                    {
                        // param_flo[0] and [1] are divided by SCALE_COORD before the grid lookup,
                        // so they are stored at open-world scale.
                        int igx = WrldToGridX(NE.SCR[o].param_flo[0] / SCALE_COORD);
                        int igy = WrldToGridY(NE.SCR[o].param_flo[1] / SCALE_COORD);
                        if (igx >= GridX - 4 && igx <= GridX + 4 && igy >= GridY - 4 && igy <= GridY + 4)
                        {
                            if (Mathf.Abs(igy) != 4 || Mathf.Abs(igx) != 4)
                            {
                                if (NE.SCR[o].microLocation == null)
                                {
                                    string path = NE.SCR[o].param_str[0];
                                    Vector3 position = new Vector3(NE.SCR[o].param_flo[0] / SCALE_COORD, 0f, NE.SCR[o].param_flo[1] / SCALE_COORD);
                                    NE.SCR[o].microLocation = Location_Load.singletone.LOAD(path, position, NE.SCR[o].param_flo[2], false, true);
                                    // The MicroEvent component links the loaded object back to its
                                    // event and command index.
                                    NE.SCR[o].microLocation.AddComponent<MicroEvent>();
                                    MicroEvent ME = NE.SCR[o].microLocation.GetComponent<MicroEvent>();
                                    ME.MyEvent = NE;
                                    ME.MyCMDindex = o;
                                }
                                // Skips the destroy, so only micro-locations outside the window or
                                // on this map but out of range are removed.
                                continue;
                            }
                        }
                        if (NE.SCR[o].microLocation != null)
                        {
                            Destroy(NE.SCR[o].microLocation);
                        }
                    }
                }
            }
        }
        // Repositioning is skipped when a highlighted town was loaded while the map was still
        // showing, since the spawn code above has already placed the ship.
        if (isTownFlag && MapShowed)
        {
        }
        else
        {
            if (RepositionOfPlayer && !TUT.TUT_enabled)
            {
                // Two probes: one from height 6 straight down 12 units, one from height 0.02
                // backward along the ship's facing for 15 units.
                Vector3 shipPos = new Vector3(T_Core.MyShip.transform.position.x, 6f, T_Core.MyShip.transform.position.z);
                Vector3 shipPos2 = T_Core.MyShip.transform.position;
                // The ship is moved 15 units on each axis during probing and only gets its final
                // position after the loop.
                T_Core.MyShip.transform.position -= new Vector3(15f, 15f, 15f);
                int loopProtection = 0;
                while (true)
                {
                    loopProtection++;
                    Vector3 pos = shipPos;
                    Vector3 pos2 = shipPos2;
                    pos2.y = 0.02f;
                    // While either probe hits something, both probe points advance 7 units along
                    // the ship's facing.
                    if (Physics.Raycast(pos, Vector3.down, 12f) || Physics.Raycast(pos2, -T_Core.MyShip.MyNewVisualTransform.forward, 15f))
                    {
                        shipPos2 += T_Core.MyShip.MyNewVisualTransform.forward * 7f;
                        shipPos += T_Core.MyShip.MyNewVisualTransform.forward * 7f;
                    }
                    else
                    {
                        break;
                    }
                    // The counter is checked after the step, so the loop moves at most 21 times,
                    // which is 147 units.
                    if (loopProtection > 20)
                    {
                        break;
                    }
                }
                T_Core.MyShip.transform.position = shipPos2;
            }
        }
    }

    /// <summary>
    /// Adds game hours to DayProc. When the integer hour changes it runs the hourly work: weather,
    /// healing, the daily automatic heal roll, artefact charge, fight bar timers, wait commands and
    /// event refresh. Afterwards any excess over 24 hours is turned into calls to NextDay.
    /// CheckEvents false leaves artefact charge and event advancing out.
    /// </summary>
    public static void DayProcAdd(float time, bool CheckEvents)
    {
        int _DayProc_n1 = (int)DayProc;
        DayProc += time;
        int _DayProc_n2 = (int)DayProc;
        // Hour 24 is counted as 0, so reaching exactly 24 is an hour change from 23. Example: 23.9
        // + 0.2 gives hours 23 and 24, read as 0, which counts as a change.
        if (_DayProc_n2 == 24)
        {
            _DayProc_n2 = 0;
        }
        // Events.SetWeather gets true only on the call where the hour changes.
        if (_DayProc_n1 != _DayProc_n2)
        {
            Events.SetWeather(true);
        }
        else
        {
            Events.SetWeather(false);
        }
        if (_DayProc_n1 != _DayProc_n2)
        {
            if (!MapShowed)
            {
                Compass.CheckNearestPoints();
            }
            if (!T_Core.MyShip.DEFEATED)
            {
                T_Core.HEAL_SHIP(false);
            }
            // Early hours reopen the daily heal roll for the coming day.
            if (_DayProc_n2 <= 5)
            {
                healToday = false;
            }
            
            // The roll happens once per day after hour 5, outside fights and colossus attacks;
            // healToday is set even if the chance then fails.
            if (_DayProc_n2 > 5 && healToday == false && NEW_UI_aditional.singletne.UI_fight.activeSelf == false)
            {
                if (ColossusAttack.AttackCount == 0)
                {
                    healToday = true;
                    if (Skills.HealAuto.Get() > 0)
                    {
                        // Each HealAuto level adds 20 percent: level 3 heals with Random.Range(0,
                        // 100) < 60, a 60 percent chance.
                        if (UnityEngine.Random.Range(0,100) < Skills.HealAuto.Get() * 20)
                        {
                            // Ranks 1 to 5 are tried in order, and the first rank with a wounded
                            // item in stock is converted, one item per day.
                            for (int i = 1; i <= 5; i++)
                            {
                                int tid = 0;
                                int index = -1;
                                if (i == 1)
                                {
                                    index = TowarListLoad.TEAM_rank_Wund1._SysIndex;
                                }
                                if (i == 2)
                                {
                                    index = TowarListLoad.TEAM_rank_Wund2._SysIndex;
                                }
                                if (i == 3)
                                {
                                    index = TowarListLoad.TEAM_rank_Wund3._SysIndex;
                                }
                                if (i == 4)
                                {
                                    index = TowarListLoad.TEAM_rank_Wund4._SysIndex;
                                }
                                if (i == 5)
                                {
                                    index = TowarListLoad.TEAM_rank_Wund5._SysIndex;
                                }

                                if (index != -1)
                                {
                                    tid = ConfigPanel.GetTowarCountUNIVERSAL(index, 0);
                                } 
                                if (tid != 0)
                                {
                                    Tovar towar = null;
                                    bool isAbordage = false;
                                    bool isSilk = true;
                                    bool isParus = false;
                                    // The replacement kind follows the weakest of Efective_Parus
                                    // and Efective_Case, ignoring values below 0.01. Example:
                                    // Parus 0.4 and Case 0.6 give 0.4, so the P items are chosen.
                                    float lowestValue = 1000f;
                                    int teamCount = ConfigPanel.GetTowarCountTypeUNIVERSAL(AWE_global.SlotType.Team_Abordage, 0);

                                    if (ConfigPanel.Efective_Parus < lowestValue && ConfigPanel.Efective_Parus >= 0.01f)
                                    {
                                        lowestValue = ConfigPanel.Efective_Parus;
                                    }
                                    if (ConfigPanel.Efective_Case < lowestValue && ConfigPanel.Efective_Case >= 0.01f)
                                    {
                                        lowestValue = ConfigPanel.Efective_Case;
                                    }
                                    // Having 1 to 4 boarding team members overrides both values
                                    // with 70, which selects the A items below.
                                    if (teamCount < 5 && teamCount >= 1)
                                    {
                                        lowestValue = 70f;
                                    }
                                    // If no comparison matches, for example when both values are
                                    // under 0.01 and the team count is outside 1 to 4, the default
                                    // flags keep isSilk and the C items are used.
                                    if (ConfigPanel.Efective_Parus == lowestValue)
                                    {
                                        isParus = true;
                                        isSilk = false;
                                        isAbordage = false;
                                    }
                                    else if (ConfigPanel.Efective_Case == lowestValue)
                                    {
                                        isParus = false;
                                        isSilk = true;
                                        isAbordage = false;
                                    }
                                    else if (lowestValue == 70f)
                                    {
                                        isParus = false; 
                                        isSilk = false; 
                                        isAbordage = true;
                                    }

                                    if (isAbordage == true)
                                    {
                                        if (i == 1)
                                            towar = TowarListLoad.TEAM_rank_A1;

                                        if (i == 2)
                                            towar = TowarListLoad.TEAM_rank_A2;

                                        if (i == 3) 
                                            towar = TowarListLoad.TEAM_rank_A3;

                                        if (i == 4)
                                            towar = TowarListLoad.TEAM_rank_A4;

                                        if (i == 5)
                                            towar = TowarListLoad.TEAM_rank_A5;
                                    }
                                    else if (isParus == true)
                                    {
                                        if (i == 1)
                                            towar = TowarListLoad.TEAM_rank_P1;

                                        if (i == 2)
                                            towar = TowarListLoad.TEAM_rank_P2;

                                        if (i == 3)
                                            towar = TowarListLoad.TEAM_rank_P3;

                                        if (i == 4) 
                                            towar = TowarListLoad.TEAM_rank_P4;

                                        if (i == 5)
                                            towar = TowarListLoad.TEAM_rank_P5;
                                    }
                                    else if (isSilk == true)
                                    {
                                        if (i == 1)
                                            towar = TowarListLoad.TEAM_rank_C1;

                                        if (i == 2)
                                            towar = TowarListLoad.TEAM_rank_C2;

                                        if (i == 3) 
                                            towar = TowarListLoad.TEAM_rank_C3;

                                        if (i == 4)
                                            towar = TowarListLoad.TEAM_rank_C4;

                                        if (i == 5) 
                                            towar = TowarListLoad.TEAM_rank_C5;
                                    }

                                    if (towar != null)
                                    {
                                        // Adds one item of the chosen kind, removes one wounded
                                        // item of the same rank and shows a "+1" notice; the break
                                        // ends the rank loop.
                                        ConfigPanel.AddTovarUNIVERSAL(towar._SysIndex, 1, 0, false, false);
                                        ConfigPanel.DecTowarUNIVERSAL(index, 1, 0);
                                        H_Notify.AddNotify(ConfigPanel.GetIconTovar(towar), 3f, false, "+1", false, false, true, -1, false);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (CheckEvents)
            {
                // Artefact charge gains 5 per hour on the map and 10 per hour elsewhere, capped at
                // __ArtefMagicMax.
                ConfigPanel.__ArtefMagicCUR += 5;
                if (!MapShowed)
                {
                    ConfigPanel.__ArtefMagicCUR += 5;
                }
                if (ConfigPanel.__ArtefMagicCUR > ConfigPanel.__ArtefMagicMax)
                {
                    ConfigPanel.__ArtefMagicCUR = ConfigPanel.__ArtefMagicMax;
                }
                NewControlling.singletone.CheckArtefactEnabing();
            }
            if (Events.FightBAR_cnt > 0)
            {
                if (MapShowed == true)
                {
                    // Each active fight bar with a skip speed loses that speed from its skip value
                    // per game hour while the map is open.
                    for (int i = 0; i < 3; i++)
                    {
                        if (Events.Singletone.FightBAR[i].activeSelf && Events.Singletone.FightBAR_skipSpeed[i] > 0f)
                        {
                            Events.Singletone.FightBAR_skipValue[i] -= Events.Singletone.FightBAR_skipSpeed[i];
                            if (Events.Singletone.FightBAR_skipValue[i] <= 0f)
                            {
                                Events.Singletone.FightBAR_icon[i].GetComponent<Button>().interactable = false;
                                // The -145 target is written once per bar, so the morale change
                                // and the Answer_BACK flag happen only the first time the skip
                                // value runs out.
                                if (Events.Singletone.FightBAR_appearTARG[i] != -145f)
                                {
                                    Events.Singletone.FightBAR_appearTARG[i] = -145f;
                                    if (Events.Singletone.FightBAR_skip1[i].color != Events.Singletone.skipAllay1)
                                    {
                                        NewControlling.singletone.ChangeMorale(-1, -2, -3);
                                    }
                                    if (Events.Singletone.FightBar_event[i] != null)
                                    {
                                        Events.Singletone.FightBar_event[i].Answer_BACK = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            foreach (NewEvent NE in Events.Singletone.NewEventsList)
            {
                if (NE.ENABLE.Get() == 1)
                {
                    // Only the command at the event's current EXE index is checked for the command
                    // 1 wait counter.
                    int i = NE.EXE.Get();
                    if (i < NE.SCR.Length)
                    {
                        if (NE.SCR[i].cmd == 1)
                        {
                            // The counter gains 1 per hour on the map and 2 per hour elsewhere.
                            NE.SCR[i].param_int_save += 1;
                            if (!MapShowed)
                            {
                                NE.SCR[i].param_int_save += 1;
                            }
                            // A waiting command whose counter passes param_int[0] advances its
                            // event; the refresh is passed true only when no enemy is aggressive,
                            // no reward window is open and no micro-event is running.
                            if (NE.SCR[i].WAIT && (NE.SCR[i].param_int_save.Get() > NE.SCR[i].param_int[0]) && CheckEvents)
                            {
                                NE.Answer_FORVARD = true;
                                Events.Singletone.NEW_DisablingEnablingEventsPoint(NE, NewControlling.EnemyInAGR == null && !NEW_UI_aditional.singletne.UI_evnt_revard.activeSelf && !MicroEvent.ANY_MICRO_EVENT, false);
                                // Clearing CheckEvents limits this to one advanced event per call
                                // and also skips the general refresh below.
                                CheckEvents = false;
                                Events.Singletone.Refresh_small_icons();
                            }
                        }
                    }
                }
            }
            if (CheckEvents)
            {
                if (ColossusAttack.AttackCount == 0)
                {
                    Events.Singletone.NEW_DisablingEnablingEventsPoint(null, NewControlling.EnemyInAGR == null && !NEW_UI_aditional.singletne.UI_evnt_revard.activeSelf && (!MicroEvent.ANY_MICRO_EVENT || MapShowed), false);
                }
            }
            // Shows the whole hour, with hour 24 shown as 0:00.
            singletone.Timer.text = _DayProc_n2.ToString ("0") + ":00";
        }
        // Rolls over at most 20 days per call and only while DayProc is strictly above 24, so
        // exactly 24.0 stays until more time is added.
        for (int i = 0; i < 20; i++)
        {
            if (DayProc > 24f)
            {
                singletone.NextDay();
                DayProc -= 24f;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Map x to grid column: round((x + 2.21) / 0.0318), clamped to 0..139. Example: x = -1.892
    /// gives 10, and the map's clamped edge 2.2044 gives round(138.8) = 139.
    /// </summary>
    public static int WrldToGridX(float wrldX)
    {
        int gridX = Mathf.RoundToInt((wrldX + 2.21f) / 0.0318f);
        if (gridX < 0)
        {
            gridX = 0;
        }
        else if (gridX > 139)
        {
            gridX = 139;
        }
        return gridX;
    }

    /// <summary>
    /// Map z to grid row: round((z + 1.07) / 0.031), clamped to 0..69. Example: z = 0 gives
    /// round(34.52) = 35.
    /// </summary>
    public static int WrldToGridY(float wrldY)
    {
        int gridY = Mathf.RoundToInt((wrldY + 1.07f) / 0.031f);
        if (gridY < 0)
        {
            gridY = 0;
        }
        else if (gridY > 69)
        {
            gridY = 69;
        }
        return gridY;
    }

    /// <summary>
    /// Inverse of WrldToGridX without rounding or clamping: column 10 gives 10 * 0.0318 - 2.21 =
    /// -1.892.
    /// </summary>
    public static float GridToWrldX(float grid)
    {
        float wrldX = grid * 0.0318f - 2.21f;
        return wrldX;
    }

    /// <summary>
    /// Inverse of WrldToGridY: row 35 gives 35 * 0.031 - 1.07 = 0.015.
    /// </summary>
    public static float GridToWrldY(float grid)
    {
        float wrldY = grid * 0.031f - 1.07f;
        return wrldY;
    }

    /// <summary>
    /// Registers the singleton, hides the map until ShowMap opens it, and lays out the 512 fog
    /// tiles from the MapHider template, using AllMapSliced sprites 0 to 511 in the same order.
    /// </summary>
    void Awake()
    {
        singletone = this;
        singletone.gameObject.SetActive(false);
        int index = 0;
        for (int row = 0; row < 16; row++)
        {
            for (int col = 0; col < 32; col++)
            {
                GameObject go = (GameObject)Instantiate(MapHider);
                go.transform.parent = transform;
                // Tiles are 0.1422222 apart and centred: column 0 sits at -15.5 * 0.1422222 =
                // -2.204 and column 31 at +2.204, matching the cursor clamp of ±2.2044; rows span
                // ±1.067, matching ±1.066.
                go.transform.localPosition = new Vector3((col - 15.5f) * 0.1422222f, -(row - 7.5f) * 0.1422222f, 0f);
                go.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                FogOfWar[index] = go.GetComponent<SpriteRenderer>();
                FogOfWar[index].sprite = AllMapSliced[index];
                FogOfWar_mh[index] = go.GetComponent<MapHider>();
                index++;
            }
        }
        // The template itself is removed so only the 512 copies remain under the map.
        Destroy(MapHider);
    }

    /// <summary>
    /// Switches between map and open world. The request is ignored unless Show differs from
    /// MapTargetShowed, and most work runs in a delegate handed to H_blackScreen.CallBlackScreen.
    /// MapAditionalFunc is called inside that delegate, and ItsMapChanging keeps the marker where
    /// it is when entering.
    /// </summary>
    public void ShowMap(bool Show, H_Core.H_delegate MapAditionalFunc = null, bool ItsMapChanging = false)
    {
        // The telegraph renderers are hidden on every call, even when the request is ignored.
        T_Core.MyShip.Telegraph_LEFT.GetComponent<Renderer> ().enabled = false;
        T_Core.MyShip.Telegraph_RIGHT.GetComponent<Renderer> ().enabled = false;
        if (Show != MapTargetShowed)
        {
            ColossusAttack.AttackCount = 0;
            ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
            T_Core.MyShip.Ship_RotationChange = 0f;
            // The target flag changes at once, so a repeated call before the delegate runs is
            // ignored.
            MapTargetShowed = Show;
            if (Show == true)
            {
                NewControlling.singletone.LinkToIt(-1);
                Events.LockFightInOpenWorld = 0f;
                PointOnMap.ClickedTown = false;
                // While FirstRun is set, every map entry counts as movement, so leaving the map
                // always rebuilds the open world with repositioning.
                if (FirstRun)
                    AnyMapMovement = true;
                NewControlling.singletone.ExitMouseLook();
                Events.InTown = false;
                Events.InTown_serv_repair = false;
                Events.InTown_serv_reconfig = false;
                Events.InTown_serv_storage = false;
                Events.InTown_serv_market = false;
                Events.InTown_serv_OFFER = 1f;
                Events.InTown_SAVEINDEX = -1;
                Events.InTown_serv_tabern = false;
                // Boarding team HP is refilled to its maximum on every map entry.
                T_Core.MyShip.team_HP.Set(T_Core.MyShip.Max_HP_team.Get());
                H_Core.SetSlowMo(1f);
                // When disconnected with no reconnect attempt pending, one attempt is requested.
                if ((PhotonNetwork.connectionState == ConnectionState.Disconnected) && (H_Network.Reconnect_Probes == 0))
                {
                    H_Network.Reconnect_Probes = 1;
                }
                H_Sound_Music.PlayClipAt(MapSound, Vector3.zero, 1f, 3f, 25f);
                H_Sound_Music.playTrack(-1);

                H_Core.H_delegate MapEnterDelegate = delegate
                {
                    #region First level of MapEnterDelegate
                    NEW_UI_aditional.singletne.UI_journBtn.GetComponent<RectTransform>().anchorMin = new Vector2(0f, 0f);
                    NEW_UI_aditional.singletne.UI_journBtn.GetComponent<RectTransform>().anchorMax = new Vector2(0f, 0f);
                    NEW_UI_aditional.singletne.UI_journBtn.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(36.4f, 132.6f);
                    // The open world is cleared before MapShowed becomes true.
                    ClearOpenWorld();
                    NEW_UI_aditional.singletne.UI_InfoBar.SetActive(true);
                    if (NEW_UI_aditional.singletne != null && PhotonNetwork.connectionState == ConnectionState.Connected)
                    {
                        if (PhotonNetwork.playerList.Length <= 1)
                        {
                            H_Network.singletone.SetChatButtonActivityMobile(false);
                        }
                        else
                        {
                            H_Network.singletone.SetChatButtonActivityMobile(true);
                        }
                    }
                    NewControlling.SetZoom(false);
                    H_camera.ChangeCamera("H_Camera_Map");
                    MapShowed = true;
                    if (UnityEngine.Random.Range(0, 100) > 50)
                    {
                        H_Sound_Music.playTrack(2);
                    }
                    else
                    {
                        H_Sound_Music.playTrack(11);
                    }
                    // The ship's collider is disabled and its rigidbody made kinematic while the
                    // map is open; leaving the map reverses both.
                    T_Core.MyShip.GetComponent<Collider>().enabled = false;
                    T_Core.MyShip.GetComponent<Rigidbody>().isKinematic = true;
                    singletone.gameObject.SetActive(true);
                    Events.SetWeather(false);
                    RefreshDate();
                    // Every other ship except towers is destroyed; the same sweep repeats after
                    // the event refresh below.
                    foreach (GameObject obj in Ship.ShipsArray)
                    {
                        if (obj != T_Core.MyShip.gameObject)
                        {
                            if (obj.GetComponent<Ship>().IsTower == false)
                            {
                                Destroy(obj);
                            }
                        }
                    }
                    if (T_Core.MyShip.DEFEATED)
                    {
                        T_Core.HEAL_SHIP(false);
                    }
                    if (MapAditionalFunc != null)
                    {
                        MapAditionalFunc.Invoke();
                    }
                    if (!ItsMapChanging)
                    {
                        // The marker is moved to the ship only when it is not at the configured
                        // respawn point and the ship is off both world axes; then (ship + OFFSET)
                        // / SCALE_COORD undoes the mapping used when leaving the map.
                        if (singletone.ShipPoint.position != new Vector3(AdvCnfg.Respoun_X, 0f, AdvCnfg.Respoun_Y) && T_Core.MyShip.transform.position.x != 0f && T_Core.MyShip.transform.position.z != 0f)
                        {
                            Vector3 to = ShipPoint.position;
                            to = (T_Core.MyShip.transform.position + OFFSET) / SCALE_COORD;
                            to.y = 0f;
                            ShipPoint.position = ShipPointVirtual = to;
                        }
                    }
                    // The marker's Z rotation is the negative ship heading minus 90; leaving the
                    // map applies the inverse, -rotation - 90, to the ship's yaw.
                    ShipPoint.localRotation = Quaternion.Euler(0f, 0f, -T_Core.MyShip.Ship_RotationCurr360 - 90f);
                    FallowShip = true;
                    Events.Singletone.NEW_DisablingEnablingEventsPoint (null, false, false);
                    Events.Singletone.Refresh_small_icons ();
                    foreach (GameObject obj in Ship.ShipsArray)
                    {
                        if (obj != T_Core.MyShip.gameObject)
                        {
                            if (obj.GetComponent<Ship>().IsTower == false)
                            {
                                Destroy(obj);
                            }
                        }
                    }
                    ConfigPanel.Singleton.AvailableQwestsCounter.gameObject.SetActive(false);
                    ConfigPanel.Singleton.OffersOutput.transform.parent.gameObject.SetActive(false);
                    // The game is saved on each map entry, with a first argument of true; leaving
                    // the map saves with false.
                    H_Core.GLOBAL_SAVE(true, true, true, true);
                    // The town tutorial or the journal tutorial starts once its earlier step is
                    // done and its own step is not; otherwise the tutorial panel simply follows
                    // TUT_enabled.
                    if (TUT.TUT_shooting && !TUT.TUT_town_go && MapShowed)
                    {
                        TUT.TUT_town_enabled = true;
                        TUT.proc = 1000;
                        TUT.step = 0;
                        H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
                    }
                    else if (TUT.TUT_swimming && !TUT.TUT_journal && MapShowed) 
                    {
                        TUT.TUT_journal_enabled = true;
                        TUT.proc = 1000;
                        TUT.step = 0;
                        H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
                    }
                    else
                    {
                        H_InterfacePresetup.singletone.NewTutorial.SetActive(TUT.TUT_enabled);
                    }
                    #endregion First level of MapEnterDelegate
                    ConfigPanel.Singleton.CurrentHelpDataMobile = HelpData;
                };
                H_blackScreen.CallBlackScreen(MapEnterDelegate);
            }
            else
            {
                H_Sound_Music.playTrack(-1);

                H_Core.H_delegate GameSceneEnterDelegate = delegate
                {
                    #region First level of GameSceneEnterDelegate
                    NewControlling.PointTarget = false;
                    NewControlling.singletone.TrackHlight.enableEmission = false;
                    NewControlling.singletone.TrackHlight.Clear();
                    H_Core.SetSlowMo(1f);
                    NEW_UI_aditional.singletne.UI_InfoBar.SetActive(true);
                    if (NEW_UI_aditional.singletne != null && PhotonNetwork.connectionState == ConnectionState.Connected)
                    {
                        if (PhotonNetwork.playerList.Length <= 1)
                        {
                            H_Network.singletone.SetChatButtonActivityMobile(false);
                        }
                        else
                        {
                            H_Network.singletone.SetChatButtonActivityMobile(true);
                        }
                    }
                    AccumDmgRefresh.Play_Discover_Music();
                    T_Core.LAST_VALUE = ConfigPanel.Singleton.AllSlots_eqindx[0].Get();
                    H_camera.ChangeCamera("H_Camera_Main");
                    // After movement the ship is turned to match the marker, OFFSET is set so the
                    // marker becomes the open-world origin, the ship is placed at the origin, and
                    // OpenWorld repositions it.
                    if (AnyMapMovement)
                    {
                        OpenWrldLastCrd = ShipPoint.position * SCALE_COORD;
                        if (!TUT.TUT_enabled && !TUT.newTUT_visual2)
                        {
                            T_Core.MyShip.transform.rotation = Quaternion.Euler(0f, -ShipPoint.localRotation.eulerAngles.z - 90f, 0f);
                        }
                        OFFSET = ShipPoint.position * SCALE_COORD;
                        OFFSET.y = 0f;
                        Vector3 to = T_Core.MyShip.transform.position;
                        // The tutorial case places the ship at (-5, -5) instead of the origin.
                        if (TUT.TUT_enabled && TUT.newTUT_visual2)
                        {
                            to.x = -5f;
                            to.z = -5f;
                        }
                        else
                        {
                            to.x = 0f;
                            to.z = 0f;
                        }
                        T_Core.MyShip.transform.position = to;
                        OpenWorld(true);
                    }
                    else
                    {
                        // Without movement OpenWorld runs first, using the OFFSET from before,
                        // with no repositioning or spawn; only then are OFFSET and the ship
                        // position reset.
                        OpenWorld(false, false);
                        OFFSET = ShipPoint.position * SCALE_COORD;
                        OFFSET.y = 0f;
                        Vector3 to = T_Core.MyShip.transform.position;
                        to.x = 0f;
                        to.z = 0f;
                        T_Core.MyShip.transform.position = to;
                    }
                    // MapShowed is cleared after OpenWorld, so OpenWorld still sees the map as
                    // shown and may run its town spawn.
                    AnyMapMovement = false;
                    MapShowed = false;
                    if (MapAditionalFunc != null)
                    {
                        MapAditionalFunc.Invoke();
                    }
                    // Camera position, smoothing midpoint and pan targets are all moved onto the
                    // ship so the camera does not glide from its map position.
                    Auto_camera.singletone.transform.position = T_Core.MyShip.transform.position;
                    Auto_camera.MidPointSmooth = T_Core.MyShip.transform.position;
                    H_camera.CurCamera.PaningX = T_Core.MyShip.transform.position.x;
                    H_camera.CurCamera.PaningZ = T_Core.MyShip.transform.position.z;
                    H_camera.CurCamera.PaningX_targ = T_Core.MyShip.transform.position.x;
                    H_camera.CurCamera.PaningZ_targ = T_Core.MyShip.transform.position.z;
                    T_Core.MyShip.ClearPFX_caller();
                    ConfigPanel.CalculateShipParametrs(false, true);
                    ConfigPanel.Singleton.RefreshAvailableSkillPoint();
                    NewControlling.singletone.SetAmunition(NewControlling.SelectedAmunition_index, false);
                    // Both sides start with 85 percent of the reload time already counted.
                    T_Core.MyShip.AUTO_reload_left = ConfigPanel.__ReloadSpeed * 0.85f;
                    T_Core.MyShip.AUTO_reload_right = ConfigPanel.__ReloadSpeed * 0.85f;
                    NewControlling.WIDE = ConfigPanel.__ShootZone_Wide * 0.1f;
                    NewControlling.singletone.SetPrecission();
                    T_Core.MyShip.sinkin = 0f;
                    T_Core.MyShip.GetComponent<Collider>().enabled = true;
                    T_Core.MyShip.GetComponent<Rigidbody>().isKinematic = false;
                    singletone.gameObject.SetActive(false);
                    // The artefact slider shows charge as a fraction of its maximum, for example
                    // 30 of 120 shows as 0.25.
                    NewControlling.singletone.ArtefactPower.value = (float)ConfigPanel.__ArtefMagicCUR / (float)ConfigPanel.__ArtefMagicMax;
                    NewControlling.singletone.CheckArtefactEnabing();
                    H_Core.GLOBAL_SAVE(false, true, true, true);
                    if (TUT.TUT_enabled)
                    {
                        H_InterfacePresetup.singletone.NewTutorial.SetActive(true);
                    }
                    #endregion First level of GameSceneEnterDelegate
                    ConfigPanel.Singleton.CurrentHelpDataMobile = ConfigPanel.Singleton.ShipControllingHelpData;
                };
                H_Sound_Music.PlayClipAt(MapSound, Vector3.zero, 1f, 3f, 25f);
                H_blackScreen.CallBlackScreen(GameSceneEnterDelegate);
            }
        }
    }

    /// <summary>
    /// Advances one day: accrues crew pay, counts down each event's block and unblock timers, steps
    /// the 30-day calendar, and on four fixed days grows the deposit before refreshing the date
    /// text.
    /// </summary>
    public void NextDay()
    {
        if (!TUT.TUT_enabled)
        {
            // A zero total triggers Team_managment_new to refresh before pay is computed.
            if (Team_managment_new.cnt_summ == 0)
            {
                Team_managment_new.singletone.Refresh();
            }
            // Pay grows by half the crew total, plus another half below morale 66 and another
            // below 33. Example: total 100 at morale 30 adds 150; integer division turns a total
            // of 5 into steps of 2.
            NewControlling.AccumTeamPay += (Team_managment_new.cnt_summ / 2);
            if (NewControlling.singletone.Morale.value < 66f)
            {
                NewControlling.AccumTeamPay += (Team_managment_new.cnt_summ / 2);
            }
            if (NewControlling.singletone.Morale.value < 33f)
            {
                NewControlling.AccumTeamPay += (Team_managment_new.cnt_summ / 2);
            }
        }
        NewControlling.singletone.TeamPayment.text = NewControlling.AccumTeamPay.ToString();
        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            // When the block timer reaches zero, legendary events get state 2 and others get state
            // 0 with all their visuals hidden.
            if (NE.DaysTo_Block.Get() > 0)
            {
                NE.DaysTo_Block -= 1;
                if (NE.DaysTo_Block.Get() == 0)
                {
                    if (NE.IS_LEGEND)
                    {
                        NE.ENABLE.Set(2);
                    }
                    else
                    {
                        NE.ENABLE.Set(0);
                        for (int j = 0; j < NE.SCR.Length; j++)
                        {
                            if (NE.SCR[j].visualComponent != null)
                            {
                                NE.SCR[j].visualComponent.SetActive(false);
                            }
                        }
                    }
                }
            }
            // When the unblock timer reaches zero, the event is enabled again with state 1.
            if (NE.DaysTo_Unblock.Get() > 0)
            {
                NE.DaysTo_Unblock -= 1;
                if (NE.DaysTo_Unblock.Get() == 0)
                {
                    NE.ENABLE.Set(1);
                }
            }
        }
        Day += 1;
        // Every month has 30 days: day 31 becomes day 1 of the next month, and month 13 becomes
        // month 1 of the next year.
        if (Day.Get() == 31)
        {
            Day.Set(1);
            Month += 1;
            if (Month.Get() == 13)
            {
                Month.Set(1);
                Year += 1;
            }
        }
        int day = Day.Get();
        // On days 1, 8, 16 and 23 a deposit that is neither 0 nor exactly 15000 gains twice one
        // percent, at least 2, capped at 15000. Example: 5000 gains 100, and 50 gains 2.
        if ((day == 1) || (day == 8) || (day == 16) || (day == 23))
        {
            int depos = ConfigPanel.Deposite.Get();
            if ((depos != 0) && (depos != 15000))
            {
                int plus = depos / 100;
                if (plus < 1)
                {
                    plus = 1;
                }
                ConfigPanel.Deposite += (plus * 2);
                if (ConfigPanel.Deposite.Get() > 15000)
                {
                    ConfigPanel.Deposite.Set(15000);
                }
            }
        }
        RefreshDate();
    }

    public void RefreshDate()
    {
        // Builds "day month year", with the month name looked up under the key "month" plus the
        // month number.
        string RAW = Day.Get().ToString() + " ";
        RAW += H_Localization.GetTextLang ("month" + Month.Get().ToString (), string.Empty);
        RAW = RAW + " " + Year.Get().ToString();
        DateOutput.text = RAW;
    }

    /// <summary>
    /// Hides every waypoint sprite and resets the track counters and selection marker; the MyWay
    /// contents stay but are overwritten by the next track.
    /// </summary>
    public static void ClearMapTrack()
    {
        for (int i = 0; i < singletone.WayPoints.Length; i++)
        {
            singletone.WayPoints[i].gameObject.SetActive(false);
        }
        lastPointWrite = 0;
        SwimTo = 0;
        GainEnding = false;
        singletone.MySelection.GetComponent<Renderer>().enabled = false;
    }

    /// <summary>
    /// Builds the hint list for the cursor: for each enabled event shown on the map, it scans
    /// pending IF and WAIT commands and adds the event name when one of their markers lies near the
    /// cursor. The list is shown only if at least one name was added.
    /// </summary>
    public void HintOnMap()
    {
        Vector2 mousePoint = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
        // Clamps to the map's extent, the same bounds as the fog tile layout.
        mousePoint.x = Mathf.Clamp(mousePoint.x, -2.2044f, 2.2044f);
        mousePoint.y = Mathf.Clamp(mousePoint.y, -1.066f, 1.066f);
        Vector3 mousev3 = new Vector3(mousePoint.x, 0f, mousePoint.y);
        // Stored so Update can skip rebuilding the hint list until the cursor moves more than
        // about 0.14.
        LastCursorVec3 = mousev3;
        // The two newlines are the empty marker checked at the end to decide whether anything was
        // found.
        QwestListText.text = "\n\n";
        QwestList.position = mousev3 + new Vector3(0f, 0.12f, 0.08f);
        QwestListShadow.position = mousev3 + new Vector3(0f, 0f, 0.18f);
        foreach (NewEvent NE in Events.Singletone.NewEventsList)
        {
            if (NE.ENABLE.Get() == 1 && NE.ShowOnMap)
            {
                int _EXE = NE.EXE.Get();
                // Only commands from the current EXE index onward are examined, stopping at the
                // first DO command.
                for (int i3 = _EXE; i3 < NE.SCR.Length; i3++)
                {
                    if (NE.SCR[i3].DO)
                    {
                        break;
                    }
                    if (NE.SCR[i3].IF || NE.SCR[i3].WAIT)
                    {
                        int cmdn = NE.SCR[i3].cmd;
                        // Command 36 uses the marker of its first linked event.
                        if (cmdn == 36)
                        {
                            if (NE.SCR[i3].param_event[0].SCR[0].visualComponent.activeSelf)
                            {
                                // A squared distance under 0.014 means within about 0.118 map
                                // units of the cursor.
                                if ((NE.SCR[i3].param_event[0].SCR[0].visualComponent.transform.position - mousev3).sqrMagnitude < 0.014f)
                                {
                                    QwestListText.text += (H_Localization.GetTextLang(NE.NAME, String.Empty)) + "\n\n";
                                }
                            }
                        }
                        else if (cmdn == 77)
                        {
                            if ((NE.SCR[i3].visualComponent != null) && NE.SCR[i3].visualComponent.activeSelf)
                            {
                                if ((NE.SCR[i3].visualComponent.transform.position - mousev3).sqrMagnitude < 0.014f)
                                {
                                    QwestListText.text += (H_Localization.GetTextLang(NE.NAME, String.Empty)) + "\n\n";
                                }
                            }
                        }
                        else if (cmdn == 78)
                        {
                            if (NE.SCR[i3].visualComponent.activeSelf)
                            {
                                if ((NE.SCR[i3].visualComponent.transform.position - mousev3).sqrMagnitude < 0.014f)
                                {
                                    QwestListText.text += (H_Localization.GetTextLang(NE.NAME, String.Empty)) + "\n\n";
                                }
                            }
                        }
                        else if (cmdn == 37)
                        {
                            bool addthis_ = false;
                            // Command 37 checks every linked event whose param_bool entry is still
                            // false and uses that event's marker.
                            for (int i4 = 0; i4 < NE.SCR[i3].param_event.Length; i4++)
                            {
                                if (NE.SCR[i3].param_event[i4].SCR[0].visualComponent.activeSelf && NE.SCR[i3].param_bool[i4] == false)
                                {
                                    if ((NE.SCR[i3].param_event[i4].SCR[0].visualComponent.transform.position - mousev3).sqrMagnitude < 0.014f)
                                    {
                                        addthis_ = true;
                                    }
                                }
                            }
                            if (addthis_)
                            {
                                // This branch assigns rather than appends, so it replaces any
                                // names collected before it.
                                QwestListText.text = (H_Localization.GetTextLang(NE.NAME, String.Empty)) + "\n\n";
                            }
                        }
                        else if (cmdn == 41)
                        {
                            if ((NE.SCR[i3].visualComponent != null) && NE.SCR[i3].visualComponent.activeSelf)
                            {
                                bool addthis_ = false;
                                // Each param_vec3 entry is a circle: x and y are the map centre
                                // and z the radius. Example: (0.2, 0.1, 0.05) matches a cursor at
                                // (0.23, 0.1).
                                for (int i4 = 0; i4 < NE.SCR[i3].param_vec3.Length; i4++)
                                {
                                    Vector2 to = new Vector2(NE.SCR[i3].param_vec3[i4].x, NE.SCR[i3].param_vec3[i4].y);
                                    float dist = H_math.FindDistance2D(new Vector2(mousev3.x, mousev3.z), to);
                                    if (dist <= NE.SCR[i3].param_vec3[i4].z)
                                    {
                                        addthis_ = true;
                                        break;
                                    }
                                }
                                if (addthis_)
                                {
                                    // Like command 37, this assigns and replaces earlier names.
                                    QwestListText.text = (H_Localization.GetTextLang(NE.NAME, String.Empty)) + "\n\n";
                                }
                            }
                        }
                    }
                }
            }
        }
        if (QwestListText.text != "\n\n")
        {
            // The list is turned off and on again before being shown.
            QwestList.gameObject.SetActive(false);
            QwestList.gameObject.SetActive(true);
            QwestListShadow.gameObject.SetActive(true);
        }
        else
        {
            QwestList.gameObject.SetActive(false);
            QwestListShadow.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// One cell of the FindWave search: x and y are its grid coordinates, n is -1 for unvisited
    /// passable, -2 for blocked, or its wave value once reached, and d is the direction index (0 is
    /// y - 1, then clockwise) of the step from the cell that reached it.
    /// </summary>
    private struct PFCell
    {
        public int x;
        public int y;
        public int d;
        public int n;
        public string s;
    }
    private PFCell[,] cMap;
    /// <summary>
    /// True while the track is stepped by hand toward Drag_targ; false when it comes from a
    /// FindWave path.
    /// </summary>
    private bool isManualPoint = true;
    private int LastFraction = -1;
    /// <summary>
    /// Read on map entry to force AnyMapMovement.
    /// </summary>
    private bool FirstRun = true;
    private float wasAlpha = -0.123f;
    /// <summary>
    /// Starts 100 units above the map so the first press always builds the hint list.
    /// </summary>
    private Vector3 LastCursorVec3 = new Vector3(0f, 100f, 0f);

    /// <summary>
    /// Wave search from the target outward: each sweep spreads to unvisited passable neighbours,
    /// with cost 1 for straight and 2 for diagonal steps, until the start is reached. The route is
    /// then read back by following stored directions. It returns cells from the first step after
    /// the start up to the target, or an empty array when none is found within 9800 waves.
    /// </summary>
    public Vector2[] FindWave(int startX, int startY, int targetX, int targetY)
    {
        int cMapMaxSize1 = 140;
        int cMapMaxSize2 = 70;
        bool AGR = true;
        cMap = new PFCell[cMapMaxSize1, cMapMaxSize2];
        int x, y, check1 = 0, check2 = 0, currentWave = 0, weight = 1;
        for (y = 0; y < cMapMaxSize2; y++)
        {
            for (x = 0; x < cMapMaxSize1; x++)
            {
                cMap[x, y].x = x;
                cMap[x, y].y = y;
                // Cells with grid value 0 are passable; on map 2 five fixed cells are passable
                // regardless of their grid value.
                if ((grid[x, y] == 0) || ((CurrentMapNumber == 2) && ((x == 23 && y == 24) || (x == 47 && y == 29) || (x == 70 && y == 29) || (x == 98 && y == 48) || (x == 121 && y == 21))))
                {
                    cMap[x, y].n = -1;
                }
                else
                {
                    cMap[x, y].n = -2;
                }
            }
        }
        // The target is wave 0 even if its own cell is blocked.
        cMap[targetX, targetY].n = 0;
        while (AGR)
        {
            AGR = false;
            for (y = 0; y < cMapMaxSize2; y++)
            {
                for (x = 0; x < cMapMaxSize1; x++)
                {
                    // A cell spreads only on the sweep whose number equals its value, so a
                    // diagonal neighbour valued wave + 2 spreads two sweeps later.
                    if (cMap[x, y].n == currentWave)
                    {
                        for (int dir = 0; dir < 8; dir++)
                        {
                            switch (dir)
                            {
                                case 0:
                                    check1 = x;
                                    check2 = y - 1;
                                    weight = 1;
                                    break;
                                case 1:
                                    check1 = x + 1;
                                    check2 = y - 1;
                                    weight = 2;
                                    break;
                                case 2:
                                    check1 = x + 1;
                                    check2 = y;
                                    weight = 1;
                                    break;
                                case 3:
                                    check1 = x + 1;
                                    check2 = y + 1;
                                    weight = 2;
                                    break;
                                case 4:
                                    check1 = x;
                                    check2 = y + 1;
                                    weight = 1;
                                    break;
                                case 5:
                                    check1 = x - 1;
                                    check2 = y + 1;
                                    weight = 2;
                                    break;
                                case 6:
                                    check1 = x - 1;
                                    check2 = y;
                                    weight = 1;
                                    break;
                                case 7:
                                    check1 = x - 1;
                                    check2 = y - 1;
                                    weight = 2;
                                    break;
                            }
                            // Only unvisited cells (-1) are assigned, so the first value a cell
                            // gets is kept and never lowered.
                            if ((check1 >= 0) && (check1 < cMapMaxSize1) && (check2 >= 0) && (check2 < cMapMaxSize2) && cMap[check1, check2].n == -1)
                            {
                                cMap[check1, check2].n = currentWave + weight;
                                cMap[check1, check2].d = dir;
                            }
                        }
                    }
                }
            }
            currentWave++;
            AGR = true;
            // Gives up after 140 * 70 waves, which is also what happens when the start cannot be
            // reached.
            if (currentWave > cMapMaxSize1 * cMapMaxSize2)
            {
                return new Vector2[0];
            }
            // Reading back from the start reverses each stored direction to step one cell toward
            // the target.
            if (cMap[startX, startY].n >= 0)
            {
                AGR = false;
                Vector2[] wayToTarget = new Vector2[currentWave];
                wayToTarget[0] = new Vector2(startX, startY);
                int x2 = startX;
                int y2 = startY;
                // Example: start (10, 5), target (12, 5) with (11, 5) passable. Wave 0 sets (11,
                // 5) to 1 with d 6, wave 1 sets (10, 5) to 2 with d 6. Reading back gives (11, 5)
                // then (12, 5), and the array is resized to 2.
                for (int c = 1; c <= currentWave; c++)
                {
                    switch (cMap[x2, y2].d)
                    {
                        case 0:
                            y2 += 1;
                            break;
                        case 1:
                            x2 -= 1;
                            y2 += 1;
                            break;
                        case 2:
                            x2 -= 1;
                            break;
                        case 3:
                            x2 -= 1;
                            y2 -= 1;
                            break;
                        case 4:
                            y2 -= 1;
                            break;
                        case 5:
                            x2 += 1;
                            y2 -= 1;
                            break;
                        case 6:
                            x2 += 1;
                            break;
                        case 7:
                            x2 += 1;
                            y2 += 1;
                            break;
                    }
                    // Each step is written one slot back, so the start cell written above is
                    // overwritten by the first step.
                    wayToTarget[c - 1] = new Vector2(x2, y2);
                    if (x2 == targetX && y2 == targetY)
                    {
                        System.Array.Resize<Vector2>(ref wayToTarget, c);
                        break;
                    }
                }
                return wayToTarget;
            }
        }
        return new Vector2[0];
    }

    /// <summary>
    /// Runs the map input and movement each frame: it detects camera zoom and pans, turns presses
    /// into drags, taps or ship selection, writes up to three track points per frame, moves the
    /// marker along the track while advancing time, and keeps the camera on the marker. Cheat keys
    /// allow teleporting the marker.
    /// </summary>
    void Update()
    {
        // Any press with either pointer outside the GUI stops the camera from following the
        // marker.
        if ((H_input.Down[0]) || (H_input.Down[1]))
        {
            if (!H_input.OnGui)
            {
                FallowShip = false;
            }
        }
        if (ZoomAwait > 0f)
        {
            ZoomAwait -= Time.deltaTime;
        }
        // A new press resets zoom tracking, starts the 0.2 second drag delay and turns on panning
        // unless the tutorial locks the camera.
        if (H_input.Down[0])
        {
            wasCameraZoom = false;
            ZoomAwait = 0.2f;
            wasZoom_targ = H_camera.CurCamera.Zoom;
            if (!TUT.Lock_CameraOnMap)
            {
                H_camera.CurCamera.Pan_By_LMB_or_Finger = true;
            }
            H_camera.CurCamera.Pan_2D = false;
        }
        if (H_input.Downed[0])
        {
            MoveCameraTime += Time.deltaTime;
            // A zoom change during the press, such as a pinch, marks the whole press as a zoom so
            // it will not drag or pick a destination.
            if (!wasCameraZoom && wasZoom_targ != H_camera.CurCamera.Zoom)
            {
                wasCameraZoom = true;
            }
            if (!isShipSelected)
            {
                if (!TUT.Lock_CameraOnMap)
                {
                    H_camera.CurCamera.Pan_By_LMB_or_Finger = true;
                }
                H_camera.CurCamera.Pan_2D = false;
            }
        }
        // Map movement input is handled only when no tutorial lock, modal window, pause, journal
        // or faction panel is in the way and the black screen is off or peeking.
        if (!TUT.Lock_MapMovement)
        {
            if (NEW_UI_aditional.singletne.UI_map.activeSelf)
            {
                if (MainUIenablCheck.interactable)
                {
                    if (!NEW_UI_aditional.singletne.UI_evnt_revard.activeSelf && !H_Core.Pause )
                    {
                        if (!H_Settings.singletone.SettingsWindow.activeSelf && !H_Message.singletone.MsgWin.activeSelf && !NEW_UI_aditional.singletne.UI_slot_predlog.activeSelf)
                        {
                            if (!H_blackScreen.singletone.gameObject.activeSelf || H_blackScreen.ShowingPeek)
                            {
                                if (!NEW_UI_aditional.singletne.UI_Journal.activeSelf)
                                {
                                    if (!NEW_UI_aditional.singletne.UI_faction_change_mobile.activeSelf)
                                    {
                                        if (H_input.Down[0])
                                        {
                                            Vector2 mousePoint = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
                                            mousePoint.x = Mathf.Clamp(mousePoint.x, -2.2044f, 2.2044f);
                                            mousePoint.y = Mathf.Clamp(mousePoint.y, -1.066f, 1.066f);
                                            Vector3 mousev3 = new Vector3(mousePoint.x, 0f, mousePoint.y);
                                            // The hint list is rebuilt when it is hidden or the
                                            // cursor is more than about 0.14 from the last hint
                                            // position; if it opens, this press is kept from
                                            // dragging.
                                            if (QwestList.gameObject.activeSelf == false || (LastCursorVec3 - mousev3).sqrMagnitude > 0.02f)
                                            {
                                                HintOnMap();
                                                if (QwestList.gameObject.activeSelf)
                                                {
                                                    ShowedQwestListNow = true;
                                                }
                                            }
                                            Drag_curr = new Vector2(ShipPointVirtual.x, ShipPointVirtual.z);
                                            int r1 = WrldToGridX(Drag_curr.x);
                                            int r2 = WrldToGridY(Drag_curr.y);
                                            // If the marker stands on a cell with grid value 1,
                                            // the drag origin is moved to the first neighbour with
                                            // value 0, checked clockwise from y - 1, so the route
                                            // starts on a passable cell.
                                            if (grid[r1, r2] == 1)
                                            {
                                                int near1 = 0;
                                                int near2 = 0;
                                                for (int j = 0; j < 8; j++)
                                                {
                                                    switch (j)
                                                    {
                                                        case 0:
                                                            near1 = r1;
                                                            near2 = r2 - 1;
                                                            break;
                                                        case 1:
                                                            near1 = r1 + 1;
                                                            near2 = r2 - 1;
                                                            break;
                                                        case 2:
                                                            near1 = r1 + 1;
                                                            near2 = r2;
                                                            break;
                                                        case 3:
                                                            near1 = r1 + 1;
                                                            near2 = r2 + 1;
                                                            break;
                                                        case 4:
                                                            near1 = r1;
                                                            near2 = r2 + 1;
                                                            break;
                                                        case 5:
                                                            near1 = r1 - 1;
                                                            near2 = r2 + 1;
                                                            break;
                                                        case 6:
                                                            near1 = r1 - 1;
                                                            near2 = r2;
                                                            break;
                                                        case 7:
                                                            near1 = r1 - 1;
                                                            near2 = r2 - 1;
                                                            break;
                                                    }
                                                    if (grid[near1, near2] == 0)
                                                    {
                                                        ShipPointVirtual = new Vector3(GridToWrldX(near1), ShipPointVirtual.y, GridToWrldY(near2));
                                                        break;
                                                    }
                                                }
                                            }
                                            Drag_targ = mousePoint;
                                        }
                                        // A drag starts only when the camera is not panning, no
                                        // hint list is open and no drag is running. The press must
                                        // be held past the zoom delay, released, clicked or
                                        // moving, with no second pointer and held for under 0.15
                                        // seconds.
                                        if (!H_camera.CurCamera.Pan_By_LMB_or_Finger && !ShowedQwestListNow && !DraggingFlag)
                                        {
                                            if ((H_input.Downed[0] && !wasCameraZoom && ZoomAwait <= 0f && !H_input.OnGui) || (!wasCameraZoom && H_input.Up[0] && !H_input.OnGui)
                                                || (!wasCameraZoom && H_input.Click[0]) || (!wasCameraZoom && H_input.Moving[0] && !H_input.OnGui))
                                            {
                                                if ((!H_input.OnGui) || (H_input.Moving[0]))
                                                {
                                                    if (!H_input.Down[1] && !H_input.Downed[1])
                                                    {
                                                        if (MoveCameraTime < 0.15f)
                                                        {
                                                            // Starting a drag clears the old track and shows the
                                                            // selection marker at the clamped cursor.
                                                            ClearMapTrack();
                                                            DraggingFlag = true;
                                                            Drag_targ = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
                                                            Drag_targ.x = Mathf.Clamp(Drag_targ.x, -2.2044f, 2.2044f);
                                                            Drag_targ.y = Mathf.Clamp(Drag_targ.y, -1.066f, 1.066f);
                                                            MySelection.position = new Vector3(Drag_targ.x, 0f, Drag_targ.y);
                                                            MySelection.GetComponent<Renderer>().enabled = true;
                                                            Drag_curr = new Vector2(ShipPointVirtual.x, ShipPointVirtual.z);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // During a drag the target and selection marker follow the
                                        // cursor.
                                        if ((!ShowedQwestListNow) && H_input.Downed[0] && DraggingFlag && !H_input.Downed[1])
                                        {
                                            Drag_targ = new Vector2(H_input.PlaneIntersect[0].x, H_input.PlaneIntersect[0].z);
                                            Drag_targ.x = Mathf.Clamp(Drag_targ.x, -2.2044f, 2.2044f);
                                            Drag_targ.y = Mathf.Clamp(Drag_targ.y, -1.066f, 1.066f);
                                            MySelection.position = new Vector3(Drag_targ.x, 0f, Drag_targ.y);
                                        }
                                        if ((!ShowedQwestListNow) && H_input.Up[0])
                                        {
                                            // On release the camera follows the marker again,
                                            // unless the track has already finished writing.
                                            if (DraggingFlag && !GainEnding)
                                            {
                                                FallowShip = true;
                                            }
                                            DraggingFlag = false;
                                            HintOnMap();
                                        }
                                        // A press within 0.044 of the drag origin, or a tap
                                        // shorter than 0.15 seconds, selects the ship and stops
                                        // panning.
                                        if ((H_input.Downed[0] && H_math.FindDistance2D(Drag_curr, Drag_targ) <= 0.044f) || (H_input.Up[0] && MoveCameraTime < 0.15f))
                                        {
                                            if (!H_input.OnGui)
                                            {
                                                isShipSelected = true;
                                                isManualPoint = true;
                                                H_camera.CurCamera.Pan_By_LMB_or_Finger = false;
                                                if (H_input.Up[0] && MoveCameraTime < 0.15f)
                                                {
                                                    ClearMapTrack();
                                                    MySelection.position = new Vector3(Drag_targ.x, 0f, Drag_targ.y);
                                                    MySelection.GetComponent<Renderer>().enabled = true;
                                                    int xx = WrldToGridX(Drag_targ.x);
                                                    int yy = WrldToGridY(Drag_targ.y);
                                                    // A tap on a passable cell plans a route with
                                                    // FindWave from the marker's cell and switches to
                                                    // path mode; on any other cell the track stays in
                                                    // manual mode toward the tapped point.
                                                    if (grid[xx, yy] == 0)
                                                    {
                                                        Drag_free = FindWave(WrldToGridX(Drag_curr.x), WrldToGridY(Drag_curr.y), xx, yy);
                                                        isManualPoint = false;
                                                    }
                                                }
                                            }
                                        }
                                        if (H_input.Up[0])
                                        {
                                            ShowedQwestListNow = false;
                                        }
                                        if (!GainEnding)
                                        {
                                            // Up to three track points are written per frame, so a
                                            // long track appears over several frames.
                                            for (int i = 0; i < 3; i++)
                                            {
                                                // Manual mode writes while the drag origin is more
                                                // than 0.044 from the target; path mode writes while
                                                // path cells remain.
                                                if ((H_math.FindDistance2D(Drag_curr, Drag_targ) > 0.044f && isManualPoint) || (lastPointWrite < Drag_free.Length && !isManualPoint))
                                                {
                                                    if (isShipSelected)
                                                    {
                                                        if (isManualPoint)
                                                        {
                                                            // The heading gets a random jitter of ±0.1 radians,
                                                            // and the stored marker angle another -10 to 9
                                                            // degrees, so manual tracks are not perfectly
                                                            // straight; 57.29578 converts radians to degrees.
                                                            float angle = H_math.GetAngle2D(Drag_curr.x, Drag_curr.y, Drag_targ.x, Drag_targ.y) + UnityEngine.Random.Range(-0.1f, 0.1f);
                                                            Vector2 v = new Vector2(H_math.RADsin(angle), H_math.RADcos(angle)) * 0.044f;
                                                            Drag_curr -= v;
                                                            MyWay[lastPointWrite] = new Vector3(Drag_curr.x, -angle * 57.29578f + 90f + UnityEngine.Random.Range(-10, 10), Drag_curr.y);
                                                            WayPoints[lastPointWrite].transform.position = new Vector3(MyWay[lastPointWrite].x, 0f, MyWay[lastPointWrite].z);
                                                            WayPoints[lastPointWrite].transform.localRotation = Quaternion.Euler(0f, 0f, MyWay[lastPointWrite].y);
                                                            WayPoints[lastPointWrite].gameObject.SetActive(true);
                                                            WayPoints[lastPointWrite].sprite = NewPointWay;
                                                        }
                                                        else
                                                        {
                                                            // Path points are cell centres converted to map
                                                            // space, with rotation 0.
                                                            MyWay[lastPointWrite] = new Vector3(GridToWrldX(Drag_free[lastPointWrite].x), 0f, GridToWrldY(Drag_free[lastPointWrite].y));
                                                            WayPoints[lastPointWrite].transform.position = new Vector3(MyWay[lastPointWrite].x, 0f, MyWay[lastPointWrite].z);
                                                            WayPoints[lastPointWrite].transform.localRotation = Quaternion.Euler(0f, 0f, MyWay[lastPointWrite].y);
                                                            WayPoints[lastPointWrite].gameObject.SetActive(true);
                                                            WayPoints[lastPointWrite].sprite = NewPointWay;
                                                        }
                                                        // The write index advances until the path ends or
                                                        // MyWay's 270 slots are full; then writing stops and
                                                        // drag and selection are cleared.
                                                        if ((!isManualPoint && lastPointWrite < Drag_free.Length - 1) || (isManualPoint && lastPointWrite < MyWay.Length - 1))
                                                        {
                                                            lastPointWrite += 1;
                                                        }
                                                        else
                                                        {
                                                            DraggingFlag = false;
                                                            isShipSelected = false;
                                                        }
                                                        continue;
                                                    }
                                                }
                                                // With nothing left to write and no drag in
                                                // progress, the track is marked finished and the
                                                // writer stops.
                                                if (!DraggingFlag)
                                                {
                                                    GainEnding = true;
                                                    isShipSelected = false;
                                                }
                                            }
                                        }
                                        // The marker moves toward MyWay[SwimTo] while unvisited
                                        // points remain and there is no drag or blocked cell.
                                        if (SwimTo < lastPointWrite && !DraggingFlag && !wasBreakWhileDrag)
                                        {
                                            AnyMapMovement = true;
                                            // The settings slider scales both values by (value +
                                            // 0.5). Each open fight bar cuts speed by 13 percent
                                            // and turn rate by 20 percent: with two bars, speed ×
                                            // 0.74 and turn × 0.6.
                                            float speed = AdvCnfg.MapSpeed_K * (H_Settings.singletone.MapSpd.value + 0.5f);
                                            float rotSpeedK = 0.35f * (H_Settings.singletone.MapSpd.value + 0.5f);
                                            rotSpeedK *= (1f - ((float)Events.FightBAR_cnt * 0.2f));
                                            speed *= (1f - ((float)Events.FightBAR_cnt * 0.13f));
                                            // Game time passes in proportion to map speed, so
                                            // hours and days advance only while the marker moves.
                                            DayProcAdd(AdvCnfg.Time_Speed * speed * Time.deltaTime, true);
                                            Vector3 v3 = new Vector3(ShipPointVirtual.x, 0f, ShipPointVirtual.z);
                                            // v2 points from the waypoint back to the marker; only
                                            // the absolute values of its parts are used as step
                                            // sizes below.
                                            Vector3 v2 = v3;
                                            v2.x -= MyWay[SwimTo].x;
                                            v2.z -= MyWay[SwimTo].z;
                                            v2.y = 0f;
                                            v2.Normalize();
                                            float currentShipRot = ShipPoint.localRotation.eulerAngles.z;
                                            float rot2Target = -(H_math.GetAngle2D(0, 0, v2.x, v2.z) * 57.29578f) + 90f;
                                            H_math.AngularFlow_GRAD(ref currentShipRot, rot2Target, 2, 3);
                                            ShipPoint.localRotation = Quaternion.Euler(0f, 0f, currentShipRot);
                                            // A normalized flat vector has |x| + |z| of at least
                                            // 1, so this only happens when Normalize returned zero
                                            // because the marker already sits on the waypoint; a
                                            // random direction is used then.
                                            if (Mathf.Abs(v2.x) + Mathf.Abs(v2.z) < 0.2f)
                                            {
                                                v2.x = UnityEngine.Random.Range(-0.5f, 0.5f);
                                                v2.z = UnityEngine.Random.Range(-0.5f, 0.5f);
                                                v2.Normalize();
                                                Debug.Log("Antibag");
                                            }

                                            if (T_Core.MyShip != null)
                                            {
                                                // Step size comes from sail HP (0.0035 to 0.0155)
                                                // times speed, turn factor, load multiplier and 0.2
                                                // + 0.8 * Efective_Parus. Example: full sail HP with
                                                // Efective_Parus 1 gives 0.0155 times the other
                                                // factors.
                                                float force = ((float)T_Core.MyShip.parus_HP.Get() / (float)T_Core.MyShip.Max_HP_parus.Get() * 0.012f + 0.0035f) * (ConfigPanel.__Speed * rotSpeedK * ConfigPanel.GRUZOPODJOMmul * (0.2f + ConfigPanel.Efective_Parus * 0.8f));
                                                if (ConfigPanel.GRUZOPODJOMmul <= 0f)
                                                {
                                                    H_Notify.AddNotify(H_Notify.singletone.Overload, 7f, true, "notf_overload", false, true, false, -1, false);
                                                }
                                                v2 *= force;
                                                float nearest = 10000f;
                                                SpriteRenderer nearFogTile = null;
                                                Vector3 SingletonCalc = MyWay[SwimTo];
                                                // Every third fog tile is checked, and the closest
                                                // one to the waypoint sets the fog slowdown.
                                                for (int u = 0; u < FogOfWar.Length; u += 3)
                                                {
                                                    float distanceToFog = H_math.FindDistance3D(SingletonCalc, FogOfWar[u].transform.position);
                                                    if (distanceToFog < nearest)
                                                    {
                                                        nearest = distanceToFog;
                                                        nearFogTile = FogOfWar[u];
                                                    }
                                                }
                                                float speedReduce = 1f;
                                                if (nearFogTile.gameObject.activeSelf)
                                                {
                                                    // An active fog tile slows the marker by up to 75
                                                    // percent: alpha 1 leaves 0.25 of the speed.
                                                    speedReduce = 1f - nearFogTile.color.a * 0.75f;
                                                }
                                                // The heading is compared with an angle made from
                                                // the marker's scaled x plus z. turnReduce runs from
                                                // 0 to 1, so angDotShip ranges from 0.6 when aligned
                                                // to 1.1 when opposite.
                                                float globAngel = ShipPoint.position.x * SCALE_COORD + ShipPoint.position.z * SCALE_COORD;
                                                float angDotShip = 0f;
                                                float turnReduce = 1f - Mathf.Abs(Mathf.DeltaAngle((-ShipPoint.localRotation.eulerAngles.z - 90f), globAngel)) / 180f;
                                                angDotShip = 1f - turnReduce * 0.5f + 0.1f;
                                                speedReduce *= angDotShip;
                                                int ee1 = WrldToGridX(MyWay[SwimTo].x);
                                                int ee2 = WrldToGridY(MyWay[SwimTo].z);
                                                // The marker only advances if the waypoint cell is
                                                // passable by the same rule as FindWave; otherwise
                                                // the track is dropped and wasBreakWhileDrag set.
                                                if (grid[ee1, ee2] == 0 || ((CurrentMapNumber == 2) && ((ee1 == 23 && ee2 == 24) || (ee1 == 47 && ee2 == 29) || (ee1 == 70 && ee2 == 29) || (ee1 == 98 && ee2 == 48) || (ee1 == 121 && ee2 == 21))))
                                                {
                                                    // Each coordinate moves toward the waypoint by its
                                                    // own step per frame, without a deltaTime factor.
                                                    H_math.Fade(ref v3.x, MyWay[SwimTo].x, Mathf.Abs(v2.x) * speedReduce);
                                                    H_math.Fade(ref v3.z, MyWay[SwimTo].z, Mathf.Abs(v2.z) * speedReduce);
                                                }
                                                else
                                                {
                                                    ClearMapTrack();
                                                    wasBreakWhileDrag = true;
                                                }
                                            }

                                            v3.y = 0f;
                                            ShipPointVirtual = v3;
                                            Vector3 vshp = ShipPoint.position;
                                            // Easing is applied twice, moving ShipPoint 1 - 0.8² =
                                            // 36 percent of the way to the virtual position each
                                            // frame.
                                            vshp = (vshp * 4f + ShipPointVirtual) * 0.2f;
                                            vshp = (vshp * 4f + ShipPointVirtual) * 0.2f;
                                            ShipPoint.position = vshp;
                                            // A waypoint counts as reached only when both
                                            // coordinates match exactly.
                                            if (v3.x == MyWay[SwimTo].x && v3.z == MyWay[SwimTo].z)
                                            {
                                                WayPoints[SwimTo].sprite = PassedPointWay;
                                                // Points between two neighbours are re-rotated to
                                                // face from the previous point toward the next one.
                                                if (SwimTo > 0 && SwimTo < lastPointWrite - 1)
                                                {
                                                    float ang = H_math.GetAngle2D(MyWay[SwimTo - 1].x, MyWay[SwimTo - 1].z, MyWay[SwimTo + 1].x, MyWay[SwimTo + 1].z) * 57.29578f;
                                                    WayPoints[SwimTo].transform.localRotation = Quaternion.Euler(0f, 0f, -ang + 90f);
                                                }
                                                Journal.Stat_Distance_Passed += 1;
                                                SwimTo++;
                                                if (SwimTo >= lastPointWrite)
                                                {
                                                    // At the end of the track, a highlighted town marker
                                                    // among the children is entered.
                                                    PointOnMap ptm = PointsOnMap.Find(p => p.ClickHighlight.activeSelf && p.IsTown);
                                                    if ((bool)ptm)
                                                    {
                                                        ptm.Enter (); 
                                                    }
                                                }
                                            }
                                        }
                                        // After a blocked step, once the writer reports the track
                                        // finished, the track is cleared again and SwimTo set past
                                        // lastPointWrite so movement stays stopped until a new
                                        // track is written.
                                        if (wasBreakWhileDrag && !DraggingFlag && GainEnding)
                                        {
                                            ClearMapTrack();
                                            wasBreakWhileDrag = false;
                                            SwimTo = lastPointWrite + 1;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        if (FallowShip && MapShowed)
        {
            // While travelling, the camera pans to the midpoint between marker and selection;
            // otherwise it centres on the marker and stops following.
            if (SwimTo < lastPointWrite && !DraggingFlag && !wasBreakWhileDrag)
            {
                H_camera.CurCamera.PaningX = (ShipPointVirtual.x + MySelection.transform.position.x) * 0.5f;
                H_camera.CurCamera.PaningZ = (ShipPointVirtual.z + MySelection.transform.position.z) * 0.5f;
            }
            else
            {
                H_camera.CurCamera.PaningX = ShipPointVirtual.x;
                H_camera.CurCamera.PaningZ = ShipPointVirtual.z;
                FallowShip = false;
            }
            if (ShowPoint)
            {
                FallowShip = false;
                ShowPoint = false;
                H_camera.CurCamera.PaningX = PointToShow.x;
                // The -0.045 shift on z places the requested point slightly off centre on screen.
                H_camera.CurCamera.PaningZ = PointToShow.y - 0.045f;
            }
        }
        // With both pointers up, zoom tracking, panning and the hold timer reset for the next
        // press.
        if (!H_input.Downed[0] && !H_input.Downed[1])
        {
            wasCameraZoom = false;
            ZoomAwait = -0.1f;
            H_camera.CurCamera.Pan_By_LMB_or_Finger = false;
            MoveCameraTime = 0f;
        }
        if (MapShowed && H_Core.CHEATS)
        {
            // In cheat mode, holding LeftShift shows the cursor's map position in the date text,
            // found by ray-casting onto a plane at height 0.01.
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.LeftShift))
            {
                AnyMapMovement = true;
                Vector3 dp = Vector3.zero;
                float dist = 0f;
                Plane plane = new Plane(Vector3.up, new Vector3(0f, 0.01f, 0f));
                Ray ray = H_camera.CurCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
                if (plane.Raycast(ray, out dist))
                {
                    dp = ray.GetPoint(dist);
                }
                DateOutput.text = "map=" + CurrentMapNumber + "  " + dp.x.ToString("0.00") + "  " + dp.z.ToString("0.00");
                if (Input.GetKeyUp(KeyCode.LeftShift))
                {
                    if (H_Core.DEV_MODE)
                    {
                        // In developer mode the clipboard gets "map x z" with two decimals.
                        GUIUtility.systemCopyBuffer = CurrentMapNumber + " " + dp.x.ToString("0.00") + " " + dp.z.ToString("0.00");
                    }
                    // Releasing LeftShift teleports both the marker and its virtual position to
                    // the cursor.
                    ShipPoint.position = ShipPointVirtual = new Vector3(dp.x, 0f, dp.z);
                }
            }
        }
    }
}
