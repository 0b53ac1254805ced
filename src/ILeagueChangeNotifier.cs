using System;

/// <summary>
/// Tells its listeners when the player's league or stars change.
/// </summary>
internal interface ILeagueChangeNotifier
{
    void RegisterOnPlayerLeagueChanged(Action<uint> listener);

    void RegisterOnPlayerStarsChanged(Action<uint> listener);
}
