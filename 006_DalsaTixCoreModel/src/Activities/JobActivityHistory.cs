/*
 * Holds one job activity's history record as a data contract: identities, counters, costs, timings
 * and archive flags. The constructor and the deserialization hook both run Initialize, so a new
 * object and one read from a payload start from the same defaults before supplied members
 * overwrite them.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.EmbeddedProcesses;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract]
    public class JobActivityHistory
    {
        public JobActivityHistory()
        {
            Initialize();
        }

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public NodeIdentity NodeIdentity { get; set; }

        [DataMember]
        public short EmbeddedProcessCount { get; set; }

        [DataMember]
        public string JobId { get; set; }

        [DataMember]
        public string SubJobId { get; set; }

        [DataMember]
        public JobHistoryStatus JobHistoryStatus { get; set; }

        [DataMember]
        public double FixedCost { get; set; }

        [DataMember]
        public double ExpectedCost { get; set; }

        [DataMember]
        public int TimeSpentInSeconds { get; set; }

        [DataMember]
        public int ExpectedDurationInSeconds { get; set; }

        [DataMember]
        public int WorkingTimeSpentInSeconds { get; set; }

        [DataMember]
        public int LagDurationInSeconds { get; set; }

        [DataMember]
        public bool UseParentArchiveSetting { get; set; }

        [DataMember]
        public bool EvaluateArchive { get; set; }

        [DataMember]
        public EmbeddedProcessCollection EmbeddedProcessCollection { get; set; }

        [DataMember]
        public AutomaticType AutomaticType { get; set; }

        /// <summary>
        /// Sets every value-typed and string member to its default; ProcessIdentity, NodeIdentity
        /// and EmbeddedProcessCollection are left untouched, so they stay null until assigned.
        /// </summary>
        private void Initialize()
        {
            EmbeddedProcessCount = 0;
            // Archive evaluation is on by default, while inheriting the parent's archive setting
            // is off.
            EvaluateArchive = true;
            ExpectedCost = 0.0;
            ExpectedDurationInSeconds = 0;
            FixedCost = 0.0;
            JobHistoryStatus = JobHistoryStatus.Performed;
            JobId = string.Empty;
            LagDurationInSeconds = 0;
            SubJobId = string.Empty;
            TimeSpentInSeconds = 0;
            UseParentArchiveSetting = false;
            WorkingTimeSpentInSeconds = 0;
            AutomaticType = AutomaticType.Off;
        }

        /// <summary>
        /// DataContractSerializer creates the object without calling the constructor, so this hook
        /// restores the defaults before members are read; members missing from the payload keep
        /// them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
