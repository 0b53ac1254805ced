using UnityEngine;

/// <summary>
/// A signed grid offset or cell.
/// </summary>
internal struct Int3
{
    public int x;
    public int y;
    public int z;

    public Int3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Rounds each axis to the nearest whole cell, so rotated offsets come back exact.
    /// </summary>
    public Int3(Vector3 v) : this(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z))
    {
    }

    public int this[int axis]
    {
        get { return axis == 0 ? x : axis == 1 ? y : z; }
        set
        {
            if (axis == 0) x = value;
            else if (axis == 1) y = value;
            else z = value;
        }
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }

    public static Int3 operator -(Int3 a, Int3 b)
    {
        return new Int3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static implicit operator Int3(Byte3 cell)
    {
        return new Int3(cell.x, cell.y, cell.z);
    }
}
