using System;

/// <summary>
/// The round's state: elr() marks the game as started and raises elk for whoever waits for it;
/// elt() passes on the server's countdown to the start; IsActive() tells whether the game is
/// running.
/// </summary>
internal interface IStateService
{
    event Action elk;

    void elr();

    void elt(float secondsToStart);

    bool IsActive();
}
