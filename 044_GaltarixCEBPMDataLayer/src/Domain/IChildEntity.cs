using System;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Common interface for entities that represent child entities.
    /// </summary>
    public interface IChildEntity<out TParent, out TRoot> where TParent : Entity<Guid?> where TRoot : Entity<Guid?>
    {
        /// <summary>
        /// entity owner
        /// </summary>
        TParent Parent { get; }

        /// <summary>
        /// Gets the root container of entity.
        /// </summary>
        TRoot RootContainer { get; }

        /// <summary>
        /// Gets the index of entity into collection
        /// </summary>
        int Index { get; }
    }
}
