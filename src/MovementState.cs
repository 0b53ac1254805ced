using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// The targeting state of one machine: the cubes that can still be targeted, and the layer and
/// radius it is targeted on, around its root. A spawner sets it up once the body is built; the
/// targeting ticker changes it as cubes come and go.
/// </summary>
internal sealed class MovementState
{
    private readonly FasterList<CubeEntity> _targets = new FasterList<CubeEntity>();

    public int layer;
    public float radius;
    public Transform root;

    public void xil(FasterList<CubeEntity> cubes)
    {
        _targets.AddRange(cubes);
    }

    public void xik(FasterList<CubeEntity> cubes)
    {
        for (int i = 0; i < cubes.Count; i++)
            _targets.Remove(cubes[i]);
    }

    /// <summary>
    /// The cubes that can still be targeted.
    /// </summary>
    public FasterList<CubeEntity> GetTargetEntries()
    {
        return _targets;
    }

    public void Setup(int layer, float radius, Transform root)
    {
        this.layer = layer;
        this.radius = radius;
        this.root = root;
    }
}
