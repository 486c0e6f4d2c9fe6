namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    using Domain;

    /// <summary>
    /// Represents the type of set with dirty checking for the page extension entities
    /// </summary>
    internal class PageExtensionsDirtyCheckingSetType
        : GenericDirtyCheckingSetType<PageExtensionEntity>
    {
    }
}
