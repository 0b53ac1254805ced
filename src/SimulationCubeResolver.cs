/*
 * Resolves a block coordinate on a player's machine to its scene object. It maps the tool index to
 * a machine slot, rejects disabled machines, asks the factory registry for that machine's event
 * bus, and returns null for destroyed blocks. A separate per-type cache loads collision prefabs
 * from the cube catalog on first request.
 */
using System.Collections.Generic;
using UnityEngine;
using Svelto.Command;
using Svelto.IoC;

internal sealed class SimulationCubeResolver
{
    private ICubeCatalog _cubeTypeData;
    private CubeTypeProvider _targetRegistry;
    private FactoryRegistry _teamRegistry;
    private GameRules _targetAvailability;
    private TargetLookupTable _targetFilter;

    /// <summary>
    /// Filled lazily, one entry per cube type, and never cleared.
    /// </summary>
    private Dictionary<CubeTypeID, GameObject> _cubeTypeCollisionPrefabCache = new Dictionary<CubeTypeID, GameObject>();

    [Inject]
    public ICubeCatalog CubeTypeData
    {
        private get { return _cubeTypeData; }
        set { _cubeTypeData = value; }
    }

    [Inject]
    public CubeTypeProvider TargetRegistry
    {
        private get { return _targetRegistry; }
        set { _targetRegistry = value; }
    }

    [Inject]
    public FactoryRegistry TeamRegistry
    {
        private get { return _teamRegistry; }
        set { _teamRegistry = value; }
    }

    [Inject]
    public GameRules TargetAvailability
    {
        private get { return _targetAvailability; }
        set { _targetAvailability = value; }
    }

    [Inject]
    public TargetLookupTable TargetFilter
    {
        private get { return _targetFilter; }
        set { _targetFilter = value; }
    }

    private GameObject GetCollisionPrefabForCubeType(CubeTypeID cubeType)
    {
        // ContainsKey guards the cache, so a null simulationCube is also cached and returned on
        // later calls without reading the catalog again.
        if (_cubeTypeCollisionPrefabCache.ContainsKey(cubeType))
            return _cubeTypeCollisionPrefabCache[cubeType];

        var dataPrefab = _cubeTypeData.CubeTypeDataOf(cubeType).prefab;
        var cubeInstance = dataPrefab.GetComponent<CubeInstance>();

        GameObject collisionPrefab = cubeInstance.simulationCube;
        _cubeTypeCollisionPrefabCache.Add(cubeType, collisionPrefab);
        return collisionPrefab;
    }

    /// <summary>
    /// Returns null when the tool has no player slot, the slot's machine is disabled, or the placed
    /// cube at that position is destroyed.
    /// </summary>
    public GameObject GetCubeObjectAt(Byte3 cube, int tool)
    {
        if (!TargetFilter.HasSlot(TargetType.Player, tool))
            return null;

        int machine = TargetFilter.GetSlot(TargetType.Player, tool);

        if (TargetAvailability.IsTargetDisabled(TargetType.Player, machine))
            return null;

        CubeEventBus toolView = TeamRegistry.Resolve(TargetType.Player, machine);
        CubeEventArgs cubeState = toolView.GetChunkBlock(cube);

        if (cubeState.GetPlacedCube().IsDestroyed())
            return null;

        return cubeState.GetBlockObject();
    }
}
