using System;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// The folder type specification.
    /// </summary>
    public interface IFolderType
    {
        /// <summary>
        /// Gets Id
        /// </summary>
        string Id { get; }
        /// <summary>
        /// Gets Name
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Gets Version
        /// </summary>
        double Version { get; }
        /// <summary>
        /// Gets the naming template to use for the folder when it failed naming
        /// </summary>
        string NameTemplate { get; }
    }
}
