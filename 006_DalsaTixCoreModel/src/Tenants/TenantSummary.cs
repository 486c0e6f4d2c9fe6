namespace DalsaTix.Core.Model.Tenants
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Creates object model for Get all tenant service operation
    /// </summary>
    [DataContract]
    public class TenantSummary
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TenantSummary" /> class.
        /// </summary>
        public TenantSummary()
        {
            // Construction and deserialization both go through Initialize, so they share the same
            // defaults.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>
        /// The identity.
        /// </value>
        [DataMember]
        public TenantIdentity Identity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [DataMember]
        public TenantStatuses TenantStatuses
        {
            // Not set in Initialize, so it is null unless it is assigned or present in the
            // payload.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the database server identity.
        /// </summary>
        /// <value>
        /// The database server identity.
        /// </value>
        [DataMember]
        public TenantDBServerIdentity TenantDBServerIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the data center.
        /// </summary>
        /// <value>
        /// The data center.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
        public DataCenterIdentity TenantDataCenterIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the storage account.
        /// </summary>
        /// <value>
        /// The storage account.
        /// </value>
        [DataMember]
        public StorageAccountIdentity TenantStorageAccountIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dev environment exists.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the dev environment exists; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsDevEnvironmentExist
        {
            // No default is set, so false means no dev environment is reported.
            get;
            set;
        }

        /// <summary>
        /// Initializes the default data.
        /// </summary>
        private void Initialize()
        {
            // The three nested identities are always non-null, so callers can read their members
            // directly. TenantStatuses is not part of this set.
            this.Identity = new TenantIdentity();
            this.TenantDBServerIdentity = new TenantDBServerIdentity();
            this.TenantDataCenterIdentity = new DataCenterIdentity();
            this.TenantStorageAccountIdentity = new StorageAccountIdentity();
        }

        /// <summary>
        /// Called while it is On Deserializing the data.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer does not call the constructor, so this gives omitted members the same
            // defaults.
            Initialize();
        }
    }
}
