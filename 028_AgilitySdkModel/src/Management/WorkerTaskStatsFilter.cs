using System;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Management
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Filter data for task stats.
    /// </summary>
    [DataContract(Name = "WorkerTaskStatsFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]	
	public class WorkerTaskStatsFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Management.WorkerTaskStatsFilter>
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
        /// Flag to indicate total count of tasks.
        /// </summary>
        [DataMember(Name = "GetCount", Order = 3, IsRequired = false)]
        public bool GetCount { get; set; }

        /// <summary>
        /// Flags to indicate that the values to be calculated.
        /// </summary>
        [DataMember(Name = "GetMaxDuration", Order = 4, IsRequired = false)]
        public bool GetMaxDuration { get; set; }

        /// <summary>
        /// Flags to indicate that the values to be calculated.
        /// </summary>
        [DataMember(Name = "GetMinDuration", Order = 5, IsRequired = false)]
        public bool GetMinDuration { get; set; }

        /// <summary>
        /// Flags to indicate that the values to be calculated.
        /// </summary>
        [DataMember(Name = "GetAverageDuration", Order = 6, IsRequired = false)]
        public bool GetAverageDuration { get; set; }

        /// <summary>
        /// Flags to indicate that the values to be calculated.
        /// </summary>
        [DataMember(Name = "GetMaxPendingTime", Order = 7, IsRequired = false)]
        public bool GetMaxPendingTime { get; set; }

        /// <summary>
        /// Flags to indicate that the values to be calculated.
        /// </summary>
        [DataMember(Name = "GetMinPendingTime", Order = 8, IsRequired = false)]
        public bool GetMinPendingTime { get; set; }

        /// <summary>
        /// Flags to indicate that the values to be calculated.
        /// </summary>
        [DataMember(Name = "GetAveragePendingTime", Order = 9, IsRequired = false)]
        public bool GetAveragePendingTime { get; set; }

        /// <summary>
        /// Holds unknown members from a newer contract version so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// TaskType and Status go through Int32 to the core enums with no range check. The seven
        /// Get flags are copied unchanged and tell the server which statistics to calculate.
        /// </summary>
        public DalsaTix.Core.Model.Management.WorkerTaskStatsFilter ConvertToCoreModel()
        {

            // The flags default to false, so a new filter requests no statistics unless the caller
            // sets them.
            return new DalsaTix.Core.Model.Management.WorkerTaskStatsFilter {
                TaskType = (DalsaTix.Core.Model.Enumerations.WorkerTaskType)(Int32)TaskType,
                Status = (DalsaTix.Core.Model.Enumerations.WorkerTaskStatus)(Int32)Status,
                MachineName = MachineName,
                GetMinDuration = GetMinDuration,
                GetCount = GetCount,
                GetMaxDuration = GetMaxDuration,
                GetAverageDuration = GetAverageDuration,
                GetMaxPendingTime = GetMaxPendingTime,
                GetMinPendingTime = GetMinPendingTime,
                GetAveragePendingTime = GetAveragePendingTime,
            };
        }

        /// <summary>
        /// A null core object is rejected before any field is copied. The enum values are narrowed
        /// to Int16 without checking that they fit.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.WorkerTaskStatsFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // An enum value outside the short range would wrap rather than throw, because the cast
            // is unchecked by default.
            this.TaskType = (Int16)(Int32)coreModelObject.TaskType;
            this.Status = (Int16)(Int32)coreModelObject.Status;
            this.GetCount = coreModelObject.GetCount;
            this.MachineName = coreModelObject.MachineName;
            this.GetMaxDuration = coreModelObject.GetMaxDuration;
            this.GetMinDuration = coreModelObject.GetMinDuration;
            this.GetAverageDuration = coreModelObject.GetAverageDuration;
            this.GetMaxPendingTime = coreModelObject.GetMaxPendingTime;
            this.GetMinPendingTime = coreModelObject.GetMinPendingTime;
            this.GetAveragePendingTime = coreModelObject.GetAveragePendingTime;
        }
    }
}
