/// <summary>
/// Connects the client to the game server and disconnects it.
/// </summary>
internal interface INetworkConnectionClient
{
    void Connect(string ip, int port);

    void Disconnect();
}
