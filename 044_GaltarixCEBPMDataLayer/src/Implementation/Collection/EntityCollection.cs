using System;
using System.Collections;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
    /// <summary>
    /// Represents a base implementation of a collection that wraps another list.
    /// </summary>
    /// <typeparam name="T">Entity type.</typeparam>
    internal class EntityCollection<T> : IList<T> where T : class
    {
        /// <summary>
        /// The wrapped list is held by reference, not copied, so changes made here show in the
        /// caller's list and changes the caller makes show here.
        /// </summary>
        private readonly IList<T> _entities;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityCollection{T}"/> class.
        /// </summary>
        /// <param name="entities">Collection of Entities to be wrapped.</param>
        public EntityCollection(IList<T> entities)
        {
            // A null list is rejected at construction so no member needs a null check later.
            if (entities == null)
            {
                throw new ArgumentNullException("entities");
            }

            _entities = entities;
        }

        #region IList<T> Members

        /// <summary>
        /// Returns the number of elements that are contained in the System.Collections.Generic.List{T}.
        /// </summary>
        /// <value></value>
        /// <returns>The number of elements that are contained in the System.Collections.Generic.List{T}.</returns>
        public int Count
        {
            // Count, IsReadOnly and the indexer getter all pass through to the wrapped list, so
            // they always match its current state.
            get
            { 
                return _entities.Count;
            }
        }

        /// <summary>
        /// Returns value that indicates whether a <see cref="IList{T}"/> is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return _entities.IsReadOnly;
            }
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <value></value>
        /// <returns>The element at the specified index.</returns>
        /// <exception cref="System.ArgumentNullException">value is null and type of item is a reference type. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">index is less than 0index is equal to or greater than count of elements in collection </exception>
        public T this[int index]
        {
            get
            { 
                return _entities[index];
            }

            set
            {
                // Only the setter rejects null; Add and Insert pass null straight to the wrapped
                // list, so a null can still get in that way.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // An index out of range is checked by the wrapped list, not here, and its
                // exception reaches the caller unchanged.
                _entities[index] = value;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="IEnumerator{T}"/> that provides access to <see cref="EntityCollection{T}"/>.
        /// </returns>
        public IEnumerator<T> GetEnumerator()
        {
            // The enumerator comes from the wrapped list, so changing that list while enumerating
            // fails or not as that list decides.
            return _entities.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator hands out the same sequence as the generic one.
            return _entities.GetEnumerator();
        }

        /// <summary>
        /// Adds an item to the <see cref="EntityCollection{T}"/>.
        /// </summary>
        /// <param name="item">The object to add to the <see cref="EntityCollection{T}"/>.</param>
        public void Add(T item)
        {
            // Add does not check for duplicates, so the same entity can be added twice; Remove
            // then takes away only the first copy.
            _entities.Add(item);
        }

        /// <summary>
        /// Removes all items from the <see cref="EntityCollection{T}"/>.
        /// </summary>
        public void Clear()
        {
            _entities.Clear();
        }

        /// <summary>
        /// Determines whether the <see cref="EntityCollection{T}"/> contains a specific item value.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="EntityCollection{T}"/>.</param>
        /// <returns>true if item is found in the <see cref="EntityCollection{T}"/>; otherwise, false.</returns>
        public bool Contains(T item)
        {
            return _entities.Contains(item);
        }

        /// <summary>
        /// Copies the elements of the <see cref="EntityCollection{T}"/> to an <see cref="System.Array"/>, starting at a particular array index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="System.Array"/> that is the destination of the elements copied from <see cref="EntityCollection{T}"/>.
        /// The <see cref="System.Array"/> must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        /// <exception cref="System.ArgumentException">The <see cref="EntityCollection{T}"/> is greater than the available space from the index to the end of the destination array. </exception>
        /// <exception cref="System.ArgumentNullException">The array is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">The arrayIndex is less than 0. </exception>
        public void CopyTo(T[] array, int arrayIndex)
        {
            // Bounds and null checks for the target array come from the wrapped list.
            _entities.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="EntityCollection{T}"/>.
        /// </summary>
        /// <param name="item">The object to remove from the <see cref="EntityCollection{T}"/>.</param>
        /// <returns>true if item was successfully removed from the <see cref="EntityCollection{T}"/>; otherwise, false.</returns>
        public bool Remove(T item)
        {
            // Remove returns false rather than throwing when the item is absent.
            return _entities.Remove(item);
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="EntityCollection{T}"/>.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="EntityCollection{T}"/>.</param>
        /// <returns>The index of item if found in the <see cref="EntityCollection{T}"/>; otherwise, -1.</returns>
        public int IndexOf(T item)
        {
            // IndexOf returns -1 when the item is absent.
            return _entities.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the <see cref="EntityCollection{T}"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert into the <see cref="EntityCollection{T}"/>.</param>
        public void Insert(int index, T item)
        {
            // Insert with an index equal to Count appends; range checks come from the wrapped
            // list.
            _entities.Insert(index, item);
        }

        /// <summary>
        /// Removes the <see cref="EntityCollection{T}"/> item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            _entities.RemoveAt(index);
        }
        #endregion
    }
}
