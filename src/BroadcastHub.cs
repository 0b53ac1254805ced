using System;

/// <summary>
/// Tells its listeners when the battle HUD is shown (true) or hidden (false): ext adds a listener,
/// exu removes it, exv broadcasts.
/// </summary>
internal sealed class BroadcastHub
{
    private Action<bool> _listeners = delegate { };

    public void ext(Action<bool> listener)
    {
        _listeners += listener;
    }

    public void exu(Action<bool> listener)
    {
        _listeners -= listener;
    }

    public void exv(bool visible)
    {
        _listeners(visible);
    }
}
