/// <summary>
/// An award: what it is about (subjectId), the player it goes to, how many and what for.
/// </summary>
internal struct BuildRequest
{
    public int subjectId;
    public int playerId;
    public uint count;
    public BuildTier tier;

    public BuildRequest(int subjectId, int playerId, uint count, BuildTier tier)
    {
        this.subjectId = subjectId;
        this.playerId = playerId;
        this.count = count;
        this.tier = tier;
    }
}
