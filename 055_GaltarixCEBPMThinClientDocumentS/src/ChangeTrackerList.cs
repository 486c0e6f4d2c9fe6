/*
 * Wraps a List<T> so that every mutating call also marks an IChangeTracker dirty, while reads pass
 * straight through to the list. Each mutation runs the List<T> operation first and then calls
 * SetDirty(true), so an operation that throws (for example an index out of range) leaves the dirty
 * flag untouched. Clear, Remove and RemoveAll mark dirty only when something was actually removed.
 * Add, AddRange, Insert, InsertRange, RemoveAt, RemoveRange, Reverse, Sort and the indexer setter
 * mark dirty unconditionally, even when nothing changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    internal class ChangeTrackerList<T> : IList<T>, IChangeNotifier
    {
        /// <summary>
        /// Must be non-null before any mutation, because every mutating member dereferences it; the
        /// default constructor supplies a fresh ChangeTracker.
        /// </summary>
        internal IChangeTracker _tracker;
        readonly List<T> _list;

        internal ChangeTrackerList()
        {
            _list = new List<T>();
            _tracker = new ChangeTracker();
        }

        internal ChangeTrackerList(IEnumerable<T> list, IChangeTracker tracker)
        {
            // A List<T> argument is wrapped as the same instance rather than copied, so later
            // changes made through the caller's reference bypass the tracker; any other sequence
            // is copied.
            var castList = list as List<T>;
            _list = castList ?? new List<T>(list);
            _tracker = tracker;
        }

        /// <summary>
        /// Later changes report to the new tracker only; dirty state already recorded on the
        /// previous tracker stays there.
        /// </summary>
        public void SetChangeTracker(IChangeTracker tracker)
        {
            _tracker = tracker;
        }

        public T this[int index]
        {
            get { return _list[index]; }
            set
            {
                _list[index] = value;
                // Dirty is set even when the assigned value equals the old one.
                _tracker.SetDirty(true);
            }
        }

        public void Add(T item)
        {
            _list.Add(item);
            _tracker.SetDirty(true);
        }

        public void AddRange(IEnumerable<T> collection)
        {
            _list.AddRange(collection);
            _tracker.SetDirty(true);
        }

        public void Clear()
        {
            // Skips marking dirty when clearing an already empty list, so empty Clear calls leave
            // a clean tracker clean.
            if(_list.Count>0)
            {
                _list.Clear();
                _tracker.SetDirty(true);
            }
        }

        public bool Contains(T item)
        {
            return _list.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }
		
        public int IndexOf(T item)
        {
            return _list.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            _list.Insert(index,item);
            _tracker.SetDirty(true);
        }

        public void InsertRange(int index,IEnumerable<T> collection)
        {
            _list.InsertRange(index, collection);
            _tracker.SetDirty(true);
        }

        public bool Remove(T item)
        {
            bool b=_list.Remove(item);
            if(b)
            {
                _tracker.SetDirty(true);
            }
            return b;
        }
        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            // Reports List<T>'s own answer through its IList<T> implementation, which is false.
            get { return ((IList<T>) _list).IsReadOnly; }
        }


        public int RemoveAll(Predicate<T> match)
        {
            // Marks dirty only when at least one element matched; for example, a predicate
            // matching nothing returns 0 and leaves the tracker unchanged.
            int i_Num = _list.RemoveAll(match);
            if (i_Num > 0)
            {
                _tracker.SetDirty(true);
            }
            return i_Num;
        }

        public void RemoveAt(int index)
        {
            _list.RemoveAt(index);
            _tracker.SetDirty(true);
        }

        public void RemoveRange(int index, int count)
        {
            _list.RemoveRange(index, count);
            _tracker.SetDirty(true);
        }

        public void Reverse()
        {
            _list.Reverse();
            _tracker.SetDirty(true);
        }

        public void Reverse(int index, int count)
        {
            _list.Reverse(index, count);
            _tracker.SetDirty(true);
        }

        public void Sort()
        {
            _list.Sort();
            _tracker.SetDirty(true);
        }

        public void Sort(Comparison<T> comparison)
        {
            _list.Sort(comparison);
            _tracker.SetDirty(true);
        }

        public void Sort(IComparer<T> comparer)
        {
            _list.Sort(comparer);
            _tracker.SetDirty(true);
        }

        public void Sort(int index, int count, IComparer<T> comparer)
        {
            _list.Sort(index, count, comparer);
            _tracker.SetDirty(true);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Returns the inner list's enumerator, so modifying this wrapper while enumerating
            // makes that enumerator throw InvalidOperationException.
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)_list).GetEnumerator();
        }
    }
}
