namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Used in upgrade tenant API.
    /// </summary>
    [DataContract]
    public class TenantUpgradeDetails
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TenantUpgradeDetails" /> class.
        /// </summary>
        public TenantUpgradeDetails()
        {
            // Shares Initialize with OnDeserializing, so both paths start with a non-null
            // collection and an empty ProductVersion.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the <see cref="TenantUpgradeDataCollection" /> with tenant individual data
        /// plus any common data that can be used to apply to data received with the tenant individual data.
        /// </summary>
        [DataMember]
        public TenantUpgradeDataCollection TenantUpgradeDataCollection
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the the upgrade script option (<see cref="UpgradeScriptOption" />.
        /// </summary>
        [DataMember]
        public UpgradeScriptOption UpgradeScriptOption
        {
            // Not set in Initialize, so it starts at the enum's zero value unless it is assigned
            // or supplied.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the product version to be used for logging in build upgrader for analysis.
        /// </summary>
        [DataMember]
        public string ProductVersion
        {
            get;
            set;
        }
        
        /// <summary>
        /// Initializes the instance of the <see cref="TenantUpgradeDetails" /> class.
        /// </summary>
        private void Initialize()
        {
            this.TenantUpgradeDataCollection = new TenantUpgradeDataCollection();
            this.ProductVersion = string.Empty;
        }

        /// <summary>
        /// Used for initializing on deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read from the payload, so members the payload omits keep
            // these defaults.
            Initialize();
        }
    }
}
