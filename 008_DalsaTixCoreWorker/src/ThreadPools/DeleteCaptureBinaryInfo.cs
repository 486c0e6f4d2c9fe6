using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Worker.ThreadPools
{
    /// <summary>
    /// Data transfer object as parameter in MevDex ServiceRequest dynamic parameters to DeleteBinaryChunks worker thread.
    /// </summary>
    [DataContract]
    public class DeleteCaptureBinaryInfo
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DeleteCaptureBinaryInfo()
        { }
        #region Public Properties
        /// <summary>
        /// Gets or sets the task.
        /// </summary>
        /// <value>The worker task.</value>
        [DataMember]
        public WorkerTask WorkerTask { get; set; }
        
        /// <summary>        
        /// Gets or sets the pending binary chunks to delete.
        /// </summary>
        /// <value>The pending binaries.</value>
        [DataMember]
        public PendingDeleteBinaryChunk PendingBinaries { get; set; }
        #endregion
    }
}
