/// <summary>
/// Sends a payload to one player through the game server.
/// </summary>
internal abstract class NetworkEventDispatcher
{
    public abstract void SendPayloadToPlayer(NetworkEvents.NetworkEvent networkEvent, int playerId, SerializablePayload payload);
}
