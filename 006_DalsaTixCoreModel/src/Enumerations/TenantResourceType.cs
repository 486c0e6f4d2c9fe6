/*
 * Tenant resource kinds; Administrator is 0 and so the default value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TenantResourceType
    {
        [EnumMember]
        Administrator = 0,
        [EnumMember]
        Standard = 1
    }
}
