using System.Collections.Generic;

/// <summary>
/// The XP each player earned in the battle before any bonus: szg records it.
/// </summary>
internal sealed class atr
{
    private readonly Dictionary<int, uint> _xp = new Dictionary<int, uint>();

    public void szg(int playerId, uint xp)
    {
        _xp[playerId] = xp;
    }

    /// <summary>
    /// A player with no record reads 0.
    /// </summary>
    public uint GetRecordedXp(int playerId)
    {
        uint xp;
        _xp.TryGetValue(playerId, out xp);
        return xp;
    }
}
