using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Capture {
	/// <summary>
	/// The associated document type details 
	/// </summary>
	[DataContract]
	public class AssociatedDocumentType {

		/// <summary>
		/// Constructor.
		/// </summary>
		public AssociatedDocumentType() {
			// Both identities start as separate empty objects, never null, unless a message
			// explicitly sends null for them.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the document document group.
		/// </summary>
		[DataMember]
		public DocumentGroupIdentity DocumentGroupIdentity { get; set;}

		/// <summary>
		/// Gets or sets the current document type.
		/// </summary>
		[DataMember]
		public DocumentTypeIdentity DocumentTypeIdentity { get; set;}


		/// <summary>
		/// Initializes instance variables to their default values.
		/// </summary>
		private void Initialize() {
			// Each instance gets its own identity objects, so changing one association's identity
			// cannot alter another's.
			this.DocumentGroupIdentity = new DocumentGroupIdentity();
			this.DocumentTypeIdentity = new DocumentTypeIdentity();
		}

		/// <summary>
		/// Called by the WCF runtime to deserialize our object.  We need this because DataContractSerializer
		/// does not call the default constructor.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context) {
			// Runs before members are read, so identities missing from the message remain empty
			// objects.
			Initialize();
		}
	}
}
