/*
 * Data-contract enum of two client authentication choices, ClientSecret (0) and ClientAssertion
 * (1), serialized by member name.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OAuthClientAuthenticationMethodType
    {
        [EnumMember]
        ClientSecret,
        [EnumMember]
        ClientAssertion,
    }
}
