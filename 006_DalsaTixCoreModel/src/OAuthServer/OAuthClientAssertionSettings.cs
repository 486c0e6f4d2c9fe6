/*
 * Holds the settings used to check a client assertion: the expected issuer, subject and audience,
 * how the signature is verified, and the key material (certificates, a JSON Web Key Set or a
 * shared secret). The constructor and the OnDeserializing hook share Initialize. As a result, both
 * a new object and a data-contract-deserialized one start with shared-secret verification,
 * certificate public keys and an empty certificate list.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.OAuthServer
{
    [DataContract()]
    public class OAuthClientAssertionSettings
    {
        #region OAuthClientAssertionSettings

        public OAuthClientAssertionSettings()
        {
            Initialize();
        }

        private void Initialize()
        {
            SignatureVerificationMethodType = AssertionSignatureMethodType.SharedSecret;
            PublicKeyType = AssertionPublicKeyType.CertificatePublicKey;
            Certificates = new StringCollection();
        }

        /// <summary>
        /// DataContractSerializer skips constructors, so this hook restores the defaults before
        /// members are read; members absent from the payload keep them.
        /// </summary>
        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember]
        public string Issuer { get; set; }

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Audience { get; set; }

        [DataMember]
        public AssertionSignatureMethodType SignatureVerificationMethodType { get; set; }

        [DataMember]
        public AssertionPublicKeyType PublicKeyType { get; set; }

        [DataMember]
        public StringCollection Certificates { get; set; }

        [DataMember]
        public string JSONWebKeySet { get; set; }

        [DataMember]
        public string SharedSecret { get; set; }

        /// <summary>
        /// The data contract serializer includes this flag, but XmlSerializer leaves it out.
        /// </summary>
        [DataMember()]
        [XmlIgnore]
        public bool SharedSecretChanged { get; set; }

        [DataMember]
        public string SharedSecretSecret { get; set; }

        /// <summary>
        /// True only when SharedSecretSecret is neither null nor empty.
        /// </summary>
        public bool UseExternalSharedSecret => !string.IsNullOrEmpty(this.SharedSecretSecret);
        #endregion
    }
}
