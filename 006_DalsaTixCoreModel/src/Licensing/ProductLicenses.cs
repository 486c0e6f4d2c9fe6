namespace DalsaTix.Core.Model.Licensing
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Product Licenses
    /// </summary>
    /// <exclude />
    [DataContract]
    public class ProductLicenses
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductLicenses"/> class.
        /// </summary>
        public ProductLicenses()
        {
            // Every collection and the settings object start as new instances, never null.
            this.Initialize();
        }
        
        /// <summary>
        /// Gets or sets the system licenses.
        /// </summary>
        [DataMember]
        public SystemLicenseCollection SystemLicenseCollection { get; set; }

        /// <summary>
        /// Gets or sets the station licenses.
        /// </summary>
        [DataMember]
        public StationLicenseCollection StationLicenseCollection { get; set; }

        /// <summary>
        /// Gets or sets the volume licenses.
        /// </summary>
        [DataMember]
        public VolumeLicenseCollection VolumeLicenseCollection { get; set; }

        /// <summary>
        /// Gets or sets the license details.
        /// </summary>
        [DataMember]
        public ProductLicenseSettings LicenseDetails { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is system session id].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is system session id]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsSystemSessionId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is limited user system session id].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is limited user system session id]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsLimitedUserSystemSessionId { get; set; }

        /// <summary>
        /// Initializes the license collections and details.
        /// </summary>
        private void Initialize()
        {
            // Only the reference members are set here. The two session flags stay false unless the
            // payload or a caller sets them.
            this.SystemLicenseCollection = new SystemLicenseCollection();
            this.StationLicenseCollection = new StationLicenseCollection();
            this.VolumeLicenseCollection = new VolumeLicenseCollection();
            this.LicenseDetails = new ProductLicenseSettings();
        }

        /// <summary>
        /// called during deserializing
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer bypasses the constructor, so without this call any collection or
            // LicenseDetails missing from the payload would stay null. It runs before members are
            // assigned, so values present in the payload overwrite these defaults.
            this.Initialize();
        }
    }
}
