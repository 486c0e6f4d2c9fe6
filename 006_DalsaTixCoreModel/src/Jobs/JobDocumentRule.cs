namespace DalsaTix.Core.Model.Jobs {
    #region Namespaces

    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.DocumentContainer;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Targets;

    #endregion

    [DataContract]
    public class JobDocumentRule {

		public JobDocumentRule() {
			Initialize();
		}

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public DocumentTypeIdentity DocumentType { get; set; }

        /// <summary>
        /// Stays DateTime.MinValue when neither a caller nor the payload sets it.
        /// </summary>
        [DataMember]
        public DateTime DateRequired { get; set; }

        [DataMember]
        public bool Adhoc { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public JobDocumentRuleStatus Status { get; set; }
        
        [DataMember]
        public string Comment { get; set; }

        /// <summary>
        /// User-defined data associated with the document.
        /// </summary>
        [DataMember]
        public DocumentProcessRuleData RuleData { get; set; }
        
        [DataMember]
        public bool RestrictedDocument { get; set; }

        /// <summary>
        /// The process set for document upload.
        /// </summary>
        [DataMember]
        public ProcessIdentity DocumentUploadProcess { get; set; }

        /// <summary>
        /// The task and process to execute when the document is past due.
        /// </summary>
        [DataMember]
        public ProcessIdentity DocumentDueProcess { get; set; }

        /// <summary>
        /// The interval to wait before executing the document due process.
        /// </summary>
        [DataMember]
        public Duration DocumentDueProcessInterval { get; set; }

        /// <summary>
        /// DocumentDueProcessInterval is the one reference-bearing member not set here, so its
        /// value comes only from a caller or payload.
        /// </summary>
        private void Initialize() {
			DocumentType = new DocumentTypeIdentity();
			RuleData = new DocumentProcessRuleData();            
            DocumentUploadProcess = new ProcessIdentity();
            DocumentDueProcess = new ProcessIdentity();
        }

        #region Serialization

        /// <summary>
        /// Runs before member data is read, so members absent from the payload keep the defaults
        /// from Initialize.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context) {
			Initialize();
		}

        #endregion
    }
}
