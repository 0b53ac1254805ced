using Svelto.Context;

/// <summary>
/// Routes the lobby peer's events to their listeners, and lets go of the peer when the context is
/// destroyed. Made as a session, it lets go when the session is closed.
/// </summary>
internal sealed class LobbyEventDispatcher : PhotonEventDispatcher, IWaitForFrameworkDestruction, ISession
{
    public LobbyEventDispatcher(IListenerFactory listenerFactory, ClientPeerBase lobbyPeer) : base(listenerFactory, lobbyPeer)
    {
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        UnregisterAll();
    }

    public void Close()
    {
        UnregisterAll();
    }
}
