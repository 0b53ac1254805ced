using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The physics bodies of the battle's targets, registered by type and id.
/// </summary>
internal sealed class RigidbodyRegistry : IRigidbodyProvider
{
    private readonly Dictionary<KeyValuePair<TargetType, int>, Rigidbody> _bodies = new Dictionary<KeyValuePair<TargetType, int>, Rigidbody>();

    public void Register(TargetType targetType, int id, Rigidbody body)
    {
        _bodies[new KeyValuePair<TargetType, int>(targetType, id)] = body;
    }

    /// <summary>
    /// A target with no body registered throws KeyNotFoundException.
    /// </summary>
    public Rigidbody qyp(TargetType targetType, int id)
    {
        return _bodies[new KeyValuePair<TargetType, int>(targetType, id)];
    }
}
