using System.Collections.Generic;

/// <summary>
/// The players' in-game stats for the battle: pzu sets a player's stat.
/// </summary>
internal sealed class EffectsDispatcher
{
    private readonly Dictionary<int, Dictionary<InGameStatId, uint>> _stats = new Dictionary<int, Dictionary<InGameStatId, uint>>();

    public void pzu(int playerId, InGameStatId statId, uint value)
    {
        Dictionary<InGameStatId, uint> stats;
        if (!_stats.TryGetValue(playerId, out stats))
        {
            stats = new Dictionary<InGameStatId, uint>();
            _stats.Add(playerId, stats);
        }
        stats[statId] = value;
    }

    /// <summary>
    /// A stat never set reads 0.
    /// </summary>
    public uint GetStat(int playerId, InGameStatId statId)
    {
        Dictionary<InGameStatId, uint> stats;
        uint value = 0;
        if (_stats.TryGetValue(playerId, out stats))
            stats.TryGetValue(statId, out value);
        return value;
    }
}
