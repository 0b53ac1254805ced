// Stand-in for UnityEngine.NetworkPeerType (legacy networking): what this peer is on the network.
namespace UnityEngine
{
    public enum NetworkPeerType
    {
        Disconnected,
        Client
    }
}
