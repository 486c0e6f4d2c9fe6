using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Output of initializing a new job, giving the batch, document and folder ids as strings.
    /// Initialize sets nothing, so each id is null until the payload or a caller provides it.
    /// </summary>
    [DataContract]
    public class DordalixInitializeCreateNewJobOutputs
    {
        public DordalixInitializeCreateNewJobOutputs()
        {
            Initialize();
        }

        [DataMember]
        public string BatchId { get; set; }

        [DataMember]
        public string DocumentId { get; set; }

        [DataMember]
        public string FolderId { get; set; }

        #region Initialization

        private void Initialize()
        {

        }

        /// <summary>
        /// Needed because the serializer bypasses the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
