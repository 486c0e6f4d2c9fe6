using System;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Represents an entity that can be extended with user defined properties.
    /// </summary>
    public interface IExtendedDataEntity
    {
        /// <summary>
        /// Extended properties.
        /// </summary>
        ICollection<ExtensionEntity> Extensions { get; }

        /// <summary>
        /// Gets the collection as objects
        /// </summary>
        object ObjExtensions { get; }

        /// <summary>
        /// Adds user defined property for current entity to repository.
        /// </summary>
        /// <param name="extension">Property for adding.</param>
        void AddExtension(ExtensionEntity extension);

        /// <summary>
        /// Removes user defined property from current entity and repository.
        /// </summary>
        /// <param name="extension">Property for removing.</param>
        void RemoveExtension(ExtensionEntity extension);

        /// <summary>
        /// Retrieves exctension by name
        /// </summary>
        /// <param name="name">extension name</param>
        /// <returns>found extension</returns>
        ExtensionEntity GetExtensionByName(string name);

        /// <summary>
        /// Returns an Entity&lt;Guid?&gt; for the given extension instead of the ExtensionEntity
        /// itself. Callers receive only the base entity type, so they must cast to a concrete type
        /// to use anything beyond what Entity&lt;Guid?&gt; exposes.
        /// </summary>
        Entity<Guid?> GetIntermediateExtensionEntity(ExtensionEntity extension);
    }
}
