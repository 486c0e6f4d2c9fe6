using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Supports the filtering process for the query and grouping of activities by WorkQueueDefinitions
    /// </summary>
    [DataContract()]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    public class WorkQueueOverviewFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueueOverviewFilter"/> class.
        /// </summary>
        public WorkQueueOverviewFilter()
        {
            // Defaults come only from Initialize, so the constructor and the deserialization hook
            // start from the same state.
            Initialize();
        }

        /// <summary>
        /// Gets or sets a value indicating whether to GetWorkQueueDefinitionWorkloads
        /// </summary>
        /// <value>Gets or sets a value indicating whether to GetWorkQueueDefinitionWorkloads</value>
        [DataMember]
        public bool GetWorkQueueDefinitionWorkloads { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to IndividualWorkload
        /// </summary>
        /// <value>Gets or sets a value indicating whether to IndividualWorkload</value>
        [DataMember]
        public bool GetIndividualWorkload { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to GetCombinedWorkload
        /// </summary>
        /// <value>Gets or sets a value indicating whether to GetCombinedWorkload</value>
        [DataMember]
        public bool GetCombinedWorkload { get; set; }

        /// <summary>
        /// Gets or sets the start date
        /// </summary>
        /// <value>The start date</value>
        [DataMember]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date
        /// </summary>
        /// <value>The end date</value>
        [DataMember]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets the category identity
        /// </summary>
        /// <value>The category identity</value>
        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets activities summary counts by persisted status/RagStatus
        /// </summary>
        [DataMember]
        public bool GetActivitiesByRagCount { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // A filter that never sets a category, or a payload that omits the member, carries an
            // empty CategoryIdentity rather than null. An explicit null in the payload still
            // replaces it. The workload flags and the dates get no default here, so they start
            // false and null.
            CategoryIdentity = new CategoryIdentity();
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so without this hook a
            // deserialized filter would have a null CategoryIdentity. The hook runs before members
            // are read, so any value present in the payload replaces the default.
            Initialize();
        }
    }
}
