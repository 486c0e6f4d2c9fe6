using System;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// Performient serialization models
    /// </summary>
    [Flags]
    internal enum SerializationScenario
    {
        /// <summary>
        /// Used for document objects (loaded with GetDocumentById()).
        /// </summary>
        Document = 0x1,

        /// <summary>
        /// Used for object loaded with method GetFolderById().
        /// </summary>
        FolderStructure = 0x2,

        /// <summary>
        /// Used for folder hierarchy objects (GetFolderByIdFromRoot()). 
        /// </summary>
        FolderHierarchy = 0x4,

        /// <summary>
        /// All models.
        /// </summary>
        All = ~0,
    }

    /// <summary>
    /// Performance support serialization attribute
    /// </summary>
    internal interface IObjectTypeAttribute
    {
        /// <summary>
        /// Gets the performance support serialization model
        /// </summary>
        SerializationScenario Models { get; }
    }
}
