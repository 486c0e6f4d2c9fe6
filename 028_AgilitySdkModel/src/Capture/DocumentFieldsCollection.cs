using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Wrapper around a collection of DocumentFields
    /// </summary>
    [CollectionDataContract(
        Name = "DocumentFieldsCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentFieldsCollection : BaseCollection<DocumentFields, DalsaTix.Core.Model.Capture.DocumentFields>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public DocumentFieldsCollection()
        {
        }
    }
}
