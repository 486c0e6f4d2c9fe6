/*
 * Defines the contracts for activity statistics. A filter picks the scope (machine, tenant,
 * deployment, environment, data center) and, with one boolean per figure, which counts and time
 * figures to fill. Results come back as TenantActivityStats, which splits capture and non-capture
 * activities into TenantActivityStatsDetails and adds locked and pending times over all
 * activities. Grouped counts travel as GroupByCount key and count pairs, and document volume as
 * labelled DataValue points.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    public class GroupByCountCollection : BaseCollection<GroupByCount>
    {
    }

    /// <summary>
    /// One bucket of a grouped count: the grouping key as a string and the number of items in that
    /// bucket, held as a long.
    /// </summary>
    [DataContract]
    public class GroupByCount
    {
        [DataMember]
        public string GroupByValue { get; set; }
        [DataMember]
        public long Count { get; set; }
    }

    /// <summary>
    /// The top-level time figures cover all activities together, and the filter's GetAllActivities
    /// flags match them by name.
    /// </summary>
    [DataContract]
    public class TenantActivityStats
    {
        [DataMember]
        public TenantActivityStatsDetails CaptureActivities { get; set; }
        [DataMember]
        public TenantActivityStatsDetails NonCaptureActivities { get; set; }
        [DataMember]
        public TimePeriod MaxTimeLocked { get; set; }
        [DataMember]
        public TimePeriod MinTimeLocked { get; set; }
        [DataMember]
        public TimePeriod AverageTimeLocked { get; set; }
        [DataMember]
        public TimePeriod MaxTimePending { get; set; }
        [DataMember]
        public TimePeriod MinTimePending { get; set; }
        [DataMember]
        public TimePeriod AverageTimePending { get; set; }
    }

    /// <summary>
    /// Breakdown for one kind of activity; each CountBy collection and time figure matches by name
    /// a Get flag on the filter.
    /// </summary>
    [DataContract]
    public class TenantActivityStatsDetails
    {
        [DataMember]
        public GroupByCountCollection CountByStatus { get; set; }
        [DataMember]
        public GroupByCountCollection CountByMachine { get; set; }
        [DataMember]
        public GroupByCountCollection CountByType { get; set; }
        [DataMember]
        public GroupByCountCollection CountByTenant { get; set; }
        [DataMember]
        public GroupByCountCollection CountByDeployment { get; set; }
        [DataMember]
        public GroupByCountCollection CountByEnvironment { get; set; }
        [DataMember]
        public TimePeriod MaxTimeSpent { get; set; }
        [DataMember]
        public TimePeriod MinTimeSpent { get; set; }
        [DataMember]
        public TimePeriod AverageTimeSpent { get; set; }
        [DataMember]
        public TimePeriod MaxTimeLocked { get; set; }
        [DataMember]
        public TimePeriod MinTimeLocked { get; set; }
        [DataMember]
        public TimePeriod AverageTimeLocked { get; set; }
        [DataMember]
        public TimePeriod MaxTimePending { get; set; }
        [DataMember]
        public TimePeriod MinTimePending { get; set; }
        [DataMember]
        public TimePeriod AverageTimePending { get; set; }
    }
    /// <summary>
    /// Every flag defaults to false, so a new filter asks for no figure until flags are set, and
    /// the string scopes default to null.
    /// </summary>
    [DataContract]
    public class TenantActivityStatsFilter
    {
        [DataMember]
        public string MachineName { get; set; }
        [DataMember]
        public string TenantCode { get; set; }
        [DataMember]
        public string DeploymentName { get; set; }
        [DataMember]
        public string EnvironmentName { get; set; }
        /// <summary>
        /// Group-by flags, each matching by name a CountBy collection in the details.
        /// </summary>
        [DataMember]
        public bool GetCountByMachine { get; set; }
        [DataMember]
        public bool GetCountByType { get; set; }
        [DataMember]
        public bool GetCountByTenant { get; set; }
        [DataMember]
        public bool GetCountByDeployment { get; set; }
        [DataMember]
        public bool GetCountByEnvironment { get; set; }
        [DataMember]
        public bool GetCountByStatus { get; set; }
        /// <summary>
        /// Time-figure flags for the capture and non-capture details; the GetAllActivities flags
        /// below are for the top-level figures.
        /// </summary>
        [DataMember]
        public bool GetMaxTimeSpent { get; set; }
        [DataMember]
        public bool GetMinTimeSpent { get; set; }
        [DataMember]
        public bool GetAverageTimeSpent { get; set; }
        [DataMember]
        public bool GetMaxTimePending { get; set; }
        [DataMember]
        public bool GetMinTimePending { get; set; }
        [DataMember]
        public bool GetAverageTimePending { get; set; }
        [DataMember]
        public bool GetMaxTimeLocked { get; set; }
        [DataMember]
        public bool GetMinTimeLocked { get; set; }
        [DataMember]
        public bool GetAverageTimeLocked { get; set; }
        [DataMember]
        public bool GetAllActivitiesMaxTimePending { get; set; }
        [DataMember]
        public bool GetAllActivitiesMinTimePending { get; set; }
        [DataMember]
        public bool GetAllActivitiesAverageTimePending { get; set; }
        [DataMember]
        public bool GetAllActivitiesMaxTimeLocked { get; set; }
        [DataMember]
        public bool GetAllActivitiesMinTimeLocked { get; set; }
        [DataMember]
        public bool GetAllActivitiesAverageTimeLocked { get; set; }
        [DataMember]
        public DataCenterIdentity DataCenter { get; set; }
    }

    public class DataValueCollection : BaseCollection<DataValue>
    {
        public DataValueCollection()
        {
        }
    }
    /// <summary>
    /// One labelled point of a series; Value is a long, wider than the int LatestCount of the
    /// volume contract.
    /// </summary>
    [DataContract]
    public class DataValue
    {
        [DataMember]
        public string LabelText { get; set; }
        [DataMember]
        public long Value { get; set; }
    }

    [DataContract]
    public class TenantDocumentVolumeUsed
    {
        public TenantDocumentVolumeUsed()
        {
            // Starts with an empty collection so points can be added at once; the data contract
            // serializer does not run constructors, so a payload without Values leaves it null.
            this.Values = new DataValueCollection();
        }
        [DataMember]
        public DataValueCollection Values { get; set; }
        [DataMember]
        public int LatestCount { get; set; }
    }
}
