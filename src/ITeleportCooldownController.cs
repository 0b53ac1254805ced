/// <summary>
/// Locks the teleport while an attempt is under way, so repeated presses do not teleport again.
/// </summary>
internal interface ITeleportCooldownController
{
    void TeleportAttemptStarted();

    bool TeleportIsAllowed();

    void TeleportAttemptEnded();
}
