namespace Agility.Sdk.Model.Jobs
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Jobs.JobExceptionFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "JobExceptionFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobExceptionFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobExceptionFilter>
    {
        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        [DataMember(Name = "Process", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity Process { get; set; }

        /// <summary>
        /// Gets or sets the start date time.
        /// </summary>
        [DataMember(Name = "StartDateTime", Order = 2, IsRequired = false)]
        public System.DateTime? StartDateTime { get; set; }

        /// <summary>
        /// Gets or sets the end date time.
        /// </summary>
        [DataMember(Name = "EndDateTime", Order = 3, IsRequired = false)]
        public System.DateTime? EndDateTime { get; set; }

        /// <summary>
        /// Gets or sets the use live DB.
        /// </summary>
        [DataMember(Name = "UseLiveDB", Order = 4, IsRequired = false)]
        public bool UseLiveDB { get; set; }

        /// <summary>
        /// Gets or sets the database connection type.
        /// </summary>
        [DataMember(Name = "DatabaseConnectionType", Order = 5, IsRequired = false)]
        public int DatabaseConnectionType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Jobs.JobExceptionFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Jobs.JobExceptionFilter();
            if (this.Process != null)
            {
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }
            coreModelObject.StartDateTime = this.StartDateTime;
            coreModelObject.EndDateTime = this.EndDateTime;
            coreModelObject.UseLiveDB = this.UseLiveDB;
            coreModelObject.DatabaseConnectionType = (DalsaTix.Core.Model.Enumerations.DatabaseConnectionType)this.DatabaseConnectionType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobExceptionFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Process != null)
            {
                this.Process = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }
            this.StartDateTime = coreModelObject.StartDateTime;
            this.EndDateTime = coreModelObject.EndDateTime;
            this.UseLiveDB = coreModelObject.UseLiveDB;
            this.DatabaseConnectionType = (int)coreModelObject.DatabaseConnectionType;
        }
    }
}
