/// <summary>
/// The single instance is created lazily, and GetInstance takes no lock.
/// </summary>
internal sealed class ServerConnectionSingleton : ConnectionManagerBase
{
    private static ServerConnectionSingleton _instance;

    private ServerConnectionSingleton()
    {
    }

    static ServerConnectionSingleton()
    {
    }

    public static ServerConnectionSingleton GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ServerConnectionSingleton();
        }
        return _instance;
    }

    public void Connect(System.Action<ConnectedPeer> onSuccess, System.Action<System.Exception> onFailure)
    {
        // The peer is created on first use by whichever of the three entry points runs first.
        if ((object)_peer == null)
        {
            _peer = new ChatPeer(SessionContext.GetInstance().GetDataCenter());
        }
        _peer.Connect(onSuccess, onFailure);
    }

    public ChatPeer GetConnection()
    {
        if ((object)_peer == null)
        {
            _peer = new ChatPeer(SessionContext.GetInstance().GetDataCenter());
        }
        return (object)_peer as ChatPeer;
    }

    public void WhenConnected(System.Action<ChatPeer> onConnected)
    {
        System.Action<ChatPeer> callback;
        callback = onConnected;
        if ((object)_peer == null)
        {
            _peer = new ChatPeer(SessionContext.GetInstance().GetDataCenter());
        }
        // If the peer is already connected, the callback runs at once. Otherwise it is handed to
        // AddConnectedCallback to run later.
        if (_peer.IsConnected())
        {
            callback((object)_peer as ChatPeer);
        }
        else
        {
            // The delegate reads _peer when it runs, not when it is registered.
            (_peer as ChatPeer).AddConnectedCallback(delegate
            {
                callback((object)_peer as ChatPeer);
            });
        }
    }
}
