namespace Galtarix.CEBPM.DataLayer.Domain
{
    using System;
    using Galtarix.CEBPM.DataLayer.Caching;
    using NHibernate.Proxy;

    /// <summary>
    /// Base of every entity persisted by NHibernate: an identifier and identity-based equality.
    /// </summary>
    /// <typeparam name="TId">Identifier type.</typeparam>
    public abstract class Entity<TId>
    {
        /// <summary>
        /// Gets the entity identifier; the default value means the entity is not persisted yet.
        /// </summary>
        [ObjectTypeMember]
        public virtual TId Id { get; protected internal set; }

        /// <summary>
        /// Gets the identifier as a string, or null when it is not assigned.
        /// </summary>
        public virtual string GetIdAsString()
        {
            return Equals(Id, default(TId)) ? null : Id.ToString();
        }

        /// <summary>
        /// Clears the identifier so a new one is generated on save.
        /// </summary>
        public virtual void ResetId()
        {
            Id = default(TId);
        }

        /// <summary>
        /// Drops the milliseconds of a time, which the database does not keep.
        /// </summary>
        protected static DateTime TruncateMilliseconds(DateTime value)
        {
            return new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond, value.Kind);
        }

        /// <summary>
        /// Copies the state kept in memory only (not persisted) from another instance of the entity.
        /// </summary>
        /// <param name="source">The instance to copy from.</param>
        protected internal virtual void CopyMemoryState(Entity<TId> source)
        {
        }

        public override bool Equals(object obj)
        {
            var other = obj as Entity<TId>;
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Transient entities are equal only to themselves; persisted ones by type and id.
            if (Equals(Id, default(TId)) || Equals(other.Id, default(TId)))
            {
                return false;
            }

            return NHibernateProxyHelper.GetClassWithoutInitializingProxy(this) == NHibernateProxyHelper.GetClassWithoutInitializingProxy(other)
                   && Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            // Transient entities hash by reference, so a hash set keeps them apart until saved.
            return Equals(Id, default(TId)) ? base.GetHashCode() : Id.GetHashCode();
        }
    }
}
