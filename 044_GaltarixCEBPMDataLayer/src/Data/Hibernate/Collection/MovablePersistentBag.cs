using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Common;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Domain;
using NHibernate.Engine;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
  /// <summary>
  /// Provides logic for persisting hierarchies where child elements can be moved to a different level and disappear from our database.
  /// </summary>
  /// <typeparam name="TEntity">The type of the entity.</typeparam>
  /// <typeparam name="TParent">The type of the parent entity of type <typeparamref name="TEntity"/>.</typeparam>
  /// <typeparam name="TRoot">The type of the root entity of type <typeparamref name="TEntity"/>.</typeparam>
  internal class MovablePersistentBag<TEntity, TParent, TRoot> : DirtyCheckingBag<TEntity>
    where TEntity : class, IChildEntity<TParent, TRoot>
    where TParent : Entity<Guid?>
    where TRoot : Entity<Guid?>
  {
    public MovablePersistentBag(ISessionImplementor session) : base(session)
    {
    }

    public MovablePersistentBag(ISessionImplementor session, IList<TEntity> original) : base(session, original)
    {
    }

    /// <summary>
    /// Removed children count as orphans only if their hierarchy is not persisted, or if they are
    /// no longer in their parent's list (Index below 0); a child that only moved to another
    /// persisted parent is kept.
    /// </summary>
    public override ICollection GetOrphans(Object snapshot, String entityName)
    {
      return base.GetOrphans(snapshot, entityName)
        .Cast<TEntity>()
        .Where(entity => !AttachedToPersistedHierarchy(entity) || entity.Index < 0)
        .ToArray();
    }

    /// <summary>
    /// Determines whether the specified <paramref name="entity"/> is attached to hierarchy which is already persisted to DB.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <returns>
    /// True, hierarchy already persisted to DB; false, otherwise.
    /// </returns>
    protected virtual Boolean AttachedToPersistedHierarchy(TEntity entity)
    {
      // Either a saved parent or a saved root container is enough for the child to count as
      // attached.
      return entity != null && entity.Parent != null && (entity.Parent.Id != null || (entity.RootContainer != null && entity.RootContainer.Id != null));
    }
  }
}
