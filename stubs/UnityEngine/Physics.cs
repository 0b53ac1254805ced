// Stand-in for UnityEngine.Physics: ray queries as plain geometry against the box and sphere
// colliders of active objects (no simulation runs). As in Unity, a ray that starts inside a
// collider does not hit it.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>The nearest hit within maxDistance on the layers in layerMask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f) return false;
            bool found = false;
            foreach (GameObject go in FrameLoop.Objects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    float distance;
                    Vector3 normal;
                    if (!Intersect(collider, origin, dir, out distance, out normal) || distance > maxDistance) continue;
                    if (found && distance >= hitInfo.distance) continue;
                    found = true;
                    hitInfo.distance = distance;
                    hitInfo.point = origin + dir * distance;
                    hitInfo.normal = normal;
                    hitInfo.collider = collider;
                }
            }
            return found;
        }

        static bool Intersect(Collider collider, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            BoxCollider box = collider as BoxCollider;
            if (box != null) return IntersectBox(box, origin, dir, out distance, out normal);
            SphereCollider sphere = collider as SphereCollider;
            if (sphere != null) return IntersectSphere(sphere, origin, dir, out distance, out normal);
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        /// <summary>Slab test in the box's own space; the distance along the unit world ray is the same there.</summary>
        static bool IntersectBox(BoxCollider box, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            Transform t = box.transform;
            Vector3 scale = t.lossyScale;
            Quaternion inverse = Quaternion.Inverse(t.rotation);
            Vector3 o = t.InverseTransformPoint(origin);
            Vector3 r = inverse * dir;
            r = new Vector3(r.x / scale.x, r.y / scale.y, r.z / scale.z);
            Vector3 min = box.center - box.size * 0.5f;
            Vector3 max = box.center + box.size * 0.5f;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int enterAxis = -1;
            float enterSign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(r[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        distance = 0f;
                        normal = Vector3.zero;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / r[i];
                float t2 = (max[i] - o[i]) / r[i];
                float sign = -1f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                    sign = 1f;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    enterAxis = i;
                    enterSign = sign;
                }
                exit = Math.Min(exit, t2);
            }
            distance = enter;
            normal = Vector3.zero;
            if (enterAxis < 0 || enter > exit || enter < 0f) return false;
            Vector3 local = Vector3.zero;
            local[enterAxis] = enterSign / scale[enterAxis];
            normal = (t.rotation * local).normalized;
            return true;
        }

        static bool IntersectSphere(SphereCollider sphere, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            Vector3 center = sphere.worldCenter;
            float radius = sphere.worldRadius;
            Vector3 toOrigin = origin - center;
            float b = Vector3.Dot(toOrigin, dir);
            float c = toOrigin.sqrMagnitude - radius * radius;
            float discriminant = b * b - c;
            distance = 0f;
            normal = Vector3.zero;
            if (c < 0f || discriminant < 0f) return false;
            distance = -b - (float)Math.Sqrt(discriminant);
            if (distance < 0f) return false;
            normal = (origin + dir * distance - center).normalized;
            return true;
        }
    }
}
