/*
 * Base class for NHibernate's IUserCollectionType. It leaves creation, wrapping and lookup to
 * subclasses and builds element replacement on three list primitives: Clear, Count and Add.
 * ReplaceElements copies an initialized original into a fresh or existing target through
 * DoReplace. DoReplace treats the copy as a change only when the counts or the element Ids differ,
 * and otherwise clears the dirty flag of a persistent result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Domain;
using NHibernate;
using NHibernate.Engine;
using NHibernate.Persister.Collection;
using NHibernate.UserTypes;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
   internal abstract class UserCollectionTypeBase : IUserCollectionType
   {
      public abstract NHibernate.Collection.IPersistentCollection Instantiate(ISessionImplementor session, ICollectionPersister persister);
      public abstract NHibernate.Collection.IPersistentCollection Wrap(ISessionImplementor session, object collection);

      public abstract bool Contains(object collection, object entity);
      public abstract object IndexOf(object collection, object entity);

      public abstract object Instantiate(int anticipatedSize);

      public virtual IEnumerable GetElements(object collection)
      {
         return (IEnumerable)collection;
      }

      public virtual object ReplaceElements(object original, object target, ICollectionPersister persister, object owner, IDictionary copyCache, ISessionImplementor session)
      {
         if (original == null)
         {
            return null;
         }

         // A lazy original that is not yet initialized has nothing loaded to copy, so the target
         // is returned untouched.
         if (!NHibernateUtil.IsInitialized(original))
         {
            return target;
         }

         // A fresh list is used when target is null or is the original, because clearing the
         // target would otherwise also empty the source being read.
         object result = target == null || target == original ? Instantiate(-1) : target;

         this.DoReplace(original, result, persister, owner, copyCache, session);

         // Example: merging a collection into itself first copies it into the temporary list, then
         // copies that list back, so the caller keeps the same instance.
         if (original == target)
         {
            var persistentTarget = target as NHibernate.Collection.IPersistentCollection;
            // DoReplace may clear the dirty flag, so a flag that was set before the copy is read
            // here and restored afterwards.
            bool wasDirty = persistentTarget != null && persistentTarget.IsDirty;
            this.DoReplace(result, target, persister, owner, copyCache, session);
            if (wasDirty)
            {
               persistentTarget.Dirty();
            }
            result = target;
         }

         return result;
      }

      protected abstract void Clear(object collection);
      protected abstract int Count(object collection);
      protected abstract void Add(object collection, object value);

      protected virtual void DoReplace(object original,
                                       object target,
                                       ICollectionPersister persister,
                                       object owner,
                                       IDictionary copyCache,
                                       ISessionImplementor session)
      {
         // This is computed before Clear, since clearing the target would make every comparison
         // differ. For example, 3 original items against 2 target items is dirty, while the same
         // Ids in the same order is not.
         bool dirty = NHibernateUtil.IsInitialized(original) &&
                      (Count(original) != Count(target) || !this.ElementsPreserved(original, target));

         var result = target;
         this.Clear(result);

         var type = persister.ElementType;
         foreach (object item in (IEnumerable)original)
         {
            // Each element goes through the element type's Replace with the shared copyCache
            // instead of being added as it is.
            this.Add(result, type.Replace(item, null, session, owner, copyCache));
         }

         NHibernate.Collection.IPersistentCollection persistent = result as NHibernate.Collection.IPersistentCollection;
         // it is consistent with other implementations (bag, map...) to preserve dirty flag of persistent collections while deep copying
         if (persistent != null && !dirty)
         {
            persistent.ClearDirty();
         }
      }

      protected virtual bool ElementsPreserved(object original, object target)
      {
         // Only collections of Entity<Guid?> can be compared; any other collection counts as not
         // preserved, which marks the copy dirty.
         var enumerableOriginal = original as IEnumerable<Entity<Guid?>>;
         var enumerableTarget = target as IEnumerable<Entity<Guid?>>;

         if (enumerableOriginal == null || enumerableTarget == null)
         {
            return false;
         }

         var idsOriginal = enumerableOriginal.Select(e => e.Id);
         var idsTarget = enumerableTarget.Select(e => e.Id);

         // Bags (lists) compare Ids in sequence, so order and repeated Ids count; for example, Ids
         // {A,B} and {B,A} count as changed. Sets have no order and compare as sets of Ids.
         return original is IList
            ? idsOriginal.SequenceEqual(idsTarget)
            : new HashSet<Guid?>(idsOriginal).SetEquals(idsTarget);
      }
   }
}
