/*
 * Describes which process runs feed the performance statistics. It selects by version range or
 * current version, by the most recent jobs, by an optional date window, and by specific nodes.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Nodes;

    [DataContract]
    public class ProcessPerformanceStatsFilter
    {
        [DataMember]
        public ProcessIdentity Process { get; set; }

        [DataMember]
        public double MinVersion { get; set; }

        [DataMember]
        public double MaxVersion { get; set; }

        /// <summary>
        /// Held beside MinVersion and MaxVersion, and nothing here decides which one takes effect.
        /// </summary>
        [DataMember]
        public bool UseCurrentVersion { get; set; }

        /// <summary>
        /// Paired with LastNumberOfJobs, whose value stands apart from this flag.
        /// </summary>
        [DataMember]
        public bool UseLastNumberOfJobs { get; set; }

        [DataMember]
        public int LastNumberOfJobs { get; set; }

        /// <summary>
        /// Nullable, so either end of the date window can be left open.
        /// </summary>
        [DataMember]
        public DateTime? FromDate { get; set; }

        [DataMember]
        public DateTime? ToDate { get; set; }

        [DataMember]
        public NodeIdentityCollection Nodes { get; set; }
    }
}
