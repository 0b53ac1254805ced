using System;

/// <summary>
/// Single lazily created instance; the private constructor forces every caller through GetInstance.
/// </summary>
internal sealed class NetworkConnector : ConnectionManagerBase
{
	private static NetworkConnector instance;

	private NetworkConnector()
	{
	}

	static NetworkConnector()
	{
	}

	public static NetworkConnector GetInstance()
	{
		// Not locked, so two threads calling this at once could each build an instance.
		if (instance == null)
		{
			instance = new NetworkConnector();
		}
		return instance;
	}

	public void Disconnect()
	{
		_peer.Disconnect();
	}
	
	/// <summary>
	/// The lobby client is created on first use with the session value from SessionContext, then
	/// reused by later calls.
	/// </summary>
	public void Connect(Action<ConnectedPeer> OnGetConnectRequestSucceed, Action<Exception> OnGetConnectRequestFailed)
	{
		if (_peer == null)
		{
			_peer = new PhotonLobbyClient(SessionContext.GetInstance().GetDataCenter());
		}
		_peer.Connect(OnGetConnectRequestSucceed, OnGetConnectRequestFailed);
	}

	/// <summary>
	/// Creates the lobby client the same way Connect does, so a connection object exists even
	/// before Connect is called.
	/// </summary>
	public ClientPeerBase GetConnection()
	{
		if (_peer == null)
		{
			_peer = new PhotonLobbyClient(SessionContext.GetInstance().GetDataCenter());
		}
		return _peer as PhotonLobbyClient;
	}
}
