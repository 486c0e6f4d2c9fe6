namespace Agility.Sdk.Model.Jobs
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    using CoreJobModel = DalsaTix.Core.Model.Jobs;

    /// <summary>
    /// Represents Job Breakpoint information.
    /// </summary>
    [DataContract(Name = "JobBreakpoint", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobBreakpoint : IExtensibleDataObject, ICoreModelConvertible<CoreJobModel.JobBreakpoint>
    {
        /// <summary>
        /// Gets or sets the Job Breakpoint identity information.
        /// </summary>
        [DataMember(Name = "JobBreakpointIdentity", Order = 0, IsRequired = false)]
        public JobBreakpointIdentity JobBreakpointIdentity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether breakpoint is enabled.
        /// </summary>
        [DataMember(Name = "Enabled", Order = 1, IsRequired = false)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the extension data that can be set by service extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the custom object to core model object.
        /// </summary>
        /// <returns>The converted core model object.</returns>
        public CoreJobModel.JobBreakpoint ConvertToCoreModel()
        {
            var coreModelObject = new CoreJobModel.JobBreakpoint();

            // JobBreakpointIdentity has no default, so a breakpoint whose identity was never set
            // converts with no identity.
            coreModelObject.JobBreakpointIdentity = this.JobBreakpointIdentity != null ? this.JobBreakpointIdentity.ConvertToCoreModel() : null;
            coreModelObject.Enabled = this.Enabled;
            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to custom object
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(CoreJobModel.JobBreakpoint coreModelObject)
        {
            // The identity is replaced before validation, so even a failing call with null leaves
            // this object holding a new empty identity.
            this.JobBreakpointIdentity = new JobBreakpointIdentity();
            // The parameter name reported on failure is "Job Breakpoint", not the argument name.
            ArgumentValidator.ValidateForNotNull("Job Breakpoint", coreModelObject);
            this.JobBreakpointIdentity.ConvertFromCoreModel(coreModelObject.JobBreakpointIdentity);
            this.Enabled = coreModelObject.Enabled;
        }
    }

    /// <summary>
    /// Represents Job Count information.
    /// </summary>
    [DataContract(Name = "JobCount2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobCount2 : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreJobModel.JobCount>
    {
        /// <summary>
        /// Gets or sets the DalsaTix.Core.Model.Enumerations.JobStatus type for the referenced type, Status.
        /// </summary>
        [DataMember(Name = "Status", Order = 1, IsRequired = false)]
        public short Status { get; set; }

        /// <summary>
        /// Gets or sets the count of jobs of the specified Status.
        /// </summary>
        [DataMember(Name = "Count", Order = 2, IsRequired = false)]
        public int Count { get; set; }

        /// <summary>
        /// Gets or sets the extension data that can be set by service
        /// extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the custom object to core model object
        /// </summary>
        /// <returns>The converted core model object.</returns>
        public CoreJobModel.JobCount ConvertToCoreModel()
        {
            var coreModelObject = new CoreJobModel.JobCount();

            // The short is cast to the enum without a range check, so an unknown number passes
            // through as an undefined JobStatus value.
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.JobStatus)this.Status;
            coreModelObject.Count = this.Count;
            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to custom object
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(CoreJobModel.JobCount coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The enum is narrowed to short, which keeps the value only while it fits in 16 bits.
            this.Status = (short)coreModelObject.Status;
            this.Count = coreModelObject.Count;
        }
    }

    /// <summary>
    /// Collection of <see cref="JobBreakpoint"/> objects.
    /// </summary>
    [CollectionDataContract(Name = "JobBreakpointCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobBreakpointCollection : BaseCollection<Model.Jobs.JobBreakpoint, CoreJobModel.JobBreakpoint>
    {
    }

    /// <summary>
    /// Collection of <see cref="JobCount2"/> objects.
    /// </summary>
    [CollectionDataContract(Name = "JobCount2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobCount2Collection : BaseCollection<Model.Jobs.JobCount2, CoreJobModel.JobCount>
    {
    }
}
