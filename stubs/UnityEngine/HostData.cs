// Stand-in for UnityEngine.HostData (legacy networking): one host of a master server's list.
namespace UnityEngine
{
    public sealed class HostData
    {
    }
}
