namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The <see cref="OAuthIdpPublicKey"/>
    /// </summary>
    /// <remarks>New flags should always be added to the end of the list to ensure compatibility with WCF serialization</remarks>
    [DataContract]
    public enum AssertionPublicKeyType
    {
        /// <summary>
        /// The certificate containing the public key
        /// </summary>
        [EnumMember] CertificatePublicKey,

        /// <summary>
        /// The JSON web key (JWK)
        /// </summary>
        [EnumMember] JSONWebKey,
    }
}
