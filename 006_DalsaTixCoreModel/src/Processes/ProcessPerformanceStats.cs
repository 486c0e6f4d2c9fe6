/*
 * Summarises a process's job cost and duration figures, with counts and percentages. It includes a
 * nested per-node breakdown.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Jobs;

    [DataContract]
    public class ProcessPerformanceStats
    {
        [DataMember]
        public int AverageCost { get; set; }

        [DataMember]
        public int AverageDurationInSeconds { get; set; }

        [DataMember]
        public int JobsInRange { get; set; }

        [DataMember]
        public int NumberOfJobsWithinCost { get; set; }

        [DataMember]
        public int NumberOfJobsWithinDuration { get; set; }

        /// <summary>
        /// Whole-number percentage, and no range is checked here.
        /// </summary>
        [DataMember]
        public int PercentageWithinCost { get; set; }

        [DataMember]
        public int PercentageWithinDuration { get; set; }

        /// <summary>
        /// Can be null when no per-node breakdown was set.
        /// </summary>
        [DataMember]
        public NodePerformanceStatsCollection NodeStatistics { get; set; }
    }
}
