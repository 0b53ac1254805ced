using UnityEngine;

/// <summary>
/// Marks a machine whose teleport away this client controls (an AI machine it spawned).
/// </summary>
internal sealed class LocallyControlTeleportAway : MonoBehaviour
{
}
