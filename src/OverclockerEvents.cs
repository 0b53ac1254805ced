using System;

/// <summary>
/// Tells its listeners of every overclock level-up in the battle: the player, the level reached
/// and what the level does.
/// </summary>
internal sealed class OverclockerEvents
{
    public event Action<int, uint, OverclockerLevelData> OnLevelUp = delegate { };

    public void RaiseLevelUp(int playerId, uint level, OverclockerLevelData data)
    {
        OnLevelUp(playerId, level, data);
    }
}
