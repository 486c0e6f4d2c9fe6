/*
 * Holds per-node occurrence and timing figures, which are gathered into
 * NodePerformanceStatsCollection and attached to ProcessPerformanceStats. Each member is required
 * and has a fixed position in the serialized form.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Jobs;

    [DataContract]
    public class NodePerformanceStats
    {
        /// <summary>
        /// Order fixes the element sequence in the contract, and IsRequired makes the data contract
        /// serializer reject a payload without this member.
        /// </summary>
        [DataMember(Order = 1, IsRequired = true)]
        public int PercentageOfOccurrencesInJobs { get; set; }

        /// <summary>
        /// Stored as a whole number, and no range is checked here.
        /// </summary>
        [DataMember(Order = 2, IsRequired = true)]
        public int PercentageWithinDuration { get; set; }

        [DataMember(Order = 3, IsRequired = true)]
        public int AverageDurationInSeconds { get; set; }

        [DataMember(Order = 4, IsRequired = true)]
        public int AveragePendingTimeInSeconds { get; set; }

        [DataMember(Order = 5, IsRequired = true)]
        public int NumberOfOccurrences { get; set; }

        /// <summary>
        /// A short, unlike the int counters beside it, so the value must fit in 16 bits.
        /// </summary>
        [DataMember(Order = 6, IsRequired = true)]
        public short NodeId { get; set; }

        [DataMember(Order = 7, IsRequired = true)]
        public int NumberWithinDuration { get; set; }
    }
}
