// Stand-in for Svelto.DataStructures (outside framework): the list and weak reference it offers.
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public class FasterList<T> : List<T>
    {
        public FasterList() { }
        public FasterList(int capacity) : base(capacity) { }
        public FasterList(IEnumerable<T> items) : base(items) { }
    }

    public sealed class WeakReference<T> where T : class
    {
        readonly System.WeakReference<T> reference;

        public WeakReference(T target) { reference = new System.WeakReference<T>(target); }

        public bool IsAlive { get { return Target != null; } }

        public T Target
        {
            get
            {
                T target;
                if (!reference.TryGetTarget(out target)) return null;
                // A destroyed Unity object counts as gone.
                if (target is UnityEngine.Object o && o == null) return null;
                return target;
            }
        }
    }
}
