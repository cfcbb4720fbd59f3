/// <summary>
/// Game-wide settings and start values kept as static fields with defaults that any code may read
/// and overwrite at run time. Respoun_Map starts at -1 with LastVisitedTown empty,
/// MulPriceRepairPremium is 1/80, that is 0.0125, the other multipliers start at 1, and
/// Frac_town_acces begins from Fractions._otst.
/// </summary>
public static class AdvCnfg {
	public static float Respoun_X = 0f;
	public static float Respoun_Y = 0f;
	public static int Respoun_Map = -1;
	public static string LastVisitedTown = "";
	public static bool RequirePortEnter = false;

	public static int_z Frac_town_acces = new int_z(Fractions._otst);
	public static int PortEnterPrice = 100;
	public static int frac_points = 69;
	public static int frac_points_allay = 69;

	public static int OpenSlotPrc1 = 250;
	public static int OpenSlotPrc2 = 500;
	public static int OpenSlotPrc3 = 6;

	public static float MulPriceRepair = 1f;
	public static float MulPriceRepairPremium = 1f / 80f;
	public static int LosePiaPerc = 33;
	public static int PercentKill = 50;

	public static float DistanceEtalon = 1f;
	public static float MapSpeed_K = 1f;
	public static float Time_Speed = 24f;

	public static int Starter_GOL = 0;
	public static int Starter_PIA = 0;
	public static int Starter_DAY = 1;
	public static int Starter_MNTH = 1;
	public static int Starter_YEAR = 1700;
}
