using System;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// The document type specification.
    /// </summary>
    public interface IDocumentType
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
        /// Gets the document name template
        /// </summary>
        string NameTemplate { get; }
    }
}
