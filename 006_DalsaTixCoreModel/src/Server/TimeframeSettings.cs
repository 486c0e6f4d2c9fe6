/*
 * Serializable data contract of integer timing settings: two resource idle values, plus an
 * advance-scan time and a monitor time, each split into hours and minutes.
 */
namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Core Model for timeframe Settings
    /// </summary>
    [DataContract]
    public class TimeframeSettings
    {
        [DataMember]
        public int ResourceIdleTime { get; set; }

        [DataMember]
        public int ResourceIdlePeriod { get; set; }

        /// <summary>
        /// Hours and minutes are stored separately; nothing here combines them or keeps minutes
        /// within 0 to 59.
        /// </summary>
        [DataMember]
        public int AdvanceScanHours { get; set; }

        [DataMember]
        public int AdvanceScanMins { get; set; }

        [DataMember]
        public int MonitorTimeHours { get; set; }

        [DataMember]
        public int MonitorTimeMins { get; set; }
    }
}
