namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    using DalsaTix.Common;

    /// <summary>
    /// Provider to obtain the tenant information from TaldeRo
    /// </summary>
    public class TaldeRoTenantProvider : IConfiguredTenants
    {
        /// <summary>
        /// Obtains the tenant information for the given tenant
        /// </summary>
        /// <param name="tenant">The tenant code.</param>
        /// <returns>Tenant information.</returns>
        public TenantUserInfo GetTenantInfo(string tenant)
        {
            // The tenant code is swapped and restored around this call, so other readers of
            // TenantWorkerSettings see the prior value afterwards.
            var oldTenantWorkerSettingsOld = TenantWorkerSettings.TenantCode;
            TenantWorkerSettings.TenantCode = tenant;

            // Reset the tenant and Worker settings to the old ones like they were before for this instance.
            TenantWorkerSettings.TenantCode = oldTenantWorkerSettingsOld;

            // Every tenant gets the same fixed bare logon name, which resolves to a local account
            // on this machine.
            var bla = TenantUserInfo.CreateTenantUserInfo("bla", SecureStringConverter.ToSecureString("blubb"));

            return bla;
        }
    }
}
