namespace DalsaTix.Core.Model.Licensing
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Deployment License Settings
    /// </summary>
    [DataContract]
    public class DeploymentLicenseSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentLicenseSettings"/> class.
        /// </summary>
        public DeploymentLicenseSettings()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the deployment type.
        /// </summary>
        [DataMember]
        public string DeploymentType { get; set; }

        /// <summary>
        /// Gets or sets the license settings.
        /// </summary>
        [DataMember]
        public LicenseSettings LicenseSettings { get; set; }

        private void Initialize()
        {
            // Replaced as a whole when the payload carries LicenseSettings.
            this.LicenseSettings = new LicenseSettings();
        }

        /// <summary>
        /// called during deserializing
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, because the constructor is skipped on
            // deserialization. A payload without LicenseSettings keeps this default instead of
            // null.
            this.Initialize();
        }
    }
}
