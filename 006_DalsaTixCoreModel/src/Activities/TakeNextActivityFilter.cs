/*
 * Bundles the criteria for taking the next activities: count limit, due and pending time bounds,
 * activity types, work queue, metadata, priority, activity name, SLA status, job state and
 * allocation options, all exchanged as a data contract.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract]
    public class TakeNextActivityFilter
    {
        public TakeNextActivityFilter()
        {
            Initialize();
        }

        [DataMember]
        public int MaxActivitiesCount { get; set; }

        [DataMember]
        public DateTime? StartDueDate { get; set; }

        [DataMember]
        public DateTime? StartPendingTime { get; set; }

        [DataMember]
        public ActivityTypeFilters ActivityTypeFilters { get; set; }

        [DataMember]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        [DataMember]
        public FieldFilter MetadataFilter { get; set; }

        [DataMember]
        public UsePrioritySetting UsePriority { get; set; }

        [DataMember]
        public short Priority { get; set; }

        [DataMember]
        public string ActivityName { get; set; }

        [DataMember]
        public bool UseJobSlaStatus { get; set; }

        [DataMember]
        public SlaStatusMode JobSlaStatus { get; set; }

        [DataMember]
        public string JobState { get; set; }

        [DataMember]
        public bool UseActivitySlaStatus { get; set; }

        [DataMember]
        public SlaStatusMode ActivitySlaStatus { get; set; }

        [DataMember]
        public bool UseCombinedWorkQueue { get; set; }

        [DataMember]
        public bool UseWorkAllocationRules { get; set; }


        [DataMember]
        public JobActivityFilter UserFilterData { get; set; }

        /// <summary>
        /// Only MetadataFilter and WorkQueueDefinition get fresh objects here; every other member
        /// keeps its CLR default, such as MaxActivitiesCount 0 and null for the dates, ActivityName
        /// and UserFilterData.
        /// </summary>
        private void Initialize()
        {
            // With no OnDeserializing hook, an instance read by DataContractSerializer skips this
            // method, so both members stay null unless the payload carries them.
            MetadataFilter = new FieldFilter();
            WorkQueueDefinition = new WorkQueueDefinitionIdentity();
        }
    }
}
