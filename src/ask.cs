using Svelto.IoC;

/// <summary>
/// Whether the current robot may enter pit mode: it opens at ranking 2.
/// </summary>
internal sealed class ask
{
    private const int MinimumRank = 2;

    [Inject]
    public RobotStatusProvider PlayerState { private get; set; }

    public GameModeAvailabilityState sks()
    {
        if (PlayerState.BuildStatus().hiy < MinimumRank)
            return GameModeAvailabilityState.RankingTooLowLocked;
        return GameModeAvailabilityState.Enabled;
    }
}
