// Stand-in for UnityEngine.Object (the Unity engine is not rebuilt): a named scene object that
// compares equal to null once destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;

        public string name { get; set; }

        public int GetInstanceID() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return instanceId; }

        /// <summary>
        /// Gives the name alone; Unity's ToString adds the type in brackets.
        /// </summary>
        public override string ToString() { return name; }

        /// <summary>Destroyed at the end of the running frame, or at once outside the frame loop.</summary>
        public static void Destroy(Object obj) { FrameLoop.Destroy(obj, 0f); }

        public static void Destroy(Object obj, float delay) { FrameLoop.Destroy(obj, delay); }

        public static void DestroyImmediate(Object obj) { FrameLoop.DestroyNow(obj); }

        /// <summary>
        /// Does nothing here; in Unity it keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in FrameLoop.Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components)
                    if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return go.Clone() as T;
            if (original is Component c) return c.gameObject.Clone().GetComponent(c.GetType()) as T;
            throw new NotSupportedException("Instantiate of " + original.GetType());
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is GameObject g ? g.transform : ((Component)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        internal virtual void OnDestroyed() { }
    }
}
