/// <summary>
/// A garage slot's id across the whole game, sent as its high and low 32 bits.
/// </summary>
internal struct UniqueSlotIdentifier
{
    public readonly uint high;
    public readonly uint low;

    public UniqueSlotIdentifier(uint high, uint low)
    {
        this.high = high;
        this.low = low;
    }
}
