/// <summary>
/// Whether the current robot may enter ranked mode: it opens at ranking 3.
/// </summary>
internal sealed class bkq : ModeRankRule
{
    public bkq() : base(3)
    {
    }

    public GameModeAvailabilityState yly()
    {
        return Availability();
    }
}
