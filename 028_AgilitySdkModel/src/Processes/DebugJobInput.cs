namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// What a debug run of a process starts with: the process, the job's initial values, the
    /// debug step to take and the node to stop at; the SDK form of
    /// <see cref="DalsaTix.Core.Model.Jobs.CreateJobAndProgressInput"/>.
    /// </summary>
    [DataContract(Name = "DebugJobInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DebugJobInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.CreateJobAndProgressInput>
    {
        /// <summary>
        /// Gets or sets the process to debug.
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = false)]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the initial values of the job.
        /// </summary>
        [DataMember(Name = "ProcessInitialization", Order = 2, IsRequired = false)]
        public ProcessInitialization ProcessInitialization { get; set; }

        /// <summary>
        /// Gets or sets the debug step to take.
        /// </summary>
        [DataMember(Name = "DebugOption", Order = 3, IsRequired = false)]
        public short DebugOption { get; set; }

        /// <summary>
        /// Gets or sets the node to stop at.
        /// </summary>
        [DataMember(Name = "DebugNode", Order = 4, IsRequired = false)]
        public JobActivityIdentity DebugNode { get; set; }

        /// <summary>
        /// Gets or sets the job being debugged, when a run continues.
        /// </summary>
        [DataMember(Name = "JobId", Order = 5, IsRequired = false)]
        public string JobId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Jobs.CreateJobAndProgressInput ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Jobs.CreateJobAndProgressInput();
            coreModelObject.ProcessIdentity = this.ProcessIdentity != null ? this.ProcessIdentity.ConvertToCoreModel() : null;
            coreModelObject.ProcessInitialization = this.ProcessInitialization != null ? this.ProcessInitialization.ConvertToCoreModel() : null;
            coreModelObject.DebugOption = (DalsaTix.Core.Model.Enumerations.DebugOption)this.DebugOption;
            coreModelObject.DebugNode = this.DebugNode != null ? this.DebugNode.ConvertToCoreModel() : null;
            coreModelObject.JobId = this.JobId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.CreateJobAndProgressInput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ProcessIdentity != null)
            {
                this.ProcessIdentity = new ProcessIdentity();
                this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }

            if (coreModelObject.ProcessInitialization != null)
            {
                this.ProcessInitialization = new ProcessInitialization();
                this.ProcessInitialization.ConvertFromCoreModel(coreModelObject.ProcessInitialization);
            }

            this.DebugOption = (short)coreModelObject.DebugOption;
            if (coreModelObject.DebugNode != null)
            {
                this.DebugNode = new JobActivityIdentity();
                this.DebugNode.ConvertFromCoreModel(coreModelObject.DebugNode);
            }

            this.JobId = coreModelObject.JobId;
        }
    }
}
