using System;
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Supports the filtering process for the production of the activity summary view
    /// </summary>
    [DataContract()]
    public class ActivitiesSummaryFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivitiesSummaryFilter"/> class.
        /// </summary>
        public ActivitiesSummaryFilter()
        {
            // Each criterion is paired with a Use* flag, and every flag starts false. StartDueDate
            // and EndDueDate are non-nullable and start at DateTime.MinValue, so the flag, not the
            // date, shows whether a date was supplied.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the status filter.
        /// </summary>
        /// <value>The status filter.</value>
        [DataMember]
        public ActivityStatusFilters StatusFilter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use resource IDs in the filter
        /// </summary>
        /// <value>Gets or sets a value indicating whether to uze resource IDs in the filter</value>
        [DataMember]
        public bool UseResourceId { get; set; }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        /// <value>The resource identity.</value>
        [DataMember]
        public ResourceIdentity Resource { get; set; }

        /// <summary>
        /// Gets or sets a value indicating how the resources are grouped (individual, group or both)
        /// </summary>
        /// <value>Gets or sets a value indicating how the resources are grouped (individual, group or both)</value>
        [DataMember]
        public ResourceToIncludeType Grouping { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use process details
        /// </summary>
        /// <value>Gets or sets a value indicating whether to use process details</value>
        [DataMember]
        public bool UseProcessDetails { get; set; }

        /// <summary>
        /// Gets or sets the process id.
        /// </summary>
        /// <value>The process id.</value>
        [DataMember]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the process version.
        /// </summary>
        /// <value>The process version.</value>
        [DataMember]
        public double ProcessVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to the WorkQueueDefinition node name to use
        /// </summary>
        /// <value>Gets or sets a value indicating whether to the WorkQueueDefinition node name to use</value>
        [DataMember]
        public bool UseNodeName { get; set; }

        /// <summary>
        /// Gets or sets the name of the WorkQueueDefinition node.
        /// </summary>
        /// <value>The name of the WorkQueueDefinition node.</value>
        [DataMember]
        public string NodeName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the start due date in the filter.
        /// </summary>
        /// <value>Gets or sets a value indicating whether to use the start due date in the filter.</value>
        [DataMember]
        public bool UseStartDueDate { get; set; }

        /// <summary>
        /// Gets or sets the start due date.
        /// </summary>
        /// <value>The start due date.</value>
        [DataMember]
        public DateTime StartDueDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the end due date in the filter.
        /// </summary>
        /// <value>Gets or sets a value indicating whether to use the end due date in the filter.</value>
        [DataMember]
        public bool UseEndDueDate { get; set; }

        /// <summary>
        /// Gets or sets the end due date.
        /// </summary>
        /// <value>The end due date.</value>
        [DataMember]
        public DateTime EndDueDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the CategoryId in the filter.
        /// </summary>
        /// <value>Gets or sets a value indicating whether to use the CategoryId in the filter.</value>
        [DataMember]
        public bool UseCategoryId { get; set; }

        /// <summary>
        /// Gets or sets the category id.
        /// </summary>
        /// <value>The category id.</value>
        [DataMember]
        public string CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the work queue definition.
        /// </summary>
        /// <value>The work queue definition.</value>
        [DataMember]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        /// <summary>
        /// Gets or sets the field filters.
        /// </summary>
        /// <value>The field filters.</value>
        [DataMember]
        public FieldFilter FieldFilter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use a priority to retrieve all activities with a specific
        /// priority or with a priority greater than equal to the specified priority.
        /// </summary>
        /// <value>Gets or sets a value indicating whether to use a priority to retrieve all activities with a specific
        /// priority or with a priority greater than equal to the specified priority.</value>
        [DataMember]
        public UsePrioritySetting UsePriority { get; set; }

        /// <summary>
        /// Gets or sets the priority to retrieve.
        /// </summary>
        /// <value>The priority to retrieve.</value>
        [DataMember]
        public short PriorityToRetrieve { get; set; }

        /// <summary>
        /// Gets or sets activities in job collection as the filter
        /// </summary>
        [DataMember]
        public JobIdentityCollection JobIdsFilter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the JobSLA Status is used
        /// </summary>
        [DataMember]
        public bool UseJobSlaStatus { get; set; }

        /// <summary>
        /// Gets or sets the status of the JobSLA
        /// </summary>
        [DataMember]
        public SlaStatusMode JobSlaStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the JobState is used
        /// </summary>
        [DataMember]
        public bool UseJobState { get; set; }

        /// <summary>
        /// Gets or sets the JobState
        /// </summary>
        [DataMember]
        public string JobState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Activity Sla Status is used
        /// </summary>
        [DataMember]
        public bool UseActivitySlaStatus { get; set; }

        /// <summary>
        /// Gets or sets the status of the Activity Sla
        /// </summary>
        [DataMember]
        public SlaStatusMode ActivitySlaStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the loaned resource Id
        /// </summary>
        [DataMember]
        public bool UseLoanedResource { get; set; }

        /// <summary>
        /// Gets or sets the loaned resource Id
        /// </summary>
        [DataMember]
        public string LoanedResourceId { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Only these three members get a default. Resource, FieldFilter, JobIdsFilter and the
            // string members stay null, and UsePriority, JobSlaStatus and ActivitySlaStatus stay
            // at their enum's zero value, unless the caller or the payload sets them. Zero here is
            // the value a double already starts with.
            ProcessVersion = 0;
            // An empty identity, so a filter without a WorkQueueDefinition member still carries an
            // instance. An explicit null in the payload still replaces it.
            WorkQueueDefinition = new WorkQueueDefinitionIdentity();
            // Set explicitly rather than left at the enum's zero value. A filter that never sets
            // Grouping, or a payload that omits it, therefore asks for individual resources only
            // and not groups.
            Grouping = ResourceToIncludeType.IndividualOnly;
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips the constructor, so this hook is what gives a
            // deserialized filter the same defaults as a new one. It runs before members are
            // assigned: members present in the payload override these defaults, and absent members
            // keep them.
            Initialize();
        }
    }
}
