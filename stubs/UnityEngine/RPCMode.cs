// Stand-in for UnityEngine.RPCMode (legacy networking): who an RPC goes to.
namespace UnityEngine
{
    public enum RPCMode
    {
        Server
    }
}
