// Stand-in for UnityEngine.Physics: ray queries as plain geometry against the box and sphere
// colliders of active objects (no simulation runs), and the layers whose colliders never touch. As in Unity, a ray that starts inside a
// collider does not hit it; a ball overlaps a collider when the collider's nearest point lies
// within it.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        static readonly bool[,] ignoredLayers = new bool[32, 32];

        /// <summary>Whether colliders on the two layers touch (raycasts are not affected).</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            ignoredLayers[layer1, layer2] = ignore;
            ignoredLayers[layer2, layer1] = ignore;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignoredLayers[layer1, layer2];
        }

        /// <summary>Whether anything on the layers in layerMask lies within maxDistance along the ray.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hitInfo;
            return Raycast(origin, direction, out hitInfo, maxDistance, layerMask);
        }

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

        /// <summary>
        /// The colliders on the layers in layerMask that the ball touches or holds, in the order
        /// of their objects.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var found = new System.Collections.Generic.List<Collider>();
            foreach (GameObject go in FrameLoop.Objects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    if ((ClosestPoint(collider, position) - position).sqrMagnitude <= radius * radius)
                        found.Add(collider);
                }
            }
            return found.ToArray();
        }

        /// <summary>The point of the collider nearest the position (the position itself when inside).</summary>
        internal static Vector3 ClosestPoint(Collider collider, Vector3 position)
        {
            SphereCollider sphere = collider as SphereCollider;
            if (sphere != null)
            {
                Vector3 offset = position - sphere.worldCenter;
                float radius = sphere.worldRadius;
                return offset.sqrMagnitude <= radius * radius ? position : sphere.worldCenter + offset.normalized * radius;
            }
            BoxCollider box = collider as BoxCollider;
            if (box == null) return new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Transform t = box.transform;
            Vector3 local = t.InverseTransformPoint(position);
            Vector3 min = box.center - box.size * 0.5f;
            Vector3 max = box.center + box.size * 0.5f;
            Vector3 clamped = new Vector3(Math.Max(min.x, Math.Min(local.x, max.x)), Math.Max(min.y, Math.Min(local.y, max.y)), Math.Max(min.z, Math.Min(local.z, max.z)));
            return t.TransformPoint(clamped);
        }

        internal static bool Intersect(Collider collider, Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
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
