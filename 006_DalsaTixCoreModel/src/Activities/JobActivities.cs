using System.Runtime.Serialization;
using System.Security.Permissions;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using Agility.Common;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// A model representation of a collection of Activities as well as summary information
    /// about the Activities.
    /// </summary>
    [DataContractAttribute(IsReference = true, Namespace=Constants.TaldeRoNamespace)]
    public class JobActivities
    {
        /// <summary>
        /// Collection of all activities, including embedded processes.
        /// </summary>
        [DataMember]
        public JobActivitySummaryCollection JobActivitySummaryCollection { get; set; }
        /// <summary>
        /// Collection of identifiers for the Jobs having activities in the JobActivitySummaryCollection.
        /// </summary>
        [DataMember]
        public JobIdentityCollection JobIdentityCollection { get; set; }
        /// <summary>
        /// The total seconds of work remaining for this collection of activities.
        /// </summary>
        [DataMember]
        public int WorkloadTotalSeconds { get; set; }
        /// <summary>
        /// The total number of activities in this collection.
        /// </summary>
        [DataMember]
        public int WorkloadActivityCount { get; set; }
        /// <summary>
        /// The time remaining for this collection of activities as expressed in days, hours, minutes, etc.
        /// </summary>
        [DataMember]
        public TimePeriod Workload { get; set; }
        /// <summary>
        /// Names of the columns returned with this result set.
        /// </summary>
        [DataMember]
        public StringCollection Columns { get; set; }
        /// <summary>
        /// Work queue field definitions that go with the returned activities.
        /// </summary>
        [DataMember]
        public WorkQueueDefinitionFieldSummaryCollection WorkQueueFields { get; set; }
        /// <summary>
        /// The total number of activities. This can be greater than the JobActivityCount due to paging of results.
        /// </summary>
        [DataMember]
        public int TotalActivityCount { get; set; }
        /// <summary>
        /// The total number of activity work queue fields for all activities found by the last query.
        /// </summary>
        [DataMember]
        public int TotalAggregateValue { get; set; }
        /// <summary>
        /// Indicates if the Activity SLA bar images need to be used
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "Ok")]
        public bool UseActivitySLABarImage { get; set; }
        /// <summary>
        /// Indicates if the Job SLA bar images need to be used
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "Ok")]
        public bool UseJobSLABarImage { get; set; }
    }
}
