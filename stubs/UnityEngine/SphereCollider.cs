// Stand-in for UnityEngine.SphereCollider: a ball in the object's own space.
using System;

namespace UnityEngine
{
    public sealed class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        /// <summary>The centre in world space.</summary>
        internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }

        /// <summary>The radius scaled by the largest axis of the object's world scale.</summary>
        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        public override Bounds bounds
        {
            get { return new Bounds(worldCenter, Vector3.one * (2f * worldRadius)); }
        }
    }
}
