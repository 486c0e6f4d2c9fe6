using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Capture {
	/// <summary>
	/// Folder type association
	/// </summary>
	[DataContract]
	public class AssociatedFolderType {

		/// <summary>
		/// Constructor.
		/// </summary>
		public AssociatedFolderType() {
			// The root and the folder identity start as separate empty objects, so neither is null
			// on a new instance.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the root document folder type
		/// </summary>
		[DataMember]
		public FolderTypeIdentity RootFolderTypeIdentity { get; set; }

		/// <summary>
		/// Gets or sets the document folder type
		/// </summary>
		[DataMember]
		public FolderTypeIdentity FolderTypeIdentity { get; set; }


		/// <summary>
		/// Initializes instance variables to their default values.
		/// </summary>
		private void Initialize() {
			// Separate objects keep root and folder identities independent, so changing one never
			// changes the other.
			this.RootFolderTypeIdentity = new FolderTypeIdentity();
			this.FolderTypeIdentity = new FolderTypeIdentity();
		}

		/// <summary>
		/// Called by the WCF runtime to deserialize our object.  We need this because DataContractSerializer
		/// does not call the default constructor.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context) {
			// Identities missing from the message remain empty objects rather than null.
			Initialize();
		}
	}
}
