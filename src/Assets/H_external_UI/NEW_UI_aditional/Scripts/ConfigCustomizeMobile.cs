/// <summary>
/// Holds one global flag, IsShipsView, shared through a static field.
/// </summary>
public static class ConfigCustomizeMobile
{
	public static bool IsShipsView;
}
