using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root objects of the battle's targets in the scene, by type and id, and back.
/// </summary>
internal sealed class ArenaLayout
{
    private readonly Dictionary<KeyValuePair<TargetType, int>, GameObject> _objects = new Dictionary<KeyValuePair<TargetType, int>, GameObject>();
    private readonly Dictionary<KeyValuePair<TargetType, GameObject>, int> _ids = new Dictionary<KeyValuePair<TargetType, GameObject>, int>();

    public void Register(TargetType targetType, int id, GameObject root)
    {
        _objects[new KeyValuePair<TargetType, int>(targetType, id)] = root;
        _ids[new KeyValuePair<TargetType, GameObject>(targetType, root)] = id;
    }

    /// <summary>
    /// Null for a target with no object registered.
    /// </summary>
    public GameObject GetObject(TargetType targetType, int id)
    {
        GameObject root;
        _objects.TryGetValue(new KeyValuePair<TargetType, int>(targetType, id), out root);
        return root;
    }

    /// <summary>
    /// The id of the target whose root the object is; -1 for any other object.
    /// </summary>
    public int GetMachineIndex(TargetType targetType, GameObject root)
    {
        int id;
        return _ids.TryGetValue(new KeyValuePair<TargetType, GameObject>(targetType, root), out id) ? id : -1;
    }
}
