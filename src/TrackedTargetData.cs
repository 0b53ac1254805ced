using UnityEngine;

/// <summary>
/// A player's box (its lowest and highest corner in the machine's own space) and whether its
/// tracking is paused.
/// </summary>
internal sealed class TrackedTargetData
{
    public Vector3[] BoundsPoints;
    public bool PauseTracking;
}
