// Stand-in for UnityEngine.ContactPoint: where two colliders touch, seen from one of them.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
        public Collider otherCollider;
    }
}
