using Svelto.IoC;

/// <summary>
/// Whether the current robot may enter ranked mode: it opens at ranking 3.
/// </summary>
internal sealed class bkq
{
    private const int MinimumRank = 3;

    [Inject]
    public RobotStatusProvider PlayerState { private get; set; }

    public GameModeAvailabilityState yly()
    {
        if (PlayerState.BuildStatus().hiy < MinimumRank)
            return GameModeAvailabilityState.RankingTooLowLocked;
        return GameModeAvailabilityState.Enabled;
    }
}
