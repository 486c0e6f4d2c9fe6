namespace Galtarix.CEBPM.DataLayer.Implementation
{
    using System;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Domain;
    using Galtarix.CEBPM.DataLayer.Properties;

    /// <summary>
    /// Links stored binary data to the repository object that holds it, the same way an extension
    /// takes its binary: only orphan data may be linked, and the data it replaces becomes an orphan.
    /// </summary>
    internal static class BinaryAttachment
    {
        /// <summary>
        /// Replaces the binary of an owner.
        /// </summary>
        /// <param name="current">The binary held now, or null.</param>
        /// <param name="data">The new binary, or null to drop the current one.</param>
        /// <param name="context">The context of the owner.</param>
        /// <param name="owner">The owner entity.</param>
        /// <returns>The entity of the binary the owner holds from now on.</returns>
        public static BinaryEntity Replace(BinaryEntity current, IBinaryData data, RepositoryContext context, IChildEntity<Entity<Guid?>, FolderEntity> owner)
        {
            if (context == null)
            {
                throw new ArgumentException(Resources.ContextShouldntBeNull, "context");
            }

            BinaryEntity entity = null;
            if (data != null)
            {
                var binary = data as BinaryData;
                if (binary == null)
                {
                    throw new ArgumentException(Resources.ArgumentTypeNotExpected, "data");
                }

                entity = binary.Entity;
                if (ReferenceEquals(entity, current))
                {
                    return current;
                }

                if (!binary.IsOrphan)
                {
                    throw new ArgumentException(Resources.AssociatingNotOrphanBinary, "data");
                }

                // Data uploaded through another session is moved into the owner's session.
                if (!context.Repository.InMemory)
                {
                    if (!ReferenceEquals(context.Session, entity.Context.Session))
                    {
                        entity.Context.Session.Dispose();
                    }

                    context.Session.Put(entity);
                }

                entity.Context = context;
                entity.IsOrphan = false;
                context.AttachBinary(entity, owner);
            }

            if (current != null)
            {
                context.DetachBinary(current, owner as Entity<Guid?>);
            }

            return entity;
        }
    }
}
