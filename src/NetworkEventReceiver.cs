using System;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Receives what the game server sends to the client: its network events, handed to the binder
/// that runs their commands, and Unity's connection messages, handed to the connection status
/// handler.
/// </summary>
internal sealed class NetworkEventReceiver : MonoBehaviour
{
    [Inject] internal NetworkEventBinder Binder { private get; set; }
    [Inject] internal IConnectionStatusHandlerClient ConnectionStatus { private get; set; }

    [RPC]
    void ReceiveEventFromServer(int networkEvent, string serializedData, NetworkMessageInfo info)
    {
        Binder.DispatchReceived((NetworkEvents.NetworkEvent)networkEvent, info.sender, Convert.FromBase64String(serializedData));
    }

    void OnFailedToConnect(NetworkConnectionError error)
    {
        ConnectionStatus.OnConnectionFailed(error.ToString());
    }

    void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        if (info == NetworkDisconnection.LostConnection)
            ConnectionStatus.OnConnectionLost();
        else
            ConnectionStatus.OnDisconnected();
    }
}
