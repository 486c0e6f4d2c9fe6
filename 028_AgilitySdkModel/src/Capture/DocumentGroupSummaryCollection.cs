using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of DocumentGroupSummary objects
    /// </summary>
    [CollectionDataContract(Name = "DocumentGroupSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroupSummaryCollection : BaseCollection<DocumentGroupSummary, DalsaTix.Core.Model.Capture.DocumentGroupSummary>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DocumentGroupSummaryCollection() 
            : base()
        {
        }
    }
}
