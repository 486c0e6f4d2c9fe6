namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The <see cref="OAuthIdp"/> assertion signature method
    /// </summary>
    /// <remarks>New flags should always be added to the end of the list to ensure compatibility with WCF serialization</remarks>
    [DataContract]
    public enum AssertionSignatureMethodType
    {
        /// <summary>
        /// The shared secret (symmetric) signature method
        /// </summary>
        [EnumMember] SharedSecret,

        /// <summary>
        /// The public key (asymmetric) signature method
        /// </summary>
        [EnumMember] PublicKey,
    }
}
