using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of DocumentGroup objects.
    /// </summary>
    [CollectionDataContract(Name = Constants.DataContract.DocumentGroupCollection, Namespace = Constants.Namespaces.NamespaceAgilityServicesV1)]
    public class DocumentGroupCollection : BaseCollection<DocumentGroup, Server.Core.Model.Capture.DocumentGroup>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DocumentGroupCollection() : base()
        {
        }
    }
}
