/*
 * Generic NHibernate collection type that maps an IList<T> as a bag backed by DirtyCheckingBag<T>.
 * NHibernate calls Instantiate to create an empty persistent wrapper on load and Wrap to wrap a
 * plain list the application assigned. The remaining overrides give the base class the list
 * operations it needs when replacing elements.
 */
using System.Collections;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Collection;
using NHibernate.Engine;
using NHibernate.Persister.Collection;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
   internal class GenericDirtyCheckingBagType<T>: UserCollectionTypeBase
   {
      public override IPersistentCollection Instantiate(ISessionImplementor session, ICollectionPersister persister)
      {
         return new DirtyCheckingBag<T>(session);
      }

      public override IPersistentCollection Wrap(ISessionImplementor session, object collection)
      {
         return new DirtyCheckingBag<T>(session, (IList<T>)collection);
      }

      public override bool Contains(object collection, object entity)
      {
         return ((IList<T>)collection).Contains((T)entity);
      }

      public override object IndexOf(object collection, object entity)
      {
         // Bags have no positions, so this returns 0 for any contained element rather than its
         // real index; for example, in the list [a, b], b gives 0 and a missing element gives -1.
         return Contains(collection, entity) ? 0 : -1;
      }

      public override object Instantiate(int anticipatedSize)
      {
         // anticipatedSize is ignored; the base class passes -1 here.
         return new List<T>();
      }

      protected override void Clear(object collection)
      {
         ((IList<T>)collection).Clear();
      }

      protected override int Count(object collection)
      {
         return ((IList<T>)collection).Count;
      }

      protected override void Add(object collection, object value)
      {
         ((IList<T>)collection).Add((T)value);
      }
   }
}
