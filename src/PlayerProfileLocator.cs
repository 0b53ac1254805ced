/// <summary>
/// Returns the connection held by the server connection singleton as the player's chat peer.
/// </summary>
internal sealed class PlayerProfileLocator
{
    public ChatPeer GetPlayerProfile()
    {
        return ServerConnectionSingleton.GetInstance().GetConnection();
    }
}
