using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The physics bodies of the battle's targets and their movement states, registered by type and
/// id; a target is where its body is and faces the way its body does.
/// </summary>
internal sealed class RigidbodyRegistry : IRigidbodyProvider, IPlayerTransformProvider, IPlayerStateProvider
{
    private readonly Dictionary<KeyValuePair<TargetType, int>, Rigidbody> _bodies = new Dictionary<KeyValuePair<TargetType, int>, Rigidbody>();
    private readonly Dictionary<KeyValuePair<TargetType, int>, MovementState> _states = new Dictionary<KeyValuePair<TargetType, int>, MovementState>();

    public void Register(TargetType targetType, int id, Rigidbody body)
    {
        _bodies[new KeyValuePair<TargetType, int>(targetType, id)] = body;
    }

    public void Register(TargetType targetType, int id, MovementState state)
    {
        _states[new KeyValuePair<TargetType, int>(targetType, id)] = state;
    }

    /// <summary>
    /// Null for a target with no state registered.
    /// </summary>
    public MovementState GetMovementState(TargetType targetType, int id)
    {
        MovementState state;
        _states.TryGetValue(new KeyValuePair<TargetType, int>(targetType, id), out state);
        return state;
    }

    /// <summary>
    /// Null for a target with no body registered.
    /// </summary>
    public Rigidbody GetRigidbody(TargetType targetType, int id)
    {
        Rigidbody body;
        _bodies.TryGetValue(new KeyValuePair<TargetType, int>(targetType, id), out body);
        return body;
    }

    public Vector3 GetPlayerUnityPosition(TargetType targetType, int id)
    {
        return GetRigidbody(targetType, id).position;
    }

    public Quaternion GetPlayerLookDirection(TargetType targetType, int id)
    {
        return GetRigidbody(targetType, id).rotation;
    }
}
