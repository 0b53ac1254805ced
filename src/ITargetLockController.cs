/// <summary>
/// The lock-on of the local machine's rocket launchers, as the launchers and the crosshair ask it:
/// the launchers join and leave it, and it allows their shots (a bhp: one launcher at a time, each
/// paid for from the energy they share); it tells how full the energy is (0 to 1), how many rockets
/// it pays for and how far the lock on the target has got (0 for none, up to 3).
/// </summary>
internal interface ITargetLockController : bhp
{
    void AddTarget(ActionContext context);
    void RemoveTarget(ActionContext context);
    void PostLock();
    float LockProgress();
    int CurrentTargetIndex();
    int LockLevel();
}
