using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Telemetry
{
    /// <summary>
    /// Declares the Metric DataStructure
    /// </summary>
    [DataContract]
    public class Metric
    {
        /// <summary>
        /// MetricName
        /// </summary>
        [DataMember]
        public string MetricName { get; set; } = string.Empty;

        /// <summary>
        /// Metric
        /// </summary>
        [DataMember]
        public MetricFieldCollection MetricFields { get; set; } = new MetricFieldCollection();

        /// <summary>
        /// Tenant Code
        /// </summary>
        [DataMember]
        public string TenantCode { get; set; } = string.Empty;

        /// <summary>
        /// Date and Time metric was raised
        /// </summary>
        [DataMember]
        public DateTime DateTimeRaised { get; set; } = DateTime.Now;
    }
}
