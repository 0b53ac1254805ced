using UnityEngine;

/// <summary>
/// Prefabs the battle's effects share.
/// </summary>
internal sealed class PrefabRegistry
{
    public GameObject explosionPrefab;
}
