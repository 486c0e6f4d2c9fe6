namespace DalsaTix.Core.Model.Integration.RagAI
{
    using System.Runtime.Serialization;
    using System.IO;

    /// <summary>
    /// Rag source document
    /// </summary>    
    [DataContract]
    public class RagSourceDocumentData
    {
        /// <summary>
        /// Gets or sets the document id
        /// </summary>
        [DataMember]
        public string DocumentId { set; get; }


        /// <summary>
        /// Gets or sets the document name
        /// </summary>
        [DataMember]
        public string DocumentName { get; set; }


        /// <summary>
        /// Gets or sets the document stream
        /// </summary>
        [DataMember]
        public Stream DocumentStream { get; set; }


        /// <summary>
        /// Gets or sets the document mime type
        /// </summary>
        [DataMember]
        public string DocumentMimeType { get; set; }

        /// <summary>
        /// Gets or sets the document document type id
        /// </summary>
        [DataMember]
        public string DocumentTypeId { get; set; }
    }
}
