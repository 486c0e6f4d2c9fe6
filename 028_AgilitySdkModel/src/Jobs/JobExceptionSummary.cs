namespace Agility.Sdk.Model.Jobs
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Jobs.JobExceptionSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "JobExceptionSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobExceptionSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobExceptionSummary>
    {
        /// <summary>
        /// Gets or sets the job identity.
        /// </summary>
        [DataMember(Name = "JobIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Jobs.JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        [DataMember(Name = "StartTime", Order = 2, IsRequired = false)]
        public System.DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the finish time.
        /// </summary>
        [DataMember(Name = "FinishTime", Order = 3, IsRequired = false)]
        public System.DateTime FinishTime { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 4, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the exception map.
        /// </summary>
        [DataMember(Name = "ExceptionMap", Order = 5, IsRequired = false)]
        public short ExceptionMap { get; set; }

        /// <summary>
        /// Gets or sets the exception code.
        /// </summary>
        [DataMember(Name = "ExceptionCode", Order = 6, IsRequired = false)]
        public string ExceptionCode { get; set; }

        /// <summary>
        /// Gets or sets the owner process.
        /// </summary>
        [DataMember(Name = "OwnerProcess", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity OwnerProcess { get; set; }

        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        [DataMember(Name = "Process", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity Process { get; set; }

        /// <summary>
        /// Gets or sets the job creator.
        /// </summary>
        [DataMember(Name = "JobCreator", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity JobCreator { get; set; }

        /// <summary>
        /// Gets or sets the server identity.
        /// </summary>
        [DataMember(Name = "ServerIdentity", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Server.ServerIdentity ServerIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Jobs.JobExceptionSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Jobs.JobExceptionSummary();
            if (this.JobIdentity != null)
            {
                coreModelObject.JobIdentity = this.JobIdentity.ConvertToCoreModel();
            }
            coreModelObject.StartTime = this.StartTime;
            coreModelObject.FinishTime = this.FinishTime;
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.JobStatus)this.Status;
            coreModelObject.ExceptionMap = this.ExceptionMap;
            coreModelObject.ExceptionCode = this.ExceptionCode;
            if (this.OwnerProcess != null)
            {
                coreModelObject.OwnerProcess = this.OwnerProcess.ConvertToCoreModel();
            }
            if (this.Process != null)
            {
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }
            if (this.JobCreator != null)
            {
                coreModelObject.JobCreator = this.JobCreator.ConvertToCoreModel();
            }
            if (this.ServerIdentity != null)
            {
                coreModelObject.ServerIdentity = this.ServerIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobExceptionSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.JobIdentity != null)
            {
                this.JobIdentity = new Agility.Sdk.Model.Jobs.JobIdentity();
                this.JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            }
            this.StartTime = coreModelObject.StartTime;
            this.FinishTime = coreModelObject.FinishTime;
            this.Status = (Int16)coreModelObject.Status;
            this.ExceptionMap = coreModelObject.ExceptionMap;
            this.ExceptionCode = coreModelObject.ExceptionCode;
            if (coreModelObject.OwnerProcess != null)
            {
                this.OwnerProcess = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.OwnerProcess.ConvertFromCoreModel(coreModelObject.OwnerProcess);
            }
            if (coreModelObject.Process != null)
            {
                this.Process = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }
            if (coreModelObject.JobCreator != null)
            {
                this.JobCreator = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.JobCreator.ConvertFromCoreModel(coreModelObject.JobCreator);
            }
            if (coreModelObject.ServerIdentity != null)
            {
                this.ServerIdentity = new Agility.Sdk.Model.Server.ServerIdentity();
                this.ServerIdentity.ConvertFromCoreModel(coreModelObject.ServerIdentity);
            }
        }
    }
}
