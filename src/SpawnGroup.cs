using System.Collections.Generic;

/// <summary>
/// One player's in-game stats: the player's id (lvg) and the stats (lvi).
/// </summary>
internal sealed class SpawnGroup
{
    private readonly int _playerId;
    private readonly List<InGameStat> _stats;

    public SpawnGroup(int playerId, List<InGameStat> stats)
    {
        _playerId = playerId;
        _stats = stats;
    }

    public int lvg()
    {
        return _playerId;
    }

    public List<InGameStat> lvi()
    {
        return _stats;
    }
}
