using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;

/// <summary>
/// Finds the cubes of a machine that a batch of destroyed cubes has cut off: of the cubes still
/// joined together, the largest group stays the machine and every other group falls away.
/// </summary>
internal sealed class CubeCollector
{
    private readonly FasterList<CubeEntity> _detached = new FasterList<CubeEntity>();
    private readonly Dictionary<HitVolume, CubeEntity> _alive = new Dictionary<HitVolume, CubeEntity>();
    private readonly HashSet<HitVolume> _reached = new HashSet<HitVolume>();
    private readonly List<CubeEntity> _group = new List<CubeEntity>();
    private readonly List<CubeEntity> _largest = new List<CubeEntity>();
    private readonly Queue<HitVolume> _open = new Queue<HitVolume>();

    [Inject] internal FactoryRegistry Machines { private get; set; }

    /// <summary>
    /// The destroyed cubes and the ones cut off leave the structure (their volumes are marked).
    /// The returned list is reused by the next call.
    /// </summary>
    public FasterList<CubeEntity> CollectDetachedCubes(TargetType targetType, int ownerId, int ownerSlot, FasterList<CubeEntity> destroyed)
    {
        _detached.Clear();
        _alive.Clear();
        _reached.Clear();
        _largest.Clear();
        for (int i = 0; i < destroyed.Count; i++)
        {
            destroyed[i].abao().upr = true;
        }
        foreach (CubeEntity cube in Machines.Resolve(targetType, ownerId).GetReplacementBlocks())
        {
            if (!cube.abao().upr)
            {
                _alive.Add(cube.abao(), cube);
            }
        }
        foreach (KeyValuePair<HitVolume, CubeEntity> start in _alive)
        {
            if (_reached.Contains(start.Key))
            {
                continue;
            }
            CollectGroup(start.Key);
            if (_group.Count > _largest.Count)
            {
                _detached.AddRange(_largest);
                _largest.Clear();
                _largest.AddRange(_group);
            }
            else
            {
                _detached.AddRange(_group);
            }
        }
        for (int i = 0; i < _detached.Count; i++)
        {
            _detached[i].abao().upr = true;
        }
        return _detached;
    }

    private void CollectGroup(HitVolume start)
    {
        _group.Clear();
        _open.Enqueue(start);
        _reached.Add(start);
        while (_open.Count > 0)
        {
            HitVolume volume = _open.Dequeue();
            _group.Add(_alive[volume]);
            FasterList<HitVolume> neighbours = volume.uqj();
            for (int i = 0; i < neighbours.Count; i++)
            {
                HitVolume next = neighbours[i];
                if (_alive.ContainsKey(next) && _reached.Add(next))
                {
                    _open.Enqueue(next);
                }
            }
        }
    }
}
