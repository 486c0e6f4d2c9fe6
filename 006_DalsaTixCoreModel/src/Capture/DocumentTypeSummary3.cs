using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture {
	/// <summary>
	/// The document type summary represnts a document type with id, name and version.
	/// </summary>
	[DataContract]
	public class DocumentTypeSummary3 {

		/// <summary>
		/// Constructor.
		/// </summary>
		public DocumentTypeSummary3() {
			// The parameterless constructor leaves Identity null. Only ChildDocumentTypes is given
			// a starting value.
			Initialize();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public DocumentTypeSummary3(Galtarix.CEBPM.ThinClient.DocumentServices.DocumentType documentType) {
            // This check comes before documentType's properties are read below.
            ArgumentValidator.ValidateForNotNull("Document Type", documentType);
			Initialize();
			// Only Id, Name and Version are copied. ChildDocumentTypes stays the empty collection
			// from Initialize, because children of the source type are not carried over here.
			this.Identity = new DocumentTypeIdentity {Id = documentType.Id, Name = documentType.Name, Version = documentType.Version};
		}

		/// <summary>
		/// Gets or sets the current document type.
		/// </summary>
		[DataMember]
		public DocumentTypeIdentity Identity { get; set;}

		/// <summary>
		/// Gets or sets the list of child document types.
		/// </summary>
		[DataMember]
		public DocumentTypeSummary3Collection ChildDocumentTypes { get; set;}

		/// <summary>
		/// Initializes instance variables to their default values.
		/// </summary>
		private void Initialize() {
			this.ChildDocumentTypes = new DocumentTypeSummary3Collection();
		}

		/// <summary>
		/// Called by the WCF runtime to deserialize our object.  We need this because DataContractSerializer
		/// does not call the default constructor.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context) {
			// Deserialized instances get an empty child list when the message omits it.
			Initialize();
		}
	}
}
