/*
 * Data-contract enum of OAuth client provider kinds, numbered 0 to 3 in declaration order, so
 * members appended at the end leave earlier numbers unchanged.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OAuthClientProviderType
    {
        [EnumMember]
        Internal,
        [EnumMember]
        External,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        AgilityCMS,
        [EnumMember]
        ExternalIdP,
    }
}
