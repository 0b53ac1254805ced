using UnityEngine;

/// <summary>
/// A cube type's template object and its data.
/// </summary>
internal sealed class CubeTypeData
{
    public GameObject prefab;
    public PersistentCubeData cubeData;
}
