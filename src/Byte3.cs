/// <summary>
/// A cell of a machine's cube grid.
/// </summary>
internal struct Byte3
{
    public byte x;
    public byte y;
    public byte z;

    public Byte3(byte x, byte y, byte z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Byte3(Int3 cell) : this((byte)cell.x, (byte)cell.y, (byte)cell.z)
    {
    }

    /// <summary>
    /// One number for the cell: x in the lowest byte, then y, then z.
    /// </summary>
    public uint GridKey()
    {
        return (uint)(x | y << 8 | z << 16);
    }
}
