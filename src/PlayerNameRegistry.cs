using System.Collections.Generic;

/// <summary>
/// The players who have joined the battle, by session id.
/// </summary>
internal sealed class PlayerNameRegistry
{
    private readonly HashSet<uint> _joined = new HashSet<uint>();

    public void Join(uint sessionId)
    {
        _joined.Add(sessionId);
    }

    public bool IsJoined(uint sessionId)
    {
        return _joined.Contains(sessionId);
    }
}
