namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Gets or sets the result of tenant upgrade.
    /// </summary>
    [DataContract]
    public class TenantUpgradeResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TenantUpgradeResult"/> class.
        /// </summary>
        public TenantUpgradeResult()
        {
            this.Initialize();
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
        /// Gets or sets the tenant statuses.
        /// </summary>
        [DataMember]
        public TenantStatuses TenantStatuses
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the result of live tenant deployment.
        /// </summary>
        [DataMember]
        public string LiveDeploymentResult
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the result of development tenant deployment.
        /// </summary>
        [DataMember]
        public string DevDeploymentResult
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value indicating whether the upgrade was synchronous or not.
        /// </summary>
        public bool IsSynchronousUpgrade
        {
            // This flag and the three properties below have no DataMember, so they are never
            // serialized. They hold values only within the process that fills them.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the result of the validations. 
        /// </summary>
        public string ValidationResult
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tenant object.
        /// </summary>
        public Tenant Tenant
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tenant's database server.
        /// </summary>
        public TenantDBServer TenantDBServer
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the instance of the <see cref="TenantUpgradeResult" /> class.
        /// </summary>
        private void Initialize()
        {
            // TenantIdentity, TenantStatuses and the three result strings are never null after
            // construction or deserialization. Tenant and TenantDBServer stay null until assigned.
            this.TenantIdentity = new TenantIdentity();
            this.TenantStatuses = new TenantStatuses();
            this.LiveDeploymentResult = string.Empty;
            this.DevDeploymentResult = string.Empty;
            // ValidationResult is not a data member, so on the receiving side it always keeps this
            // empty string.
            this.ValidationResult = string.Empty;
        }

        /// <summary>
        /// Used for initializing on deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Needed because the serializer skips the constructor. Without it, members outside the
            // payload would be null on the receiving side.
            Initialize();
        }
    }
}
