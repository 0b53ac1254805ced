using UnityEngine;

/// <summary>
/// Finds the physics body of a target by its type and id.
/// </summary>
internal interface IRigidbodyProvider
{
    Rigidbody GetRigidbody(TargetType targetType, int id);
}
