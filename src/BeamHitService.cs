using System.Collections.Generic;
using Svelto.DataStructures;

/// <summary>
/// The cubes of each target that are not whole: hits add them, healing and rebuilding take them
/// off again once they are whole.
/// </summary>
internal sealed class BeamHitService
{
    private readonly Dictionary<KeyValuePair<TargetType, int>, HashSet<CubeEntity>> _notWhole = new Dictionary<KeyValuePair<TargetType, int>, HashSet<CubeEntity>>();

    [Svelto.IoC.Inject] internal TargetLookupTable Targets { private get; set; }
    [Svelto.IoC.Inject] internal GameRules Rules { private get; set; }

    /// <summary>
    /// A target a beam works on: one the battle knows and that is in play.
    /// </summary>
    public bool IsValidTarget(TargetType targetType, int id)
    {
        return Targets.HasSlot(targetType, id) && Rules.Exists(targetType, Targets.GetSlot(targetType, id));
    }

    /// <summary>
    /// Heals a cube of the target that is not whole by up to amount hit points; what it gets back
    /// adds to the cube's entry in healed, and a cube healed whole leaves the target's set.
    /// </summary>
    public void ApplyHeal(int slot, TargetType targetType, int id, CubeEntity cube, int amount, ref Dictionary<CubeEntity, int> healed)
    {
        HashSet<CubeEntity> notWhole = ige(targetType, id);
        if (!notWhole.Contains(cube) || amount <= 0)
            return;
        int gained = System.Math.Min(amount, cube.aazn - cube.destroyedStage);
        cube.destroyedStage += gained;
        if (cube.destroyedStage == cube.aazn)
            notWhole.Remove(cube);
        int total;
        healed.TryGetValue(cube, out total);
        healed[cube] = total + gained;
    }

    /// <summary>
    /// Adds one hit per healed cube of the target to the list, the hit points it got back as the
    /// hit's amount.
    /// </summary>
    public void DistributeHeal(int id, Dictionary<CubeEntity, int> healed, List<BeamHit> hits)
    {
        BeamHit.AddAll(id, healed, hits);
    }

    /// <summary>
    /// The target's cubes that are not whole; the set is kept and changes as cubes are hit and
    /// healed.
    /// </summary>
    public HashSet<CubeEntity> ige(TargetType targetType, int id)
    {
        HashSet<CubeEntity> cubes;
        KeyValuePair<TargetType, int> key = new KeyValuePair<TargetType, int>(targetType, id);
        if (!_notWhole.TryGetValue(key, out cubes))
        {
            cubes = new HashSet<CubeEntity>();
            _notWhole.Add(key, cubes);
        }
        return cubes;
    }

    /// <summary>
    /// Heals a cube of a player's machine by up to amount hit points, counting them towards the
    /// batch; false when the cube is not among the machine's cubes that are not whole.
    /// </summary>
    public bool ifv(int ownerId, CubeEntity cube, int amount)
    {
        if (!ige(TargetType.Player, ownerId).Contains(cube))
        {
            return false;
        }
        int healed = System.Math.Min(amount, cube.aazn - cube.destroyedStage);
        cube.destroyedStage += healed;
        cube.simulateDestroyStage += healed;
        return true;
    }

    /// <summary>
    /// Cubes whose hit points changed: a whole cube leaves the target's set, any other joins it.
    /// </summary>
    public void OnCubesHit(FasterList<CubeEntity> destroyed, FasterList<CubeEntity> damaged, TargetType targetType, int id)
    {
        HashSet<CubeEntity> notWhole = ige(targetType, id);
        Track(notWhole, destroyed);
        Track(notWhole, damaged);
    }

    /// <summary>
    /// Cubes that stay destroyed, having nothing whole to join to: they leave the target's set
    /// until a neighbour is back. The second list may be null.
    /// </summary>
    public void igb(FasterList<CubeEntity> cubes, FasterList<CubeEntity> others, TargetType targetType, int id)
    {
        HashSet<CubeEntity> notWhole = ige(targetType, id);
        for (int i = 0; i < cubes.Count; i++)
        {
            notWhole.Remove(cubes[i]);
        }
        if (others != null)
        {
            for (int i = 0; i < others.Count; i++)
            {
                notWhole.Remove(others[i]);
            }
        }
    }

    private static void Track(HashSet<CubeEntity> notWhole, FasterList<CubeEntity> cubes)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            CubeEntity cube = cubes[i];
            if (cube.destroyedStage == cube.aazn)
            {
                notWhole.Remove(cube);
            }
            else
            {
                notWhole.Add(cube);
            }
        }
    }
}
