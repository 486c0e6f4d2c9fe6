using System;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;

namespace DalsaTix.Core.Model.Capture {

	/// <summary>
	/// Message contract for a document.
	/// </summary>
	[MessageContract]
	public class DocumentDetails : IDisposable {

		/// <summary>
		/// Constructor
		/// </summary>
		public DocumentDetails() {
			// Initialize sets nothing, so every header and the body stream stay null until
			// assigned.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the session id.
		/// </summary>
		[MessageHeader]
		public string SessionId { get; set; }


		/// <summary>
		/// Gets or sets the document data.
		/// </summary>
		[MessageBodyMember]
		public Stream DocumentDataStream { get; set;}

		/// <summary>
		/// Gets or sets the folderId.
		/// </summary>
		[MessageHeader]
		public string FolderId { get; set;}

		/// <summary>
		/// Gets or sets the document mime type.
		/// </summary>
		[MessageHeader]
		public string MimeType { get; set;}

		/// <summary>
		/// Gets or sets the language(s) that should be used for document recognition process.
		/// </summary>
		[MessageHeader]
		public string RecognitionLanguage { get; set;}

		/// <summary>
		/// Gets or sets the classification group id that document should be classified against.
		/// </summary>
		[MessageHeader]
		public string ClassificationGroupId { get; set;}

		/// <summary>
		/// Gets or sets the filename.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "Filename")]
		[MessageHeader]
		public string Filename { get; set;}

		/// <summary>
		/// Gets or sets the recognition provider to use.
		/// </summary>
		[MessageHeader]
		public string RecognitionProvider { get; set;}

	
		/// <summary>
		/// Dispose this instance.
		/// </summary>
		public void Dispose() {
			// Cleanup happens in Dispose(true). Suppressing finalization has no other effect,
			// because this class declares no finalizer.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Frees managed and unmanaged resources used by this instance.
		/// </summary>
		/// <param name="disposing">Indicates whether to free unmanaged resources of the current instance only or both unmanaged and managed resources of the current instance.</param>
		protected virtual void Dispose(bool disposing) {
			// Only the managed path touches the stream. With disposing false the method does
			// nothing, because other managed objects may already have been finalized.
			if (disposing) {
				if (DocumentDataStream != null) {
					// The stream is closed and the reference cleared, so a second Dispose finds
					// null and does nothing. Whoever disposes this instance also closes the body
					// stream it holds.
					DocumentDataStream.Close();
					DocumentDataStream = null;
				}
			}
		}

		/// <summary>
		/// Initializes instance variables to their default values.
		/// </summary>
		private void Initialize() {}

		/// <summary>
		/// Called by the WCF runtime to deserialize our object.  We need this because DataContractSerializer
		/// does not call the default constructor.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context) {
			// Runs before members are read. Since Initialize sets nothing, all members keep their
			// runtime defaults until the message fills them.
			Initialize();
		}
	}
}
