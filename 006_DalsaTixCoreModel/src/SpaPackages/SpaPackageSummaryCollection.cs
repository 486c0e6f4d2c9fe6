using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// A collection of SpaPackageSummary class.
    /// </summary>
    [CollectionDataContract]
    public class SpaPackageSummaryCollection : BaseCollection<SpaPackageSummary>
    { 
        /// <summary>
        /// Constructor
        /// </summary>
        public SpaPackageSummaryCollection() : base()
        { }
    }
}
