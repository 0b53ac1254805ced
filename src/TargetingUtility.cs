using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the targets a blast reaches: the cubes of players' machines, team bases and fusion
/// towers within a sphere, the nearest cube of each target with its distance from the centre.
/// </summary>
internal static class TargetingUtility
{
    private const int TargetLayers = LayerIds.LayerMaskAllMachines | (1 << LayerIds.iyi) | (1 << LayerIds.iyk);

    internal struct TargetQuery
    {
        public Vector3 center;
        public float radius;
    }

    /// <summary>
    /// The battle's root objects, bodies and cubes the search looks targets up in.
    /// </summary>
    internal struct TargetContext
    {
        public ArenaLayout entityMap;
        public IRigidbodyProvider rigidbodies;
        public FactoryRegistry eventBuses;
    }

    /// <summary>
    /// The targets found, by kind, each by its id.
    /// </summary>
    internal sealed class TargetResults
    {
        public Dictionary<int, TargetHit> players = new Dictionary<int, TargetHit>();
        public Dictionary<int, TargetHit> teamBases = new Dictionary<int, TargetHit>();
        public Dictionary<int, TargetHit> fusionTowers = new Dictionary<int, TargetHit>();
    }

    internal struct TargetHit
    {
        public CubeEntity cube;
        public float distance;
    }

    /// <summary>
    /// Every whole cube whose collider the sphere touches counts; each target keeps its nearest
    /// cube, measured from the centre to the nearest point of the cube's box.
    /// </summary>
    public static TargetResults FindTargetsInSphere(ref TargetQuery query, ref TargetContext context)
    {
        TargetResults results = new TargetResults();
        foreach (Collider collider in Physics.OverlapSphere(query.center, query.radius, TargetLayers))
        {
            GameObject root = GameUtility.GetRootObject(collider.transform);
            Dictionary<int, TargetHit> found;
            TargetType targetType;
            int id;
            if (!FindTarget(root, results, ref context, out targetType, out id, out found))
                continue;
            Byte3 cell;
            if (!FindCell(collider.gameObject, context.eventBuses.GetBus(targetType, id), out cell))
                continue;
            CubeEntity cube = BoundsUtility.FindCube(cell, context.eventBuses.GetBus(targetType, id));
            if (cube.IsDestroyed())
                continue;
            Bounds box = collider.bounds;
            Vector3 nearest = Vector3.Min(Vector3.Max(query.center, box.min), box.max);
            float distance = Vector3.Distance(query.center, nearest);
            TargetHit known;
            if (!found.TryGetValue(id, out known) || distance < known.distance)
                found[id] = new TargetHit { cube = cube, distance = distance };
        }
        return results;
    }

    /// <summary>
    /// The cell of the machine's cube whose object is the one given or holds it; false when no
    /// cube of the machine does.
    /// </summary>
    public static bool FindCell(GameObject struck, CubeEventBus cubes, out Byte3 cell)
    {
        cell = default(Byte3);
        if (cubes == null)
            return false;
        for (Transform t = struck.transform; t != null; t = t.parent)
        {
            foreach (CubeEntity cube in cubes.GetReplacementBlocks())
            {
                if (cubes.GetGameObject(cube.GridPosition) == t.gameObject)
                {
                    cell = cube.GridPosition;
                    return true;
                }
            }
        }
        return false;
    }

    private static bool FindTarget(GameObject root, TargetResults results, ref TargetContext context, out TargetType targetType, out int id, out Dictionary<int, TargetHit> found)
    {
        targetType = TargetType.Player;
        found = results.players;
        id = context.entityMap.GetMachineIndex(TargetType.Player, root);
        if (id >= 0)
            return true;
        targetType = TargetType.TeamBase;
        found = results.teamBases;
        id = context.entityMap.GetMachineIndex(TargetType.TeamBase, root);
        if (id >= 0)
            return true;
        targetType = TargetType.FusionTower;
        found = results.fusionTowers;
        id = context.entityMap.GetMachineIndex(TargetType.FusionTower, root);
        return id >= 0;
    }
}
