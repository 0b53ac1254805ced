/// <summary>
/// Counts the teleport attempts under way: only the first of them may teleport, until each has
/// ended.
/// </summary>
internal sealed class TeleportCooldownController : ITeleportCooldownController
{
    private int _attempts;

    public void TeleportAttemptStarted()
    {
        _attempts++;
    }

    public bool TeleportIsAllowed()
    {
        return _attempts == 1;
    }

    public void TeleportAttemptEnded()
    {
        if (_attempts > 0)
            _attempts--;
    }
}
