using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Class for extension.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Extension: {Name}")]
    [ObjectType]
    public class ExtensionEntity : Entity<System.Nullable<System.Guid>>, IOwnedEntity<RepositoryObjectEntity>, IOwnedEntity<PageEntity>
    {
        #region Properties
        /// <summary>
        /// Gets or sets extension owner.
        /// </summary>
        public virtual RepositoryObjectEntity Owner { get; set; }

        /// <summary>
        ///  Gets or sets extension owner for entity that is directly connected to page.
        /// </summary>
        PageEntity IOwnedEntity<PageEntity>.Owner { get; set; }
        #endregion

        #region Poperties to be mapped to database
        [ObjectTypeMember]
        public virtual BinaryEntity BinaryData { get; set; }

        [ObjectTypeMember]
        public virtual string Name { get; set; }

        [ObjectTypeMember]
        public virtual string Text { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        /// true if this instance is deleted; otherwise, false.
        /// </value>
        public virtual bool IsDeleted { get; set; }
        #endregion

        #region Methods
        protected internal virtual void DetachBinary(Implementation.RepositoryContext context)
        {
            if (BinaryData != null)
            {
                // The owner is the repository object when set, otherwise the page owner behind the
                // explicit interface, so page-level extensions detach against their page.
                context.DetachBinary(BinaryData, Owner == null ? (this as IOwnedEntity<PageEntity>).Owner : Owner);
            }
        }
        #endregion
    }
}
