namespace DalsaTix.Core.Model.Tenants
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Provides access to Tenant Database Server Object
    /// </summary>
    [DataContract]
    public class TenantDBServer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TenantDBServer" /> class.
        /// </summary>
        public TenantDBServer()
        {
            // Default construction gives a non-null TenantServerIdentity. The class has no
            // OnDeserializing hook, so a deserialized instance whose payload lacks that member
            // keeps it null.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TenantDBServer" /> class.
        /// </summary>
        /// <param name="tenantDBServer">The tenantDBServer object used to populate the instance.</param>
        public TenantDBServer(TenantDBServer tenantDBServer)
        {
            // Initialize is not called here, so a null source leaves TenantServerIdentity null and
            // every other member at null or zero.
            if (tenantDBServer != null)
            {
                this.TenantServerIdentity = new TenantDBServerIdentity();
                // When the source's TenantServerIdentity is non-null, Id and Name go into a new
                // identity object instead of sharing the source's.
                if (tenantDBServer.TenantServerIdentity != null)
                {
                    this.TenantServerIdentity.Id = tenantDBServer.TenantServerIdentity.Id;
                    this.TenantServerIdentity.Name = tenantDBServer.TenantServerIdentity.Name;
                }
                this.AzureDBServer = tenantDBServer.AzureDBServer;
                this.DBCreator = tenantDBServer.DBCreator;
                // Strings are immutable, so sharing the credential strings with the source has the
                // same effect as copying them.
                this.DBCreatorPassword = tenantDBServer.DBCreatorPassword;
                this.LoginCreator = tenantDBServer.LoginCreator;
                this.LoginCreatorPassword = tenantDBServer.LoginCreatorPassword;
                this.DatabaseServerType = tenantDBServer.DatabaseServerType;
                // Every data member of this class is copied.
                this.NoOfTenants = tenantDBServer.NoOfTenants;
            }
        }

        /// <summary>
        /// Gets or sets the tenant server identity.
        /// </summary>
        /// <value>
        /// The tenant database server identity.
        /// </value>
        [DataMember]
        public TenantDBServerIdentity TenantServerIdentity
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the name of the azure database server.
        /// </summary>
        /// <value>
        /// The name of the azure database server.
        /// </value>
        [DataMember]
        public string AzureDBServer
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the database creator.
        /// </summary>
        /// <value>
        /// The database creator.
        /// </value>
        [DataMember]
        public string DBCreator
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the database creator password.
        /// </summary>
        /// <value>
        /// The database creator password.
        /// </value>
        [DataMember]
        public string DBCreatorPassword
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the login creator.
        /// </summary>
        /// <value>
        /// The login creator.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "Login")]
        public string LoginCreator
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the login creator password.
        /// </summary>
        /// <value>
        /// The login creator password.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "Login")]
        public string LoginCreatorPassword
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the no of tenants.
        /// </summary>
        /// <value>
        /// The no of tenants.
        /// </value>
        [DataMember]
        public short NoOfTenants
        {
            // Because the type is short, the count is limited to 32767.
            get; set;
        }

        /// <summary>
        /// Gets or sets the database server type.
        /// </summary>
        /// <value>
        /// The database server type.
        /// </value>
        [DataMember]
        public DatabaseServerType DatabaseServerType
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the data.
        /// </summary>
        private void Initialize()
        {
            this.TenantServerIdentity = new TenantDBServerIdentity();
        }
    }
}
