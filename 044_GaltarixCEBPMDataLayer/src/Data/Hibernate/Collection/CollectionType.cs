/*
 * Collection types that make NHibernate build folder, document and page child collections as
 * MovablePersistentBag instances, each typed by child, parent and root entity. NHibernate calls
 * Instantiate with a session for an empty persistent bag, and Wrap to place an existing list
 * inside one. The three sealed-off subclasses only fix the type arguments for each kind of child.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Domain;
using NHibernate.Collection;
using NHibernate.Engine;
using NHibernate.Persister.Collection;
using NHibernate.UserTypes;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
  internal abstract class MovableCollectionType<TEntity, TParent, TRoot>
    : GenericDirtyCheckingBagType<TEntity>
    where TEntity : class, IChildEntity<TParent, TRoot>
    where TParent : Entity<Guid?>
    where TRoot : Entity<Guid?>
  {
    public override IPersistentCollection Instantiate(ISessionImplementor session,
      ICollectionPersister persister)
    {
      return new MovablePersistentBag<TEntity, TParent, TRoot>(session);
    }

    public override IPersistentCollection Wrap(ISessionImplementor session,
      Object collection)
    {
      // The cast throws InvalidCastException if the collection handed in does not implement
      // IList<TEntity>.
      return new MovablePersistentBag<TEntity, TParent, TRoot>(session,
        (IList<TEntity>)collection);
    }

    public override Object Instantiate(int anticipatedSize)
    {
      // A zero or negative size falls back to the default capacity, because List<T> throws on a
      // negative capacity.
      if (anticipatedSize <= 0)
      {
        return new List<TEntity>();
      }
      else
      {
        return new List<TEntity>(anticipatedSize);
      }
    }
  }

  internal class FolderCollectionType : MovableCollectionType<FolderEntity,
    FolderEntity, FolderEntity>
  {
  }

  internal class PageCollectionType : MovableCollectionType<PageEntity,
    DocumentEntity, FolderEntity>
  {
  }

  internal class DocumentCollectionType : MovableCollectionType<DocumentEntity,
    FolderEntity, FolderEntity>
  {
  }
}
