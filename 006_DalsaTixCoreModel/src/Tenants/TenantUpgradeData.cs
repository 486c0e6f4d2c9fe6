namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Used in upgrade tenant API.
    /// </summary>
    [DataContract]
    public class TenantUpgradeData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TenantUpgradeData" /> class.
        /// </summary>
        public TenantUpgradeData()
        {
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TenantUpgradeData"/> class.
        /// </summary>
        /// <param name="tenantUpgradeData">The tenant upgrade data.</param>
        public TenantUpgradeData(TenantUpgradeData tenantUpgradeData)
        {
            // Initialize gives a non-null TenantDBServer, which is replaced when a source is
            // given. With a null source, the instance matches one from the default constructor.
            this.Initialize();

            // A null source is accepted and yields an instance that has only the default
            // TenantDBServer.
            if (tenantUpgradeData != null)
            {
                this.TenantIdentity = new TenantIdentity();
                // The source's TenantIdentity must be non-null. Id and Code are copied into a new
                // identity, so the copy does not share the source's identity object.
                this.TenantIdentity.Id = tenantUpgradeData.TenantIdentity.Id;
                this.TenantIdentity.Code = tenantUpgradeData.TenantIdentity.Code;
                // Copied through the TenantDBServer copy constructor, which needs the source
                // server's TenantServerIdentity to be non-null.
                this.TenantDBServer = new TenantDBServer(tenantUpgradeData.TenantDBServer);
                this.TenantUpgradeOption = tenantUpgradeData.TenantUpgradeOption;
                this.UpgradeScriptOption = tenantUpgradeData.UpgradeScriptOption;
                // These two flags have no DataMember and are dropped by serialization, but copying
                // them here carries them into the new instance.
                this.IsZeroDowntimeUpgrade = tenantUpgradeData.IsZeroDowntimeUpgrade;
                // TenantStatusesBeforeUpgrade and DeploymentName are not copied and stay null in
                // the new instance.
                this.ExecuteCaptureMigration = tenantUpgradeData.ExecuteCaptureMigration;
            }
        }

        /// <summary>
        /// Gets or sets the tenant identity.
        /// </summary>
        [DataMember]
        public TenantIdentity TenantIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tenant database server.
        /// </summary>
        [DataMember]
        public TenantDBServer TenantDBServer
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tenant upgrade option (<see cref="TenantUpgradeOption" />.
        /// </summary>
        [DataMember]
        public TenantUpgradeOption TenantUpgradeOption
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
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the statuses of tenant.
        /// </summary>
        [DataMember]
        public TenantStatuses TenantStatusesBeforeUpgrade
        {
            get;
            set;
        }
    
        /// <summary>
        /// Gets or sets a value signifying if the zero downtime upgrade option is to cloned database.
        /// </summary>
        public bool IsZeroDowntimeUpgrade
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value signifying if the upgrader should run capture migration, used for 6.7.1.
        /// </summary>
        public bool ExecuteCaptureMigration
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets deployment name used for logging in history.
        /// </summary>
        [DataMember]
        
        public string DeploymentName
        {
            get;
            set;
        }
        
        /// <summary>
        /// Initializes the instance of the <see cref="TenantUpgradeData" /> class.
        /// </summary>
        private void Initialize()
        {
            // Only the server gets a default. TenantIdentity, TenantStatusesBeforeUpgrade and
            // DeploymentName stay null until set.
            this.TenantDBServer = new TenantDBServer();
        }

        /// <summary>
        /// Used for initializing on deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
