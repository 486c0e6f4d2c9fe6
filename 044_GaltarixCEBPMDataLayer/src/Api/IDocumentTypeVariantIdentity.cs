using System;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Identity (Id and Version) of a document type variant 
    /// </summary>
    public interface IDocumentTypeVariantIdentity
    {
        /// <summary>
        /// Gets Id
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets Version
        /// </summary>
        double Version { get; }
    }
}
