/*
 * Holds serializable system-wide multi-tenancy settings: email text, account settings, telemetry
 * opt-out, session id, auto-upgrade, tenant history, license notification, self-service settings,
 * trace log output and how long expired tenants are kept. The constructor sets only the retention
 * period and a new trace output. Every other reference member stays null until assigned.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Logging;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
    MessageId = "Multi", Justification = "this is ok")]
    public class MultiTenancySystemSettings 
    {
        #region Constructor
        public MultiTenancySystemSettings()
        {
            Initialize();
        }
        #endregion

        #region Properties
        [DataMember]
        public string EmailBody { get; set; }

        [DataMember]
        public string EmailSubject { get; set; }

       

        [DataMember]
        public AccountSettings AccountSettings { get; set; }

        [DataMember]
        public bool TelemetryDataOptOut { get; set; }

        [DataMember]
        public string SystemSessionId { get; set; }

        [DataMember]
        public AutoUpgradeConfiguration AutoUpgradeConfiguration { get; set; }

        [DataMember]
        public TenantHistorySettings TenantHistorySettings { get; set; }

        [DataMember]
        public LicenseNotificationSettings LicenseNotificationSettings { get; set; }

        /// <summary>
        /// Measured in seconds. The constructor's default is 60 × 60 × 24 × 60 = 5,184,000 seconds,
        /// which is 60 days and fits easily in the int arithmetic used to compute it.
        /// </summary>
        [DataMember]
        public long ExpiredTenantsRetentionPeriodInSecs { get; set; }

        [DataMember]
        public SelfServiceSettings SelfServiceSettings { get; set; }

        [DataMember]
        public TraceLoggingOutput TraceLoggingOutput { get; set; }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs only from the constructor. With no OnDeserializing hook here, a data contract
        /// deserializer, which skips constructors, does not apply these defaults, so absent members
        /// stay null or zero.
        /// </summary>
        private void Initialize()
        {
            this.ExpiredTenantsRetentionPeriodInSecs = 60 * 60 * 24 * 60;
            this.TraceLoggingOutput = new TraceLoggingOutput();
        }
        #endregion
    }
}
