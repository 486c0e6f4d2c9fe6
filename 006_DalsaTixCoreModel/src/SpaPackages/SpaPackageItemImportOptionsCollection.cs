using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Encapsulates a collection of SpaPackageImportOptions class.
    /// </summary>
    [CollectionDataContract]
    public class SpaPackageItemImportOptionsCollection<TClass> : List<SpaPackageItemImportOptions<TClass>>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SpaPackageItemImportOptionsCollection() { }
    }
}
