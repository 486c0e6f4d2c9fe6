using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture {
	/// <summary>
	/// Options for creating document as a file, such as file location, name and type.
	/// </summary>
	[DataContract]
	public class DocumentAsFileOptions {

		/// <summary>
		/// Constructor
		/// </summary>
		public DocumentAsFileOptions() {
			// Construction and deserialization both go through Initialize, so a new instance and
			// one read from a message start from the same null values.
			Initialize();
		}

		/// <summary>
		/// DataMember Attribute for File Location
		/// </summary>
		[DataMember]
		public string FileLocation {get; set;}

		/// <summary>
		/// DataMember Attribute for File Name
		/// </summary>
		[DataMember]
		public string FileName { get; set;}

		/// <summary>
		/// DataMember Attribute for File Type
		/// </summary>
		[DataMember]
		public string FileType { get; set;}

		/// <summary>
		/// Initializes instance variables to their default values.
		/// </summary>
		private void Initialize() {
			// All three members start null, and any that a caller never sets stay null, so
			// consumers must check for null.
			this.FileLocation = null;
			this.FileName = null;
            this.FileType = null;
		}

		/// <summary>
		/// Called by the WCF runtime to deserialize our object.  We need this because DataContractSerializer
		/// does not call the default constructor.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context) {
			// Runs before member values are read, so fields present in the message overwrite these
			// nulls.
			Initialize();
		}
	}
}
