using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration.RagAI;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    /// <summary>
    /// Document Chunk Class.
    /// </summary>
    [DataContract]
    public class AIRagDocumentChunk
    {
        /// <summary>
        /// Gets or sets the UniqueId.
        /// </summary>
        [DataMember]
        public string UniqueId { get; set; }

        /// <summary>
        /// Gets or sets the CaseId.
        /// </summary>
        [DataMember]
        public string CaseId { get; set; }

        /// <summary>
        /// Gets or sets the CaseRef.
        /// </summary>
        [DataMember]
        public string CaseRef { get; set; }

        /// <summary>
        /// Gets or sets the JobId.
        /// </summary>
        [DataMember]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets the DocumentId.
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the DocumentName.
        /// </summary>
        [DataMember]
        public string DocumentName { get; set; }

        /// <summary>
        /// Gets or sets the Coordinates.
        /// </summary>
        [DataMember]
        public DocumentChunkCoordinates Coordinates { get; set; }

        /// <summary>
        /// Gets or sets the DocumentReference.
        /// </summary>
        [DataMember]
        public string DocumentReference { get; set; }

        /// <summary>
        /// Gets or sets the ReferenceId.
        /// </summary>
        [DataMember]
        public string ReferenceId { get; set; }

        /// <summary>
        /// Populates the DocumentReference property based on the Coordinates property.
        /// </summary>
        public void PopulateDocumentReferenceFromCoordinates()
        {
            // Throws when Coordinates is null, because the DocumentReference constructor validates
            // it.
            DocumentReference referenceData = new DocumentReference(this.Coordinates);

            // The document id is not part of the coordinates, so it is copied from the chunk after
            // construction.
            referenceData.documentId = this.DocumentId;

            // The reference is kept as a JSON string built from the lowercase member names of
            // DocumentReference; renaming those properties changes the stored format. This
            // overwrites any existing DocumentReference value.
            this.DocumentReference = JsonConvert.SerializeObject(referenceData);
        }

    }
}
