// Stand-in for Svelto.DataStructures (outside framework): the list and weak reference it offers.
using System.Collections.Generic;

namespace Svelto.DataStructures
{
    public class FasterList<T> : List<T>
    {
        public FasterList() { }
        public FasterList(int capacity) : base(capacity) { }
        public FasterList(IEnumerable<T> items) : base(items) { }

        /// <summary>Removes the item at the index by moving the last item into its place.</summary>
        public void UnorderredRemoveAt(int index)
        {
            int last = Count - 1;
            this[index] = this[last];
            RemoveAt(last);
        }

        /// <summary>Removes the first equal item the same way; false when there is none.</summary>
        public bool UnorderredRemove(T item)
        {
            int index = IndexOf(item);
            if (index < 0) return false;
            UnorderredRemoveAt(index);
            return true;
        }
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
