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
        if ((object)lbd == null)
        {
            lbd = new ChatPeer(SessionContext.lvw().lvu());
        }
        lbd.fnt(onSuccess, onFailure);
    }

    public ChatPeer GetConnection()
    {
        if ((object)lbd == null)
        {
            lbd = new ChatPeer(SessionContext.lvw().lvu());
        }
        return (object)lbd as ChatPeer;
    }

    public void WhenConnected(System.Action<ChatPeer> onConnected)
    {
        System.Action<ChatPeer> callback;
        callback = onConnected;
        if ((object)lbd == null)
        {
            lbd = new ChatPeer(SessionContext.lvw().lvu());
        }
        // If the peer is already connected, the callback runs at once. Otherwise it is handed to
        // foa to run later.
        if (lbd.fnq())
        {
            callback((object)lbd as ChatPeer);
        }
        else
        {
            // The delegate reads lbd when it runs, not when it is registered.
            lbd.foa(delegate
            {
                callback((object)lbd as ChatPeer);
            });
        }
    }
}
