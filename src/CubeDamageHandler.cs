using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Takes hit points off one cube for a hit and tells its listeners (the owner's id, the cube and
/// what the hit did) of every hit that lands.
/// </summary>
internal sealed class CubeDamageHandler
{
    private Action<int, CubeEntity, UpdateArgs> _damaged = delegate { };

    public void AddDamageListener(Action<int, CubeEntity, UpdateArgs> listener)
    {
        _damaged += listener;
    }

    public void RemoveDamageListener(Action<int, CubeEntity, UpdateArgs> listener)
    {
        _damaged -= listener;
    }

    /// <summary>
    /// A cube cannot lose more hit points than it has; what it loses counts towards the batch
    /// (simulateDestroyStage) and towards the shooter's share of the cube.
    /// </summary>
    public void ApplyDamage(int ownerId, CubeEntity cube, int damage, bool hitFrame, float time, int shooterSlot)
    {
        int lost = Math.Min(Math.Max(damage, 0), cube.destroyedStage);
        cube.destroyedStage -= lost;
        cube.simulateDestroyStage += lost;
        int share;
        cube.GetSimulationData().TryGetValue(shooterSlot, out share);
        cube.GetSimulationData()[shooterSlot] = share + lost;
        _damaged(ownerId, cube, new UpdateArgs(lost, cube.destroyedStage, hitFrame, time, shooterSlot));
    }

    /// <summary>
    /// What a hit of the given damage deals, cube by cube, without taking anything off yet. The
    /// cube hit takes the damage up to the hit points it has left; a share of the rest
    /// (ratioConducted) is shared among the whole cubes beside it, each taking no more than it
    /// has. A cube that is not chassis also deals a share of its own damage (ratioToChassis) to the
    /// chassis cubes beside it. The cubes of team bases and fusion towers are protonium: their
    /// damage is scaled by protoniumScale. No cube, or a destroyed one, takes nothing.
    /// </summary>
    public Dictionary<CubeEntity, int> CalculateDamage(CubeEntity hitCube, int damage, float ratioToChassis, float ratioConducted, float protoniumScale,
                                                       CubeEventBus cubes, Rigidbody body, TargetType targetType)
    {
        Dictionary<CubeEntity, int> damageByCube = new Dictionary<CubeEntity, int>();
        if (hitCube == null || hitCube.IsDestroyed() || damage <= 0)
            return damageByCube;
        if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
            damage = Mathf.CeilToInt(damage * protoniumScale);

        int direct = Math.Min(damage, hitCube.destroyedStage);
        List<CubeEntity> beside = WholeNeighbours(hitCube, cubes);
        if (hitCube.GetCubeData().category != CubeCategory.Chassis)
        {
            List<CubeEntity> chassis = beside.FindAll(cube => cube.GetCubeData().category == CubeCategory.Chassis);
            Share(damageByCube, chassis, Mathf.FloorToInt(direct * ratioToChassis));
        }
        Add(damageByCube, hitCube, direct);
        Share(damageByCube, beside, Mathf.FloorToInt((damage - direct) * ratioConducted));
        return damageByCube;
    }

    /// <summary>
    /// What a hit deals (as CalculateDamage), added to what the cubes already take in damageByCube,
    /// none taking more than the hit points it has.
    /// </summary>
    public void DealDamage(CubeEntity hitCube, int damage, float ratioToChassis, float ratioConducted, float protoniumScale,
                           CubeEventBus cubes, ref Dictionary<CubeEntity, int> damageByCube, TargetType targetType)
    {
        foreach (KeyValuePair<CubeEntity, int> entry in CalculateDamage(hitCube, damage, ratioToChassis, ratioConducted, protoniumScale, cubes, null, targetType))
            Add(damageByCube, entry.Key, entry.Value);
    }

    /// <summary>
    /// Adds one hit per damaged cube of the target to the list, in the order of the damage table.
    /// </summary>
    public void CollectHits(int targetId, Dictionary<CubeEntity, int> damageByCube, ref List<BeamHit> hits, TargetType targetType, CubeEventBus cubes)
    {
        BeamHit.AddAll(targetId, damageByCube, hits);
    }

    /// <summary>
    /// The damage split evenly among the cubes, none taking more than the hit points it has left
    /// after what it already takes.
    /// </summary>
    private static void Share(Dictionary<CubeEntity, int> damageByCube, List<CubeEntity> cubes, int damage)
    {
        if (damage <= 0 || cubes.Count == 0)
            return;
        int each = damage / cubes.Count;
        foreach (CubeEntity cube in cubes)
            Add(damageByCube, cube, each);
    }

    private static void Add(Dictionary<CubeEntity, int> damageByCube, CubeEntity cube, int damage)
    {
        int taken;
        damageByCube.TryGetValue(cube, out taken);
        int total = Math.Min(taken + damage, cube.destroyedStage);
        if (total > 0)
            damageByCube[cube] = total;
    }

    private static List<CubeEntity> WholeNeighbours(CubeEntity cube, CubeEventBus cubes)
    {
        List<CubeEntity> beside = new List<CubeEntity>();
        foreach (Byte3 cell in cube.GridPosition.Neighbours())
        {
            CubeEntity other = BoundsUtility.FindCube(cell, cubes);
            if (other != null && !other.IsDestroyed())
                beside.Add(other);
        }
        return beside;
    }

    /// <summary>
    /// One hit on a cube: the hit points it took and has left, whether it is drawn, when it landed
    /// and whose it was.
    /// </summary>
    internal struct UpdateArgs
    {
        public readonly int damage;
        public readonly int health;
        public readonly bool hitFrame;
        public readonly float time;
        public readonly int shooterSlot;

        public UpdateArgs(int damage, int health, bool hitFrame, float time, int shooterSlot)
        {
            this.damage = damage;
            this.health = health;
            this.hitFrame = hitFrame;
            this.time = time;
            this.shooterSlot = shooterSlot;
        }
    }
}
