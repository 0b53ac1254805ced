// Stand-in for UnityEngine.NetworkMessageInfo (legacy networking): who sent an RPC; handed to an
// [RPC] method whose last parameter asks for it.
namespace UnityEngine
{
    public struct NetworkMessageInfo
    {
        public NetworkPlayer sender;
    }
}
