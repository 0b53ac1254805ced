/// <summary>
/// The player's rank data: three values in the order the server sends them.
/// </summary>
internal sealed class PlayerRankData
{
    public readonly uint first;

    public readonly uint second;

    public readonly uint third;

    public PlayerRankData(uint first, uint second, uint third)
    {
        this.first = first;
        this.second = second;
        this.third = third;
    }

    public PlayerRankData(PlayerRankData other) : this(other.first, other.second, other.third)
    {
    }
}
