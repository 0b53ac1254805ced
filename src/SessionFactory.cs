using Svelto.IoC;

/// <summary>
/// Opens each session as an event dispatcher of its own on the lobby peer.
/// </summary>
internal sealed class SessionFactory : ISessionFactory
{
    [Inject]
    public IListenerFactory ListenerFactory { private get; set; }

    public ISession Create()
    {
        return new LobbyEventDispatcher(ListenerFactory, NetworkConnector.GetInstance().GetConnection());
    }
}
