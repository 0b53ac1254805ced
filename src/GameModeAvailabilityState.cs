/// <summary>
/// Whether a game mode can be entered, and why not.
/// </summary>
internal enum GameModeAvailabilityState
{
    Enabled,
    MegabotCpuTooLow,
    MegabotNotAllowed,
    RankingTooLowLocked
}
