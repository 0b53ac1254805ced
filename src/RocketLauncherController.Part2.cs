/// <summary>
/// How the local player's launchers join the machine's lock-on: once the owner is known each
/// takes its turns, its energy and its lock from the lock controller on the machine, while its
/// object is on.
/// </summary>
internal sealed partial class RocketLauncherController
{
    private ITargetLockController lockController;

    internal override void InitialiseWeapon(BaseWeapon weapon)
    {
        base.InitialiseWeapon(weapon);
        Simulation.FireTimingMonoBehaviour fireTiming = IsLocal ? weapon.GetComponentInParent<Simulation.FireTimingMonoBehaviour>() : null;
        if (fireTiming == null || fireTiming.targetLockController == null)
            return;
        lockController = fireTiming.targetLockController;
        fireController = lockController;
        if (IsEnabled)
            lockController.AddTarget(this);
    }

    internal override void OnActivated()
    {
        base.OnActivated();
        if (lockController != null)
            lockController.AddTarget(this);
    }

    internal override void OnDeactivated()
    {
        base.OnDeactivated();
        if (lockController != null)
            lockController.RemoveTarget(this);
    }

    /// <summary>
    /// Once a frame, after every launcher has updated: the lock controller's own late step.
    /// </summary>
    internal void LateUpdateLauncher()
    {
        if (lockController != null)
            lockController.PostLock();
    }
}
