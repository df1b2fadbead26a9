// Stand-in for RingArray<T> of the DynamicDataDisplay chart library (not served by any registry):
// a list of fixed capacity that drops its oldest item when full and reports every change.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Microsoft.Research.DynamicDataDisplay.Common
{
    public class RingArray<T> : IList<T>, INotifyCollectionChanged
    {
        private readonly List<T> items;
        private readonly int capacity;

        public RingArray(int capacity)
        {
            this.capacity = capacity;
            items = new List<T>(capacity);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void Changed()
        {
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public void Add(T item)
        {
            Insert(items.Count, item);
        }

        public T this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; Changed(); }
        }

        public int Count { get { return items.Count; } }

        public bool IsReadOnly { get { return false; } }

        public int IndexOf(T item) { return items.IndexOf(item); }

        public void Insert(int index, T item)
        {
            items.Insert(index, item);
            if (items.Count > capacity)
            {
                items.RemoveAt(0);
            }
            Changed();
        }

        public void RemoveAt(int index) { items.RemoveAt(index); Changed(); }

        public bool Remove(T item)
        {
            bool removed = items.Remove(item);
            if (removed)
            {
                Changed();
            }
            return removed;
        }

        public void Clear() { items.Clear(); Changed(); }

        public bool Contains(T item) { return items.Contains(item); }

        public void CopyTo(T[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
