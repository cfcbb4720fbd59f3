/*
 * Holds the state of a ship or tower MonoBehaviour: scene and prefab references, broadside cannon
 * counters, hull, sail and crew health, artefact slots, debuff timers, visual and particle links,
 * and position and rotation snapshots. The class is partial, so these fields are shared with the
 * methods in its other parts. Most public fields are assigned in the Unity Inspector, while
 * private fields carry defaults set here. The only logic is a few accessors.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Ship : MonoBehaviour
{
    public int CaseIndex;
    public TextMesh[] Compass;
    private float ChangeZwhileBoarding;
    private float AntibugTimer;
    public Transform MapFP;
    public float ShowHide;
    public Transform MapPointFP;
    private bool AllowOffixerSprite = true; 
    private float smoothMID;
    public GameObject Ropes;
    public GameObject RopesAditional;
    public GameObject CanonsCuted;
    public GameObject RopesBoarding;
    public Boarding BoardingMAIN;
    public GameObject WaterSplashBlock;
    public GameObject BoardingArea1;
    public GameObject BoardingArea2;
    [SerializeField] private Transform windArrowDirectionPlace;
    private Transform windArrowDirection;
    private Ship lastLeftTarget;
    private Ship lastRightTarget;
    public float Speed { get; private set; } 
    public bool AlwaysShowFullSails { get; set; }
    public bool IsQwest;
    public GameObject FirstPerson;
    public GameObject NotFirstPerson;
    public GameObject PirateOnShip;
    public Transform[] Canons;
    public Transform[] ShootPoint;
    public Transform FirstPersonCampos;
    /// <summary>
    /// префаб со штурвалом для вида От первого лица
    /// </summary>
    public Transform Wheel;
    public bool[] LootSolver;
    public Camera[] LeftRightDamageCamera;
    public bool Spoted_weak_areas;
    public NewEvent InitedFromHere;
    public GameObject[] Decor_NOSE;
    public GameObject[] Decor_BORT;
    public GameObject[] Decor_AURA;
    public GameObject[] Decor_WATR;
    public GameObject[] Decor_PTCH;
    /// <summary>
    /// Plain pass-through to initialFracIndex with no validation, so any integer, including
    /// negatives, can be stored.
    /// </summary>
    public int InitialFracIndex
    {
        get
        {
            return initialFracIndex;
        }
        set
        {
            initialFracIndex = value;
        }
    }
    /// <summary>
    /// Starts at -1, the same starting value as FracIndex.
    /// </summary>
    private int initialFracIndex = -1;
    /// <summary>
    /// Left and right cannonballs are tracked in separate lists. Both are created at construction,
    /// so they start empty rather than null.
    /// </summary>
    private List<CanonBall> canonBallsLeft = new List<CanonBall>();
    private List<CanonBall> canonBallsRight = new List<CanonBall>();
    /// <summary>
    /// Fixed at four entries.
    /// </summary>
    private float[] Otbros = new float[4];
    public bool debuf_C_reload;
    public bool debuf_P_slow;
    public bool debuf_P_freez;
    public string Sys_config = string.Empty;
    public ShipParams ParamsLink;
    public float ZoomInfoRevelation = 0;
    public Telegraph Telegraph_LEFT;
    public Telegraph Telegraph_RIGHT;
    public float PrecissionTime_LEFT;
    public float PrecissionTime_RIGHT;
    public float AI_surrender_value = 0.35f;
    public float AI_surrender_value_team = 0.35f;
    public bool ESC_SURREND;
    public GameObject CameraOffsetGO;
    public GameObject MyMarker;
    public UnityEngine.UI.Text MyMarkerLabel;
    private float MarkerOffset = 0;
    private float MarkerFactor = 1;
    private bool shown_main = false;
    private bool shown_left = false;
    private bool shown_right = false;
    private float AutoScanTimer;
    private float AlarmSygnal_L_2sec;
    private float AlarmSygnal_R_2sec;
    public Ship lastHitedBy;
    private float mypositionAround;
    public Loot LootLink;
    public Ship NearestEnemyShip;
    /// <summary>
    /// за сколько видит ближайший вражеский корабль
    /// </summary>
    public float NearestEnemyShip_dst;
    float ArtefUseTimer;
    int ArtefUse = 0;
    private int Artef_Wait = 0;
    public int ArtefactsLimit;
    /// <summary>
    /// Four slots, the same count as Artefact_ON_pfx. ArtefactOnBoard below is not allocated here,
    /// so its length is whatever is assigned to it.
    /// </summary>
    private int[] WasArtefactOnBoard = new int[4];
    public int[] ArtefactOnBoard;
    public Tovar[] ArtefactTovar;
    /// <summary>
    /// Private, so only members of this partial class read or write it.
    /// </summary>
    private  float Artef_01_period;
    public float Artef_Shld;
    public float Artef_Heal;
    public float Artef_Reload;
    public float Artef_Octo;
    public float Artef_OctoKraken;
    public float Artef_Meteor;
    public float Artef_Flash;
    public float Artef_speedUP;
    public float Artef_Flamethrow;
    public float Artef_magnetto;
    public float Artef_Rotor;
    public float Artef_Freez;
    public float Artef_Poison;
    public Transform MagnCache;
    public Ship FlameThisShip;
    public Transform FlameCache;
    public H_AnimRotation PropellerCache;
    FxTexTrans MyHealer;
    FxTexTrans MyReload;
    AudioSource MyHealerSFX;
    public Octopus OctoOnMe;
    private bool OneByOne;
    private bool[] Artefact_ON_pfx = new bool[4];
    public GameObject[] ArtefactGO;
    private float WavesRotationY = 0;
    private float WavesRotationX = 90;
    /// <summary>
    /// bounce is public and nine entries long, and height below is also nine. Keep the two sizes in
    /// step if either changes, since the arrays share their length by declaration only.
    /// </summary>
    public Vector2[] bounce = new Vector2[9];
    private float[] height = new float[9];
    private bool AlreadyLooted = false;
    private Transform MyTransform;
    public Transform MyVisualTransform;
    public Transform MyNewVisualTransform;
    private AudioSource MyFireSound;
    public bool IsTower = false;
    public bool AutoSyncHPwhenStaticObject;
    public Mesh Damaged_Tower;
    private float Waves;
    private float WavesSpeedIndivid;
    public bool FireOnShip = false;
    private bool IsFireOnShip = false;
    private float FireFreq = 1;
    private float WindFreq;
    public int UnfireInt = 0;
    public float UnfireAuto;
    public Material[] ParusesDamage;
    /// <summary>
    /// Each Cur value starts at -1 while NewTexTeam starts at 3, so the current and requested
    /// values differ before any update runs.
    /// </summary>
    private int CurTexPrs1 = -1;
    private int NewTexPrs1;
    private int CurTexCase = -1;
    private int NewTexCase;
    private int CurTexTeam = -1;
    private int NewTexTeam = 3;
    /// <summary>
    /// Three independent flags that all default to false. Nothing in these declarations stops more
    /// than one from being set.
    /// </summary>
    public bool is_Me = false;
    public bool is_AI = false;
    public bool is_Preview = false;
    public float RadialTarget;
    private int myLastTargetZoneLeft = 0;
    private int myLastTargetZoneRight = 0;
    public int UniqueID;
    public float SyncTime = 0;
    /// <summary>
    /// The previous target position and rotation are kept next to the current ones and a separately
    /// smoothed position, so two snapshots are available at once.
    /// </summary>
    public Vector3 PrevMustBeHere;
    public float PrevMustBeRotation;
    public Vector3 MustBeHere;
    public Vector3 MustBeHereSmooth;
    public float MustBeRotation;
    public int AI_AmunitionDst = 0;
    /** amunition HEAV (-1) / DEFFAULT (0) / FIRE (1) / BLIND-NET (2) / POIS (3) **/
    public int AI_Amunition = -1;
    public Tovar AI_AmunitionDmg;
    public string MultiplayerName = string.Empty;
    public float Ship_CurrentSpeed;
    public float Ship_TargetSpeed;
    private float RotationAngular;
    public float Ship_RotationChange;
    public float Ship_RotationCurr;
    public float Ship_RotationCurr360;
    private float NearestLeft;
    private float NearestRight;
    public int ZalpLeft;
    public int ZalpRight;
    public int ZalpLeftMAX;
    public int ZalpRightMAX;
    public Tovar ZalpLeft_CANON_TOVAR;
    public Tovar ZalpRight_CANON_TOVAR;
    public float ZalpLeft_Precission;
    public float ZalpRight_Precission;
    public GameObject TargetLeft;
    public GameObject TargetRight;
    /// <summary>
    /// The between-shot reload values start at 0 and the automatic reload values start at 5 for
    /// each side.
    /// </summary>
    private float ReloadBetweenSame_Left = 0;
    private float ReloadBetweenSame_Right = 0;
    public float AUTO_reload_left = 5;
    public float AUTO_reload_right = 5;
    public int_z case_HP;
    public int_z parus_HP;
    public int_z team_HP;
    public int_z Max_HP_case;
    public int_z Max_HP_parus;
    public int_z Max_HP_team;
    public bool DEFEATED = false;
    /// <summary>
    /// Default sinking parameters: 1.5 sideways, -0.5 rotation and 1 forward.
    /// </summary>
    private float SinkinLeft = 1.5f;
    private float SinkinRotation = -.5f;
    private float SinkinFront = 1f;
    public float sinkin;
    public Ship UnderAbordage;
    public GameObject Shoot;
    public GameObject CanonBall_pref;
    public int DamageType;
    public int DamageValue;
    public int FracIndex = -1;
    /// <summary>
    /// The decoration indices start at -2, unlike FracIndex and initialFracIndex, which start at
    /// -1. Code testing for an unset value must use the sentinel that belongs to each field.
    /// </summary>
    public int DecoInx_Aura = -2;
    public int DecoInx_Path = -2;
    public int DecoInx_Watr = -2;
    public int DecoInx_Bort = -2;
    public int DecoInx_Nose = -2;
    /// <summary>
    /// Hull, crew and sail defence all default to 2.
    /// </summary>
    public int DefenceCase = 2;
    public int DefenceTeam = 2;
    public int DefenceParus = 2;
    public int ZalpCnt = 10;
    public float ShootPrecission_z = 60f;
    public int MyShootPointCount;
    public float PoisonTimer;
    public float BlindTimer;
    public int FlagIndex;
    public int HerbIndex;
    public int CaseColor;
    public H_Flag[] FlagsArray;
    public ParticleSystem MyFirePFX;
    public ParticleSystem MySmokePFX;
    public PFX_Officers Officers1;
    public Renderer ParusesModel;
    public Renderer ParusesModelCloth;
    /// <summary>
    /// Returns ParusesModel only. ParusesModelCloth is never returned through this property.
    /// </summary>
    public UnityEngine.Renderer ParusesRenderer
    {
        get
        {
            return ParusesModel;
        }
    }
    public Transform MyShootTargets;
    public Transform MyShootPoints;
    public ParticleSystem MyBlindness;
    public ParticleSystem MyPoison;
    public GameObject[] Damages;
    public Light MyNightLight;
    public ParticleSystem MyNightLightsPFX;
    public ParticleSystem DecorativeMagicTowerFX1;
    public ParticleSystem DecorativeMagicTowerFX2;
    public ParticleSystem DecorativeMagicTowerFX3;
    public Transform DestructibleHolder;
    public Transform ArtefactPlacingGO;
    /// <summary>
    /// Looks up the fifth child of the marker on every read and fetches its Image. Reordering the
    /// marker's children changes which Image comes back. GetChild throws if there are fewer than
    /// five children, and GetComponent yields null if that child has no Image.
    /// </summary>
    public UnityEngine.UI.Image PrecisionImage 
    { 
        get 
        {
            // Unity's Object bool conversion makes this false for an unassigned or destroyed
            // marker, so the property returns null in those cases.
            if (MyMarker) 
            { 
                return MyMarker.transform.GetChild(4).GetComponent<UnityEngine.UI.Image>(); 
            }
            return null;
        } 
    }
    public float telegrCulldownL;
    public float telegrCulldownR;
    /// <summary>
    /// Static, so a single value is shared by every Ship instance rather than held per ship.
    /// </summary>
    static H_Core.H_delegate vt;
}
