using UnityEngine;

/// <summary>
/// What the rocket launcher crosshair shows of the lock-on: how full the launchers' energy is
/// (0 to 1), how far the lock has got (0 to 3), how many rockets the energy pays for, and where
/// the target is.
/// </summary>
internal class RocketLauncherCrosshairContextBase
{
    private readonly ITargetLockController lockController;
    private readonly TargetingFeedback feedback;

    internal RocketLauncherCrosshairContextBase(ITargetLockController lockController, TargetingFeedback feedback)
    {
        this.lockController = lockController;
        this.feedback = feedback;
    }

    internal float GetChargeRatio()
    {
        return lockController.LockProgress();
    }

    internal int GetMaxLocks()
    {
        return lockController.LockLevel();
    }

    internal int GetMissileCount()
    {
        return lockController.CurrentTargetIndex();
    }

    internal Vector3 GetAimPosition()
    {
        return feedback.GetTargetPosition();
    }
}
