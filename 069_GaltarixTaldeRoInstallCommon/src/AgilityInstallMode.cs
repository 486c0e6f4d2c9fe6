/*
 * Enumerates install modes; None is zero and each later member counts up from one.
 */
namespace Galtarix.TaldeRo.Install.Common
{
    public enum AgilityInstallMode
    {
        None = 0,
        OnPremise,
        OnPremiseMultiTenancy,
        TenantManagementSystem,
        IntegrationServer,
        NonSupportedVersion,
        MultiTenancy,
        MultiTenancyServerOnly,
        Install
    }
}
