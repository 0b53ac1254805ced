using Svelto.Context;

/// <summary>
/// Routes the lobby peer's events to their listeners, and lets go of the peer when the context is
/// destroyed.
/// </summary>
internal sealed class LobbyEventDispatcher : PhotonEventDispatcher, IWaitForFrameworkDestruction
{
    public LobbyEventDispatcher(IListenerFactory listenerFactory, ClientPeerBase lobbyPeer) : base(listenerFactory, lobbyPeer)
    {
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        UnregisterAll();
    }
}
