/*
 * State of a tenant action; Pending is 0, so an unset status reads as Pending.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TenantActionStatus
    {
        [EnumMember]
        Pending = 0,
        [EnumMember]
        Failed = 1,
        [EnumMember]
        Running = 2,
    }
}
