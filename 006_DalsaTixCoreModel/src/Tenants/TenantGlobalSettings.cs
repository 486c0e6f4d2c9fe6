namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Server;

    /// <summary>
    /// Gets and sets the Global Settings for Tenant
    /// </summary>
    [DataContract]
    public class TenantGlobalSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TenantGlobalSettings"/> class.
        /// </summary>
        public TenantGlobalSettings()
        {
            // Initialize sets nothing, so all four members are null until they are assigned or
            // supplied in the payload.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the tenant.
        /// </summary>
        /// <value>
        /// The tenant.
        /// </value>
        [DataMember]
        public Tenant Tenant
        {
            // Not defaulted anywhere in this class, so callers must allow for null.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the server settings.
        /// </summary>
        /// <value>
        /// The server settings.
        /// </value>
        [DataMember]
        public ServerSettings ServerSettings
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the machine details.
        /// </summary>
        /// <value>
        /// The machine details.
        /// </value>
        [DataMember]
        public Machine MachineDetails
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets tenant history settings.
        /// </summary>
        /// <value>
        /// The tenant history settings.
        /// </value>
        [DataMember]
        public TenantHistorySettings TenantHistorySettings
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the default data.
        /// </summary>
        private void Initialize()
        {
            // Currently THIS LIST IS EMPTY
        }

        /// <summary>
        /// Executed during deserialization of the object to properly initialize the object
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Any default placed in Initialize applies both on construction and on
            // deserialization, since the serializer skips the constructor.
            this.Initialize();
        }
    }
}
