namespace Agility.Sdk.Model.Triggers
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Triggers.Trigger"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Trigger", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Trigger : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Triggers.Trigger>
    {
        /// <summary>
        /// Gets or sets the trigger type.
        /// </summary>
        [DataMember(Name = "TriggerType", Order = 1, IsRequired = false)]
        public Int16 TriggerType { get; set; }

        /// <summary>
        /// Gets or sets the target duration.
        /// </summary>
        [DataMember(Name = "TargetDuration", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Targets.Duration TargetDuration { get; set; }

        /// <summary>
        /// Gets or sets the tolerance.
        /// </summary>
        [DataMember(Name = "Tolerance", Order = 3, IsRequired = false)]
        public int Tolerance { get; set; }

        /// <summary>
        /// Gets or sets the exception map.
        /// </summary>
        [DataMember(Name = "ExceptionMap", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity ExceptionMap { get; set; }

        /// <summary>
        /// Gets or sets the monitoring due date.
        /// </summary>
        [DataMember(Name = "MonitoringDueDate", Order = 5, IsRequired = false)]
        public System.DateTime MonitoringDueDate { get; set; }

        /// <summary>
        /// Gets or sets the time in seconds.
        /// </summary>
        [DataMember(Name = "TimeInSeconds", Order = 6, IsRequired = false)]
        public int TimeInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the alert task details.
        /// </summary>
        [DataMember(Name = "AlertTaskDetails", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Processes.AlertTaskDetails AlertTaskDetails { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Triggers.Trigger ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Triggers.Trigger();
            coreModelObject.TriggerType = (DalsaTix.Core.Model.Enumerations.TriggerType)this.TriggerType;
            if (this.TargetDuration != null)
            {
                coreModelObject.TargetDuration = this.TargetDuration.ConvertToCoreModel();
            }
            coreModelObject.Tolerance = this.Tolerance;
            if (this.ExceptionMap != null)
            {
                coreModelObject.ExceptionMap = this.ExceptionMap.ConvertToCoreModel();
            }
            coreModelObject.MonitoringDueDate = this.MonitoringDueDate;
            coreModelObject.TimeInSeconds = this.TimeInSeconds;
            if (this.AlertTaskDetails != null)
            {
                coreModelObject.AlertTaskDetails = this.AlertTaskDetails.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Triggers.Trigger coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.TriggerType = (Int16)coreModelObject.TriggerType;
            if (coreModelObject.TargetDuration != null)
            {
                this.TargetDuration = new Agility.Sdk.Model.Targets.Duration();
                this.TargetDuration.ConvertFromCoreModel(coreModelObject.TargetDuration);
            }
            this.Tolerance = coreModelObject.Tolerance;
            if (coreModelObject.ExceptionMap != null)
            {
                this.ExceptionMap = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.ExceptionMap.ConvertFromCoreModel(coreModelObject.ExceptionMap);
            }
            this.MonitoringDueDate = coreModelObject.MonitoringDueDate;
            this.TimeInSeconds = coreModelObject.TimeInSeconds;
            if (coreModelObject.AlertTaskDetails != null)
            {
                this.AlertTaskDetails = new Agility.Sdk.Model.Processes.AlertTaskDetails();
                this.AlertTaskDetails.ConvertFromCoreModel(coreModelObject.AlertTaskDetails);
            }
        }
    }
}
