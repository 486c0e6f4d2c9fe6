/*
 * Data-contract enum with two access-control choices: Resource is 0 and CustomProcess is 1.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum OAuthClientAccessControlType
    {
        [EnumMember]
        Resource,
        [EnumMember]
        CustomProcess,
    }
}
