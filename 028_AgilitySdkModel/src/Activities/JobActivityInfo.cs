namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Resources;
    using CoreModel = DalsaTix.Core.Model.Activities;

    /// <summary>
    /// Activity Info.
    /// </summary>
    [DataContract(Name = "JobActivityInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public partial class JobActivityInfo : IExtensibleDataObject, ICoreModelConvertible<CoreModel.JobActivitySummary>
    {
         /// <summary>
        /// Default constructor.
        /// </summary>
        public JobActivityInfo()
        {
            // Process and Resource must exist before ConvertFromCoreModel runs, because it writes
            // their members directly instead of replacing them.
            this.Process = new ProcessIdentity();
            this.Resource = new ResourceIdentity();
            // Constructed instances start with empty strings rather than null. Deserialized
            // instances skip this and can hold null.
            this.NodeName = string.Empty;
            this.AssociatedFile = string.Empty;
            this.JobId = string.Empty;
            this.Description = string.Empty;
        }

        /// <summary>
        /// Gets or sets ActivityPriority object.
        /// </summary>
        [DataMember(Name = "Priority", Order = 1, IsRequired = false)]
        public Int16 Priority
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Process node's name
        /// </summary>
        [DataMember(Name = "NodeName", Order = 2, IsRequired = false)]
        public String NodeName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the due date 
        /// </summary>
        [DataMember(Name = "DueDate", Order = 3, IsRequired = false)]
        public DateTime? DueDate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Associated File string 
        /// </summary>
        [DataMember(Name = "AssociatedFile", Order = 4, IsRequired = false)]
        public String AssociatedFile
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Job ID 
        /// </summary>
        [DataMember(Name = "JobId", Order = 5, IsRequired = false)]
        public String JobId
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets or sets the Process Node ID 
        /// </summary>
        [DataMember(Name = "NodeId", Order = 6, IsRequired = false)]
        public Int16 NodeId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ProcessIdentity for this activity 
        /// </summary>
        [DataMember(Name = "Process", Order = 7, IsRequired = false)]
        public ProcessIdentity Process
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ResourceIdentity for this activity 
        /// </summary>
        [DataMember(Name = "Resource", Order = 8, IsRequired = false)]
        public ResourceIdentity Resource
        {
            get; 
            set;
        }

        /// <summary>
        /// Gets or sets the embedded process count.  Set to a 
        /// non-zero integer count of embedded processes if this activity is Import Process (type is 
        /// Process, is pending, does not specify a resource, and for which there are embedded processes 
        /// associated with the job
        /// </summary>
        [DataMember(Name = "EmbeddedProcessCount", Order = 9, IsRequired = false)]
        public Int16 EmbeddedProcessCount
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the activity description
        /// </summary>
        [DataMember(Name = "Description", Order = 10, IsRequired = false)]
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Multiple Resources Exist Flag
        /// </summary>
        [DataMember(Name = "MultipleResources", Order = 11, IsRequired = false)]
        public bool MultipleResources
        {
            get;
            set;
        }

        /// <summary>
        /// Holds elements unknown to this contract so they survive a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<CoreModel.JobActivitySummary> Members

        /// <summary>
        /// Create core model object from business object; the flat process and resource fields
        /// are taken from Process and Resource, which must not be null.
        /// </summary>
        /// <returns>Core model object.</returns>
        public CoreModel.JobActivitySummary ConvertToCoreModel()
        {
            var coreModelObject = new CoreModel.JobActivitySummary();
            coreModelObject.Priority = this.Priority;
            coreModelObject.NodeName = this.NodeName;
            coreModelObject.DueDate = this.DueDate.GetValueOrDefault();
            coreModelObject.AssociatedFile = this.AssociatedFile;
            coreModelObject.JobId = this.JobId;
            coreModelObject.NodeId = this.NodeId;
            coreModelObject.ProcessId = this.Process.Id;
            coreModelObject.ProcessName = this.Process.Name;
            coreModelObject.Version = this.Process.Version;
            coreModelObject.ResourceName = this.Resource.Name;
            coreModelObject.ResourceId = this.Resource.Id;
            coreModelObject.EmbeddedProcessCount = this.EmbeddedProcessCount;
            coreModelObject.Description = this.Description;
            coreModelObject.MultipleResources = this.MultipleResources;
            return coreModelObject;
        }

        /// <summary>
        /// Create business object from core model object.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(CoreModel.JobActivitySummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Priority = coreModelObject.Priority;
            this.NodeName = coreModelObject.NodeName;
            this.DueDate = coreModelObject.DueDate;
            this.AssociatedFile = coreModelObject.AssociatedFile;
            this.JobId = coreModelObject.JobId;
            this.NodeId = coreModelObject.NodeId;
            // The core model keeps process and resource details in flat fields. They are spread
            // here into the existing Process and Resource objects, with the core Version field
            // going to Process.Version.
            this.Process.Id = coreModelObject.ProcessId;
            this.Process.Name = coreModelObject.ProcessName;
            this.Process.Version = coreModelObject.Version;
            this.Resource.Name = coreModelObject.ResourceName;
            this.Resource.Id = coreModelObject.ResourceId;
            this.EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
            this.Description = coreModelObject.Description;
            // The core Multiple field becomes MultipleResources.
            this.MultipleResources = coreModelObject.MultipleResources;
        }

        #endregion
    }
}
