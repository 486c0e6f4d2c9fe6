/*
 * Wraps a dictionary so that each successful change marks it dirty, and any change is refused
 * while changes are disallowed. Each mutator first calls CheckChangesAllowed, then changes the
 * inner dictionary, then calls ObjectChanged, which raises both the persistent and the runtime
 * flag. The dirty checks, SetChangesAllowed and ResetDirty also reach into values that implement
 * IChangeTracker, so a dirty nested value makes the dictionary report dirty. Only the inner
 * dictionary and the persistent flag carry serialization member attributes.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.DataLayer.Common.ChangeTracking
{
    [ProtoContract]
    public class ChangeTrackingDictionaryBase<TKey, TValue> : IDictionary<TKey, TValue>, IChangeTracker, IReadOnlyDictionary<TKey, TValue>
    {
        /// <summary>
        /// Every read delegates straight to this store. Writes go through the members below so that
        /// they are checked and tracked.
        /// </summary>
        [DataMember, ProtoMember(1)]
        protected readonly IDictionary<TKey, TValue> Dictionary;

        [IgnoreDataMember]
        public bool ChangesAllowed { get; private set; } = true;

        [DataMember, ProtoMember(2)]
        private bool _isDirty;

        /// <summary>
        /// Marked ignored for serialization, so it is false on a freshly deserialized instance even
        /// when _isDirty comes back true.
        /// </summary>
        [IgnoreDataMember]
        private bool _isRuntimeInstanceDirty;

        public ChangeTrackingDictionaryBase()
        {
            Dictionary = new Dictionary<TKey, TValue>();
        }

        public ChangeTrackingDictionaryBase(int capacity)
        {
            Dictionary = new Dictionary<TKey, TValue>(capacity);
        }

        #region IEnumerable<KeyValuePair<TKey, TValue>>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return Dictionary.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Dictionary.GetEnumerator();
        }
        #endregion

        #region ICollection<T>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            CheckChangesAllowed();
            // A duplicate key throws here, before ObjectChanged, so a failed add leaves the dirty
            // flags untouched.
            Dictionary.Add(item);
            ObjectChanged();
        }

        public void Clear()
        {
            CheckChangesAllowed();
            // Captured before clearing so that clearing an already empty dictionary does not count
            // as a change.
            bool changesMade = Dictionary.Count > 0;
            Dictionary.Clear();
            if (changesMade)
            {
                ObjectChanged();
            }
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return Dictionary.Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            Dictionary.CopyTo(array, arrayIndex);
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            CheckChangesAllowed();
            // The pair overload removes an entry only when both the key and the value match, so a
            // key present with a different value returns false and marks nothing.
            bool changesMade = Dictionary.Remove(item);
            if (changesMade)
            {
                ObjectChanged();
            }
            return changesMade;
        }

        [IgnoreDataMember]
        public int Count
        {
            get { return Dictionary.Count; }
        }

        [IgnoreDataMember]
        public bool IsReadOnly
        {
            get { return Dictionary.IsReadOnly; }
        }
        #endregion

        public bool ContainsKey(TKey key)
        {
            return Dictionary.ContainsKey(key);
        }

        #region IDictionary<TKey,TValue>
        public void Add(TKey key, TValue value)
        {
            CheckChangesAllowed();
            Dictionary.Add(key, value);
            ObjectChanged();
        }

        public bool Remove(TKey key)
        {
            CheckChangesAllowed();
            var res = Dictionary.Remove(key);
            if (res)
            {
                ObjectChanged();
            }
            return res;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return Dictionary.TryGetValue(key, out value);
        }

        /// <summary>
        /// Both branches go through tracked members, so the permission check and dirty marking
        /// apply. Updating with an equal value leaves the flags unchanged.
        /// </summary>
        public void AddOrUpdate(TKey key, TValue value)
        {
            if (Dictionary.ContainsKey(key))
            {
                this[key] = value;
            }
            else
            {
                Add(key, value);
            }
        }

        public TValue this[TKey key]
        {
            get { return Dictionary[key]; }
            set
            {
                CheckChangesAllowed();

                // A new key always counts as a change. For an existing key, default equality
                // decides: assigning 5 over a stored 5 skips the write and keeps the dictionary
                // clean.
                bool modificationRequired = true;

                if (Dictionary.ContainsKey(key))
                {
                    var oldVal = Dictionary[key];
                    modificationRequired = !EqualityComparer<TValue>.Default.Equals(oldVal, value);
                }

                if (modificationRequired)
                {
                    Dictionary[key] = value;
                    ObjectChanged();
                }
            }
        }

        /// <summary>
        /// Explicit implementations let the IReadOnlyDictionary members return the same collections
        /// as the ICollection-typed Keys and Values.
        /// </summary>
        IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => Keys;
        IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => Values;

        [IgnoreDataMember]
        public ICollection<TKey> Keys
        {
            get { return Dictionary.Keys; }
        }

        [IgnoreDataMember]
        public ICollection<TValue> Values
        {
            get { return Dictionary.Values; }
        }
        #endregion
        #region IChangeTracking
        [IgnoreDataMember]
        public bool IsDirty
        {
            // Scans all values on each read, so the cost grows with Count. A null value, or one
            // that is not an IChangeTracker, counts as clean.
            get { return (_isDirty || (Dictionary.Values.Any(
                item => (item as IChangeTracker)?.IsDirty == true))); }
        }

        [IgnoreDataMember]
        public bool IsRuntimeInstanceDirty
        {
            get
            {
                return _isRuntimeInstanceDirty || Dictionary.Values.Any(
                    item => (item as IChangeTracker)?.IsRuntimeInstanceDirty == true);
            }
        }

        public void SetChangesAllowed(bool allowChanges)
        {
            ChangesAllowed = allowChanges;
            // Only values present now are updated. Values added later keep whatever setting they
            // already have.
            foreach (object item in Dictionary.Values)
            {
                if (item is IChangeTracker trackable)
                {
                    trackable.SetChangesAllowed(allowChanges);
                }
            }
        }

        public void ResetDirty(DirtyUpdateOptions options = DirtyUpdateOptions.Default)
        {
            UpdateDirty(dirty: false, options);
        }

        public void SetAsDirty(DirtyUpdateOptions options = DirtyUpdateOptions.Default)
        {
            UpdateDirty(dirty: true, options);
        }

        private void UpdateDirty(bool dirty, DirtyUpdateOptions options)
        {
            // The two flags are independent. Default presumably includes both, but only the flags
            // set in options are written.
            if (options.HasFlag(DirtyUpdateOptions.UpdateRuntimeInstance))
            {
                _isRuntimeInstanceDirty = dirty;
            }

            if (options.HasFlag(DirtyUpdateOptions.UpdatePersistent))
            {
                _isDirty = dirty;
            }

            // update entities
            if (!dirty)
            {
                // Only a reset cascades to the values, and it passes the same options on.
                // SetAsDirty marks this dictionary alone, since IsDirty already reports dirty
                // nested values.
                foreach (var obj in Dictionary.Values)
                {
                    if (obj is IChangeTracker ct)
                    {
                        ct.ResetDirty(options);
                    }
                }
            }
        }

        private void ObjectChanged()
        {
            // Sets both flags regardless of any options, because a real content change affects
            // both the persisted state and the runtime state.
            _isDirty = true;
            _isRuntimeInstanceDirty = true;
        }

        private void CheckChangesAllowed()
        {
            if (!ChangesAllowed)
            {
                throw new InvalidOperationException("Object modification is not allowed.");
            }
        }
        #endregion
    }
}
