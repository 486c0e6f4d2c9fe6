using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Runtime.Serialization;
namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents amounts of workload in the System related to a specific work queue.
    /// </summary>
    [DataContract(Name = "WorkQueueDefinitionWorkload", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueDefinitionWorkload : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.WorkQueueDefinitionWorkload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueueDefinitionWorkload"/> class.
        /// </summary>
        public WorkQueueDefinitionWorkload()
        {
            // Both time periods are created up front because ConvertToCoreModel calls
            // ConvertToCoreModel on them with no null check and would throw NullReferenceException
            // if they were null.
            CombinedWorkload = new TimePeriod();
            IndividualWorkload = new TimePeriod();
        }

        /// <summary>
        /// Gets or sets the name of the work queue definition.
        /// </summary>
        /// <value>The name of the work queue definition.</value>
        [DataMember(Name = "WorkQueueDefinitionName", Order = 1, IsRequired = false)]
        public String WorkQueueDefinitionName { get; set; }

        /// <summary>
        /// Gets or sets the individual workload total seconds.
        /// </summary>
        /// <value>The individual workload total seconds.</value>
        [DataMember(Name = "IndividualWorkloadTotalSeconds", Order = 2, IsRequired = false)]
        public int IndividualWorkloadTotalSeconds { get; set; }

        /// <summary>
        /// Gets or sets the individual workload.
        /// </summary>
        /// <value>The individual workload.</value>
        [DataMember(Name = "IndividualWorkload", Order = 3, IsRequired = false)]
        public TimePeriod IndividualWorkload { get; set; }

        /// <summary>
        /// Gets or sets the individual activity count.
        /// </summary>
        /// <value>The individual activity count.</value>
        [DataMember(Name = "IndividualActivityCount", Order = 4, IsRequired = false)]
        public int IndividualActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the combined workload total seconds.
        /// </summary>
        /// <value>The combined workload total seconds.</value>
        [DataMember(Name = "CombinedWorkloadTotalSeconds", Order = 5, IsRequired = false)]
        public int CombinedWorkloadTotalSeconds { get; set; }

        /// <summary>
        /// Gets or sets the combined workload.
        /// </summary>
        /// <value>The combined workload.</value>
        [DataMember(Name = "CombinedWorkload", Order = 6, IsRequired = false)]
        public TimePeriod CombinedWorkload { get; set; }

        /// <summary>
        /// Gets or sets the combined activity count.
        /// </summary>
        /// <value>The combined activity count.</value>
        [DataMember(Name = "CombinedActivityCount", Order = 7, IsRequired = false)]
        public int CombinedActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>Returns the current core model object.</returns>
        public DalsaTix.Core.Model.Activities.WorkQueueDefinitionWorkload ConvertToCoreModel()
        {
            // Each total-seconds count is copied alongside its TimePeriod without being
            // recomputed, so the two can disagree if a caller sets only one of them.
            return new DalsaTix.Core.Model.Activities.WorkQueueDefinitionWorkload()
            {
                CombinedActivityCount = CombinedActivityCount,
                CombinedWorkload = CombinedWorkload.ConvertToCoreModel(),
                CombinedWorkloadTotalSeconds = CombinedWorkloadTotalSeconds,
                IndividualActivityCount = IndividualActivityCount,
                IndividualWorkload = IndividualWorkload.ConvertToCoreModel(),
                IndividualWorkloadTotalSeconds = IndividualWorkloadTotalSeconds,
                WorkQueueDefinitionName = WorkQueueDefinitionName
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.WorkQueueDefinitionWorkload coreModelObject)
        {
            // A null source throws before any property is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            CombinedActivityCount = coreModelObject.CombinedActivityCount;
            // When the core workload is null, the existing TimePeriod is kept as it was instead of
            // being cleared, so a reused instance keeps its earlier combined workload.
            if (coreModelObject.CombinedWorkload != null)
                CombinedWorkload.ConvertFromCoreModel(coreModelObject.CombinedWorkload);
            CombinedWorkloadTotalSeconds = coreModelObject.CombinedWorkloadTotalSeconds;
            IndividualActivityCount = coreModelObject.IndividualActivityCount;
            // The individual workload follows the same rule: a null core value leaves the current
            // TimePeriod untouched.
            if (coreModelObject.IndividualWorkload != null)
                IndividualWorkload.ConvertFromCoreModel(coreModelObject.IndividualWorkload);
            IndividualWorkloadTotalSeconds = coreModelObject.IndividualWorkloadTotalSeconds;
            WorkQueueDefinitionName = coreModelObject.WorkQueueDefinitionName;
        }
    }
}
