namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.JobActivityFilterOverride"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "JobActivityFilterOverride", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityFilterOverride : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivityFilterOverride>
    {
        /// <summary>
        /// Gets or sets the use activity status.
        /// </summary>
        [DataMember(Name = "UseActivityStatus", Order = 1, IsRequired = false)]
        public bool UseActivityStatus { get; set; }

        /// <summary>
        /// Gets or sets the activity status.
        /// </summary>
        [DataMember(Name = "ActivityStatus", Order = 2, IsRequired = false)]
        public Int16 ActivityStatus { get; set; }

        /// <summary>
        /// Gets or sets the resource.
        /// </summary>
        [DataMember(Name = "Resource", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Resource { get; set; }

        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        [DataMember(Name = "Process", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity Process { get; set; }

        /// <summary>
        /// Gets or sets the activity name.
        /// </summary>
        [DataMember(Name = "ActivityName", Order = 5, IsRequired = false)]
        public string ActivityName { get; set; }

        /// <summary>
        /// Gets or sets the use priority.
        /// </summary>
        [DataMember(Name = "UsePriority", Order = 6, IsRequired = false)]
        public bool UsePriority { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        [DataMember(Name = "Priority", Order = 7, IsRequired = false)]
        public int Priority { get; set; }

        /// <summary>
        /// Gets or sets the use activity sla.
        /// </summary>
        [DataMember(Name = "UseActivitySla", Order = 8, IsRequired = false)]
        public bool UseActivitySla { get; set; }

        /// <summary>
        /// Gets or sets the activity sla.
        /// </summary>
        [DataMember(Name = "ActivitySla", Order = 9, IsRequired = false)]
        public Int16 ActivitySla { get; set; }

        /// <summary>
        /// Gets or sets the use job sla.
        /// </summary>
        [DataMember(Name = "UseJobSla", Order = 10, IsRequired = false)]
        public bool UseJobSla { get; set; }

        /// <summary>
        /// Gets or sets the job sla.
        /// </summary>
        [DataMember(Name = "JobSla", Order = 11, IsRequired = false)]
        public Int16 JobSla { get; set; }

        /// <summary>
        /// Gets or sets the job state.
        /// </summary>
        [DataMember(Name = "JobState", Order = 12, IsRequired = false)]
        public string JobState { get; set; }

        /// <summary>
        /// Gets or sets the case.
        /// </summary>
        [DataMember(Name = "Case", Order = 13, IsRequired = false)]
        public Agility.Sdk.Model.CaseProcesses.CaseIdentity Case { get; set; }

        /// <summary>
        /// Gets or sets the use activity type.
        /// </summary>
        [DataMember(Name = "UseActivityType", Order = 14, IsRequired = false)]
        public bool UseActivityType { get; set; }

        /// <summary>
        /// Gets or sets the activity type.
        /// </summary>
        [DataMember(Name = "ActivityType", Order = 15, IsRequired = false)]
        public int ActivityType { get; set; }

        /// <summary>
        /// Gets or sets the work queue definition.
        /// </summary>
        [DataMember(Name = "WorkQueueDefinition", Order = 16, IsRequired = false)]
        public Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        /// <summary>
        /// Gets or sets the use pending time filter.
        /// </summary>
        [DataMember(Name = "UsePendingTimeFilter", Order = 17, IsRequired = false)]
        public bool UsePendingTimeFilter { get; set; }

        /// <summary>
        /// Gets or sets the pending time filter.
        /// </summary>
        [DataMember(Name = "PendingTimeFilter", Order = 18, IsRequired = false)]
        public Int16 PendingTimeFilter { get; set; }

        /// <summary>
        /// Gets or sets the use activity design type.
        /// </summary>
        [DataMember(Name = "UseActivityDesignType", Order = 19, IsRequired = false)]
        public bool UseActivityDesignType { get; set; }

        /// <summary>
        /// Gets or sets the activity design type.
        /// </summary>
        [DataMember(Name = "ActivityDesignType", Order = 20, IsRequired = false)]
        public Int16 ActivityDesignType { get; set; }

        /// <summary>
        /// Gets or sets the machine name.
        /// </summary>
        [DataMember(Name = "MachineName", Order = 21, IsRequired = false)]
        public string MachineName { get; set; }

        /// <summary>
        /// Gets or sets the field filter.
        /// </summary>
        [DataMember(Name = "FieldFilter", Order = 22, IsRequired = false)]
        public Agility.Sdk.Model.WorkQueueDefinitions.FieldFilter FieldFilter { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.JobActivityFilterOverride ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.JobActivityFilterOverride();
            coreModelObject.UseActivityStatus = this.UseActivityStatus;
            coreModelObject.ActivityStatus = (DalsaTix.Core.Model.Enumerations.LiveActivityStatus)this.ActivityStatus;
            if (this.Resource != null)
            {
                coreModelObject.Resource = this.Resource.ConvertToCoreModel();
            }
            if (this.Process != null)
            {
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }
            coreModelObject.ActivityName = this.ActivityName;
            coreModelObject.UsePriority = this.UsePriority;
            coreModelObject.Priority = this.Priority;
            coreModelObject.UseActivitySla = this.UseActivitySla;
            coreModelObject.ActivitySla = (DalsaTix.Core.Model.Enumerations.SlaStatusMode)this.ActivitySla;
            coreModelObject.UseJobSla = this.UseJobSla;
            coreModelObject.JobSla = (DalsaTix.Core.Model.Enumerations.SlaStatusMode)this.JobSla;
            coreModelObject.JobState = this.JobState;
            if (this.Case != null)
            {
                coreModelObject.Case = this.Case.ConvertToCoreModel();
            }
            coreModelObject.UseActivityType = this.UseActivityType;
            coreModelObject.ActivityType = (DalsaTix.Core.Model.Enumerations.LiveActivityType)this.ActivityType;
            if (this.WorkQueueDefinition != null)
            {
                coreModelObject.WorkQueueDefinition = this.WorkQueueDefinition.ConvertToCoreModel();
            }
            coreModelObject.UsePendingTimeFilter = this.UsePendingTimeFilter;
            coreModelObject.PendingTimeFilter = (DalsaTix.Core.Model.Enumerations.PendingTimeFilterType)this.PendingTimeFilter;
            coreModelObject.UseActivityDesignType = this.UseActivityDesignType;
            coreModelObject.ActivityDesignType = (DalsaTix.Core.Model.Enumerations.NodeType)this.ActivityDesignType;
            coreModelObject.MachineName = this.MachineName;
            if (this.FieldFilter != null)
            {
                coreModelObject.FieldFilter = this.FieldFilter.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivityFilterOverride coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.UseActivityStatus = coreModelObject.UseActivityStatus;
            this.ActivityStatus = (Int16)coreModelObject.ActivityStatus;
            if (coreModelObject.Resource != null)
            {
                this.Resource = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Resource.ConvertFromCoreModel(coreModelObject.Resource);
            }
            if (coreModelObject.Process != null)
            {
                this.Process = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }
            this.ActivityName = coreModelObject.ActivityName;
            this.UsePriority = coreModelObject.UsePriority;
            this.Priority = coreModelObject.Priority;
            this.UseActivitySla = coreModelObject.UseActivitySla;
            this.ActivitySla = (Int16)coreModelObject.ActivitySla;
            this.UseJobSla = coreModelObject.UseJobSla;
            this.JobSla = (Int16)coreModelObject.JobSla;
            this.JobState = coreModelObject.JobState;
            if (coreModelObject.Case != null)
            {
                this.Case = new Agility.Sdk.Model.CaseProcesses.CaseIdentity();
                this.Case.ConvertFromCoreModel(coreModelObject.Case);
            }
            this.UseActivityType = coreModelObject.UseActivityType;
            this.ActivityType = (int)coreModelObject.ActivityType;
            if (coreModelObject.WorkQueueDefinition != null)
            {
                this.WorkQueueDefinition = new Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity();
                this.WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition);
            }
            this.UsePendingTimeFilter = coreModelObject.UsePendingTimeFilter;
            this.PendingTimeFilter = (Int16)coreModelObject.PendingTimeFilter;
            this.UseActivityDesignType = coreModelObject.UseActivityDesignType;
            this.ActivityDesignType = (Int16)coreModelObject.ActivityDesignType;
            this.MachineName = coreModelObject.MachineName;
            if (coreModelObject.FieldFilter != null)
            {
                this.FieldFilter = new Agility.Sdk.Model.WorkQueueDefinitions.FieldFilter();
                this.FieldFilter.ConvertFromCoreModel(coreModelObject.FieldFilter);
            }
        }
    }
}
