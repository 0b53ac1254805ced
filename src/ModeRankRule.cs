using Svelto.IoC;

/// <summary>
/// Whether the current robot may enter a game mode that opens at a ranking.
/// </summary>
internal abstract class ModeRankRule
{
    private readonly int _minimumRank;

    protected ModeRankRule(int minimumRank)
    {
        _minimumRank = minimumRank;
    }

    [Inject]
    public RobotStatusProvider PlayerState { private get; set; }

    protected GameModeAvailabilityState Availability()
    {
        if (PlayerState.BuildStatus().hiy < _minimumRank)
            return GameModeAvailabilityState.RankingTooLowLocked;
        return GameModeAvailabilityState.Enabled;
    }
}
