// layers of the player's ship: in town it is on Health and counts as an ally to all
public enum WhoIsWho
{
	/// <summary>
	/// As a layer number this must stay within Unity's 0–31.
	/// </summary>
	Health = 11
}
