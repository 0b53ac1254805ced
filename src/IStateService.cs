using System;

/// <summary>
/// The round's state: elr() marks the game as started and raises elk for whoever waits for it;
/// elp() tells whether it has started; elt() passes on the server's countdown to the start.
/// </summary>
internal interface IStateService
{
    event Action elk;

    void elr();

    bool elp();

    void elt(float secondsToStart);
}
