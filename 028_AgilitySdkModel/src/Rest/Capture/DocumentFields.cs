using System.Runtime.Serialization;
namespace Agility.Sdk.Model.Rest.Capture
{
    /// <summary>
    /// Definition of a document's unique details.
    /// </summary>
    [DataContract(Name = "DocumentFields", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentFields
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public DocumentFields()
        {
            // Only DocumentId gets a default; ReturnedDocumentFields stays null unless it is set.
            this.DocumentId = string.Empty;
        }

        /// <summary>
        /// Gets or sets the document's identifier
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>
        /// gets or sets the documents returned fields
        /// </summary>
        [DataMember]
        public RuntimeFieldCollection ReturnedDocumentFields { get; set; }
    }
}
