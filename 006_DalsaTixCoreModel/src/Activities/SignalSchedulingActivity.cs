namespace DalsaTix.Core.Model.Activities
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Compare;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Variables;

    #region WorkQueueDefinitionWorkloadCollection
    /// <summary>
    /// Represents the collection of work queue definition workloads.
    /// </summary>
    [CollectionDataContract]
    public class WorkQueueDefinitionWorkloadCollection : BaseCollection<WorkQueueDefinitionWorkload>
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueueDefinitionWorkloadCollection" /> class.
        /// </summary>
        public WorkQueueDefinitionWorkloadCollection()
        {
        }

        #endregion
    }
    #endregion
    #region WorkQueueDefinitionWorkload
    /// <summary>
    /// Represents the Work Queue Definition Workload. This will be converted to signal arguments.
    /// </summary>
    [DataContract]
    public class WorkQueueDefinitionWorkload
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueueDefinitionWorkload" /> class.
        /// </summary>
        public WorkQueueDefinitionWorkload()
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the work queue definition name.
        /// </summary>
        [DataMember]
        public string WorkQueueDefinitionName { get; set; }

        /// <summary>
        /// Gets or sets the individual workload total seconds.
        /// </summary>
        [DataMember]
        public int IndividualWorkloadTotalSeconds { get; set; }

        /// <summary>
        /// Gets or sets the individual workload.
        /// </summary>
        [DataMember]
        public TimePeriod IndividualWorkload { get; set; }

        /// <summary>
        /// Gets or sets the individual activity count.
        /// </summary>
        [DataMember]
        public int IndividualActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the combined workload total seconds.
        /// </summary>
        [DataMember]
        public int CombinedWorkloadTotalSeconds { get; set; }

        /// <summary>
        /// Gets or sets the combined workload.
        /// </summary>
        [DataMember]
        public TimePeriod CombinedWorkload { get; set; }

        /// <summary>
        /// Gets or sets the combined activity count.
        /// </summary>
        [DataMember]
        public int CombinedActivityCount { get; set; }

        #endregion
    }
    #endregion
}
