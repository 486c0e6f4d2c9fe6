/*
 * Error kinds that may be ignored, backed by int: None 0 (the default), InvalidTenant 1,
 * Licensing_quota_provision 2.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum IgnoreErrorType : int
    {
        [EnumMember]
        None = 0,

        [EnumMember]
        InvalidTenant = 1,
        [EnumMember]
        Licensing_quota_provision = 2,
    }
}
