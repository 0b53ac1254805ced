/// <summary>
/// Plain holder for a slot id, a title and an identifier.
/// </summary>
internal sealed class SlotData
{
    public SlotData()
    {
    }

    public uint SlotId;
    public string Title;
    public UniqueSlotIdentifier Identifier;
}
