/*
 * NHibernate calls Instantiate with a session to get an empty persistent set for loading, and Wrap
 * to put a persistent set around a set the entity already holds. The remaining overrides read and
 * fill the plain set. Every collection argument is cast to ISet<T>, so a mapped property must hold
 * an ISet<T> whose elements are T.
 */
using System.Collections.Generic;
using NHibernate.Collection;
using NHibernate.Engine;
using NHibernate.Persister.Collection;
using NHibernate.UserTypes;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    /// <summary>
    /// NHibernate collection type that supplies DirtyCheckingSet wrappers over sets.
    /// </summary>
    class GenericDirtyCheckingSetType<T> : UserCollectionTypeBase
    {
        public override IPersistentCollection Instantiate(ISessionImplementor session, ICollectionPersister persister)
        {
            return new DirtyCheckingSet<T>(session);
        }

        public override IPersistentCollection Wrap(ISessionImplementor session, object collection)
        {
            return new DirtyCheckingSet<T>(session, (ISet<T>)collection);
        }

        public override bool Contains(object collection, object entity)
        {
            // The double cast picks the generic ICollection Contains, since the ISet also
            // exposes other Contains overloads.
            return ((System.Collections.Generic.ICollection<T>)(ISet<T>)collection).Contains((T)entity);
        }

        public override object IndexOf(object collection, object entity)
        {
            // Sets have no positions, so 0 only means present and -1 means absent.
            return Contains(collection, entity) ? 0 : -1;
        }

        public override object Instantiate(int anticipatedSize)
        {
            // The anticipated size is ignored and an empty HashSet is returned.
            return new HashSet<T>();
        }

        protected override void Clear(object collection)
        {
            ((System.Collections.Generic.ICollection<T>)(ISet<T>)collection).Clear();
        }

        protected override int Count(object collection)
        {
            return ((System.Collections.Generic.ICollection<T>)(ISet<T>)collection).Count;
        }

        /// <summary>
        /// ISet.Add ignores duplicates, so adding an element that is already present leaves the
        /// count unchanged.
        /// </summary>
        protected override void Add(object collection, object value)
        {
            ((ISet<T>)collection).Add((T)value);
        }
    }
}
