using UnityEngine;

/// <summary>
/// Where a target is in the world and which way it faces.
/// </summary>
internal interface IPlayerTransformProvider
{
    Vector3 GetPlayerUnityPosition(TargetType targetType, int id);
    Quaternion GetPlayerLookDirection(TargetType targetType, int id);
}
