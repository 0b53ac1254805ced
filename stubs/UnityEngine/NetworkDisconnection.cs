// Stand-in for UnityEngine.NetworkDisconnection (legacy networking): why the connection ended.
namespace UnityEngine
{
    public enum NetworkDisconnection
    {
        LostConnection,
        Disconnected
    }
}
