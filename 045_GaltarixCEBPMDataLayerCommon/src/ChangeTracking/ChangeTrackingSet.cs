using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.Common.ChangeTracking
{
    /// <summary>
    /// Collection of objects of type <typeparamref name="T"/> that tracks changes on
    /// its own and on items contained in it. If items from the collection
    /// implement <see cref="IChangeTracker"/> the collection automatically detects
    /// if they're dirty. This type of the collection doesn't have special behavior
    /// for entities e.g. adding a new item into the collection doesn't mean it's persisted
    /// yet in a database.
    /// </summary>
    /// <typeparam name="T">Type of items in the collection</typeparam>
    public class ChangeTrackingSet<T> :
        ISet<T>, IChangeTracker
    {
        #region Private Data
        /// <summary>
        /// Internal set that stores items
        /// </summary>
        [DataMember]
        [ProtoMember(1)]
        private readonly HashSet<T> _set = new HashSet<T>();

        /// <summary>
        /// Indicates if the collection itself was marked as dirty
        /// </summary>
        [DataMember]
        [ProtoMember(2)]
        private bool _isDirty;
        /// <summary>
        /// Indicates if the runtime information of the collection itself was marked as dirty
        /// </summary>
        [IgnoreDataMember]
        private bool _isRuntimeInstanceDirty;
        #endregion


        #region Construction

        /// <summary>
        /// Create new instance of the <see cref="ChangeTrackingSet{T}"/> collection.
        /// </summary>
        public ChangeTrackingSet() { }
        #endregion


        #region //ISet<T> members
        /// <summary>
        /// Enumerates the inner set directly, so modifying the set during enumeration throws as
        /// HashSet does.
        /// </summary>
        public IEnumerator<T> GetEnumerator() { return _set.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        /// <summary>
        /// Routes through the private Add so the changes-allowed check and dirty marking also apply
        /// when used as an ICollection.
        /// </summary>
        void ICollection<T>.Add(T item) { Add(item); }

        /// <summary>
        /// Modifies the current HashSet`1 object to contain all elements that are present in itself, 
        /// the specified collection, or both.
        /// </summary>
        public void UnionWith(IEnumerable<T> other)
        {
            // The check comes first so a locked set is left untouched and throws before any
            // element moves.
            CheckChangesAllowed();

            _set.UnionWith(other);

            // Marks the set dirty even when the union added nothing, unlike Add and Remove, which
            // mark only on an actual change.
            ObjectChanged();
        }

        /// <summary>
        /// Modifies the current HashSet`1 object to contain only elements that are present in that object 
        /// and in the specified collection.
        /// </summary>
        public void IntersectWith(IEnumerable<T> other)
        {
            // The lock check runs before the set is narrowed, so nothing is removed from a locked
            // set.
            CheckChangesAllowed();

            _set.IntersectWith(other);

            // Always marks dirty, even if no element was removed.
            ObjectChanged();
        }

        /// <summary>
        /// Removes all elements in the specified collection from the current HashSet`1 object.
        /// </summary>
        public void ExceptWith(IEnumerable<T> other)
        {
            // A locked set throws before any element is removed.
            CheckChangesAllowed();

            _set.ExceptWith(other);

            // Always marks dirty, even if the set is unchanged.
            ObjectChanged();
        }

        /// <summary>
        /// Modifies the current HashSet`1 object to contain only elements that are present either in 
        /// that object or in the specified collection, but not both.
        /// </summary>
        public void SymmetricExceptWith(IEnumerable<T> other)
        {
            // A locked set throws before any element is added or removed.
            CheckChangesAllowed();

            _set.SymmetricExceptWith(other);

            // Always marks dirty, even if the set is unchanged.
            ObjectChanged();
        }

        /// <summary>
        /// Determines whether a HashSet`1 object is a subset of the specified collection.
        /// </summary>
        /// <param name="other">Collection to compare</param>
        /// <returns>True if the current HashSet`1 object is a subset of other; otherwise, false.</returns>
        public bool IsSubsetOf(IEnumerable<T> other) { return _set.IsSubsetOf(other); }

        /// <summary>
        /// Determines whether a HashSet`1 object is a superset of the specified collection.
        /// </summary>
        /// <param name="other">Collection to compare</param>
        /// <returns>True if the HashSet`1 object is a superset of other; otherwise, false.</returns>
        public bool IsSupersetOf(IEnumerable<T> other) { return _set.IsSupersetOf(other); }

        /// <summary>
        /// Determines whether a HashSet`1 object is a proper superset of the specified collection.
        /// </summary>
        /// <param name="other">Collection to compare</param>
        /// <returns>True if the HashSet`1 object is a proper superset of other; otherwise, false.</returns>
        public bool IsProperSupersetOf(IEnumerable<T> other) { return _set.IsProperSupersetOf(other); }

        /// <summary>
        /// Determines whether a HashSet`1 object is a proper subset of the specified collection.
        /// </summary>
        /// <param name="other">Collection to compare</param>
        /// <returns>True if the HashSet`1 object is a proper subset of other; otherwise, false.</returns>
        public bool IsProperSubsetOf(IEnumerable<T> other) { return _set.IsProperSubsetOf(other); }

        /// <summary>
        /// Determines whether the current HashSet`1 object and a specified collection share common elements.
        /// </summary>
        /// <param name="other">Collection to compare</param>
        /// <returns>True if the HashSet`1 object and other share at least one common element; otherwise, false.</returns>
        public bool Overlaps(IEnumerable<T> other) { return _set.Overlaps(other); }

        /// <summary>
        /// Determines whether the current HashSet`1 object and the specified collection contain the same elements.
        /// </summary>
        /// <param name="other">Collection to compare</param>
        /// <returns>True if the HashSet`1 object is equal to other; otherwise, false.</returns>
        public bool SetEquals(IEnumerable<T> other) { return _set.SetEquals(other); }

        /// <summary>
        /// Same path as ICollection.Add, but returns whether the item was new.
        /// </summary>
        bool ISet<T>.Add(T item) { return Add(item); }

        /// <summary>
        /// Throws on a locked set even when it is already empty.
        /// </summary>
        public void Clear()
        {
            CheckChangesAllowed();

            // Clearing an empty set leaves the dirty flags as they were.
            if (_set.Count > 0)
            {
                _set.Clear();

                ObjectChanged();
            }
        }

        /// <summary>
        ///    Determines whether the current set contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the current set.</param>
        /// <returns>true if object is found in the set; otherwise, false.
        /// </returns>
        public bool Contains(T item) { return _set.Contains(item); }

        /// <summary>
        ///   Copies the elements of an object to an array, starting at a particular array index.
        /// </summary>
        /// <param name="array">The one-dimensional system.array that is the destination of the elements copied from
        ///    this collection. The system.array must have zero-based indexing.
        /// </param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(T[] array, int arrayIndex) { _set.CopyTo(array, arrayIndex); }

        /// <summary>
        ///    Removes the first occurrence of an object from an object.
        /// </summary>
        /// <param name="item">The object to remove from this collection. </param>
        /// <returns>true if item was successfully removed from the collection; otherwise,
        ///    false. This method also returns false if item is not found in the original
        ///    collection.
        /// </returns>
        public bool Remove(T item)
        {
            // Throws on a locked set even if the item is absent.
            CheckChangesAllowed();

            var result = _set.Remove(item);

            // A missing item changes nothing and so leaves the dirty flags untouched.
            if (result)
            {
                ObjectChanged();
            }

            return result;
        }
        #endregion

        #region Properties
        /// <summary>
        ///   Gets the number of elements contained in the set.
        /// </summary>
        [IgnoreDataMember]
        public int Count { get { return _set.Count; } }
        
        /// <summary>
        /// Gets whether the collection is read-only.
        /// </summary>
        [IgnoreDataMember]
        public bool IsReadOnly { get { return !ChangesAllowed; } }

        /// <summary>
        /// Gets flag indicating if some changes were done after the object has been loaded from the persistent storage or the dirty flag has been reset.
        /// </summary>
        [IgnoreDataMember]
        public bool IsDirty
        {
            // Items are not tracked individually; every item is checked on each read, so the cost
            // grows with the set size.
            get
            {
                // True if the set itself changed or any item that is a change tracker reports
                // dirty; other items are ignored.
                return _isDirty || this.Any(item => (item as IChangeTracker)?.IsDirty == true);
            }
        }

        /// <summary>
        /// Gets flag indicating if the runtime information of the entity was changed after the entity was loaded from the persistent storage.
        /// </summary>
        [IgnoreDataMember]
        public bool IsRuntimeInstanceDirty
        {
            // Same scan as IsDirty, but for the runtime-instance flag.
            get
            {
                // Items that do not implement IChangeTracker never count as dirty.
                return _isRuntimeInstanceDirty || this.Any(item => (item as IChangeTracker)?.IsRuntimeInstanceDirty == true);
            }
        }
        #endregion

        #region //IChangeTracker members

        /// <summary>
        /// Starts unlocked; IsReadOnly is its inverse.
        /// </summary>
        public bool ChangesAllowed { get; private set; } = true;

        /// <summary>
        /// Sets flag allowing changes in the collection itself and child collections/items.
        /// </summary>
        public void SetChangesAllowed(bool allowChanges)
        {
            // The lock is applied only to items present now; items added later keep their own
            // setting.
            ChangesAllowed = allowChanges;

            // Cascades to tracking items so a locked set also locks its contents.
            foreach (var entity in _set)
            {
                if (entity is IChangeTracker tracker)
                {
                    tracker.SetChangesAllowed(allowChanges);
                }
            }
        }

        /// <summary>
        /// Resets dirty flag(s) on the object itself and recursively all children objects.
        /// </summary>
        public void ResetDirty(DirtyUpdateOptions options = DirtyUpdateOptions.Default)
        {
            // Resetting also clears the items' flags, since IsDirty would otherwise still report
            // them.
            UpdateDirty(false, options);
        }

        /// <summary>
        /// Sets dirty flag(s) on the object itself.
        /// </summary>
        public void SetAsDirty(DirtyUpdateOptions options = DirtyUpdateOptions.Default)
        {
            // Only this set's own flags are set; items are left untouched.
            UpdateDirty(true, options);
        }

        /// <summary>
        /// Updates dirty flag(s) on the object itself according to the given options; when resetting, also on all children objects.
        /// </summary>
        private void UpdateDirty(bool dirty, DirtyUpdateOptions options)
        {
            // Each option bit selects one flag; with Default both are updated.
            if (options.HasFlag(DirtyUpdateOptions.UpdateRuntimeInstance))
            {
                _isRuntimeInstanceDirty = dirty;
            }

            if (options.HasFlag(DirtyUpdateOptions.UpdatePersistent))
            {
                _isDirty = dirty;
            }

            // Only a reset recurses into items; setting dirty on the set alone is enough for
            // IsDirty to report true.
            if (!dirty)
            {
                foreach (var entity in _set)
                {
                    if (entity is IChangeTracker tracker)
                    {
                        tracker.ResetDirty(options);
                    }
                }
            }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Updates states of the object if it was changed.
        /// </summary>
        private void ObjectChanged()
        {
            // Any content change counts as both a persistent and a runtime change.
            _isDirty = true;
            _isRuntimeInstanceDirty = true;
        }

        private void CheckChangesAllowed()
        {
            if (!ChangesAllowed)
            {
                // Thrown before any change is made, so a rejected call leaves the set as it was.
                throw new InvalidOperationException("Object modification is not allowed.");
            }
        }

        private bool Add(T item)
        {
            CheckChangesAllowed();

            // Adding a duplicate returns false and does not mark the set dirty.
            bool result = _set.Add(item);
            if (result)
            {
                ObjectChanged();
            }
            return result;
        }
        #endregion
    }

}
