/*
 * Groups the configurable behaviour of an authentication provider: claim mappings and rules,
 * logoff and relying-party values, SAML signing, binding and context type, alternative response
 * certificates, relay-state and group-refresh flags, and response decryption. Initialize creates
 * non-null nested objects and sets the SAML defaults. It runs from the constructor and again
 * before deserialization, so a payload that omits a member gets these defaults rather than the
 * type's zero value.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Authentication
{
    [DataContract]
    public class AuthenticationProviderSettings
    {
        #region === [ Constructors/Destructors ] =========================================
        public AuthenticationProviderSettings()
        {
            Initialize();
        }
        #endregion

        #region === [ Publics / Protected/ Private ] =========================================

        [DataMember]
        public UserClaimMappings UserClaimMappings { get; set; }

        [DataMember]
        public UserClaimRules UserClaimRules { get; set; }

        [DataMember]
        public bool LogOffProvider { get; set; }

        /// <summary>
        /// IsRequired = false lets payloads without RelyingParty deserialize; the value then stays
        /// null because Initialize does not set it.
        /// </summary>
        [DataMember(IsRequired = false)]
        [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        public string RelyingParty { get; set; }

        [DataMember]
        public SignatureSettings SamlRequestSignatureSettings { get; set; }

        [DataMember]
        public SAMLBindingType BindingType { get; set; }

        /// <summary>
        /// AuthenticationProvider.CertificatesToBeUsedForResponseValidation reads this list and
        /// drops its null or empty entries.
        /// </summary>
        [DataMember]
        public StringCollection AlternativeResponseCertificates { get; set; }

        [DataMember]
        public SAMLAuthContextType AuthenticationContextType { get; set; }

        [DataMember]
        public bool UseRelayStateOnly { get; set; }

        [DataMember]
        public bool RefreshGroupMembershipOnLogon { get; set; }

        [DataMember]
        public ResponseDecryption ResponseDecryption { get; set; }

        private void Initialize()
        {
            this.UserClaimMappings = new UserClaimMappings();
            this.UserClaimRules = new UserClaimRules();
            SamlRequestSignatureSettings = new SignatureSettings();
            // These lines run before members are read, so a payload without BindingType ends up
            // HttpRedirect, and one without AuthenticationContextType ends up
            // PasswordProtectedTransport.
            BindingType = SAMLBindingType.HttpRedirect;
            AlternativeResponseCertificates = new StringCollection();
            AuthenticationContextType = SAMLAuthContextType.PasswordProtectedTransport;
            RefreshGroupMembershipOnLogon = false;
            this.ResponseDecryption = new ResponseDecryption();
        }

        

        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {

        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        
        #endregion
    }
}
