using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Properties;
using NHibernate.Proxy;

namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
    /// <summary>
    ///     The base class for all collections that provide to its clients wrappers around the underlying NHibernate data entities.
    /// </summary>
    /// <remarks>Consumes objects of type <typeparamref name = "TE" />, produces objects of type <typeparamref name = "TW" />, has parent of type <typeparamref name = "TC" />.</remarks>
    /// <typeparam name = "TE">NHibernate Entity class</typeparam>
    /// <typeparam name = "TW">Wrapper class</typeparam>
    /// <typeparam name = "TC">Collection entity class</typeparam>
    internal abstract class EntityWrapperCollection<TE, TW, TC> : IList<TW>
        where TE : class
        where TW : class
        where TC : RepositoryObjectEntity
    {
        /// <summary>
        /// For example, TW = IDocument gives "IDocumentsCollection" in log lines.
        /// </summary>
        protected readonly string CollectionName = typeof (TW).Name + "sCollection";

        protected static readonly Logger Logger = Logger.GetAssemblyLogger<TW>();

        /// <summary>
        /// _list caches one wrapper per entity at the same position and is rebuilt whenever it
        /// drifts from _entities.
        /// </summary>
        private IList<TW> _list = new List<TW>();

        private TC _parent;

        private string _parentTypeName = typeof (TC).Name;
        private IList<TE> _entities;

        /// <summary>
        ///     Initializes a new instance of the <see cref = "EntityWrapperCollection{TE,TW,TC}" /> class.
        /// </summary>
        /// <param name = "entities">The <see cref = "IList" /> of <typeparamref name = "TE" /> entities for which we are building this collection.</param>
        /// <param name = "parent">The parent entity which owns this collection.</param>
        protected EntityWrapperCollection(IList<TE> entities, TC parent)
        {
            if (entities == null)
            {
                throw new ArgumentNullException("entities");
            }

            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }


            _entities = entities;
            _parent = parent;
        }

        #region IList<> interface members

        /// <summary>
        /// Gets the number of elements in the collection.
        /// </summary>
        public int Count
        {
            // Count reads the entity list, which is authoritative, not the wrapper cache.
            get { return Entities.Count; }
        }

        /// <summary>
        ///     Gets a value indicating whether this collection is marked as read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                var ownerDoc = AssociationParent;
                return ownerDoc.IsReadOnly;
            }
        }

        /// <summary>
        ///     Gets the wrapper list.
        /// </summary>
        internal IList<TW> InnerList
        {
            get
            {
                // The rebuild happens only when the counts differ; a same-count mismatch is caught
                // by GetWrapperAt.
                SynchronizeCollections();
                return _list;
            }
        }

        /// <summary>
        ///     Gets the collection of entities wrapped by this collection.
        /// </summary>
        internal IList<TE> Entities
        {
            get { return _entities; }
        }

        /// <summary>
        ///     Gets the parent that owns this collection.
        /// </summary>
        internal TC AssociationParent
        {
            get { return _parent; }
        }

        protected string ParentTypeName
        {
            get { return _parentTypeName; }
            set { _parentTypeName = value; }
        }

        /// <summary>
        ///     Gets or sets the wrapper at given index.
        /// </summary>
        /// <param name = "index">Zero-based index.</param>
        /// <returns>Wrapper at given index.</returns>
        public TW this[int index]
        {
            get
            {
                return GetWrapperAt(index);
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                // The setter replaces an existing slot, so index must be below Count, unlike
                // Insert, which also accepts Count.
                if (index < 0 || index >= Entities.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                // A replacement is both an insert and a removal, so the new item must be
                // insertable and the old one removable.
                if (!IsInsertAllowed())
                {
                    throw new RepositoryObjectLockException(Resources.InsertNotAllowedOnCollection);
                }

                TW oldValue = GetWrapperAt(index);
                if (!IsRemoveAllowed(GetEntity(oldValue)))
                {
                    throw new RepositoryObjectLockException(Resources.SetIsNotAllowedOnCollection);
                }

                // The stored wrapper is a copy, not the caller's object, and its entity is what
                // gets persisted.
                TW wrapperCopy = GetDeepCopy(value);
                InnerList[index] = wrapperCopy;

                SetEntity(index, GetEntity(wrapperCopy));
            }

        }

        /// <summary>
        ///     Returns an enumerator that iterates through the collection.
        /// </summary>
        public IEnumerator<TW> GetEnumerator()
        {
            // Each step re-reads Count and goes through GetWrapperAt, so the enumerator survives a
            // cache rebuild mid-iteration.
            for (int i = 0; i < Entities.Count; i++)
            {
                yield return GetWrapperAt(i);
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        { 
            return GetEnumerator(); 
        }

        /// <summary>
        ///     Adds an element to the collection.
        /// </summary>
        /// <param name = "item">The element to add.</param>
        public virtual void Add(TW item)
        {
            // Appending is Insert at Count, so it passes the same range and permission checks.
            Insert(Entities.Count, item);
        }

        /// <summary>
        ///     Removes all elements from the collection.
        /// </summary>
        public void Clear()
        {
            Logger.LogInfo(CollectionName + ".Clear()");

            if (!IsClearAllowed())
            {
                throw new RepositoryObjectLockException(Resources.ClearCollectionIsNotAllowed);
            }

            // Every entity must be removable before anything changes, so Clear is all-or-nothing.
            if (Entities.Any(e => !IsRemoveAllowed(e)))
            {
                throw new RepositoryObjectLockException(Resources.RemoveNotAllowedOnCollection);
            }

            // Associations are cut before the lists are emptied, while InnerList still holds the
            // wrappers.
            foreach (var item in InnerList)
            {
                RemoveEntityAssociation(item);
            }

            InnerList.Clear();
            Entities.Clear();
        }

        /// <summary>
        ///     Determines whether the collection contains a specific value.
        /// </summary>
        /// <remarks>Linear search by Object.Equale is perfomed.</remarks>
        /// <param name = "item">
        ///     The instance of <typeparamref name = "TW" /> to look for in collection.
        /// </param>
        /// <returns>True if item is found in the collection; otherwise, false.</returns>
        public bool Contains(TW item)
        {
            var itemEntity = GetEntity(item);
            // Compares the underlying entities, not the wrappers, so any wrapper of the same
            // record counts as contained.
            return Entities.Any(e => AreEntitiesEqual(itemEntity, e));
        }

        /// <summary>
        ///     Copies the elements of the collection to a <see cref = "T:System.Array"/>, starting at a particular <see cref = "T:System.Array"/> index.
        /// </summary>
        /// <param name = "array">The one-dimensional <see cref = "T:System.Array"/> that is the destination of the elements copied from collection. The <see cref = "T:System.Array"/> must have zero-based indexing.</param>
        /// <param name = "arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(TW[] array, int arrayIndex)
        {
            InnerList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        ///     Removes the first occurrence of a specified entity from the collection.
        /// </summary>
        /// <param name = "item">The object to remove from the collection.</param>
        /// <returns>True if item was successfully removed from the collection; otherwise, false. This method also returns false if item is not found in the collection.</returns>
        public bool Remove(TW item)
        {
            // Goes through RemoveAt, so a remove gets the same lock checks and association
            // cleanup.
            var index = IndexOf(item);
            if (index > -1)
            {
                RemoveAt(index);
                return true;
            }

            return false;
        }

        /// <summary>
        ///     Determines the index of a specific item in the collection.
        /// </summary>
        public int IndexOf(TW item)
        {
            // A null item returns -1 and does not throw.
            if (item != null)
            {
                var itemEntity = GetEntity(item);
                for (int i = 0; i < Entities.Count; i++)
                {
                    if (AreEntitiesEqual(itemEntity, Entities[i]))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        ///     Insert an item to the collection at the specified index.
        /// </summary>
        /// <param name = "index">The zero-based index at which item should be inserted.</param>
        /// <param name = "item">The object to insert into the collection.</param>
        public virtual void Insert(int index, TW item)
        {
            if (index < 0 || index > Entities.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (!IsInsertAllowed())
            {
                throw new RepositoryObjectLockException(Resources.InsertNotAllowedOnCollection);
            }

            // A null item stays null so that InternalInsert raises the ArgumentNullException.
            InternalInsert(index, item == null ? (TW) null : GetDeepCopy(item));
        }

        /// <summary>
        ///     Removes the item at the specified index.
        /// </summary>
        /// <param name = "index">The zero-based index of the item to remove.</param>
        public virtual void RemoveAt(int index)
        {
            Logger.LogInfo(string.Format(CultureInfo.InvariantCulture, CollectionName + ".RemoveAt(index:{0})", index));

            if (index < 0 || index >= Entities.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            TW oldValue = GetWrapperAt(index);
            if (!IsRemoveAllowed(GetEntity(oldValue)))
            {
                throw new RepositoryObjectLockException(Resources.RemoveNotAllowedOnCollection);
            }

            // Both lists shrink together to keep them aligned; the association is cut afterwards
            // using the saved wrapper.
            InnerList.RemoveAt(index);
            Entities.RemoveAt(index);
            RemoveEntityAssociation(oldValue);
        }

        #endregion

        /// <remarks>
        /// This API entry point is used internally by move operation performed across different IFolder instances and repositories.
        /// </remarks>
        public void Move(int sourceIndex, int targetIndex)
        {
            Move(new List<int> { sourceIndex }, targetIndex);
        }

        public virtual void Move(IEnumerable<int> indexes, int targetIndex)
        {
            using (var logActivity = Logger.StartNewActivity(CollectionName + ".Move(indexes, targetIndex:{0})", targetIndex))
            {
                // Duplicate indexes are dropped first so that each source position moves once.
                List<int> normalizedIndexes = indexes == null ? null : indexes.Distinct().ToList();
                // Each moved item sitting before the target shifts the target down by one once it
                // is removed. Example: moving items 1 and 2 to target 5 gives shift 2, so they are
                // inserted at 3.
                int shift = normalizedIndexes == null ? 0 : normalizedIndexes.Count(index => index < targetIndex);
                Move(normalizedIndexes, _parent, this, targetIndex, shift);
            }
        }

        /// <remarks>
        ///     This method only works starting from .Net 3.5 SP1 because of the use of <see cref="object.ReferenceEquals"/> and <see cref="object.Equals(object,object)"/> static methods.
        /// </remarks>
        private static bool AreEntitiesEqual(TE x, TE y)
        {
            // Uninitialized proxies are compared by reference, because calling Equals on one would
            // try to load it.
            bool eitherIsProxy = NHibernateProxyHelper.IsProxy(x) || NHibernateProxyHelper.IsProxy(y);

            // Can't use Equals() on proxies, because proxy object won't be loaded.
            // Can't simply use == operator, because it uses Equals() in case the left operand type is not specific.
            return eitherIsProxy
                       ? ReferenceEquals(x, y)
                       : Equals(x, y);
        }

        internal void Reinitialize(IList<TE> entities, TC container, RepositoryContext context, HashSet<object> updatedObjects)
        {
            Logger.LogInfo(CollectionName + ".Reinitialize().");

            // Wrappers are matched to the new entities by position, so both lists must be the same
            // length.
            if (InnerList.Count != entities.Count)
            {
                throw new RepositoryException(Resources.CantUpdateWrapperEntity);
            }

            for (int i = 0; i < InnerList.Count; i++)
            {
                ReinitializeItem(InnerList[i], entities[i], context, updatedObjects);
            }

            // Parent and entities are switched only after every item is re-pointed; on a length
            // mismatch the collection is left unchanged.
            _parent = container;
            _entities = entities;
        }

        /// <remarks>
        /// This method contains raw API operation implementation, but is protected as reused by API methods in child classes.
        /// </remarks>
        protected virtual internal void InternalInsert(int index, TW item)
        {
            Logger.LogInfo(string.Format(CultureInfo.InvariantCulture,
                                         "[{0}] " + _parentTypeName + "." + CollectionName + ".Insert(index:{1},item)",
                                         _parent.Id, index));

            // These checks repeat those in Insert because subclasses and PerformMoveItems call
            // this method directly.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (index < 0 || index > Entities.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (!IsInsertAllowed())
            {
                throw new RepositoryObjectLockException(Resources.InsertNotAllowedOnCollection);
            }

            // Synchronizing before inserting means the cached list and the entities are aligned
            // when both grow by one.
            SynchronizeCollections();

            InnerList.Insert(index, item);
            InsertEntity(index, item);
        }

        /// <remarks>
        /// This method is protected as reused by API methods in child classes.
        /// </remarks>
        protected virtual internal List<TW> PerformMoveItems(ICollection<int> indexes,
                                                             TC targetContainer,
                                                             EntityWrapperCollection<TE, TW, TC> targetCollection,
                                                             int insertIndex)
        {
            Logger.LogInfo(CollectionName + ".PerformMoveItems().");

            var movedWrappers = new List<TW>(indexes.Count);

            if (indexes.Count > 0)
            {
                // Wrappers are captured before any removal, in the order the indexes were given,
                // and that order is kept on insert.
                movedWrappers.AddRange(indexes.Select(GetWrapperAt));
                // Validation runs before any removal, so a rejected move leaves both collections
                // untouched.
                EnsureMoveValid(movedWrappers, targetContainer);

                // Here we carefully remove and add entities so that proper CollectionEvents are generated to our NHibernate interceptor,
                // because if we try to use Collection.AddRange/RemoveRange methods NHib won't generate corresponding CollectionEvents and
                // data won't be persisted.

                // Remove all items starting from last one. If user passes indexes "5,4,3" we remove "5" first. This is to avoid wrong indices
                // during subsequent removals. And actually we expect correct indices from user (not tolerating since moving is complex operation)
                var descingIndexes = indexes.OrderByDescending(i => i).ToList();
                // Removing from the highest index down keeps the indexes still pending valid.
                foreach (var index in descingIndexes)
                {
                    RemoveAtWithoutIndexUpdate(index);
                }

                for (int i = 0; i < movedWrappers.Count; i++)
                {
                    // Consecutive slots from insertIndex keep the moved items together in the
                    // target.
                    targetCollection.InternalInsert(insertIndex + i, movedWrappers[i]);
                }
            }

            return movedWrappers;
        }

        protected TW GetWrapperAt(int index)
        {
            var wrappers = InnerList;
            // A count mismatch or a different entity at this slot means the cache is stale, so all
            // wrappers are rebuilt.
            if (wrappers.Count != Entities.Count || !AreEntitiesEqual(Entities[index], GetEntity(wrappers[index])))
            {
                // Ensure our cached list is valid
                // In order to minimize memory & CPU impact worst case scenario
                // is loading the whole collection and do full refresh.
                _list = CreateWrappers(Entities);
            }

            return _list[index];
        }

        protected abstract void ReinitializeItem(TW wrapper, TE entity, RepositoryContext context, HashSet<object> updatedObjects);

        protected abstract TE GetEntity(TW value);

        protected abstract TW GetDeepCopy(TW item);

        protected abstract void SetEntity(int index, TE entity);

        protected abstract void InsertEntity(int index, TW item);

        protected abstract void RemoveEntityAssociation(TW item);

        protected abstract IList<TW> CreateWrappers(IList<TE> entities);

        protected virtual void EnsureMoveValid(List<TW> movedItems, TC targetContainer)
        {}

        /// <summary>
        /// Subclasses can override this to remove an item without the usual index bookkeeping
        /// during a move.
        /// </summary>
        protected virtual void RemoveAtWithoutIndexUpdate(int index)
        {
            RemoveAt(index);
        }

        protected virtual bool IsInsertAllowed()
        {
            return !IsReadOnly;
        }

        protected virtual bool IsRemoveAllowed(TE entity)
        {
            return !IsReadOnly;
        }

        protected virtual bool IsClearAllowed()
        {
            return !IsReadOnly;
        }

        /// <summary>
        /// shift is subtracted from targetIndex only after the range check, so targetIndex refers
        /// to positions before the removals.
        /// </summary>
        protected List<TW> Move(IEnumerable<int> indexes, TC targetContainer, EntityWrapperCollection<TE, TW, TC> targetCollection, int targetIndex, int shift = 0)
        {
            if (indexes == null)
            {
                throw new ArgumentNullException("indexes", Resources.ArgumentShouldNotBeEmpty);
            }

            if (targetContainer == null)
            {
                throw new ArgumentNullException("targetContainer", Resources.ArgumentShouldNotBeEmpty);
            }

            var normalizedIndexes = indexes.Distinct().ToList();
            // Indexes are checked against the source collection, while targetIndex is checked
            // against the target collection.
            if (normalizedIndexes.Any(i => i < 0 || i >= InnerList.Count))
            {
                throw new ArgumentOutOfRangeException("indexes");
            }

            // For a move within one collection, targetIndex may equal Count, meaning the end.
            if (targetIndex < 0 || targetIndex > targetCollection.Count)
            {
                throw new ArgumentOutOfRangeException("targetIndex");
            }

            if (IsReadOnly)
            {
                // Actually, move operation changes 2 objects, not 1.
                // Implementing it as move operation of 1 object.
                throw new RepositoryObjectLockException(Resources.ObjectReadOnly);
            }

            // Check all objects belongs to the same document.
            var thisPartialContext = this.AssociationParent.Context;
            // A move is allowed only between containers sharing one context.
            if (thisPartialContext != targetContainer.Context)
            {
                throw new RepositoryException(Resources.ObjectsShouldBeInSameContext);
            }

            var movedDocuments = PerformMoveItems(normalizedIndexes, targetContainer, targetCollection, targetIndex - shift);
            return movedDocuments;
        }

        protected void SynchronizeCollections()
        {
            // Rebuilds only on a count mismatch or a missing cache; positional drift is left to
            // GetWrapperAt.
            if (_list == null || Entities.Count != _list.Count)
            {
                _list = CreateWrappers(Entities);
            }
        }
    }
}
