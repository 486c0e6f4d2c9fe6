namespace DalsaTix.Core.Model.CaptureSolutions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// This provides AzureBlobStorageImportSettings data contract.
    /// </summary>
    [DataContract]
    public class AzureBlobStorageImportSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AzureBlobStorageImportSettings"/> class.
        /// </summary>
        public AzureBlobStorageImportSettings()
        {
            // Every string starts empty rather than null and both flags start false, so a freshly
            // built instance has no null members.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets MessageConnectorPoolId.
        /// </summary>
        [DataMember]
        public string MessageConnectorPoolId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets StorageAccountName.
        /// </summary>
        [DataMember]
        public string StorageAccountName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets StorageAccountAccessKey.
        /// </summary>
        [DataMember]
        public string StorageAccountAccessKey
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets BlobContainerUrl.
        /// </summary>
        [DataMember]
        [SuppressMessage("Design", "CA1056:URI-like properties should not be strings", Justification = "String is preferred in this case")]
        public string BlobContainerUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets Enabled.
        /// </summary>
        [DataMember]
        public bool Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ImportConnectionId.
        /// </summary>
        [DataMember]
        public string ImportConnectionId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets ImportSourceId.
        /// </summary>
        [DataMember]
        public string ImportSourceId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets AccessKeyChanged.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public bool AccessKeyChanged
        {
            // This flag and EnabledChanged travel in data contract messages but are left out of
            // XmlSerializer output. A copy stored as XML therefore always reads back with both
            // flags false.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets EnabledChanged.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public bool EnabledChanged
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the class.
        /// </summary>
        private void Initialize()
        {
            this.MessageConnectorPoolId = string.Empty;
            this.StorageAccountName = string.Empty;
            this.StorageAccountAccessKey = string.Empty;
            this.BlobContainerUrl = string.Empty;
            this.Enabled = false;
            this.ImportConnectionId = string.Empty;
            this.ImportSourceId = string.Empty;
            this.AccessKeyChanged = false;
            this.EnabledChanged = false;
        }

        /// <summary>
        /// OnDeserializing method.
        /// </summary>
        /// <param name="context">StreamingContext context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run the constructor, so this hook resets every
            // member before the payload is read. Members missing from the payload keep these
            // defaults instead of ending up null.
            this.Initialize();
        }
    }
}
