// Stand-in for UnityEngine.Collider: the shape of an object, with its world-space box; a trigger
// reports what enters it instead of being touched.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }

        /// <summary>The body the collider moves with: the nearest Rigidbody on its object or above it.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        /// <summary>The point of the collider nearest the position (the position itself when inside).</summary>
        public Vector3 ClosestPoint(Vector3 position)
        {
            return Physics.ClosestPoint(this, position);
        }

        /// <summary>The point of the collider's world-space box nearest the position.</summary>
        public Vector3 ClosestPointOnBounds(Vector3 position)
        {
            Bounds box = bounds;
            return Vector3.Min(Vector3.Max(position, box.min), box.max);
        }

        /// <summary>Whether the ray meets this collider within maxDistance (a ray starting inside does not).</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float distance;
            Vector3 normal;
            if (!Physics.Intersect(this, ray.origin, ray.direction, out distance, out normal) || distance > maxDistance) return false;
            hitInfo.distance = distance;
            hitInfo.point = ray.GetPoint(distance);
            hitInfo.normal = normal;
            hitInfo.collider = this;
            return true;
        }
    }
}
