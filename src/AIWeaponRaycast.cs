using UnityEngine;

/// <summary>
/// Marks an AI machine's object as the one its weapons aim from.
/// </summary>
internal sealed class AIWeaponRaycast : MonoBehaviour
{
}
