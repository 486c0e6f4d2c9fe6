using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of DocumentGroupIdentity objects
    /// </summary>
    [CollectionDataContract(Name = "DocumentGroupIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroupIdentityCollection : BaseCollection<DocumentGroupIdentity, DalsaTix.Core.Model.Capture.DocumentGroupIdentity>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public DocumentGroupIdentityCollection() 
        {
        }
    }
}
