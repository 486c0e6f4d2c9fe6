using System.Runtime.Serialization;
using Agility.Sdk.Model;

namespace Agility.Sdk.Model.CaptureDesign
{
    /// <summary>
    /// object model for Basic document type collection.
    /// </summary>
    [CollectionDataContract(Name = "BasicDocumentTypeCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BasicDocumentTypeCollection : BaseCollection<BasicDocumentType, DalsaTix.Core.Model.CaptureDesign.BasicDocumentType>
    {
        /// <summary>
        /// Initializes a new instance of BasicDocumentTypeCollection class.
        /// </summary>
        public BasicDocumentTypeCollection()
        {
        }
    }
}
