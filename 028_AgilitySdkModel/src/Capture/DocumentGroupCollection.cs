using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a collection of DocumentGroup objects.
    /// </summary>
    [CollectionDataContract(Name = "DocumentGroupCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroupCollection : BaseCollection<DocumentGroup, DalsaTix.Core.Model.Capture.DocumentGroup>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DocumentGroupCollection() : base()
        {
        }
    }
}
