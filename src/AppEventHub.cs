using System;

/// <summary>
/// Application-wide events; ctm tells whether the player's platoon is in matchmaking.
/// </summary>
internal sealed class AppEventHub
{
    public event Action<bool> ctm = delegate { };

    public void RaiseMatchmakingChanged(bool isInMatchmaking)
    {
        ctm(isInMatchmaking);
    }
}
