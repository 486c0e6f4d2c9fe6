namespace DalsaTix.Core.Model.Jobs {
    #region Namespaces

    using System;
    using System.Globalization;
    using System.Runtime.Serialization;

    #endregion

    [DataContract]
    public class JobDocumentIdentity {
        private string documentId;
        private JobIdentity jobIdentity;

        public JobDocumentIdentity() {
            Initialize();
        }

        [DataMember]
        public string DocumentId {
            get { return documentId; }
            set { documentId = value; }
        }

        [DataMember]
        public JobIdentity JobIdentity {
            get { return jobIdentity; }
            set { jobIdentity = value; }
        }

        /// <summary>
        /// The id of this instance of the document in the job.
        /// </summary>
        [DataMember]
        public string InstanceId { get; set; }

        /// <summary>
        /// The document set document type of this document.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeIdentity DocumentSetDocTypeIdentity { get; set; }

        /// <summary>Returns a string that represents the current object.</summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString() {
            // Convert.ToString returns an empty string for a null JobIdentity, and a null
            // DocumentId also formats as empty, giving "JobIdentity:, DocumentId:".
            return string.Format
                (
                    CultureInfo.InvariantCulture,
                    "JobIdentity:{0}, DocumentId:{1}",
                    Convert.ToString(JobIdentity, CultureInfo.InvariantCulture),
                    DocumentId
                );
        }

        /// <summary>
        /// jobIdentity and the document set type's identity get a default. documentId stays null until it is set.
        /// </summary>
        private void Initialize() {
            jobIdentity = new JobIdentity();
            DocumentSetDocTypeIdentity = new DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeIdentity();
        }

        #region Serialization

        [OnDeserializing]
        void OnDeserializing(StreamingContext context) {
            Initialize();
        }

        #endregion
    }
}
