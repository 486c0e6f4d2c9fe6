/*
 * Reports a job's progress across the service contract: its identity, its status and the manual
 * activities still pending. The constructor creates the identity, the status and the activity
 * collection. Both conversion methods rely on those objects existing, reading and filling them in
 * place without null checks. ConvertToCoreModel builds a new core JobProgressOutput, and
 * ConvertFromCoreModel writes a core object's values back into this instance.
 */
#region Namespaces

using System.Runtime.Serialization;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

#endregion

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Contract Class for JobProgressOutput
    /// </summary>
    [DataContract(Name = "JobProgressOutput", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class JobProgressOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobProgressOutput>
    {
        #region Constructor

        /// <summary>
        /// Intializes the new instance of the JobProgressOutput
        /// </summary>
        public JobProgressOutput()
        {
            // DataContractSerializer does not run this constructor, so a deserialized instance
            // holds only what the message carried.
            ManualPendingActivities = new JobActivityInfoCollection();
            JobIdentity = new JobIdentity();
            JobStatus = new JobStatus();
        }

        #endregion
        #region Public Proerties

        /// <summary>
        /// Gets and sets the Job Identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember(Name = "JobIdentity", IsRequired = false, Order = 1)]
        public JobIdentity JobIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the Manual Pending Activities
        /// </summary>
        /// <value>The activities.</value>
        [DataMember(Name = "ManualPendingActivities", IsRequired = false, Order = 2)]
        public JobActivityInfoCollection ManualPendingActivities
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Job Status of the Job
        /// </summary>
        [DataMember(Name = "JobStatus", IsRequired = false, Order = 3)]
        public JobStatus JobStatus
        {
            get;
            set;
        }

        public ExtensionDataObject ExtensionData { get; set; }
        #endregion Public Proerties
        #region Public Methods

        public DalsaTix.Core.Model.Jobs.JobProgressOutput ConvertToCoreModel()
        {
            var jobProgressCore = new DalsaTix.Core.Model.Jobs.JobProgressOutput();
            // The status crosses by its integer value, so the SDK and core enumerations must use
            // the same numbers for the same states; a null JobStatus throws here.
            jobProgressCore.JobStatus = (DalsaTix.Core.Model.Enumerations.JobStatus)(int)JobStatus.Value;
            jobProgressCore.JobIdentity = JobIdentity.ConvertToCoreModel();
            if (ManualPendingActivities != null)
            {
                // Each converted activity is added to the collection that the new core object
                // exposes, so that collection must already exist.
                foreach (var jobActivity in ManualPendingActivities.ConvertToCoreModel())
                {
                    jobProgressCore.ManualPendingActivities.Add(jobActivity);
                }
            }
            return jobProgressCore;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobProgressOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            // A fresh JobStatus is made before conversion, while JobIdentity below is converted
            // into the existing instance.
            JobStatus = new JobStatus();
            JobStatus.ConvertFromCoreModel( coreModelObject.JobStatus );
            JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            // A null or empty core list leaves ManualPendingActivities as it was.
            if (coreModelObject.ManualPendingActivities != null && coreModelObject.ManualPendingActivities.Count > 0)
            {
                ManualPendingActivities.ConvertFromCoreModel(coreModelObject.ManualPendingActivities);
            }
        }
        #endregion
    }
}
