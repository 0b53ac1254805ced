using UnityEngine;

/// <summary>
/// One cube of a machine: its type data, its grid cell (which names it within the machine), its
/// orientation (one of the 24, see IPlayerEntry.oym), its palette index and, for a cube drawn in
/// a batch, the colour it is drawn with.
/// </summary>
internal sealed class CubeEntity : IPlayerEntry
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
    /// <summary>
    /// In battle: the hit points left (0 means destroyed), the hit points when whole (aazn), and
    /// the hit points the batch of hits being handled has moved, cleared once every service has
    /// seen the batch.
    /// </summary>
    public int destroyedStage;
    public int aazn;
    public int simulateDestroyStage;
    public int shrinkStage;
    public int aazo;
    public int aazu;
    /// <summary>
    /// How many electroplate cubes cover the cube; a hit on a covered cube shows and sounds as
    /// electroplate.
    /// </summary>
    public int electroplateCount;
    /// <summary>
    /// The cube's object in its machine, once the machine's registry holds it.
    /// </summary>
    public GameObject owner;
    private readonly HitVolume hitVolume = new HitVolume();
    private readonly System.Collections.Generic.Dictionary<int, int> damageByShooter = new System.Collections.Generic.Dictionary<int, int>();

    public CubeEntity(PersistentCubeData cubeData, Byte3 gridPosition, byte rotation)
    {
        this.cubeData = cubeData;
        GridPosition = gridPosition;
        aazz = rotation;
        destroyedStage = aazn = cubeData.health;
        aazi = cubeData.mass;
    }

    public PersistentCubeData GetCubeData()
    {
        return cubeData;
    }

    public Byte3 GetGridPosition()
    {
        return GridPosition;
    }

    public bool IsDestroyed()
    {
        return destroyedStage <= 0;
    }

    /// <summary>
    /// The cube's place among its neighbours in the machine's structure.
    /// </summary>
    public HitVolume abao()
    {
        return hitVolume;
    }

    /// <summary>
    /// The damage each shooter (by slot) has done to the cube in its current life.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, int> GetSimulationData()
    {
        return damageByShooter;
    }
}
