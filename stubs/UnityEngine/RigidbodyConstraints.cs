// Stand-in for UnityEngine.RigidbodyConstraints: the motions a body may not make.
namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }
}
