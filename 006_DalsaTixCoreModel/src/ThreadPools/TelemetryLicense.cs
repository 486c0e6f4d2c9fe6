using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.ThreadPools
{
    /// <summary>
    /// Telemetry license status object
    /// </summary>
    [DataContract]
    public class TelemetryLicense
    {
        /// <summary>
        /// Gets or sets license id
        /// </summary>
        [DataMember]
        public int LicenseId { get; set; }

        /// <summary>
        /// Gets or sets used amount of document in or out 
        /// </summary>
        [DataMember]
        public long Used { get; set; }
    }
}
