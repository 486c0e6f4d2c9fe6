/*
 * Wraps a List<T> that each subclass supplies through Container and exposes it as IList<T> and
 * IReadOnlyList<T> with change tracking. Reads pass straight to the list. Every mutating member
 * calls CheckChangesAllowed first, then changes the list, then calls HandleObjectChanged. A
 * subclass can therefore refuse an edit by throwing before anything is modified. Clear, Remove and
 * the indexer setter skip the notification when nothing changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Common.Properties;

namespace Galtarix.CEBPM.DataLayer.Common.ChangeTracking
{
    public abstract class ChangeTrackingListBase<T> : IList<T>, IReadOnlyList<T>
    {
        /// <summary>
        /// Every member reads and writes through this list, so its contents are the tracked state.
        /// </summary>
        protected abstract List<T> Container
        {
            get;
        }

        /// <summary>
        /// Runs before each mutation, so throwing here leaves the list untouched.
        /// </summary>
        protected abstract void CheckChangesAllowed();

        protected abstract void HandleObjectChanged();

        public int Capacity
        {
            get
            {
                return Container.Capacity;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Container.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return Container.GetEnumerator();
        }

        public void Add(T item)
        {
            CheckChangesAllowed();
            Container.Add(item);
            // Add notifies every time, including for duplicate items.
            HandleObjectChanged();
        }

        public void Clear()
        {
            CheckChangesAllowed();
            // Clearing an already empty list raises no notification.
            var wasContainerFull = this.Container.Count > 0;
            Container.Clear();
            if (wasContainerFull)
            {
                HandleObjectChanged();
            }
        }

        public bool Contains(T item)
        {
            return Container.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            Container.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            CheckChangesAllowed();
            var isRemoved = Container.Remove(item);
            // If the item is not found, Remove returns false and raises no notification.
            if (isRemoved)
            {
                HandleObjectChanged();
            }
            return isRemoved;
        }

        [IgnoreDataMember]
        public int Count
        {
            get
            {
                return Container.Count;
            }
        }

        [IgnoreDataMember]
        public bool IsReadOnly
        {
            get
            {
                // Reading IsReadOnly always throws, so callers cannot use it to test whether the
                // list is writable.
                throw new InvalidOperationException(Resources.IsReadOnlyPropertyNotSupported);
            }
        }

        public int IndexOf(T item)
        {
            return Container.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            CheckChangesAllowed();
            // An out-of-range index throws from the list before HandleObjectChanged runs.
            Container.Insert(index, item);
            HandleObjectChanged();
        }

        public void RemoveAt(int index)
        {
            CheckChangesAllowed();
            Container.RemoveAt(index);
            HandleObjectChanged();
        }

        public T this[int index]
        {
            get
            {
                return Container[index];
            }
            set
            {
                CheckChangesAllowed();
                var currentValue = Container[index];
                // A value equal under default equality is still stored but raises no notification,
                // so setting 5 over 5 is silent.
                var isChanged = !EqualityComparer<T>.Default.Equals(currentValue, value);
                Container[index] = value;
                if (isChanged)
                {
                    HandleObjectChanged();
                }
            }
        }

        /// <summary>
        /// Sorting runs the change check and raises a notification.
        /// </summary>
        public void Sort(Comparison<T> comparison)
        {
            CheckChangesAllowed();
            // The notification is raised even when sorting leaves the order unchanged.
            Container.Sort(comparison);
            HandleObjectChanged();
        }
    }
}
