namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the digital signature algorithm
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DigitalSignatureAlgorithm
    {
        /// <summary>
        /// Denotes that uses RSA(Rivest-Shamir-Adleman) and SHA-256 (Secure Hash Algorithm) signature algorithm
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RsaSha256,

        /// <summary>
        /// Denotes that uses RSA(Rivest-Shamir-Adleman) and SHA-1 (Secure Hash Algorithm) signature algorithm
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RsaSha1,

        /// <summary>
        /// Denotes that uses RSA(Rivest-Shamir-Adleman) and SHA-384 (Secure Hash Algorithm) signature algorithm
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RsaSha384,

        /// <summary>
        /// Denotes that uses RSA(Rivest-Shamir-Adleman) and SHA-512 (Secure Hash Algorithm) signature algorithm
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RsaSha512,

        /// <summary>
        /// Denotes that uses DSA(Digital Signature Algorithm) and SHA-1 (Secure Hash Algorithm) signature algorithm
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DsaSha1,

        /// <summary>
        /// Denotes that uses DSA(Digital Signature Algorithm) and SHA-256 (Secure Hash Algorithm) signature algorithm
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DsaSha256,

        /// <summary>
        /// Denotes that uses ECDsa(Elliptic curve digital signature) and SHA-1 (Secure Hash Algorithm) signature algorithm
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ECDsaSha1,

        /// <summary>
        /// Denotes that uses ECDsa(Elliptic curve digital signature) and SHA-256 (Secure Hash Algorithm) signature algorithm
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ECDsaSha256,

        /// <summary>
        /// Denotes that uses ECDsa(Elliptic curve digital signature) and SHA-384 (Secure Hash Algorithm) signature algorithm
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ECDsaSha384,

        /// <summary>
        /// Denotes that uses ECDsa(Elliptic curve digital signature) and SHA-512 (Secure Hash Algorithm) signature algorithm
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ECDsaSha512
    }
}
