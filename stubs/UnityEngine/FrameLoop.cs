// The stand-in's frame loop, in place of Unity's player loop: the host and the tests call RunFrame
// to run Start, FixedUpdate, the contacts (PhysicsContacts), Update, coroutines and LateUpdate
// once, with a fixed delta time.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool inFrame;

        /// <summary>Exceptions that scripts threw during the frame loop; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) RunFrame();
        }

        public static void RunFrame()
        {
            inFrame = true;
            Time.frameCount++;
            // Every frame lasts exactly fixedDeltaTime, so FixedUpdate runs once per frame; Unity
            // runs it zero or more times per frame, by elapsed time.
            Time.deltaTime = Time.fixedDeltaTime;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                Call(mb, "Start", null);
            }
            Phase(live, "FixedUpdate");
            PhysicsContacts.Step();
            Phase(live, "Update");
            foreach (MonoBehaviour mb in live)
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                foreach (Coroutine c in mb.coroutines.ToArray()) c.Step();
                mb.coroutines.RemoveAll(c => c.done);
            }
            Phase(live, "LateUpdate");
            inFrame = false;
            for (int i = timedDestroy.Count - 1; i >= 0; i--)
            {
                if (timedDestroy[i].Key > Time.time) continue;
                pendingDestroy.Add(timedDestroy[i].Value);
                timedDestroy.RemoveAt(i);
            }
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
        }

        /// <summary>Destroys every object and sets the clock back, so a test starts from an empty scene.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            objects.Clear();
            pendingDestroy.Clear();
            timedDestroy.Clear();
            Exceptions.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) live.Add(mb);
            return live;
        }

        static void Phase(List<MonoBehaviour> live, string method)
        {
            foreach (MonoBehaviour mb in live)
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, method, null);
        }

        internal static void Call(MonoBehaviour mb, string method, object arg)
        {
            MethodInfo m = Find(mb.GetType(), method);
            if (m == null) return;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo Find(Type type, string method)
        {
            string key = type.FullName + ":" + method;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length <= 1) { found = m; break; }
            methods[key] = found;
            return found;
        }

        internal static void Added(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || !c.gameObject.activeInHierarchy) return;
            Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable", null);
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Call(mb, "OnDisable", null);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Awake(mb);
            else Disable(mb);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (isActive == wasActive) return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (!mb.gameObject.activeInHierarchy && isActive) continue;
                if (isActive) Awake(mb);
                else
                {
                    Disable(mb);
                    mb.StopAllCoroutines();
                }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            if (delay > 0f) timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + delay, obj));
            else if (inFrame) pendingDestroy.Add(obj);
            else DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                for (int i = go.transform.childCount - 1; i >= 0; i--) DestroyNow(go.transform.GetChild(i).gameObject);
                foreach (Component c in go.components.ToArray())
                    if (!(c is Transform)) DestroyNow(c);
                go.destroyed = true;
                go.transform.destroyed = true;
                go.transform.SetParent(null, true);
                objects.Remove(go);
                return;
            }
            Component component = (Component)obj;
            if (component is Transform)
            {
                DestroyNow(component.gameObject);
                return;
            }
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb != null)
            {
                Disable(mb);
                mb.StopAllCoroutines();
                if (mb.awoken) Call(mb, "OnDestroy", null);
            }
            component.destroyed = true;
            component.gameObject.components.Remove(component);
            component.OnDestroyed();
        }
    }
}
