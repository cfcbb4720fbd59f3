/// <summary>
/// Holds one static value, which keeps its value across scene loads.
/// </summary>
public static class BokehDirt
{
	// the sun's rotation (degrees) that the lens dirt follows
	public static float Light_RotZ_For_Bokeh;
}
