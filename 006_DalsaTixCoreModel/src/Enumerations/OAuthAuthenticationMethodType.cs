/*
 * Data-contract list of OAuth authentication methods, serialized by member name and numbered
 * implicitly from SecretInPostBody as 0.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OAuthAuthenticationMethodType
    {
        [EnumMember]
        SecretInPostBody,
        [EnumMember]
        SecretUsingBasicAuthentication,
        [EnumMember]
        SharedSecretKeyJWT,
        [EnumMember]
        PrivateKeyJWT,
        [EnumMember]
        Custom,
        /// <summary>
        /// Process is pinned to 9, leaving 5 to 8 without a member, so Default takes 10.
        /// </summary>
        [EnumMember]
        Process = 9,
        [EnumMember]
        Default,
    }
}
