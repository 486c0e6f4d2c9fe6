/*
 * Base for link entities that wrap an owned entity and expose that entity's owner as their own
 * Owner.
 */
using System;
using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.CEBPM.DataLayer.Domain
{
	public abstract class IntermediateEntity<TOwner, TEntity> : Entity<Guid?>
		where TOwner : Entity<Guid?>
		where TEntity : Entity<Guid?>, IOwnedEntity<TOwner>
	{
		protected IntermediateEntity()
		{
		}

		[ObjectTypeMember]
		public virtual TEntity Entity { get; set; }

		public virtual TOwner Owner
		{
			get
			{
				if (Entity == null)
				{
					return default(TOwner);
				}
				return Entity.Owner;
			}
			// While Entity is null, setting Owner is ignored and getting it returns null.
			set
			{
				if (Entity != null)
				{
					Entity.Owner = value;
				}
			}
		}
	}
}
