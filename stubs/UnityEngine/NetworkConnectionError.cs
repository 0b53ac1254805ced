// Stand-in for UnityEngine.NetworkConnectionError (legacy networking): why a connect failed.
namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        ConnectionFailed
    }
}
