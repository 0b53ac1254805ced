/// <summary>
/// Whether the current robot may enter pit mode: it opens at ranking 2.
/// </summary>
internal sealed class ask : ModeRankRule
{
    public ask() : base(2)
    {
    }

    public GameModeAvailabilityState sks()
    {
        return Availability();
    }
}
