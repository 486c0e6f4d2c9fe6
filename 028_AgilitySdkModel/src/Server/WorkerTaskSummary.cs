namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.WorkerTaskSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "WorkerTaskSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerTaskSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.WorkerTaskSummary>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Server.WorkerTaskIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the active.
        /// </summary>
        [DataMember(Name = "Active", Order = 2, IsRequired = false)]
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets the due date time.
        /// </summary>
        [DataMember(Name = "DueDateTime", Order = 3, IsRequired = false)]
        public System.DateTime? DueDateTime { get; set; }

        /// <summary>
        /// Gets or sets the start date time.
        /// </summary>
        [DataMember(Name = "StartDateTime", Order = 4, IsRequired = false)]
        public System.DateTime? StartDateTime { get; set; }

        /// <summary>
        /// Gets or sets the interval period.
        /// </summary>
        [DataMember(Name = "IntervalPeriod", Order = 5, IsRequired = false)]
        public System.TimeSpan IntervalPeriod { get; set; }

        /// <summary>
        /// Gets or sets the in memory.
        /// </summary>
        [DataMember(Name = "InMemory", Order = 6, IsRequired = false)]
        public bool InMemory { get; set; }

        /// <summary>
        /// Gets or sets the operating start time.
        /// </summary>
        [DataMember(Name = "OperatingStartTime", Order = 7, IsRequired = false)]
        public System.DateTime? OperatingStartTime { get; set; }

        /// <summary>
        /// Gets or sets the operating end time.
        /// </summary>
        [DataMember(Name = "OperatingEndTime", Order = 8, IsRequired = false)]
        public System.DateTime? OperatingEndTime { get; set; }

        /// <summary>
        /// Gets or sets the timeout interval.
        /// </summary>
        [DataMember(Name = "TimeoutInterval", Order = 9, IsRequired = false)]
        public System.TimeSpan TimeoutInterval { get; set; }

        /// <summary>
        /// Gets or sets the task type.
        /// </summary>
        [DataMember(Name = "TaskType", Order = 10, IsRequired = false)]
        public Int16 TaskType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.WorkerTaskSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.WorkerTaskSummary();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Active = this.Active;
            coreModelObject.DueDateTime = this.DueDateTime;
            coreModelObject.StartDateTime = this.StartDateTime;
            coreModelObject.IntervalPeriod = this.IntervalPeriod;
            coreModelObject.InMemory = this.InMemory;
            coreModelObject.OperatingStartTime = this.OperatingStartTime;
            coreModelObject.OperatingEndTime = this.OperatingEndTime;
            coreModelObject.TimeoutInterval = this.TimeoutInterval;
            coreModelObject.TaskType = (DalsaTix.Core.Model.Enumerations.WorkerTaskType)this.TaskType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.WorkerTaskSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Server.WorkerTaskIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Active = coreModelObject.Active;
            this.DueDateTime = coreModelObject.DueDateTime;
            this.StartDateTime = coreModelObject.StartDateTime;
            this.IntervalPeriod = coreModelObject.IntervalPeriod;
            this.InMemory = coreModelObject.InMemory;
            this.OperatingStartTime = coreModelObject.OperatingStartTime;
            this.OperatingEndTime = coreModelObject.OperatingEndTime;
            this.TimeoutInterval = coreModelObject.TimeoutInterval;
            this.TaskType = (Int16)coreModelObject.TaskType;
        }
    }
}
