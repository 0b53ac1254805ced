/// <summary>
/// Told by the transport when the connection to the game server fails, is lost or ends.
/// </summary>
internal interface IConnectionStatusHandlerClient
{
    void OnConnectionFailed(string error);

    void OnConnectionLost();

    void OnDisconnected();
}
