/*
 * Gives the program one lazily created DataProvider that owns a single EacPhotonPeer. FetchData
 * and GetDataSource each create that peer for the session's data center if it does not exist yet,
 * so either may be called first and both then share the same peer.
 */
using System;

internal sealed class DataProvider : ConnectionManagerBase
{
    private static DataProvider _instance;

    private DataProvider()
    {
    }

    public static DataProvider GetInstance()
    {
        if (_instance == null)
        {
            _instance = new DataProvider();
        }
        return _instance;
    }

    public void FetchData(Action<ConnectedPeer> onSuccess, Action<Exception> onFailure)
    {
        if (_peer == null)
        {
            _peer = new EacPhotonPeer(SessionContext.GetInstance().GetDataCenter());
        }
        // Connecting reports through the callbacks: onSuccess receives the connected peer and
        // onFailure receives the exception.
        _peer.Connect(onSuccess, onFailure);
    }

    public ClientPeerBase GetDataSource()
    {
        if (_peer == null)
        {
            _peer = new EacPhotonPeer(SessionContext.GetInstance().GetDataCenter());
        }
        return _peer as EacPhotonPeer;
    }
}
