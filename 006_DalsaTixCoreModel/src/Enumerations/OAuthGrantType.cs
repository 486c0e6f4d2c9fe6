/*
 * Data-contract list of OAuth grant types, serialized by member name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OAuthGrantType
    {
        [EnumMember]
        AuthorizationCode,
        [EnumMember]
        ClientCredentials,
        [EnumMember]
        ResourceOwnerPassword,
        /// <summary>
        /// Pinned to 6, so Basic becomes 7, values 3 to 5 have no member, and ResourceOwnerPassword
        /// stays 2.
        /// </summary>
        [EnumMember]
        ResourceOwnerPasswordCredentialsForClientAuthentication = 6,
        [EnumMember]
        Basic,
    }
}
