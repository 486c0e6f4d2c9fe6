/*
 * Copies the instrumentation key from the Azure role's configuration settings into the active
 * Application Insights telemetry configuration.
 */
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.WindowsAzure.ServiceRuntime;

namespace DalsaTix.Azure.Common.Configuration
{
    public class ApplicationInsightsConfiguration
    {
        public void Configure()
        {
            TelemetryConfiguration.Active.InstrumentationKey = RoleEnvironment.GetConfigurationSettingValue("APPINSIGHTS_INSTRUMENTATIONKEY");
        }
    }
}
