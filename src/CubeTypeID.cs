/// <summary>
/// The number that names a cube type.
/// </summary>
internal struct CubeTypeID
{
    public readonly uint ID;

    public CubeTypeID(uint id)
    {
        ID = id;
    }

    public static explicit operator CubeTypeID(uint id)
    {
        return new CubeTypeID(id);
    }
}
