// Stand-in for UnityEngine.Rigidbody: a plain holder that marks an object as a physics body (no
// simulation runs).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }
}
