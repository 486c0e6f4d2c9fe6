namespace DalsaTix.Core.Model.Monitor
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// Document Overdue Summary Class
    /// </summary>
    [DataContract]
    public class JobDocumentTypeOverdueSummary
    {
        /// <summary>
        /// Gets or sets the Job identity.
        /// </summary>
        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Gets or sets the Exception Process Identity.
        /// </summary>
        [DataMember]
        public ProcessIdentity ExceptionProcess { get; set; }

        /// <summary>
        /// Gets or sets the owner process Identity.
        /// </summary>
        [DataMember]
        public ProcessIdentity OwnerProcess { get; set; }

        /// <summary>
        /// Gets or sets the document type.
        /// </summary>
        [DataMember]
        public DocumentTypeIdentity DocumentType { get; set; }
	
        /// <summary>
        /// Gets or sets the document due duration (hours).
        /// </summary>
        [DataMember]
        public int DocumentDueDuration { get; set; }
	
    }
}
