using System;

/// <summary>
/// Hands a new league or star count, from whoever learns it, to the registered listeners.
/// </summary>
internal sealed class LeagueChangeNotifier : ILeagueChangeNotifier
{
    private Action<uint> _onLeagueChanged = delegate { };
    private Action<uint> _onStarsChanged = delegate { };

    public void RegisterOnPlayerLeagueChanged(Action<uint> listener)
    {
        _onLeagueChanged += listener;
    }

    public void RegisterOnPlayerStarsChanged(Action<uint> listener)
    {
        _onStarsChanged += listener;
    }

    public void PlayerLeagueChanged(uint league)
    {
        _onLeagueChanged(league);
    }

    public void PlayerStarsChanged(uint stars)
    {
        _onStarsChanged(stars);
    }
}
