using System;
using UnityEngine;

/// <summary>
/// Sends the client's network events to the game server: an RPC through the NetworkView beside it,
/// carrying the event, the target player (0 for the server) and the payload's bytes as Base64
/// text.
/// </summary>
internal sealed class NetworkEventSender : MonoBehaviour
{
    public void SendEvent(NetworkEvents.NetworkEvent networkEvent, SerializablePayload payload)
    {
        Send(networkEvent, 0, payload.Serialize());
    }

    public void Send(NetworkEvents.NetworkEvent networkEvent, int target, byte[] data)
    {
        GetComponent<NetworkView>().RPC("ReceiveEventFromClient", RPCMode.Server, (int)networkEvent, target, Convert.ToBase64String(data));
    }
}
