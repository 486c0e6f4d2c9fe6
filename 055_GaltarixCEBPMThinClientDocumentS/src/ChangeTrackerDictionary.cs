#region Using Directives

using System.Collections;
using System.Collections.Generic;

#endregion

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Implements the IDictionary interface and notifies a changed tracker when item values change.
    /// Intended to base collcetions on.
    /// </summary>
    /// <typeparam name="TKey">The key type.</typeparam>
    /// <typeparam name="TValue">The value type.</typeparam>
    partial class ChangeTrackerDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IChangeNotifier
    {
        IChangeTracker _tracker;
        readonly Dictionary<TKey, TValue> _list;
        readonly IDictionary<TKey, TValue> _listInterface;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeTrackerDictionary{TKey,TValue}"/> class.
        /// </summary>
        internal ChangeTrackerDictionary()
        {
            _list = new Dictionary<TKey, TValue>();
            _listInterface = _list;
            _tracker = new ChangeTracker();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeTrackerDictionary{TKey,TValue}"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="tracker">The change tracker.</param>
        internal ChangeTrackerDictionary(IDictionary<TKey, TValue> list, IChangeTracker tracker)
        {
            // When a Dictionary is passed in, it is used as it is rather than copied. Its comparer
            // and its contents are shared with the caller.
            var dict = list as Dictionary<TKey, TValue>;
            _list = dict != null ? dict : new Dictionary<TKey, TValue>(list);
            // The interface view is used for the key-value pair operations that Dictionary only
            // offers explicitly. Both constructors set it.
            _listInterface = _list;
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

        #region IDictioanry
        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key whose value to get.</param>
        /// <param name="value">When this method returns, the value associated with the specified key, if the key is found;
        /// otherwise, the default value for the type of the <paramref name="value" /> parameter.
        /// This parameter is passed uninitialized.</param>
        /// <returns>
        ///   <c>true</c> if the object that implements <see cref="T:System.Collections.Generic.IDictionary`2" /> contains an element with the specified key; otherwise, <c>false</c>.
        /// </returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            return _list.TryGetValue(key, out value);
        }

        /// <summary>
        /// Gets or sets the <typeparamref name="TValue"/> with the specified key. 
        /// Notifies the change tracker that a value has changed.
        /// </summary>
        /// <value>
        /// The <typeparamref name="TValue"/>.
        /// </value>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public TValue this[TKey key]
        {
            get
            {
                return _list[key];
            }
            set
            {
                TValue old;
                // Assigning a value equal to the stored one, by the default comparer, is a no-op
                // and does not mark the dictionary dirty. A new key always counts as a change.
                if (!_list.TryGetValue(key, out old) || !EqualityComparer<TValue>.Default.Equals(old, value))
                {
                    _list[key] = value;
                    _tracker.SetDirty();
                }
            }
        }

        /// <summary>
        /// Gets an <see cref="T:System.Collections.Generic.ICollection`1" /> containing the keys of the <see cref="T:System.Collections.Generic.IDictionary`2" />.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.Generic.ICollection`1" /> containing the keys of the object that implements <see cref="T:System.Collections.Generic.IDictionary`2" />.</returns>
        public ICollection<TKey> Keys
        {
            get
            {
                return _list.Keys;
            }
        }

        /// <summary>
        /// Gets an <see cref="T:System.Collections.Generic.ICollection`1" /> containing the values in the <see cref="T:System.Collections.Generic.IDictionary`2" />.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.Generic.ICollection`1" /> containing the values in the object that implements <see cref="T:System.Collections.Generic.IDictionary`2" />.</returns>
        public ICollection<TValue> Values
        {
            get
            {
                return _list.Values;
            }
        }

        /// <summary>
        /// Determines whether the underlying dictionary contains an element with the specified key.
        /// </summary>
        /// <param name="key">The key to locate in the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
        /// <returns>
        ///   <c>true</c> if the underlying dictionary contains an element with the key; otherwise, <c>false</c>.
        /// </returns>
        public bool ContainsKey(TKey key)
        {
            return _list.ContainsKey(key);
        }

        /// <summary>
        /// Adds an element with the provided key and value to the underlying dictionary.
        /// The tracker will be notified if a change is made.
        /// </summary>
        /// <param name="key">The object to use as the key of the element to add.</param>
        /// <param name="value">The object to use as the value of the element to add.</param>
        public void Add(TKey key, TValue value)
        {
            TValue old;
            // When the key already holds an equal value, nothing is added and no exception is
            // raised. When the key holds a different value, Dictionary.Add throws, because the key
            // already exists.
            if (!_list.TryGetValue(key, out old) || !EqualityComparer<TValue>.Default.Equals(old, value))
            {
                _list.Add(key, value);
                _tracker.SetDirty();
            }
        }

        /// <summary>
        /// Removes all items from the underlying dictionary.
        /// </summary>
        public void Clear()
        {
            // Clearing an empty dictionary is not counted as a change.
            if (_list.Count > 0)
            {
                _list.Clear();
                _tracker.SetDirty();
            }
        }

        #endregion
        #region ICollection

        /// <summary>
        /// Adds the key-value pair to the underlying dictionary, as <see cref="Add(TKey, TValue)"/> does.
        /// </summary>
        /// <param name="item">The key-value pair to add.</param>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Determines whether the underlying dictionary contains an element with the specified key-value pair.
        /// </summary>
        /// <param name="item">The key-value to locate in the underlying dictionary.</param>
        /// <returns>
        ///   <c>true</c> if the underlying dictionary contains the element; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return _listInterface.Contains(item);
        }

        /// <summary>
        /// Copies the elements of the underlying dictionary to an Array, starting at a specific Array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from <see cref="T:System.Collections.Generic.ICollection`1" />. The Array must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in <paramref name="array" /> at which copying begins.</param>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            _listInterface.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the first occurrence of a specific key-value pair from the underlying dictionary.
        /// The tracker will be notified if a change is made.
        /// </summary>
        /// <param name="item">The key-value to remove from the underlying dictionary.</param>
        /// <returns>
        /// true if <paramref name="item" /> was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false. This method also returns false if <paramref name="item" /> is not found in the original <see cref="T:System.Collections.Generic.ICollection`1" />.
        /// </returns>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // The pair is removed only when both the key and the value match.
            var removed = _listInterface.Remove(item);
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
                return _listInterface.IsReadOnly;
            }
        }

        /// <summary>
        /// Removes the specified key.
        /// The tracker will be notified if the key was found and the element was removed.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public bool Remove(TKey key)
        {
            // Removing a key that is not present returns false and leaves the flag unchanged.
            var removed = _list.Remove(key);
            if (removed)
            {
                _tracker.SetDirty();
            }
            return removed;
        }

        #endregion
        
        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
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
    }
}
