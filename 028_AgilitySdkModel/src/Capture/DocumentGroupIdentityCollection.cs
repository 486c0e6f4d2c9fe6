using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of DocumentGroupIdentity objects
    /// </summary>
    [CollectionDataContract(Name = Constants.DataContract.DocumentGroupIdentityCollection, Namespace = Constants.Namespaces.NamespaceAgilityServicesV1)]
    public class DocumentGroupIdentityCollection : BaseCollection<DocumentGroupIdentity, Server.Core.Model.Capture.DocumentGroupIdentity>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public DocumentGroupIdentityCollection() 
        {
        }
    }
}
