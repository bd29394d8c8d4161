/*
 * Extends ObservableCollection with bulk add, remove and replace operations that write to the
 * underlying Items list directly, so a whole batch raises one collection-changed notification
 * instead of one per element. AddRange either reports the new items with their start index or
 * signals a reset, and ReplaceRange clears the list and then reuses the reset path of AddRange.
 */
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace QUAVERIA.App.Portable.Helpers
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection() : base() { }
        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection) { }

        public void AddRange(IEnumerable<T> collection, NotifyCollectionChangedAction notificationMode = NotifyCollectionChangedAction.Add)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            // Throws if the base class is blocking changes because a CollectionChanged handler is
            // still running.
            CheckReentrancy();

            var startIndex = Count;

            var itemsAdded = collection is List<T> ? (List<T>)collection : new List<T>(collection);

            if (notificationMode == NotifyCollectionChangedAction.Reset)
            {
                foreach (var i in collection)
                    Items.Add(i);

                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));

                return;
            }

            foreach (var i in itemsAdded)
                Items.Add(i);

            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // For example, adding [a, b] to a three-item collection raises one Add event that
            // carries both items and starts at index 3.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, itemsAdded, startIndex));
        }

        public void RemoveRange(IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            foreach (var i in collection)
                Items.Remove(i);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void Replace(T item)
        {
            ReplaceRange(new T[] { item });
        }

        public void ReplaceRange(IEnumerable<T> collection)
        {
            if (collection == null)
                throw new ArgumentNullException("collection");

            // Clearing Items raises no event of its own; the Reset that AddRange then sends covers
            // both the clear and the new items.
            Items.Clear();
            AddRange(collection, NotifyCollectionChangedAction.Reset);
        }
    }
}
