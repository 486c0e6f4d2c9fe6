using System;
using System.Linq;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Management
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Stats for tasks.
    /// </summary>
	[DataContract(Name = "WorkerTaskStats", Namespace = "http://www.galtarix.com/agility/services/sdk")]	
	public class WorkerTaskStats : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Management.WorkerTaskStats>
    {
        /// <summary>
        /// Every TimePeriod member starts as an empty instance so ConvertFromCoreModel can fill it
        /// in place and ConvertToCoreModel can call through it without a null check.
        /// </summary>
        public WorkerTaskStats()
        {
            // These six allocations must stay, because both conversion methods dereference each
            // member directly.
            this.AverageDuration = new TimePeriod();
            this.MaxDuration = new TimePeriod();
            this.MinDuration = new TimePeriod();
            this.AveragePendingTime = new TimePeriod();
            this.MinPendingTime = new TimePeriod();
            this.MaxPendingTime = new TimePeriod();
        }

        /// <summary>
        /// The total count of the tasks in specific condition.
        /// </summary>
        [DataMember(Name = "Count", Order = 0, IsRequired = false)]
        public long Count { get; set; }

        /// <summary>
        /// The max duration of the task in specific condition.
        /// </summary>
        [DataMember(Name = "MaxDuration", Order = 1, IsRequired = false)]
        public TimePeriod MaxDuration { get; set; }

        /// <summary>
        /// The min duration of the task in specific condition.
        /// </summary>
        [DataMember(Name = "MinDuration", Order = 2, IsRequired = false)]
        public TimePeriod MinDuration { get; set; }

        /// <summary>
        /// The average duration of the task in specific condition.
        /// </summary>
        [DataMember(Name = "AverageDuration", Order = 3, IsRequired = false)]
        public TimePeriod AverageDuration { get; set; }

        /// <summary>
        /// The max pending time of the tasks in specific condition.
        /// </summary>
        [DataMember(Name = "MaxPendingTime", Order = 4, IsRequired = false)]
        public TimePeriod MaxPendingTime { get; set; }

        /// <summary>
        /// The min pending time of the tasks in specific condition.
        /// </summary>
        [DataMember(Name = "MinPendingTime", Order = 5, IsRequired = false)]
        public TimePeriod MinPendingTime { get; set; }

        /// <summary>
        /// The average pending time of the tasks in specific condition.
        /// </summary>
        [DataMember(Name = "AveragePendingTime", Order = 6, IsRequired = false)]
        public TimePeriod AveragePendingTime { get; set; }

        /// <summary>
        /// Holds members sent by a newer contract version that this class does not declare, so a
        /// round trip through an older client keeps them.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds a new core object from the six TimePeriod members. A member that a caller or the
        /// deserializer set to null throws here.
        /// </summary>
        public DalsaTix.Core.Model.Management.WorkerTaskStats ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Management.WorkerTaskStats
                       {
                           Count = this.Count,
                           AverageDuration = this.AverageDuration.ConvertToCoreModel(),
                           MaxDuration = this.MaxDuration.ConvertToCoreModel(),
                           MinDuration = this.MinDuration.ConvertToCoreModel(),
                           AveragePendingTime = this.AveragePendingTime.ConvertToCoreModel(),
                           MaxPendingTime = this.MaxPendingTime.ConvertToCoreModel(),
                           MinPendingTime = this.MinPendingTime.ConvertToCoreModel(),
                       };
        }

        /// <summary>
        /// Copies the core statistics into the existing TimePeriod instances rather than replacing
        /// them. A null core object is rejected before anything is copied.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Management.WorkerTaskStats coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Count = coreModelObject.Count;
            // Each call writes into the instance made by the constructor, so a null member here
            // fails instead of being recreated.
            this.AverageDuration.ConvertFromCoreModel(coreModelObject.AverageDuration);
            this.MaxDuration.ConvertFromCoreModel(coreModelObject.MaxDuration);
            this.MinDuration.ConvertFromCoreModel(coreModelObject.MinDuration);
            this.AveragePendingTime.ConvertFromCoreModel(coreModelObject.AveragePendingTime);
            this.MaxPendingTime.ConvertFromCoreModel(coreModelObject.MaxPendingTime);
            this.MinPendingTime.ConvertFromCoreModel(coreModelObject.MinPendingTime);
        }
    }
}
