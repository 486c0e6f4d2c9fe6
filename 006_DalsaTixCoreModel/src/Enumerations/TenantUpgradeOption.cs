/*
 * Tenant upgrade options numbered 0 to 5; All is 0, so an unset option reads as All.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TenantUpgradeOption
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Production = 1,
        [EnumMember]
        Development = 2,
        [EnumMember]
        DevCanBeUpgradedWithWarnings = 3,
        [EnumMember]
        LiveCanBeUpgradedWithWarnings = 4,
        [EnumMember]
        UpgradeNotPossible = 5,
    }
}
