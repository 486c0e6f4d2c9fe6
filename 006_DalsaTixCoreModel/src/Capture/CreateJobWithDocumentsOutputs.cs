using DalsaTix.Core.Model.Jobs;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Outputs of the createJobWithDocuments method
    /// </summary>
    [DataContract]
    public class CreateJobWithDocumentsOutputs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CreateJobWithDocumentsOutputs()
        {
            // The outputs start with an empty job identity and empty ids, not nulls.
            Initialize();
        }

        /// <summary>
        /// The identity of the job
        /// </summary>
        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// The identity of the document
        /// </summary>
        [DataMember]
        public String DocumentId { get; set; }

        /// <summary>
        /// The identity of the folder
        /// </summary>
        [DataMember]
        public String FolderId { get; set; }

        /// <summary>
        /// Initializes the object fields
        /// </summary>
        private void Initialize()
        {
            // JobIdentity is non-null after construction or deserialization unless the payload
            // explicitly carries a null for it.
            JobIdentity = new JobIdentity();
            DocumentId = string.Empty;
            FolderId = string.Empty;
        }

        /// <summary>
        /// Deserialization callback used to initialize the new version of the outputs
        /// </summary>
        /// <param name="context">Deserialization context</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, because the serializer skips the constructor.
            Initialize();
        }
    }
}
