namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Common interface for repository objects with identity column.
    /// </summary>
    public interface ITypeIdentity
    {
        /// <summary>
        /// Gets real unique id of typed item in database.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets name of type in repository
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets version of type in repository
        /// </summary>
        double Version { get; }

        /// <summary>
        /// Gets or sets template for document name of documents of this type.
        /// </summary>
        string NameTemplate { get; set; }
    }
}
