namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Activities.JobActivitySummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "JobActivitySummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivitySummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivitySummary>
    {
        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        [DataMember(Name = "Priority", Order = 1, IsRequired = false)]
        public short Priority { get; set; }

        /// <summary>
        /// Gets or sets the node name.
        /// </summary>
        [DataMember(Name = "NodeName", Order = 2, IsRequired = false)]
        public string NodeName { get; set; }

        /// <summary>
        /// Gets or sets the associated file.
        /// </summary>
        [DataMember(Name = "AssociatedFile", Order = 3, IsRequired = false)]
        public string AssociatedFile { get; set; }

        /// <summary>
        /// Gets or sets the job id.
        /// </summary>
        [DataMember(Name = "JobId", Order = 4, IsRequired = false)]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets the node id.
        /// </summary>
        [DataMember(Name = "NodeId", Order = 5, IsRequired = false)]
        public short NodeId { get; set; }

        /// <summary>
        /// Gets or sets the process id.
        /// </summary>
        [DataMember(Name = "ProcessId", Order = 6, IsRequired = false)]
        public string ProcessId { get; set; }

        /// <summary>
        /// Gets or sets the process name.
        /// </summary>
        [DataMember(Name = "ProcessName", Order = 7, IsRequired = false)]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember(Name = "Version", Order = 8, IsRequired = false)]
        public double Version { get; set; }

        /// <summary>
        /// Gets or sets the resource id.
        /// </summary>
        [DataMember(Name = "ResourceId", Order = 9, IsRequired = false)]
        public string ResourceId { get; set; }

        /// <summary>
        /// Gets or sets the resource name.
        /// </summary>
        [DataMember(Name = "ResourceName", Order = 10, IsRequired = false)]
        public string ResourceName { get; set; }

        /// <summary>
        /// Gets or sets the embedded process count.
        /// </summary>
        [DataMember(Name = "EmbeddedProcessCount", Order = 11, IsRequired = false)]
        public short EmbeddedProcessCount { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 12, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the due date.
        /// </summary>
        [DataMember(Name = "DueDate", Order = 13, IsRequired = false)]
        public System.DateTime DueDate { get; set; }

        /// <summary>
        /// Gets or sets the multiple resources.
        /// </summary>
        [DataMember(Name = "MultipleResources", Order = 14, IsRequired = false)]
        public bool MultipleResources { get; set; }

        /// <summary>
        /// Gets or sets the node type of the activity.
        /// </summary>
        [DataMember(Name = "NodeType", Order = 15, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.NodeType NodeType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Gets the process of the activity, built from ProcessId, ProcessName and Version.
        /// </summary>
        public Agility.Sdk.Model.Processes.ProcessIdentity Process
        {
            get { return new Agility.Sdk.Model.Processes.ProcessIdentity { Id = this.ProcessId, Name = this.ProcessName, Version = this.Version }; }
        }

        /// <summary>
        /// Gets the identity of the activity, built from JobId, EmbeddedProcessCount, NodeId and NodeName.
        /// </summary>
        public JobActivityIdentity ActivityIdentity
        {
            get { return new JobActivityIdentity { JobId = this.JobId, EmbeddedProcessCount = this.EmbeddedProcessCount, NodeId = this.NodeId, ActivityName = this.NodeName }; }
        }

        /// <summary>
        /// Gets the due date as a nullable value.
        /// </summary>
        public DateTime? DueDateTime
        {
            get { return this.DueDate; }
        }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Activities.JobActivitySummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Activities.JobActivitySummary();
            coreModelObject.Priority = this.Priority;
            coreModelObject.NodeName = this.NodeName;
            coreModelObject.AssociatedFile = this.AssociatedFile;
            coreModelObject.JobId = this.JobId;
            coreModelObject.NodeId = this.NodeId;
            coreModelObject.ProcessId = this.ProcessId;
            coreModelObject.ProcessName = this.ProcessName;
            coreModelObject.Version = this.Version;
            coreModelObject.ResourceId = this.ResourceId;
            coreModelObject.ResourceName = this.ResourceName;
            coreModelObject.EmbeddedProcessCount = this.EmbeddedProcessCount;
            coreModelObject.Description = this.Description;
            coreModelObject.DueDate = this.DueDate;
            coreModelObject.MultipleResources = this.MultipleResources;
            if (this.NodeType != null)
            {
                coreModelObject.NodeType = this.NodeType.Value;
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivitySummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Priority = coreModelObject.Priority;
            this.NodeName = coreModelObject.NodeName;
            this.AssociatedFile = coreModelObject.AssociatedFile;
            this.JobId = coreModelObject.JobId;
            this.NodeId = coreModelObject.NodeId;
            this.ProcessId = coreModelObject.ProcessId;
            this.ProcessName = coreModelObject.ProcessName;
            this.Version = coreModelObject.Version;
            this.ResourceId = coreModelObject.ResourceId;
            this.ResourceName = coreModelObject.ResourceName;
            this.EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
            this.Description = coreModelObject.Description;
            this.DueDate = coreModelObject.DueDate;
            this.MultipleResources = coreModelObject.MultipleResources;
            this.NodeType = new Agility.Sdk.Model.Nodes.NodeType();
            this.NodeType.ConvertFromCoreModel((DalsaTix.Core.Model.Enumerations.NodeType)coreModelObject.NodeType);
        }
    }
}
