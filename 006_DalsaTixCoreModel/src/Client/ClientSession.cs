/*
 * Gathers what a client receives for its session: session, user settings, personas, modules,
 * categories, server identity and a set of deployment and account flags, serialized as a data
 * contract. Initialize runs from both the constructor and the deserialization hook. It fills the
 * collections and nested objects with empty instances and reads two flags from configuration.
 */
namespace DalsaTix.Core.Model.Client
{
    #region namespaces

    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Users;

    #endregion

    [DataContract]

    public class ClientSession
    {
        public ClientSession()
        {
            this.Initialize();
        }

        #region Data Members

        [DataMember]
        public Session Session { get; set; }

        [DataMember]
        public UserSettings UserSettings { get; set; }

        [DataMember]
        public PersonaInfoCollection Personas { get; set; }

        [DataMember]
        public ModuleInfoCollection Modules { get; set; }

        /// <summary>
        /// Initialize does not set Resource, so it stays null unless it is assigned or present in
        /// the payload.
        /// </summary>
        [DataMember]
        public WorkerResource Resource { get; set; }

        [DataMember]
        public CategorySummaryCollection Categories { get; set; }

        [DataMember]
        public bool IsAzure { get; set; }

        [DataMember]
        public ServerIdentity Server { get; set; }

        [DataMember]
        public bool IsIntegrationServer { get; set; }

        [DataMember]
        public bool IsMultitenantDeployment { get; set; }

        [DataMember]
        public bool IsLicenseNotActivated { get; set; }

        [DataMember]
        public string SystemSessionId { get; set; }

        [DataMember]
        public bool UserNameRequired { get; set; }

        [DataMember]
        public bool NameRequired { get; set; }

        [DataMember]
        public bool EmailAddressRequired { get; set; }

        [DataMember]
        public bool RecoveryMode { get; set; }

        [DataMember]
        public bool SecureSession { get; set; }

        [DataMember]
        public string ProfilePictureName { get; set; }

        [DataMember]
        public bool AuthorizeForGIT { get; set; }

        [DataMember]
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "GIT",
            Justification = "OK")]
        public bool IsGITConfigured { get; set; }

        [DataMember]
        public bool SessionIdStoredAsCookie { get; set; }

        #endregion

        private void Initialize()
        {
            this.Session = new Session();
            this.UserSettings = new UserSettings();
            this.Modules = new ModuleInfoCollection();
            this.Personas = new PersonaInfoCollection();
            this.Categories = new CategorySummaryCollection();
            // IsAzure and IsMultitenantDeployment are read from configuration at construction and
            // again before deserialization. If the incoming payload carries these members, its
            // values replace the local ones.
            this.IsAzure = ConfigSettings.IsAzure();
            this.Server = new ServerIdentity();
            this.IsMultitenantDeployment = ApplicationSettings.IsMultitenantDeployment;
        }

        /// <summary>
        /// Runs before any member is read, because the serializer skips the constructor. Without
        /// it, members missing from the payload would be null or false instead of the defaults set
        /// in Initialize.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
