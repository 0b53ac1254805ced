using System;

/// <summary>
/// Holds listeners that want to hear when round state is reset.
/// </summary>
internal sealed class CleanupService
{
    private Action _listeners = () => { };

    public void AddListener(Action listener)
    {
        _listeners += listener;
    }

    public void RemoveListener(Action listener)
    {
        _listeners -= listener;
    }

    /// <summary>
    /// Resets the round state: every listener is told.
    /// </summary>
    public void uho()
    {
        _listeners();
    }
}
