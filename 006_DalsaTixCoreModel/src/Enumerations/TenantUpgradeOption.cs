using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// All is 0, so an unset option targets both production and development tenants.
    /// </summary>
    [DataContract]
    public enum TenantUpgradeOption
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Production = 1,
        [EnumMember]
        Development = 2,
        DevCanBeUpgradedWithWarnings = 3,
        LiveCanBeUpgradedWithWarnings = 4,
        UpgradeNotPossible = 5,
    }
}
