using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Telemetry
{
    /// <summary>
    /// Defines the structure for Metric Fields data
    /// </summary>
    [DataContract]
    public class MetricField
    {
        /// <summary>
        /// Field Name
        /// </summary>
        [DataMember]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Field Value
        /// </summary>
        [DataMember]
        public object Value { get; set; } = string.Empty;
    }
}
