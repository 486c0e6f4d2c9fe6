/*
 * Holds serializable worker task statistics: four group-by-count collections, keyed by tenant,
 * deployment, environment and status, plus max, min and average time periods for time spent, time
 * pending and time taken. Initialize gives each of the thirteen members a new object, both on
 * construction and before data contract deserialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantWorkerTaskStats
    {
        public TenantWorkerTaskStats()
        {
            Initialize();
        }

        [DataMember]
        public GroupByCountCollection CountByTenant { get; set; }

        [DataMember]
        public GroupByCountCollection CountByDeployment { get; set; }

        [DataMember]
        public GroupByCountCollection CountByEnvironment { get; set; }

        [DataMember]
        public GroupByCountCollection CountByStatus { get; set; }

        [DataMember]
        public TimePeriod MaxTimeSpent { get; set; }

        [DataMember]
        public TimePeriod MinTimeSpent { get; set; }

        [DataMember]
        public TimePeriod AverageTimeSpent { get; set; }

        [DataMember]
        public TimePeriod MaxTimePending { get; set; }

        [DataMember]
        public TimePeriod MinTimePending { get; set; }

        [DataMember]
        public TimePeriod AverageTimePending { get; set; }

        [DataMember]
        public TimePeriod MaxTimeTaken { get; set; }

        [DataMember]
        public TimePeriod MinTimeTaken { get; set; }

        [DataMember]
        public TimePeriod AverageTimeTaken { get; set; }

        /// <summary>
        /// The data contract serializer does not run the constructor, so this hook keeps every
        /// member non-null when an incoming payload omits it. Members present in the payload then
        /// overwrite these defaults.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// Each of the four collections starts empty, and each of the nine time periods starts as a
        /// new default TimePeriod.
        /// </summary>
        private void Initialize()
        {
            this.CountByTenant = new GroupByCountCollection();
            this.CountByDeployment = new GroupByCountCollection();
            this.CountByEnvironment = new GroupByCountCollection();
            this.CountByStatus = new GroupByCountCollection();
            this.MaxTimeSpent = new TimePeriod();
            this.MinTimeSpent = new TimePeriod();
            this.AverageTimeSpent = new TimePeriod();
            this.MaxTimePending = new TimePeriod();
            this.MinTimePending = new TimePeriod();
            this.AverageTimePending = new TimePeriod();
            this.MaxTimeTaken = new TimePeriod();
            this.MinTimeTaken = new TimePeriod();
            this.AverageTimeTaken = new TimePeriod();
        }
    }
}
