/*
 * Wraps a list that is still held as text and turns it into objects only when a member first
 * touches it. Every IList member goes through the List property, so any read or write triggers
 * deserialization, while Data keeps the constructor's text unchanged whatever is done to the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    /// <summary>
    /// A list read from a text column that is deserialized only when it is first used; until then
    /// the raw text can be written back unchanged.
    /// </summary>
    internal class ListProxy<T> : IList<T>, IListProxy
    {
        private readonly object _owner;
        private readonly Func<string, object, IList<T>> _deserialize;
        /// <summary>
        /// Null until List is first read; IsDeserialized reports exactly this.
        /// </summary>
        private IList<T> _list;

        public ListProxy(string data, object owner, Func<string, object, IList<T>> deserialize)
        {
            // Set only here, so later edits to the list never change Data.
            Data = data;
            _owner = owner;
            _deserialize = deserialize;
        }

        public string Data { get; private set; }

        public bool IsDeserialized
        {
            get { return _list != null; }
        }

        /// <summary>Gets the deserialized list.</summary>
        public IList<T> List
        {
            // The delegate receives the text and the owner; a null result becomes an empty list,
            // so members never see null.
            get { return _list ?? (_list = _deserialize(Data, _owner) ?? new List<T>()); }
        }

        public int Count
        {
            get { return List.Count; }
        }

        public bool IsReadOnly
        {
            // Always false: the list accepts edits once it has been deserialized.
            get { return false; }
        }

        public T this[int index]
        {
            get { return List[index]; }
            set { List[index] = value; }
        }

        /// <summary>Creates an unread proxy over the same text.</summary>
        public ListProxy<T> CopySerializedState()
        {
            // Shares the text, owner and delegate but not the list, so the copy deserializes again
            // on first use and ignores edits made to this proxy.
            return new ListProxy<T>(Data, _owner, _deserialize);
        }

        public int IndexOf(T item)
        {
            return List.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            List.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            List.RemoveAt(index);
        }

        public void Add(T item)
        {
            List.Add(item);
        }

        public void Clear()
        {
            List.Clear();
        }

        public bool Contains(T item)
        {
            return List.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            List.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            return List.Remove(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return List.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
