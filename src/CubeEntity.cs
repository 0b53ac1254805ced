using UnityEngine;

/// <summary>
/// One cube of a machine: its type data, its grid cell (which names it within the machine), its
/// orientation (one of the 24, see IPlayerEntry.oym), its palette index and, for a cube drawn in
/// a batch, the colour it is drawn with.
/// </summary>
internal sealed class CubeEntity
{
    public Byte3 GridPosition;
    public byte aazz;
    /// <summary>
    /// The cube's mass; a body built from cubes weighs their sum.
    /// </summary>
    public float aazi;
    public byte ColorIndex;
    public Color Color;
    private readonly PersistentCubeData cubeData;

    public CubeEntity(PersistentCubeData cubeData, Byte3 gridPosition, byte rotation)
    {
        this.cubeData = cubeData;
        GridPosition = gridPosition;
        aazz = rotation;
    }

    public PersistentCubeData GetCubeData()
    {
        return cubeData;
    }
}
