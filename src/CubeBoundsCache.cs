/*
 * Caches the collider bounds of each cube type in a frame with the cube's grid position removed
 * and its rotation undone, and hands them back turned by the rotation of the cube asked about. The
 * first cube of a type fills the cache by looking up its game object through the injected
 * CubeEventBus, so Factory must be set before that first lookup.
 */
using Svelto.IoC;
using System.Collections.Generic;
using UnityEngine;

sealed class CubeBoundsCache
{
    public CubeBoundsCache()
    {
    }

    public CubeBounds GetBounds(CubeEntity cubeTemp)
    {
        CubeTypeID cubeType = cubeTemp.GetCubeData().cubeType;
        if (!this._boundsByType.ContainsKey(cubeType))
        {
            this.ComputeBounds(cubeType, cubeTemp);
        }
        // The cache is keyed only by cube type and is never cleared, so every later cube of that
        // type reuses the bounds measured from the first one, turned by its own aazz rotation.
        CubeBounds result = new CubeBounds(this._boundsByType[cubeType]);
        Quaternion rot = IPlayerEntry.oym(cubeTemp.aazz);
        result.adgk = new Int3(rot * result.adgk.ToVector3());
        result.adgl = new Int3(rot * result.adgl.ToVector3());
        return result;
    }

    [Inject]
    public CubeEventBus Factory
    {
        private get
        {
            return _factory;
        }
        set
        {
            _factory = value;
        }
    }

    private void ComputeBounds(CubeTypeID key, CubeEntity cubeNoIDTemp)
    {
        GameObject gameObject = Factory.GetGameObject(cubeNoIDTemp.GridPosition);
        Collider[] componentsInChildren = gameObject.GetComponentsInChildren<Collider>();
        // Starts empty, so only the colliders set the min and max.
        CubeBounds value = new CubeBounds();
        foreach (Collider coll in componentsInChildren)
        {
            Int3 min;
            Int3 max;
            AimCalculator.twb(coll.bounds, TargetType.Player, out min, out max);
            for (int i = 0; i < 3; i++)
            {
                value.adgk[i] = Mathf.Min(value.adgk[i], min[i]);
                value.adgl[i] = Mathf.Max(value.adgl[i], max[i]);
            }
        }
        // Moving to the cube's own origin and undoing its rotation lets one entry serve other
        // cubes of the same type placed elsewhere.
        value.adgk -= cubeNoIDTemp.GridPosition;
        value.adgl -= cubeNoIDTemp.GridPosition;
        Quaternion quaternion = Quaternion.Inverse(IPlayerEntry.oym(cubeNoIDTemp.aazz));
        value.adgk = new Int3(quaternion * value.adgk.ToVector3());
        value.adgl = new Int3(quaternion * value.adgl.ToVector3());
        this._boundsByType[key] = value;
    }

    private CubeEventBus _factory;
    private Dictionary<CubeTypeID, CubeBounds> _boundsByType = new Dictionary<CubeTypeID, CubeBounds>();
}
