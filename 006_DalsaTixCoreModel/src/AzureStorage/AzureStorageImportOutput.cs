using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.AzureStorage
{
    /// <summary>
    /// Represents Azure storage import output object.
    /// </summary>
    [DataContract]
    public class AzureStorageImportOutput
    {
        /// <summary>
        /// Creates and initializes an instance of the <see cref="AzureStorageImportOutput"/> class.
        /// </summary>
        public AzureStorageImportOutput()
        {
            // Initialize sets nothing, so a new instance has a null FolderId, a null FailedBlobs
            // and a false SuccessIndicator.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the folder id to use for azure import.
        /// </summary>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the indicator if the import is success.
        /// </summary>
        [DataMember]
        public bool SuccessIndicator { get; set; }

        /// <summary>
        /// Gets or sets the collection of failed blobs.
        /// </summary>
        [DataMember]
        public FailedBlobCollection FailedBlobs { get; set; }

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// The readonly initializer method.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Defaults added to Initialize also reach instances that DataContractSerializer
            // creates without calling the constructor.
            Initialize();
        }
    }
}
