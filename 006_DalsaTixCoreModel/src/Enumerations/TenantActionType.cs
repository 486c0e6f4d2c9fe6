/*
 * Tenant action kinds numbered 0 to 3; an unset value reads as Create.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TenantActionType
    {
        [EnumMember]
        Create = 0,
        [EnumMember]
        Update = 1,
        [EnumMember]
        Delete = 2,
        [EnumMember]
        Upgrade = 3,
    }
}
