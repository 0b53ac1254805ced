/// <summary>
/// Whether the current robot may enter classic mode: it opens at ranking 1.
/// </summary>
internal sealed class bra : ModeRankRule
{
    public bra() : base(1)
    {
    }

    public GameModeAvailabilityState aaor()
    {
        return Availability();
    }
}
