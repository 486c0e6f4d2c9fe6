/*
 * Operation kinds for OAuth server changes, starting at None = -1 so that Add is 0, Update 1 and
 * Delete 2.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    public enum OAuthServerOperationType
    {
        [EnumMember]
        None = -1,
        [EnumMember]
        Add,
        [EnumMember]
        Update,
        [EnumMember]
        Delete
    }
}
