using System.Runtime.Serialization;

namespace Agility.Sdk.Model.DocumentSet
{
	/// <summary>
	/// A document added to the document set of a job.
	/// </summary>
	[DataContract(Name = "DocumentSetDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentSetDocument : IExtensibleDataObject
	{
		/// <summary>
		/// Identifier of the document in its store
		/// </summary>
		[DataMember(Name = "DocumentId", IsRequired = false, Order = 0)]
		public string DocumentId { get; set; }

		/// <summary>
		/// Address of the document
		/// </summary>
		[DataMember(Name = "Url", IsRequired = false, Order = 1)]
		public string Url { get; set; }

		/// <summary>
		/// The document's place in the document set
		/// </summary>
		[DataMember(Name = "DocumentSetDocumentIdentity", IsRequired = false, Order = 2)]
		public DocumentSetDocumentIdentity DocumentSetDocumentIdentity { get; set; }

		/// <summary>
		/// Field values of the document
		/// </summary>
		[DataMember(Name = "Fields", IsRequired = false, Order = 3)]
		public DocumentSetDocumentFieldCollection Fields { get; set; }

		/// <summary>
		/// Preserves unknown members from other contract versions across round trips.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Identifies a document instance of a document set and its document type.
	/// </summary>
	[DataContract(Name = "DocumentSetDocumentIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentSetDocumentIdentity : IExtensibleDataObject
	{
		/// <summary>
		/// Identifier of the document instance
		/// </summary>
		[DataMember(Name = "InstanceId", IsRequired = false, Order = 0)]
		public string InstanceId { get; set; }

		/// <summary>
		/// The document type of the document
		/// </summary>
		[DataMember(Name = "DocumentSetDocumentTypeIdentity", IsRequired = false, Order = 1)]
		public DocumentSetDocumentTypeIdentity DocumentSetDocumentTypeIdentity { get; set; }

		/// <summary>
		/// Preserves unknown members from other contract versions across round trips.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
