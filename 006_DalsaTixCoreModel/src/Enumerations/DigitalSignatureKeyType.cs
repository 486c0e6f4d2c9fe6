namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the key type (RSA(Rivest-Shamir-Adleman) or DSA(Digital Signature Algorithm by NIST ( National Institute of Standards and Technology) or ECDsa 64-bit only(Elliptic curve digital signature))
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DigitalSignatureKeyType
    {
        /// <summary>
        /// Denotes key type as RSA(Rivest-Shamir-Adleman)
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Rsa,

        /// <summary>
        /// Denotes key type as DSA(Digital Signature Algorithm by NIST ( National Institute of Standards and Technology)
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Dsa,

        /// <summary>
        /// Denotes key type as ECDsa 64-bit only(Elliptic curve digital signature)
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        [System.Runtime.Serialization.EnumMember]
        ECDsa
    }
}
