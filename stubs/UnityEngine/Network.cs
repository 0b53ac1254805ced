// Stand-in for UnityEngine.Network (legacy networking): the client's connection to the game-server
// stand-in. Connecting and disconnecting happen at once and send Unity's network messages
// (OnConnectedToServer, OnFailedToConnect, OnDisconnectedFromServer) to the active scripts.
namespace UnityEngine
{
    public static class Network
    {
        private static NetworkPlayer localPlayer;

        public static NetworkPeerType peerType { get; private set; }

        public static NetworkPlayer player
        {
            get { return localPlayer; }
        }

        /// <summary>
        /// Returns nothing here; Unity's Connect returns a NetworkConnectionError.
        /// </summary>
        public static void Connect(string ip, int port)
        {
            if (peerType != NetworkPeerType.Disconnected)
                return;
            int index = GameServer.Connect(ip, port);
            if (index < 0)
            {
                Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
                return;
            }
            localPlayer = new NetworkPlayer(index);
            peerType = NetworkPeerType.Client;
            Broadcast("OnConnectedToServer", null);
        }

        public static void Disconnect()
        {
            if (peerType == NetworkPeerType.Disconnected)
                return;
            Closed(NetworkDisconnection.Disconnected);
        }

        internal static void Closed(NetworkDisconnection reason)
        {
            peerType = NetworkPeerType.Disconnected;
            localPlayer = new NetworkPlayer(0);
            Broadcast("OnDisconnectedFromServer", reason);
        }

        private static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
                if (mb.enabled) FrameLoop.Call(mb, message, arg);
        }
    }
}
