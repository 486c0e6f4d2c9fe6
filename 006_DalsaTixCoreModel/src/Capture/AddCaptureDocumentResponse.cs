/*
 * Carries a document id and its bytes back as message headers. Both construction and the
 * deserialization callback reset the id to an empty string and the data to null before any
 * received values are applied.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [MessageContract]
    public class AddCaptureDocumentResponse
    {
        public AddCaptureDocumentResponse()
        {
            Initialize();
        }

        [MessageHeader]
        public string DocumentId { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [MessageHeader]
        public byte[] Data { get; set; }

        private void Initialize()
        {
            DocumentId = string.Empty;
            Data = null;
        }
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
