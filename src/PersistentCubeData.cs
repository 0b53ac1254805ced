using System.Collections.Generic;

/// <summary>
/// What every cube of one type shares: its price and CPU load, its categories and its face rules.
/// </summary>
internal sealed class PersistentCubeData
{
    public CubeTypeID cubeType;
    public float cost;
    public uint cpu;
    /// <summary>
    /// The mass of one cube of the type.
    /// </summary>
    public float mass;
    public CubeCategory category;
    public WeaponCategory weaponCategory;
    /// <summary>
    /// A basic weapon never counts towards the machine's weapon category.
    /// </summary>
    public bool isBasic;
    /// <summary>
    /// A cube whose object is reused keeps its parent when a body is built around it.
    /// </summary>
    public bool isGoReused;
    public bool isALeagueBadge;
    /// <summary>
    /// Whether turning the cube changes it: a cube that joins alike on all six faces does not.
    /// </summary>
    public bool canRotate;
    /// <summary>
    /// A batchable cube is drawn in one batch with the machine's other batchable cubes, in the
    /// colour its entity holds, rather than by its own renderers.
    /// </summary>
    public bool isBatchable;
    public CubeFaceSet selectableFaces;
    public CubeFaceSet occludingFaces;
    public CubeFaceSet placementFaces;
    public List<ConnectionPoint> connectionPoints = new List<ConnectionPoint>();
    /// <summary>
    /// The hit points of one cube of the type when whole.
    /// </summary>
    public int health = 1000;
}
