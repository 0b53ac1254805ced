using System;

/// <summary>
/// Holds whether the game has started and tells the elk listeners when it does.
/// </summary>
internal sealed class GameStateService : IStateService
{
    public event Action elk = () => { };
    private bool _started;

    public void elr()
    {
        _started = true;
        elk();
    }

    public bool elp()
    {
        return _started;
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
