#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Implements the ISet interface and notifies a changed tracker when item values change.
    /// </summary>
    /// <typeparam name="T">The type of object in the colection</typeparam>
    class ChangeTrackerSet<T> : ISet<T>, IChangeNotifier
    {
        IChangeTracker _tracker;
        readonly HashSet<T> _list;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeTrackerSet{T}"/> class.
        /// </summary>
        internal ChangeTrackerSet()
        {
            _list = new HashSet<T>();
            _tracker = new ChangeTracker();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeTrackerSet{T}"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="tracker">The change tracker.</param>
        internal ChangeTrackerSet(IEnumerable<T> list, IChangeTracker tracker)
        {
            // When a HashSet is passed in, it is used as it is rather than copied. Changes made
            // through the original reference then bypass the tracker.
            var set = list as HashSet<T>;
            _list = set != null ? set : new HashSet<T>(list);
            // The tracker is shared with the caller, so dirtiness is reported to whoever owns it.
            _tracker = tracker;
        }

        #region IChangeNotifier

        /// <summary>
        /// Sets the change tracker.
        /// </summary>
        public void SetChangeTracker(IChangeTracker tracker)
        {
            _tracker = tracker;
        }
        #endregion

        #region ISet
        /// <summary>
        /// Adds an element to the <see cref="T:System.Collections.Generic.ISet`1" /> object.
        /// The tracker will be notified if a change is made.
        /// </summary>
        /// <param name="item">The element.</param>
        /// <returns></returns>
        public bool Add(T item)
        {
            // Adding an item that is already present returns false and leaves the flag unchanged.
            var added = _list.Add(item);
            if (added)
            {
                _tracker.SetDirty();
            }
            return added;
        }

        /// <summary>
        /// Modifies the current set so that it contains all elements that are present in the current set, in the specified collection, or in both.
        /// For Each modified value The tracker will be notified if a change is made.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        public void UnionWith(IEnumerable<T> other)
        {
            // UnionWith can only grow the set, so any change shows up as a rise in Count.
            var oldCount = _list.Count;
            _list.UnionWith(other);
            if (_list.Count != oldCount)
            {
                _tracker.SetDirty();
            }
        }

        /// <summary>
        /// Modifies the current set so that it contains only elements that are present in both the current set and the specified collection.
        /// For Each modified value The tracker will be notified if a change is made.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        public void IntersectWith(IEnumerable<T> other)
        {
            // IntersectWith can only shrink the set, so comparing Count is enough to see a change.
            var oldCount = _list.Count;
            _list.IntersectWith(other);
            if (_list.Count != oldCount)
            {
                _tracker.SetDirty();
            }
        }

        /// <summary>
        /// Removes all elements in the specified collection from the current set.
        /// For Each modified value The tracker will be notified if a change is made.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        public void ExceptWith(IEnumerable<T> other)
        {
            // ExceptWith can only remove items, so a change always lowers Count.
            var oldCount = _list.Count;
            _list.ExceptWith(other);
            if (_list.Count != oldCount)
            {
                _tracker.SetDirty();
            }
        }

        /// <summary>
        /// Modifies the current set so that it contains only elements that are present either in the current set or in the specified collection, but not both.
        /// For Each modified value The tracker will be notified if a change is made.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        public void SymmetricExceptWith(IEnumerable<T> other)
        {
            // The input is copied once so it can be both applied and checked afterwards, because a
            // lazy sequence may not enumerate twice. Any non-empty input always adds or removes at
            // least one item, so Count alone could miss a change. For example, swapping one item
            // out and another in leaves Count the same.
            var items = new List<T>(other);
            _list.SymmetricExceptWith(items);
            if (items.Count > 0)
            {
                _tracker.SetDirty();
            }
        }

        /// <summary>
        /// Determines whether the current set is a subset of a specified collection.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        /// <returns>
        ///   <c>true</c> if the current set is a subset of <paramref name="other" />; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSubsetOf(IEnumerable<T> other)
        {
            return _list.IsSubsetOf(other);
        }

        /// <summary>
        /// Determines whether the current set is a superset of a specified collection.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        /// <returns>
        ///   <c>true</c> if the current set is a superset of <paramref name="other" />; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSupersetOf(IEnumerable<T> other)
        {
            return _list.IsSupersetOf(other);
        }

        /// <summary>
        /// Determines whether the current set is a proper (strict) superset of a specified collection.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        /// <returns>
        ///   <c>true</c> if the current set is a proper superset of <paramref name="other" />; otherwise, <c>false</c>.
        /// </returns>
        public bool IsProperSupersetOf(IEnumerable<T> other)
        {
            return _list.IsProperSupersetOf(other);
        }

        /// <summary>
        /// Determines whether the current set is a proper (strict) subset of a specified collection.
        /// </summary>
        /// <param name="other"></param>
        /// <returns>
        ///   <c>true</c> if the current set is a proper subset of <paramref name="other" />; otherwise, <c>false</c>.
        /// </returns>
        public bool IsProperSubsetOf(IEnumerable<T> other)
        {
            return _list.IsProperSubsetOf(other);
        }

        /// <summary>
        /// Determines whether the current set and a specified collection share common elements.
        /// </summary>
        /// <param name="other"></param>
        /// <returns>
        ///   <c>true</c> if the current set and <paramref name="other" /> share at least one element; otherwise, <c>false</c>.
        /// </returns>
        public bool Overlaps(IEnumerable<T> other)
        {
            return _list.Overlaps(other);
        }

        /// <summary>
        /// Determines whether the current set and the specified collection contain the same elements.
        /// </summary>
        /// <param name="other">The collection to compare to the current set.</param>
        /// <returns>
        ///   <c>true</c> if the current set is equal to <paramref name="other" />; otherwise, <c>false</c>.
        /// </returns>
        public bool SetEquals(IEnumerable<T> other)
        {
            return _list.SetEquals(other);
        }

        /// <summary>
        /// Adds an element to the <see cref="T:System.Collections.Generic.ICollection`1" />. 
        /// The tracker will be notified if a change is made.
        /// </summary>
        /// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
        void ICollection<T>.Add(T item)
        {
            // The explicit interface version drops the bool result but still goes through Add, so
            // the dirty check applies.
            Add(item);
        }

        /// <summary>
        /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        public void Clear()
        {
            // Clearing an empty set is not counted as a change.
            if (_list.Count > 0)
            {
                _list.Clear();
                _tracker.SetDirty();
            }
        }

        /// <summary>
        /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1" /> contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
        /// <returns>
        ///   <c>true</c> if <paramref name="item" /> is found in the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(T item)
        {
            return _list.Contains(item);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <param name="item">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
        /// <returns>
        /// true if <paramref name="item" /> was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false. This method also returns false if <paramref name="item" /> is not found in the original <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </returns>
        public bool Remove(T item)
        {
            var removed = _list.Remove(item);
            if (removed)
            {
                _tracker.SetDirty();
            }
            return removed;
        }

        /// <summary>
        /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </summary>
        /// <returns>The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />.</returns>
        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.
        /// </summary>
        /// <returns>true if the <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only; otherwise, false.</returns>
        public bool IsReadOnly
        {
            get
            {
                return ((ICollection<T>)_list).IsReadOnly;
            }
        }

        /// <summary>
        /// Removes all elements in the hash set that match the conditions defined by the specified predicate. 
        /// The tracker will be notified only if one or more items were matched.
        /// </summary>
        /// <param name="match">The delegate that defines the conditions of the elements to remove.</param>
        /// <returns>
        /// The number of elements that were removed from the <see cref="T:System.Collections.Generic.HashSet`1" /> collection.
        /// </returns>
        public int RemoveWhere(Predicate<T> match)
        {
            // Only a predicate that matches at least one item marks the set dirty.
            var count = _list.RemoveWhere(match);
            if (count > 0)
            {
                _tracker.SetDirty();
            }
            return count;
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
        #endregion
    }
}
