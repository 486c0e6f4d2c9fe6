/*
 * Groups an OAuth client's authentication settings: method, provider, assertion settings,
 * certificates and access-control choices. Initialize runs from the constructor and also from
 * OnDeserializing, because the data contract serializer bypasses constructors. Either way, the
 * nested AssertionSettings and Certificates start as new objects rather than null.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.OAuthServer
{
    [DataContract()]
    public class OAuthClientSettings
    {
        #region OAuthClientSettings

        public OAuthClientSettings()
        {
            Initialize();
        }

        private void Initialize()
        {
            AuthenticationMethodType = OAuthClientAuthenticationMethodType.ClientSecret;
            ProviderType = OAuthClientProviderType.Internal;
            AssertionSettings = new OAuthClientAssertionSettings();
            Certificates = new OAuthClientCertificateSettingsCollection();
        }

        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember()]
        public OAuthClientAuthenticationMethodType AuthenticationMethodType { get; set; }

        [DataMember()]
        public OAuthClientProviderType ProviderType { get; set; }

        [DataMember()]
        public OAuthClientAssertionSettings AssertionSettings { get; set; }

        /// <summary>
        /// Initialize does not set this, so it stays null until assigned. AccessControlType
        /// likewise keeps its enum's zero value, and IsExternalProviderActive stays false.
        /// </summary>
        [DataMember()]
        public ProcessIdentity AccessControlProcess { get; set; }

        [DataMember()]
        public OAuthClientAccessControlType AccessControlType { get; set; }

        [DataMember()]
        public bool IsExternalProviderActive { get; set; }

        [DataMember()]
        public OAuthClientCertificateSettingsCollection Certificates { get; set; }

        #endregion
    }
}
