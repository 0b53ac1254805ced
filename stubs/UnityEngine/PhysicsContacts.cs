// The stand-in's contact step, in place of the physics engine's: after FixedUpdate the frame loop
// finds the colliders of active objects that overlap (plain geometry: boxes and balls, faces that
// only touch do not count; nothing is moved) and tells the scripts on each side's collider object
// and body object OnCollisionEnter/Stay/Exit, or OnTriggerEnter/Stay/Exit when either collider is
// a trigger. As in Unity, a pair needs a body on one side (a non-kinematic one for a collision),
// the colliders of one body never touch each other, nor do those of layers set apart
// (Physics.IgnoreLayerCollision).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class PhysicsContacts
    {
        const float Slop = 1e-4f;
        static HashSet<Pair> touching = new HashSet<Pair>();

        internal static void Step()
        {
            List<Collider> colliders = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            List<Bounds> boxes = new List<Bounds>();
            foreach (GameObject go in FrameLoop.Objects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    colliders.Add(collider);
                    bodies.Add(collider.attachedRigidbody);
                    boxes.Add(collider.bounds);
                }
            }
            HashSet<Pair> now = new HashSet<Pair>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (bodies[i] == bodies[j] || Physics.GetIgnoreLayerCollision(colliders[i].gameObject.layer, colliders[j].gameObject.layer)) continue;
                    bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
                    if (!trigger && !Moves(bodies[i]) && !Moves(bodies[j])) continue;
                    if (!Overlap(boxes[i], boxes[j]) || !Overlap(colliders[i], colliders[j])) continue;
                    Pair pair = new Pair(colliders[i], colliders[j]);
                    now.Add(pair);
                    Send(pair, touching.Contains(pair) ? "Stay" : "Enter");
                }
            }
            foreach (Pair pair in touching)
                if (!now.Contains(pair) && pair.a != null && pair.b != null) Send(pair, "Exit");
            touching = now;
        }

        static bool Moves(Rigidbody body)
        {
            return body != null && !body.isKinematic;
        }

        static void Send(Pair pair, string phase)
        {
            if (pair.a.isTrigger || pair.b.isTrigger)
            {
                Tell(pair.a, "OnTrigger" + phase, pair.b);
                Tell(pair.b, "OnTrigger" + phase, pair.a);
            }
            else
            {
                Tell(pair.a, "OnCollision" + phase, Between(pair.a, pair.b));
                Tell(pair.b, "OnCollision" + phase, Between(pair.b, pair.a));
            }
        }

        /// <summary>The scripts on the collider's object and on its body's object, if that is another.</summary>
        static void Tell(Collider self, string method, object argument)
        {
            Rigidbody body = self.attachedRigidbody;
            Tell(self.gameObject, method, argument);
            if (body != null && body.gameObject != self.gameObject) Tell(body.gameObject, method, argument);
        }

        static void Tell(GameObject receiver, string method, object argument)
        {
            foreach (MonoBehaviour script in receiver.GetComponents<MonoBehaviour>())
                if (!script.destroyed) FrameLoop.Call(script, method, argument);
        }

        /// <summary>
        /// The collision as self sees it: one contact halfway between the nearest points of the two
        /// colliders, its normal pointing from the other's centre to self's.
        /// </summary>
        static Collision Between(Collider self, Collider other)
        {
            Vector3 center = self.bounds.center;
            Vector3 onOther = other.ClosestPoint(center);
            Vector3 onSelf = self.ClosestPoint(onOther);
            ContactPoint contact = new ContactPoint();
            contact.point = (onOther + onSelf) * 0.5f;
            contact.normal = (center - other.bounds.center).normalized;
            contact.thisCollider = self;
            contact.otherCollider = other;
            return new Collision { collider = other, rigidbody = other.attachedRigidbody, contacts = new[] { contact } };
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            for (int i = 0; i < 3; i++)
                if (a.min[i] >= b.max[i] - Slop || b.min[i] >= a.max[i] - Slop) return false;
            return true;
        }

        static bool Overlap(Collider a, Collider b)
        {
            SphereCollider sphere = a as SphereCollider ?? b as SphereCollider;
            Collider other = sphere == a ? b : a;
            if (sphere != null)
            {
                SphereCollider otherSphere = other as SphereCollider;
                float reach = sphere.worldRadius + (otherSphere != null ? otherSphere.worldRadius : 0f) - Slop;
                Vector3 nearest = otherSphere != null ? otherSphere.worldCenter : other.ClosestPoint(sphere.worldCenter);
                return reach > 0f && (nearest - sphere.worldCenter).sqrMagnitude < reach * reach;
            }
            BoxCollider boxA = a as BoxCollider, boxB = b as BoxCollider;
            return boxA != null && boxB != null && Overlap(boxA, boxB);
        }

        /// <summary>Separating-axis test of two turned boxes: the faces of each and the crossings of their edges.</summary>
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3[] axesA = Axes(a), axesB = Axes(b);
            Vector3 halfA = Half(a), halfB = Half(b);
            Vector3 offset = b.transform.TransformPoint(b.center) - a.transform.TransformPoint(a.center);
            List<Vector3> axes = new List<Vector3>(axesA);
            axes.AddRange(axesB);
            foreach (Vector3 u in axesA)
                foreach (Vector3 v in axesB)
                {
                    Vector3 cross = Vector3.Cross(u, v);
                    if (cross.sqrMagnitude > 1e-8f) axes.Add(cross.normalized);
                }
            foreach (Vector3 axis in axes)
            {
                float reach = 0f;
                for (int k = 0; k < 3; k++)
                    reach += Math.Abs(Vector3.Dot(axesA[k], axis)) * halfA[k] + Math.Abs(Vector3.Dot(axesB[k], axis)) * halfB[k];
                if (Math.Abs(Vector3.Dot(offset, axis)) >= reach - Slop) return false;
            }
            return true;
        }

        static Vector3[] Axes(BoxCollider box)
        {
            Quaternion turn = box.transform.rotation;
            return new[] { turn * Vector3.right, turn * Vector3.up, turn * Vector3.forward };
        }

        static Vector3 Half(BoxCollider box)
        {
            Vector3 scale = box.transform.lossyScale;
            return new Vector3(Math.Abs(scale.x) * box.size.x, Math.Abs(scale.y) * box.size.y, Math.Abs(scale.z) * box.size.z) * 0.5f;
        }

        /// <summary>Two colliders, in either order.</summary>
        struct Pair : IEquatable<Pair>
        {
            public readonly Collider a, b;

            public Pair(Collider a, Collider b)
            {
                this.a = a;
                this.b = b;
            }

            public bool Equals(Pair other)
            {
                return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b)) || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
            }

            public override bool Equals(object obj)
            {
                return obj is Pair && Equals((Pair)obj);
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
            }
        }
    }
}
