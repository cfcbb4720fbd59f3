/// <summary>
/// Officer item with its universal item array index and equipped slot position, or -1.
/// </summary>
public class OfficerData
{
	public OfficerData(Tovar tovar, int tovIndex, int slotIndex)
	{
		this.Tovar = tovar;
		this.TovIndex = tovIndex;
		this.SlotIndex = slotIndex;
	}

	public Tovar Tovar { get; set; }

	public int TovIndex { get; set; }

	public int SlotIndex { get; set; }
}
