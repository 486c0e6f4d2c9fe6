namespace DalsaTix.Core.Model.Jobs {
	#region Namespaces

	using System;
	using System.Runtime.Serialization;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.DocumentContainer;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Processes;

	#endregion

	[DataContract]
	public class JobDocument {

		public JobDocument() {
			Initialize();
		}

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public bool RestrictedDocument { get; set; }

		[DataMember]
		public string DocumentId { get; set; }

		[DataMember]
		public DocumentTypeIdentity DocumentType { get; set; }

		/// <summary>
		/// Stays DateTime.MinValue when neither a caller nor the payload sets it.
		/// </summary>
		[DataMember]
		public DateTime DateRequired { get; set; }

		[DataMember]
		public DateTime DateReceived { get; set; }

		[DataMember]
		public string Source { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public JobDocumentStatus Status { get; set; }

		[DataMember]
		public JobDocumentRuleStatus RuleStatus { get; set; }

		[DataMember]
		public string Comment { get; set; }

		/// <summary>
		/// User-defined data associated with the document.
		/// </summary>
		[DataMember]
		public DocumentProcessRuleData RuleData { get; set; }

		/// <summary>
		/// The process set for document upload.
		/// </summary>
		[DataMember]
		public ProcessIdentity DocumentUploadProcess { get; set; }

		/// <summary>
		/// The identity of this document in the job (its instance).
		/// </summary>
		[DataMember]
		public JobDocumentIdentity JobDocumentIdentity { get; set; }

		[DataMember]
		public DocumentSet.DocumentSetDocTypeFieldCollection Fields { get; set; }

		[DataMember]
		public string Url { get; set; }

		/// <summary>
		/// DocumentType, RuleData, DocumentUploadProcess and JobDocumentIdentity start non-null, though a caller or
		/// payload may still set them to null.
		/// </summary>
		private void Initialize() {
			DocumentType = new DocumentTypeIdentity();
			RuleData = new DocumentProcessRuleData();
			DocumentUploadProcess = new ProcessIdentity();
			JobDocumentIdentity = new JobDocumentIdentity();
		}

		#region Serialization

		/// <summary>
		/// The data contract serializer does not call the constructor. Resetting defaults here
		/// before data is read means members missing from the payload keep fresh instances.
		/// </summary>
		[OnDeserializing]
		void OnDeserializing(StreamingContext context) {
			Initialize();
		}

		#endregion
	}
}
