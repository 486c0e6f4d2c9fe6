namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides access to TenantData object
    /// </summary>
    [DataContract]
    public class TenantData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TenantData" /> class.
        /// </summary>
        public TenantData()
        {
            // Only the two environment collections get defaults. Every string member starts as
            // null, and numbers and flags start at zero or false.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the name of the company.
        /// </summary>
        /// <value>
        /// The name of the company.
        /// </value>
        [DataMember]
        public string CompanyName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the company address.
        /// </summary>
        /// <value>
        /// The company address.
        /// </value>
        [DataMember]
        public string CompanyAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the contact email address.
        /// </summary>
        /// <value>
        /// The contact email address.
        /// </value>
        [DataMember]
        public string EmailAddress
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the contact phone number.
        /// </summary>
        /// <value>
        /// The contact phone number.
        /// </value>
        [DataMember]
        public string PhoneNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the country.
        /// </summary>
        /// <value>
        /// The name of the country.
        /// </value>
        [DataMember]
        public string Country
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the agreed upon subscription price.
        /// </summary>
        /// <value>
        /// The subscription amount.
        /// </value>
        [DataMember]
        public double SubscriptionAmount
        {
            // double is binary floating point, so amounts such as 0.1 are not stored exactly. The
            // value defaults to 0.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets any additional billing or onboarding notes.
        /// </summary>
        /// <value>
        /// The additional notes.
        /// </value>
        [DataMember]
        public string AdditionalNotes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [disallow designer access].
        /// Set to true only if Designer access rights have to be removed for a tenant.
        /// false by default to allow access.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [disallow designer access]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool DisallowDesignerAccess
        {
            // Left at the bool default, so designer access is allowed unless this is set to true.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the dev environments.
        /// </summary>
        /// <value>
        /// The dev environments.
        /// </value>
        [DataMember]
        public TenantDevEnvironmentCollection DevEnvironments
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [disallow dev designer access].
        /// Set to true only if Designer access rights have to be removed for a tenant.
        /// false by default to allow access.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [disallow dev designer access]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool DisallowDevDesignerAccess
        {
            // Same default as DisallowDesignerAccess: false, so dev designer access is allowed.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the additional environments.
        /// Corresponds to FORDER with multiple environments.
        /// </summary>
        /// <value>
        /// The additional environments.
        /// </value>
        [DataMember]
        public TenantEnvironmentCollection AdditionalEnvironments
        {
            get;
            set;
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
            // This and the three credential members below are plain strings with no default, so
            // they stay null until set.
            get;
            set;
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
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the login creator.
        /// </summary>
        /// <value>
        /// The login creator.
        /// </value>
        [DataMember]
        public string LoginCreator
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the login creator password.
        /// </summary>
        /// <value>
        /// The login creator password.
        /// </value>
        [DataMember]
        public string LoginCreatorPassword
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable concurrent system tasks].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable concurrent system tasks]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool EnableConcurrentSystemTasks
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the maximum direct ingest threads.
        /// </summary>
        [DataMember]
        public short MaximumDirectIngestThreads
        {
            // Not initialized, so it defaults to 0. Because the type is short, it is capped at
            // 32767.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the number of employees.
        /// </summary>
        /// <value>
        /// The number of employees.
        /// </value>
        [DataMember]
        public string NumberOfEmployees
        {
            // Held as a string, so values are not parsed or range-checked here.
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets if it is from Self Portal application
        /// </summary>
        [DataMember]
        public bool IsFromSelfServicePortal
        {
            // Defaults to false unless the sender sets it.
            get;
            set;
        }
        
        /// <summary>
        /// Initialize the initial values for the data member.
        /// </summary>
        private void Initialize()
        {
            // Both collections are non-null after construction and after deserialization, so
            // callers can enumerate them without null checks. When the payload carries these
            // members, its values replace these.
            this.DevEnvironments = new TenantDevEnvironmentCollection();
            this.AdditionalEnvironments = new TenantEnvironmentCollection();
        }

        /// <summary>
        /// Used when it is in the process of deserialization
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer does not run the constructor. Without this, a payload lacking these
            // collections would leave them null.
            this.Initialize();
        }
    }
}
