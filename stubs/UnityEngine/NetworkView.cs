// Stand-in for UnityEngine.NetworkView (legacy networking): sends RPCs to the game-server
// stand-in, and marks the object whose scripts receive the server's RPCs.
namespace UnityEngine
{
    public sealed class NetworkView : Behaviour
    {
        /// <summary>As in Unity, an RPC with no connection is not sent and an error is logged.</summary>
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            if (Network.peerType != NetworkPeerType.Client)
            {
                Debug.LogError("Can't send RPC function " + name + " since no connection was started");
                return;
            }
            GameServer.Receive(name, args);
        }
    }
}
