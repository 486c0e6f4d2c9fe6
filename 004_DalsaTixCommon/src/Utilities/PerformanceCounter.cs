using DalsaTix.Common.Configuration;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// Says whether the tenant-specific performance counter instances are written beside the
    /// all-tenant ones.
    /// </summary>
    public static class PerformanceCounter
    {
        /// <summary>
        /// True on a multitenant deployment, where each tenant has its own counter instances.
        /// </summary>
        public static bool DoMultiTenantedPerformanceCounters()
        {
            return ApplicationSettings.IsMultitenantDeployment;
        }
    }
}
