using System;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Management
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Filter data for worker tasks.
    /// </summary>
	[DataContract(Name = "WorkerTasksFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]	
	public class WorkerTasksFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Management.WorkerTasksFilter>
    {
        /// <summary>
        /// The task type. Use this to filter on the type of worker task.
        /// </summary>
        [DataMember(Name = "TaskType", Order = 0, IsRequired = false)]
        public Int16 TaskType { get; set; }

        /// <summary>
        /// The task status. Use this to filter on the status of worker task.
        /// </summary>
        [DataMember(Name = "Status", Order = 1, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// The machine name. Use this to filter on the name of the machine processing the worker task.
        /// </summary>
        [DataMember(Name = "MachineName", Order = 2, IsRequired = false)]
        public string MachineName { get; set; }

        /// <summary>
        /// Holds unknown members from a newer contract version so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// The wire form carries the type and status as Int16, and they are widened to Int32 before
        /// the enum casts. A value with no matching enum member is passed through unchecked.
        /// </summary>
        public DalsaTix.Core.Model.Management.WorkerTasksFilter ConvertToCoreModel()
        {

            // When TaskType and Status are left unset they convert to the enum members whose value
            // is 0.
            return new DalsaTix.Core.Model.Management.WorkerTasksFilter { TaskType = (DalsaTix.Core.Model.Enumerations.WorkerTaskType)(Int32)TaskType, 
                Status = (DalsaTix.Core.Model.Enumerations.WorkerTaskStatus)(Int32)Status, MachineName = MachineName };

        }

        /// <summary>
        /// A null core object is rejected before any field is copied.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.WorkerTasksFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The narrowing to Int16 assumes the enum values fit in a short. A larger value wraps
            // silently, because the cast is unchecked by default.
            this.TaskType = (Int16)(Int32)coreModelObject.TaskType;
            this.MachineName = coreModelObject.MachineName;
            this.Status = (Int16)(Int32)coreModelObject.Status;
        }
    }
}
