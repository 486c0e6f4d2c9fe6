using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.LinkedServers
{
    #region LinkedServerSettings

    /// <summary>
    /// Settings in a linked server.
    /// </summary>
    [DataContract()]
    public class LinkedServerSettings
    {
        #region Members

        private bool authenticateAgainstWindows;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public LinkedServerSettings()
        {
            Initialize();
        }
     
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the current server credentials required to do authenticated actions locally.
        /// </summary>
        [DataMember()]
        public UserCredentials CurrentServerCredentials { get; set; }

        /// <summary>
        /// Gets or sets the target server credentials need to do authenticated actions on target server.
        /// </summary>
        [DataMember()]
        public UserCredentials TargetServerCredentials { get; set; }

        /// <summary>
        /// Gets or sets the client certificate settings required to do authenticated actions locally.
        /// </summary>
        [DataMember()]
        public CertificateSettings CurrentServerClientCertificate { get; set; }

        /// <summary>
        /// Gets or sets the type of credentials used on the current server. It is UserCredentials
        /// unless changed.
        /// </summary>
        [DataMember()]
        public CredentialType CurrentServerCredentialType { get; set; }

        /// <summary>
        /// Gets or sets the client certificate settings required to do authenticated actions on target server.
        /// </summary>
        [DataMember()]
        public CertificateSettings TargetServerClientCertificate { get; set; }

        /// <summary>
        /// Gets or sets the type of credentials used on the target server.
        /// </summary>
        [DataMember()]
        public CredentialType TargetServerCredentialType { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "this is ok")]
        /// <summary>
        /// Gets or sets the server's url.
        /// </summary>
        [DataMember()]
        public string CurrentUrl { get; set; }

        /// <summary>
        /// Gets or sets whether the current server is one-way or two-way.
        /// </summary>
        [DataMember()]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Oneway", Justification = "this is ok")]
        public bool OneWay { get; set; }

        /// <summary>
        /// Gets or sets whether both credential sets authenticate against Windows. Setting it also
        /// writes the flag into each credentials object.
        /// </summary>
        [DataMember()]
        public bool AuthenticateAgainstWindows 
        {
            get { return this.authenticateAgainstWindows; }
            set 
            {
                this.authenticateAgainstWindows = value;
                // The flag goes only into the credentials objects assigned at this moment, and
                // null ones are skipped. A credentials object assigned later keeps its own flag,
                // so set this after replacing either credentials object when both must agree.
                if(CurrentServerCredentials != null)
                {
                    CurrentServerCredentials.AuthenticateAgainstWindows = value;
                }
                if(TargetServerCredentials != null)
                {
                    TargetServerCredentials.AuthenticateAgainstWindows = value;
                }
            }
        } 

        /// <summary>
        /// Gets or sets whether the current server is loading external credentials
        /// </summary>
        [DataMember()]
        public bool CurrentServerCredentialsExternalStorage { get; set; }

        /// <summary>
        /// Gets or sets whether the target server is loading external credentials
        /// </summary>
        [DataMember()]
        public bool TargetServerCredentialsExternalStorage { get; set; }

        /// <summary>
        /// Gets or sets list of variables to be used to retrieve current server secret Name(s)
        /// </summary>
        [DataMember()]
        public JobVariableSummaryCollection CurrentServerCredentialsSecretNameVars { get; set; }

        /// <summary>
        /// Gets or sets list of variables to be used to retrieve target server secret Name(s)
        /// </summary>
        [DataMember()]
        public JobVariableSummaryCollection TargetServerCredentialsSecretNameVars { get; set; }

        #endregion

        #region Helpers
        /// <summary>
        /// Initializes this object.
        /// </summary>
        private void Initialize()
        {
            // Both credential sets start non-null so the AuthenticateAgainstWindows setter always
            // has objects to write into.
            CurrentServerCredentials = new UserCredentials();
            TargetServerCredentials = new UserCredentials();

            CurrentServerClientCertificate = new CertificateSettings();
            TargetServerClientCertificate = new CertificateSettings();

            TargetServerCredentialType = CredentialType.UserCredentials;
            CurrentServerCredentialType = CredentialType.UserCredentials;

            CurrentServerCredentialsSecretNameVars = new JobVariableSummaryCollection();
            TargetServerCredentialsSecretNameVars = new JobVariableSummaryCollection();
        }


        /// <summary>
        /// DataContractSerializer does not run the constructor, so this callback rebuilds the
        /// defaults before any member is read. Values in the payload then overwrite them. Members
        /// missing from the payload keep empty credentials, certificates and secret-name
        /// collections and the UserCredentials type instead of null.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
    #endregion
}
