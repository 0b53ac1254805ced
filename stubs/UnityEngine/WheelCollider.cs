// Stand-in for UnityEngine.WheelCollider: a wheel of the given radius about its centre (no
// suspension or friction is simulated).
namespace UnityEngine
{
    public sealed class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius)); }
        }
    }
}
