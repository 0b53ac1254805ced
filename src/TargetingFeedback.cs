using UnityEngine;

/// <summary>
/// What the local player's lock-on shows: where the machine being locked on to is, as the lock
/// controller last saw it while tracking it.
/// </summary>
internal sealed class TargetingFeedback
{
    private Vector3 targetPosition;

    public void OnStartedTargeting(Vector3 position)
    {
        targetPosition = position;
    }

    public Vector3 GetTargetPosition()
    {
        return targetPosition;
    }
}
