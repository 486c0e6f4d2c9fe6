namespace DalsaTix.Core.Services
{
    /// <summary>
    /// The outcome of upgrading a tenant or one of its environments: the messages the upgrade
    /// reports and whether a step of it failed.
    /// </summary>
    internal class TenantUpgradeInfo
    {
        public string Result { get; set; }

        public bool IsDatabaseArtifactsUpgradeFailed { get; set; }

        public bool IsTenantUpgradeFailed { get; set; }
    }
}
