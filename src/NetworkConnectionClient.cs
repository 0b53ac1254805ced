using System;
using UnityEngine;

#region Helpers
    /// <summary>
    /// Connects and disconnects through Unity networking and announces each phase on the event bus;
    /// SetEventBus must be called before either, or they throw.
    /// </summary>
    internal sealed class NetworkConnectionClient: INetworkConnectionClient
    {
        private NetworkEventDispatcher2 _eventBus;
   
        public NetworkConnectionClient()
        {
        }
        
        public void SetEventBus(NetworkEventDispatcher2 pj)
        {
            _eventBus = pj;
        }
        
        private NetworkEventDispatcher2 GetEventBus()
        {
            return _eventBus;
        }

        /// <summary>
        /// Client Connect to the server
        /// </summary>
        public void Connect(string ip, int port)
        {
            // A connect while already connected or connecting is ignored, and no events are
            // raised.
            if (Network.peerType != NetworkPeerType.Disconnected)
            {
                return;
            }

            // Both the server and room connecting events are raised before the connect call, so
            // listeners see them even if the connect then fails.
            GetEventBus().Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnConnectingToServer);
            GetEventBus().Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnConnectingToRoom);

            Utility.Console.Log("Connecting to " + ip + " " + port);

            Network.Connect(ip, port);
        }

        /// <summary>
        /// Client Disconnect from the server
        /// </summary>
        public void Disconnect()
        {
            // A disconnect while already disconnected is ignored.
            if (Network.peerType == NetworkPeerType.Disconnected)
            {
                return;
            }

            // The room events come before the server event, and all are raised before the actual
            // disconnect.
            GetEventBus().Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnDisconnectingFromRoom);
            GetEventBus().Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnDisconnectedFromRoom);
            GetEventBus().Dispatch<NetworkEvents.NetworkEvent>(NetworkEvents.NetworkEvent.OnDisconnectingFromServer);

            Utility.Console.Log("Disconnecting Nat");

            Network.Disconnect();
        }
    }
#endregion Helpers
