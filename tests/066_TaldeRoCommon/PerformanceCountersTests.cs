/*
 * Checks the instance names PerformanceCounters builds: the all-tenants name read from the
 * resources, a tenant instance written as tenant(deployment) and prefixed with " - " unless the
 * fourth argument is false, and an empty all-tenant instance when its flag is false.
 */
using Galtarix.TaldeRo.Common.Diagnostics;
using Galtarix.TaldeRo.Common.EnumStrings;
using Xunit;

namespace Tests.TaldeRoCommon
{
    public class PerformanceCountersTests
    {
        [Fact]
        public void Counter_names_come_from_the_resources_and_instances_carry_the_tenant()
        {
            Assert.Equal("All tenants", PerformanceCounters.GetPerformanceString(PerformanceCounterString.MultitenantAllTenantsInstance));
            Assert.Equal(" - ABC(SAAS)", PerformanceCounters.GetTenantSpecificPerformanceCounterInstance("ABC", "SAAS", true));
            Assert.Equal("ABC(SAAS)", PerformanceCounters.GetTenantSpecificPerformanceCounterInstance("ABC", "SAAS", true, false));
            // A null tenant takes the all-tenants name, and the " - " prefix stays even though the
            // fourth argument is false.
            Assert.Equal(" - All tenants(SAAS)", PerformanceCounters.GetTenantSpecificPerformanceCounterInstance(null, "SAAS", true, false));
            Assert.Equal(string.Empty, PerformanceCounters.GetAllTenantPerformanceCounterInstance("SAAS", false));
        }
    }
}
