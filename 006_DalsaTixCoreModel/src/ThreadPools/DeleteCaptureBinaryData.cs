using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.ThreadPools
{
    /// <summary>
    /// <see cref="DeleteCaptureBinaryData"/> class
    /// </summary>
    [DataContract]
    public class DeleteCaptureBinaryData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteCaptureBinaryData"/> class.
        /// </summary>
        public DeleteCaptureBinaryData()
        {
        }

        /// <summary>
        /// Gets or sets the pending binaries chunck
        /// </summary>
        [DataMember]
        public PendingDeleteBinaryChunk PendingBinaries { get; set; }
    }
}
