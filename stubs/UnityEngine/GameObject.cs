// Stand-in for UnityEngine.GameObject: components, activation and the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            FrameLoop.Register(this);
        }

        public GameObject(string name, params Type[] types) : this(name)
        {
            foreach (Type t in types) AddComponent(t);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            FrameLoop.ActiveChanged(this, was);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            FrameLoop.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents<T>());
            for (int i = 0; i < go.transform.childCount; i++)
                Collect(go.transform.GetChild(i).gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>Calls the named method on every behaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) FrameLoop.Call(mb, methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in FrameLoop.Objects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A copy of the object and its children. As in Unity, the copied scripts' fields that
        /// point into the copied hierarchy point at the copies, and their arrays and
        /// [Serializable] objects are the copy's own.
        /// </summary>
        internal GameObject Clone()
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CloneInto(copies);
            foreach (Object made in copies.Values)
            {
                if (made is Component && !(made is Transform)) Remap(made, copies);
            }
            return copy;
        }

        GameObject CloneInto(Dictionary<Object, Object> copies)
        {
            // The copy keeps the plain name; Unity's Instantiate gives the top copy a "(Clone)"
            // suffix.
            GameObject copy = new GameObject(name) { layer = layer, tag = tag };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.active = active;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components)
            {
                if (c is Transform) continue;
                // Every field is copied, private and non-serialized ones too; Unity's Instantiate
                // copies only serialized fields.
                Component cc = (Component)c.MemberwiseCopy();
                cc.Attach(copy);
                copy.components.Add(cc);
                copies[c] = cc;
                // Awake and OnEnable run here, before the children are copied and before Remap; in
                // Unity they run once the whole copy exists with its references pointed at the
                // copies.
                FrameLoop.Added(cc);
            }
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).gameObject.CloneInto(copies).transform.SetParent(copy.transform, false);
            return copy;
        }

        static readonly System.Reflection.MethodInfo ShallowCopy = typeof(object).GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        /// <summary>The script's own fields (not the engine's) are pointed at the copies.</summary>
        static void Remap(object target, Dictionary<Object, Object> copies)
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                                         | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
            {
                foreach (System.Reflection.FieldInfo field in t.GetFields(flags))
                {
                    if (field.IsInitOnly || field.IsLiteral) continue;
                    object value = field.GetValue(target);
                    Object unityObject = value as Object;
                    Object mapped;
                    if (!ReferenceEquals(unityObject, null))
                    {
                        if (copies.TryGetValue(unityObject, out mapped)) field.SetValue(target, mapped);
                    }
                    else if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array own = (Array)array.Clone();
                        for (int i = 0; i < own.Length; i++)
                        {
                            Object element = own.GetValue(i) as Object;
                            if (!ReferenceEquals(element, null) && copies.TryGetValue(element, out mapped)) own.SetValue(mapped, i);
                        }
                        field.SetValue(target, own);
                    }
                    else if (value != null && !(value is string) && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false))
                    {
                        object own = ShallowCopy.Invoke(value, null);
                        Remap(own, copies);
                        field.SetValue(target, own);
                    }
                }
            }
        }
    }
}
