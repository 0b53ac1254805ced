using System;

/// <summary>
/// Holds whether the game has started and tells the elk listeners when it does.
/// </summary>
internal sealed class GameStateService : IStateService
{
    private bool _running;

    public event Action elk = () => { };

    public void elr()
    {
        _running = true;
        elk();
    }

    public bool IsActive()
    {
        return _running;
    }

    /// <summary>
    /// The game starts when the server's countdown reaches zero.
    /// </summary>
    public void elt(float secondsToStart)
    {
        if (secondsToStart <= 0f)
            elr();
    }
}
