using System.Runtime.Serialization;

using DalsaTix.Core.Model.Integration;

namespace DalsaTix.Core.Model.AzureStorage
{
    /// <summary>
    /// Represents list of properties for azure storage import
    /// </summary>
    [DataContract]
    public class AzureStorageImportSettings
    {
        /// <summary>
        /// Create a new instance of Azure storage settings.
        /// </summary>
        public AzureStorageImportSettings()
        {
            // Both this constructor and deserialization set their defaults through Initialize.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the integration site identity.
        /// </summary>
        [DataMember]
        public IntegrationSiteIdentity IntegrationSiteIdentity { get; set; }

        /// <summary>
        /// Gets or sets the azure container name.
        /// </summary>
        [DataMember]
        public string ContainerName { get; set; }

        /// <summary>
        /// Gets or sets the suspend job indicator if the import is failed.
        /// </summary>
        [DataMember]
        public bool SuspendJob { get; set; }

        /// <summary>
        /// Gets or sets the folder id for import.
        /// </summary>
        [DataMember]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the Azure Import Batch Tag Filters.
        /// </summary>
        [DataMember]
        public BlobIndexTagFiltersCollection BlobIndexTagFilters { get; set; }

        /// <summary>
        /// Initializes all properties.
        /// </summary>
        private void Initialize()
        {
            // Only the site identity is created. BlobIndexTagFilters stays null unless supplied,
            // and SuspendJob defaults to false.
            IntegrationSiteIdentity = new IntegrationSiteIdentity();
        }

        /// <summary>
        /// The readonly initializer method.
        /// </summary>
        /// <param name="context">StreamingContext</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before DataContractSerializer reads members, so a payload without
            // IntegrationSiteIdentity still gives a non-null instance.
            Initialize();
        }
    }
}
