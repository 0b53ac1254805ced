using System.Collections.Generic;
using Svelto.DataStructures;

/// <summary>
/// The cubes of each target that are not whole: hits add them, healing and rebuilding take them
/// off again once they are whole.
/// </summary>
internal sealed class BeamHitService
{
    private readonly Dictionary<KeyValuePair<TargetType, int>, HashSet<CubeEntity>> _notWhole = new Dictionary<KeyValuePair<TargetType, int>, HashSet<CubeEntity>>();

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
