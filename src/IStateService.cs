using System;

/// <summary>
/// The round's state: elr() marks the game as started and raises elk for whoever waits for it.
/// </summary>
internal interface IStateService
{
    event Action elk;

    void elr();
}
