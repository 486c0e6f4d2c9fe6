/*
 * Authentication modes for AI search; explicit values 0 to 2 keep stored numbers stable.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    public enum AISearchAuthenticationType
    {
        [EnumMember]
        APIKey = 0,

        [EnumMember]
        OAuth = 1,
        [EnumMember]
        OAuthServer = 2,
    }
}
