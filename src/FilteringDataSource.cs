/*
 * Presents a list through a filter as an enumerable that binding code can watch. Each enumeration
 * runs the filter afresh over the current list. Any change the wrapped list reports is passed on
 * as a Reset, so listeners re-read everything instead of applying item changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Dragon
{
    public sealed class FilteringDataSource<T> : IEnumerable<T>, INotifyCollectionChanged
    {
        private readonly IList<T> collection;
        private readonly IFilter<T> filter;

        public FilteringDataSource(IList<T> collection, IFilter<T> filter)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }
            if (filter == null)
            {
                throw new ArgumentNullException("filter");
            }

            this.collection = collection;
            // Lists that do not report changes are still accepted; the source then raises no
            // events and shows new data only when enumerated again.
            INotifyCollectionChanged notifyCollectionChanged = collection as INotifyCollectionChanged;
            if (notifyCollectionChanged != null)
            {
                notifyCollectionChanged.CollectionChanged += this.collection_CollectionChanged;
            }
            this.filter = filter;
        }

        private void collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaiseCollectionChanged();
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Nothing is cached, so each enumeration pays for a full filter pass.
            return this.filter.Filter(this.collection).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        private void RaiseCollectionChanged()
        {
            NotifyCollectionChangedEventHandler handler = this.CollectionChanged;
            if (handler != null)
            {
                handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
