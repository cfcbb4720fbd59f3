public static class AWE_global
{
	// 0..7: the item kinds kept in the hold (ALL lists _Type < 8); 0 is trade goods (sold as trade in UI_Equip)
	// the hold tabs' names are the same kinds under the UI's words
	public enum SlotType
	{
		NONE, Canon, Artefact, Canonballs, Guns, Parus, Case, Zoom,
		Flag, Fraction, Herb,
		Team_Canon, Team_Parus, Team_Abordage, Team_wunded,
		Officer_Parus, Officer_Abordage, Officer_Canon,
		Case_color, decor_aura, decor_patch, decor_bort, decor_nose, decor_water,
		SHIP, XP_poin,
		RiggingAmmo, Map, Food, charge, ALL, ALL_decor,

		/// <summary>
		/// The aliases share values with the kinds above, so a switch cannot list both an alias and
		/// the kind it names.
		/// </summary>
		Base = NONE, Equipment = NONE, Cannon = Canon, CanonAmmo = Canonballs, Rigging = Parus,
		SubResourceFirst = Case_color, SubResourceLast = decor_water
	}
}
