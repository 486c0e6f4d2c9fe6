namespace DalsaTix.Core.Model.Tenants
{
    using System;
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// <para>Provides access to TenantAction Details</para>
    /// </summary>
    [DataContract]
    public class TenantAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TenantAction"/> class.
        /// </summary>
        public TenantAction()
        {
            // Defaults are applied here and again in OnDeserializing, because the data contract
            // serializer creates instances without running this constructor.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the tenant code.
        /// </summary>
        [DataMember]
        public TenantIdentity TenantIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of the action.
        ///  Valid Actions are 
        ///  None, Create, Import, Update, Delete
        /// </summary>
        /// <value>
        /// The type of the action.
        /// </value>
        [DataMember]
        public TenantActionType ActionType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the status.
        ///  Valid Status are 
        ///  None,Pending,InProgress,Success,Failure
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [DataMember]
        public TenantActionStatus Status
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        /// <value>
        /// The creation date.
        /// </value>
        [DataMember]
        public DateTime CreationDate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the new tenant.
        /// </summary>
        /// <value>
        /// The new tenant.
        /// </value>
        [DataMember]
        public Tenant NewTenantData
        {
            get;
            set;
        }

        /// <summary>
        /// <para>Gets or sets the existing tenant.</para>
        /// <para>Used when updating or deleting to compare with old tenant.</para>
        /// </summary>
        /// <value>
        /// The existing tenant.
        /// </value>
        [DataMember]
        public Tenant PreviousTenantData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the status message.
        /// </summary>
        /// <value>
        /// The status message.
        /// </value>
        [DataMember]
        public string StatusMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets deployment type.
        /// </summary>
        [DataMember]
        public DeploymentType DeploymentType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the environment.
        /// </summary>
        /// <value>
        /// The name of the environment.
        /// </value>
        [DataMember]
        public string EnvironmentName
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the data by default values.
        /// </summary>
        private void Initialize()
        {
            // Every reference member except EnvironmentName gets an object or an empty string, so
            // callers can read nested values without null checks. EnvironmentName stays null
            // unless it is set or comes in the payload.
            this.TenantIdentity = new TenantIdentity();
            // A new action is a pending create unless the sender says otherwise.
            this.ActionType = TenantActionType.Create;
            this.Status = TenantActionStatus.Pending;
            // new DateTime() is DateTime.MinValue, not the current time, so callers must set
            // CreationDate themselves.
            this.CreationDate = new DateTime();
            this.NewTenantData = new Tenant();
            this.PreviousTenantData = new Tenant();
            this.StatusMessage = string.Empty;
            this.DeploymentType = DeploymentType.Production;
        }

        /// <summary>
        /// Used on deserialization.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before member values are read from the payload, so any member the payload omits
            // keeps the default set by Initialize.
            this.Initialize();
        }
    }
}
