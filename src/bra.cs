using Svelto.IoC;

/// <summary>
/// Whether the current robot may enter classic mode: it opens at ranking 1.
/// </summary>
internal sealed class bra
{
    private const int MinimumRank = 1;

    [Inject]
    public RobotStatusProvider PlayerState { private get; set; }

    public GameModeAvailabilityState aaor()
    {
        if (PlayerState.BuildStatus().hiy < MinimumRank)
            return GameModeAvailabilityState.RankingTooLowLocked;
        return GameModeAvailabilityState.Enabled;
    }
}
