using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Context
{
    /// <summary>
    /// An internal-use structure that encapsulates parameters overloading folder loading logic.
    /// Used internally by the WorkFolder class.
    /// </summary>
    internal struct FolderLoadOptions
    {
        public FolderLoadFlags LoadOptions { get; set; }
        public DocumentLoadFlags DocumentLoadOptions { get; set; }
        public bool RequiresLock { get; set; }
        /// <summary>
        /// Restricts attached document loading to the collection of documents with specified identifiers. 
        /// If this property is empty or null, no filter by the document identifier is performed and the requested
        /// document type and document state flags are used in order to select the documents to include in the parent folder.
        /// </summary>
        public ICollection<string> DocIds { get; set; }
        /// <summary>
        /// All members take their default values: no flags, no lock, and DocIds null, which means
        /// no document id filter.
        /// </summary>
        public static readonly FolderLoadOptions Default = new FolderLoadOptions();
    }
}
