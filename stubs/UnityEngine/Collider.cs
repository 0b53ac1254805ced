// Stand-in for UnityEngine.Collider: the shape of an object, with its world-space box.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
    }
}
