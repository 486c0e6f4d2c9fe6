/*
 * Holds the integration server's core worker settings as auto-properties, with KeyNames giving the
 * config key constants that go with them. KeyNames has twelve entries and the class has thirteen
 * settings, because ImportConnectorName has no key there. The key order also differs from the
 * property order.
 */
namespace Agility.Configuration.IntegrationServer
{
    public class CoreWorkerSettings
    {
        /// <summary>
        /// This order does not follow the property order: CoreServicesLocation is second here but
        /// sixth among the properties, so a key and a property cannot be paired by position.
        /// </summary>
        private string[] keyNames = new string[] {Constants.CoreWorkerResetTaskIntervalInSeconds,
                                                Constants.CoreServicesLocation,
                                                Constants.CoreWorkerResetActivityIntervalInSeconds,
                                                Constants.CoreWorkerActivityTimeoutIntervalInMinutes,
                                                Constants.MaximumNumberOfMessagesToImport,
                                                Constants.CoreIntegrationServicesLocation,
                                                Constants.CoreWorkerMaxAutoActivityThreadPoolSize,
                                                Constants.CoreWorkerIntervalInSeconds,
                                                Constants.CoreWorkerActivityOrder,
                                                Constants.PerformanceLoggingEnabled,
                                                Constants.CoreWorkerThreadPoolMonitoringIntervalInSeconds,
                                                Constants.PerformanceCountersMultitenanted };

        /// <summary>
        /// The constructor sets nothing, so every int setting starts at 0, the bool ones at false
        /// and the strings at null.
        /// </summary>
        public CoreWorkerSettings()
        {
        }

        public int CoreWorkerResetTaskIntervalInSeconds { get; set; }
        public int CoreWorkerResetActivityIntervalInSeconds { get; set; }
        public int CoreWorkerActivityTimeoutIntervalInMinutes { get; set; }
        public int MaximumNumberOfMessagesToImport { get; set; }
        public string CoreIntegrationServicesLocation { get; set; }
        public string CoreServicesLocation { get; set; }
        public int CoreWorkerMaxAutoActivityThreadPoolSize { get; set; }
        public int CoreWorkerIntervalInSeconds { get; set; }
        public int CoreWorkerActivityOrder { get; set; }
        public string ImportConnectorName { get; set; }
        public bool PerformanceLoggingEnabled { get; set; }
        public int CoreWorkerThreadPoolMonitoringIntervalInSeconds { get; set; }
        public bool PerformanceCountersMultitenanted { get; set; }
        
        /// <summary>
        /// Browsable(false) keeps KeyNames out of a PropertyGrid, so only the settings themselves
        /// appear there. The getter hands back the field's array, not a copy.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string[] KeyNames
        {
            get { return keyNames; }
        }
    }
}
