using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.ThreadPools
{
    /// <summary>
    /// Telemetry data object
    /// </summary>
    [DataContract]
    public class TelemetryTaskData
    {
        /// <summary>
        /// Initializes a new instance of the TelemetryTaskData class
        /// </summary>
        public TelemetryTaskData()
        {
            // Starts with an empty collection so a new instance can be filled without a null
            // check.
            TelemetryLicenses = new TelemetryLicenseCollection();
        }

        /// <summary>
        /// Gets or sets last run time
        /// </summary>
        [DataMember]
        public DateTime LastRunDateTime { get; set; }

        /// <summary>
        /// Gets or sets collection of telemetry licesnes object
        /// </summary>
        [DataMember]
        public TelemetryLicenseCollection TelemetryLicenses { get; set; }
    }
}
