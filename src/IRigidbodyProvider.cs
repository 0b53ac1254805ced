using UnityEngine;

/// <summary>
/// Finds the physics body of a target by its type and id (qyp).
/// </summary>
internal interface IRigidbodyProvider
{
    Rigidbody qyp(TargetType targetType, int id);
}
