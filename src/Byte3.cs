using System.Collections.Generic;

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

    /// <summary>
    /// The cells across the six faces that lie in the grid: +x, -x, +y, -y, +z, -z.
    /// </summary>
    public List<Byte3> Neighbours()
    {
        List<Byte3> neighbours = new List<Byte3>(6);
        for (int i = 0; i < 6; i++)
        {
            int axis = i / 2;
            int step = (i % 2 == 0) ? 1 : -1;
            int nx = x + (axis == 0 ? step : 0);
            int ny = y + (axis == 1 ? step : 0);
            int nz = z + (axis == 2 ? step : 0);
            if (nx < 0 || ny < 0 || nz < 0 || nx > 255 || ny > 255 || nz > 255)
                continue;
            neighbours.Add(new Byte3((byte)nx, (byte)ny, (byte)nz));
        }
        return neighbours;
    }
}
