using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// DocumentIdentity class
    /// </summary>
    [DataContract]
    public class DocumentIdentity
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DocumentIdentity()
        {
            // Initialize sets nothing, so DocumentId and FolderId stay null until they are
            // assigned or read from the payload.
            Initialize();
        }

        /// <summary>
        /// Id of the Document
        /// </summary>
        [DataMember]
        public String DocumentId { get; set; }

        /// <summary>
        /// Id of the Folder to which this document belongs
        /// </summary>
        [DataMember]
        public String FolderId { get; set; }

        /// <summary>
        /// ToString method
        /// </summary>
        /// <returns>Description of the document identity</returns>
        public override String ToString()
        {
            // A null id formats as empty text. For example, DocumentId "D1" with a null FolderId
            // gives "DocumentId:D1, FolderId:". The invariant culture keeps the text the same on
            // every machine.
            return String.Format(CultureInfo.InvariantCulture, "DocumentId:{0}, FolderId:{1}", DocumentId, FolderId);
        }

        /// <summary>
        /// Deserialization callback used to initialize the new version of the document identity
        /// </summary>
        /// <param name="context">Deserialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This gives the deserialized instance the same starting state as the constructor.
            // Currently that is all-null ids.
            Initialize();
        }

        /// <summary>
        /// Initializes the object fields
        /// </summary>
        private void Initialize()
        {
        }
    }
}
