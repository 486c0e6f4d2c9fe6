/*
 * Flattens a core job summary into an SDK job info made of nested identities, two timestamps and a
 * status. The constructor creates every nested object, and ConvertFromCoreModel writes into those
 * existing instances instead of replacing them, so they must be non-null before it runs. The
 * summary's fields are spread across JobIdentity, Process, Creator and Status.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// The job info data contract.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobSummary>
    {
        #region Constructor

        /// <summary>
        /// Nested objects are created here because ConvertFromCoreModel sets their properties
        /// directly rather than assigning new instances.
        /// </summary>
        public JobInfo()
        {
            JobIdentity = new JobIdentity();
            Process = new ProcessIdentity();
            Creator = new ResourceIdentity();
            Status = new JobStatus();
        }

        #endregion

        #region Properties

        [DataMember(Order = 1, IsRequired = false)]
        public JobIdentity JobIdentity
        {
            get;
            set;
        }

        [DataMember(Order = 2, IsRequired = false)]
        public ProcessIdentity Process
        {
            get;
            set;
        }

        [DataMember(Order = 3, IsRequired = false)]
        public ResourceIdentity Creator
        {
            get;
            set;
        }

        [DataMember(Order = 4, IsRequired = false)]
        public DateTime StartDateTime
        {
            get;
            set;
        }

        [DataMember(Order = 5, IsRequired = false)]
        public DateTime CreationDateTime
        {
            get;
            set;
        }

        [DataMember(Order = 6, IsRequired = false)]
        public JobStatus Status
        {
            get;
            set;
        }

        #endregion Properties

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData
        { get; set; }

        #endregion IExtensibleDataObject

        public DalsaTix.Core.Model.Jobs.JobSummary ConvertToCoreModel()
        {
            throw new NotImplementedException();
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Three process fields from the summary (parent id, name and parent version) all land
            // in the one ProcessIdentity.
            JobIdentity.Id = coreModelObject.Id;
            Process.Id = coreModelObject.ParentProcessId;
            Process.Name = coreModelObject.ProcessName;
            Process.Version = coreModelObject.ParentProcessVersion;

            // With no creator on the summary, Creator is left as it was, which is the empty
            // identity on a fresh instance.
            if (coreModelObject.Creator != null)
            {
                Creator.ConvertFromCoreModel(coreModelObject.Creator);
            }

            StartDateTime = coreModelObject.StartTime;
            CreationDateTime = coreModelObject.CreationTime;
            // Status converts the core enum, storing both its number and its description text.
            Status.ConvertFromCoreModel(coreModelObject.JobStatus);
        }
    }
}
