using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Encapsulates a collection of import errors
    /// </summary>
    [CollectionDataContract]
    public class SpaPackageItemImportErrorCollection<TClass> : List<SpaPackageItemImportError<TClass>>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SpaPackageItemImportErrorCollection() { }
    }
}
