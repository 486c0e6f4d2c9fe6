/*
 * Wraps an IDictionary and forwards every read to it: count, keys, values, lookups, enumeration
 * and copy. Each mutating member throws NotSupportedException. No copy is made, so changes made
 * through Items or through another reference to the map show up at once in the view.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Read-only view over a live dictionary; <see cref="Items"/> gives the owner back the wrapped map.
    /// </summary>
    internal class ReadOnlyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly IDictionary<TKey, TValue> _items;

        public ReadOnlyDictionary(IDictionary<TKey, TValue> items)
        {
            // A null map is rejected here, so every forwarding member can use _items without
            // checks.
            if (items == null)
            {
                throw new ArgumentNullException("items");
            }

            _items = items;
        }

        /// <summary>Gets the wrapped dictionary.</summary>
        internal IDictionary<TKey, TValue> Items
        {
            get { return _items; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public ICollection<TKey> Keys
        {
            // The key and value collections come straight from the wrapped map and are not wrapped
            // again.
            get { return _items.Keys; }
        }

        public ICollection<TValue> Values
        {
            get { return _items.Values; }
        }

        public TValue this[TKey key]
        {
            get { return _items[key]; }
            // The indexer setter throws like Add and Remove, so the view can't be changed through
            // indexed assignment either.
            set { throw new NotSupportedException(); }
        }

        public bool ContainsKey(TKey key)
        {
            return _items.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return _items.TryGetValue(key, out value);
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator reuses the generic one, so both walk the wrapped map the same
        /// way.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(TKey key, TValue value)
        {
            throw new NotSupportedException();
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException();
        }

        public bool Remove(TKey key)
        {
            throw new NotSupportedException();
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }
    }
}
