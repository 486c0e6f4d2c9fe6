using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of DocumentGroupSummary objects
    /// </summary>
    [CollectionDataContract(Name = Constants.DataContract.DocumentGroupSummaryCollection, Namespace = Constants.Namespaces.NamespaceAgilityServicesV1)]
    public class DocumentGroupSummaryCollection : BaseCollection<DocumentGroupSummary, Server.Core.Model.Capture.DocumentGroupSummary>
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
