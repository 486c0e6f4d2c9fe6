namespace DalsaTix.Core.Model.CaptureSolutions
{
    using System.Runtime.Serialization;
    using Enumerations;
    using Integration;

    /// <summary>
    /// This provides ExportAzureBlobSettings data contract.
    /// </summary>
    [DataContract]
    public class ExportAzureBlobSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportAzureBlobSettings"/> class.
        /// </summary>
        public ExportAzureBlobSettings()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets IntegrationSiteIdentity.
        /// </summary>
        [DataMember]
        public IntegrationSiteIdentity IntegrationSiteIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ContainerName
        /// </summary>
        [DataMember]
        public string ContainerName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ExportMode.
        /// </summary>
        [DataMember]
        public AzureStorageExportType ExportMode
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the class.
        /// </summary>
        private void Initialize()
        {
            // The site identity is an empty instance rather than null, and the export mode
            // defaults to Folder.
            this.IntegrationSiteIdentity = new IntegrationSiteIdentity();
            this.ContainerName = string.Empty;
            this.ExportMode = AzureStorageExportType.Folder;
        }

        /// <summary>
        /// OnDeserializing method.
        /// </summary>
        /// <param name="context">StreamingContext context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read because the serializer skips the constructor. Members
            // absent from the payload keep the defaults above.
            this.Initialize();
        }
    }
}
