using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.WorkQueueDefinitions;
using System;
using System.Runtime.Serialization;
namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Contains information about the work queues in the system.
    /// </summary>
    [DataContract(Name = "WorkqueueOverviewData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueOverviewData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.WorkQueueDefinitionWorkload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueueOverviewData"/> class.
        /// </summary>
        public WorkQueueOverviewData()
        {
            // WorkQueueDefinition must exist before conversion, because ConvertFromCoreModel sets
            // its Name directly.
            WorkQueueDefinition = new WorkQueueDefinitionIdentity();
            CombinedWorkload = new TimePeriod();
            IndividualWorkload = new TimePeriod();
        }

        /// <summary>
        /// Gets or sets the work queue.
        /// </summary>
        /// <value>The work queue.</value>
        [DataMember(Name = "WorkQueueDefinition", Order = 1, IsRequired = false)]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        /// <summary>
        /// Gets or sets the individual workload.
        /// </summary>
        /// <value>The individual workload.</value>
        [DataMember(Name = "IndividualWorkload", Order = 2, IsRequired = false)]
        public TimePeriod IndividualWorkload { get; set; }

        /// <summary>
        /// Gets or sets the individual activity count.
        /// </summary>
        /// <value>The individual activity count.</value>
        [DataMember(Name = "IndividualActivityCount", Order = 3, IsRequired = false)]
        public int IndividualActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the combined workload.
        /// </summary>
        /// <value>The combined workload.</value>
        [DataMember(Name = "CombinedWorkload", Order = 4, IsRequired = false)]
        public TimePeriod CombinedWorkload { get; set; }

        /// <summary>
        /// Gets or sets the combined activity count.
        /// </summary>
        /// <value>The combined activity count.</value>
        [DataMember(Name = "CombinedActivityCount", Order = 5, IsRequired = false)]
        public int CombinedActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <exception cref="NotSupportedException">Conversion to the core model is not supported.</exception>
        public DalsaTix.Core.Model.Activities.WorkQueueDefinitionWorkload ConvertToCoreModel()
        {
            // This data is only ever built from the core model, so converting back throws
            // NotSupportedException.
            throw new NotSupportedException();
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
            // A null core workload leaves the existing TimePeriod in place rather than clearing
            // it.
            if (coreModelObject.CombinedWorkload != null)
                CombinedWorkload.ConvertFromCoreModel(coreModelObject.CombinedWorkload);
            IndividualActivityCount = coreModelObject.IndividualActivityCount;
            if (coreModelObject.IndividualWorkload != null)
                IndividualWorkload.ConvertFromCoreModel(coreModelObject.IndividualWorkload);
            // Only the definition's Name is filled in; every other member of the identity keeps
            // the value it had after construction.
            WorkQueueDefinition.Name = coreModelObject.WorkQueueDefinitionName;
        }
    }
}
