/// <summary>
/// One cube of a stored machine: its type, its grid cell, its orientation and its palette index.
/// </summary>
internal struct StoredCube
{
    public CubeTypeID type;
    public Byte3 cell;
    public byte rotation;
    public byte colorIndex;
}
