/// <summary>
/// The player's league as the server holds it: the league (vne), the stars in it (vnf) and whether
/// the player has played a league game (vng).
/// </summary>
internal sealed class LeagueData
{
    private readonly uint _league;
    private readonly uint _stars;
    private readonly bool _hasPlayed;

    public LeagueData(uint league, uint stars, bool hasPlayed)
    {
        _league = league;
        _stars = stars;
        _hasPlayed = hasPlayed;
    }

    public uint vne()
    {
        return _league;
    }

    public uint vnf()
    {
        return _stars;
    }

    public bool vng()
    {
        return _hasPlayed;
    }
}
