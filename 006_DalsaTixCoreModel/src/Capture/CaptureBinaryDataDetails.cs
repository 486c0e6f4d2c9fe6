/*
 * Message contract that streams binary content in the body while the session, MIME type and group
 * identifiers travel as headers. Each instance owns its stream and releases it through Dispose.
 */
using System.IO;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Capture
{
    [MessageContract]
    public class CaptureBinaryDataDetails : System.IDisposable
    {
        public CaptureBinaryDataDetails()
        {
            Initialize();
        }
        [MessageHeader]
        public string SessionId { get; set; }

        /// <summary>
        /// Kept as the only body member so the content can be streamed; every other value goes in a
        /// header.
        /// </summary>
        [MessageBodyMember]
        public Stream Data { get; set; }

        [MessageHeader]
        public string MimeType { get; set; }

        [MessageHeader]
        public string BinaryGroupId { get; set; }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The bulk of the clean-up code is implemented in Dispose(bool)
            if (disposing)
            {
                if (Data != null)
                {
                    Data.Dispose();
                    // Clearing the reference makes a second Dispose call do nothing.
                    Data = null;
                }
            }
        }

        private void Initialize()
        {

        }
    }
}
