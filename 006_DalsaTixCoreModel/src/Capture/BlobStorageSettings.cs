using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

#pragma warning disable SA1649 // Disable the file name rule because the file has multiple classes

namespace DalsaTix.Core.Model.Capture
{
    #region type: BlobStorageSettings

    /// <summary>
    /// Defines persistence storage settings.
    /// </summary>
    [DataContract]
    public class BlobStorageSettings
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BlobStorageSettings"/> class.
        /// </summary>
        public BlobStorageSettings()
        {
            // Only the nested settings and the file group get defaults. Id stays null and
            // StorageType stays at the enum's zero value.
            this.Initialize();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the object identifier.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the storage type.
        /// </summary>
        [DataMember]
        public BlobStorageType StorageType { get; set; }

        /// <summary>
        /// Gets or sets the Azure settings.
        /// </summary>
        [DataMember]
        public AzureBlobStorageSettings AzureSettings { get; set; }

        /// <summary>
        /// Gets or sets the Amazon settings.
        /// </summary>
        [DataMember]
        public AmazonBlobStorageSettings AmazonSettings { get; set; }

        /// <summary>
        /// Gets or sets the File Stream settings.
        /// </summary>
        [DataMember]
        public SqlServerFileStreamSettings FileStreamStorageSettings { get; set; }

        /// <summary>
        /// Gets or sets the training sets file group.
        /// </summary>
        [DataMember]
        public string TrainingSetsFileGroup { get; set; }
        #endregion

        #region fields
        /// <summary>
        /// Specifies a number of properties or variables and initializes their values when objects are created.
        /// </summary>
        private void Initialize()
        {
            // All three provider settings are always created, whichever StorageType is chosen.
            // Readers can then reach their members without a null check. An explicit nil in a
            // message can still replace them with null.
            this.AzureSettings = new AzureBlobStorageSettings();
            this.AmazonSettings = new AmazonBlobStorageSettings();
            this.FileStreamStorageSettings = new SqlServerFileStreamSettings();
            // An empty string, not null, marks an unset file group.
            this.TrainingSetsFileGroup = string.Empty;
        }

        #endregion

        #region event handlers
        /// <summary>
        /// Restores data when the instance is deserialized.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors. This hook recreates the nested objects
            // before members are read, so settings absent from the message are not null.
            this.Initialize();
        }
        #endregion
    }
    #endregion
}

#pragma warning restore SA1649 // Enable rule again
