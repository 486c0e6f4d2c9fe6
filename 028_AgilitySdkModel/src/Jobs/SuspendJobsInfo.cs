using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Used to serialize the SuspendJobsInfo
    /// </summary>
    [DataContract(Name = "SuspendJobsInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SuspendJobsInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.SuspendJobsInfo>
    {
        /// <summary>
        /// Constructor for SuspendJobsInfo
        /// </summary>
        public SuspendJobsInfo()
        {
            // Both members are created so that a new request can be converted without setting them
            // first. SuspendReason stays null until set, because it is optional.
            JobIdentityCollection = new JobIdentityCollection();
            JobNote = new JobNote();
        }

        /// <summary>
        /// Gets or sets <see cref="JobIdentityCollection"/>
        /// </summary>
        /// <remarks>
        /// Collection of JobIdentity objects
        /// </remarks>
        [DataMember(Name = "JobIdentityCollection", Order = 0, IsRequired = false)]
        public JobIdentityCollection JobIdentityCollection { get; set; }

        /// <summary>
        /// Gets or sets <see cref="JobNote"/>
        /// </summary>
        /// <remarks>
        /// Note to analysts and supervisors
        /// </remarks>
        [DataMember(Name = "JobNote", Order = 1, IsRequired = false)]
        public JobNote JobNote { get; set; }

        /// <summary>
        /// Gets or sets <see cref="SuspendReason"/>
        /// </summary>
        /// <remarks>
        /// The reason for suspending the job, server stores this value in db and also logs it, this is an optional parameter
        /// </remarks>
        [DataMember(Name = "SuspendReason", Order = 2, IsRequired = false)]
        public string SuspendReason { get; set; }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Gets or sets <see cref="ExtensionDataObject"/>
        /// </summary>
        /// <remarks>
        /// Not Used.
        /// </remarks>  
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the SDK Model SuspendJobsInfo to Core Model SuspendJobsInfo.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Jobs.SuspendJobsInfo ConvertToCoreModel()
        {
            var suspendJobsInfo = new DalsaTix.Core.Model.Jobs.SuspendJobsInfo();

            // Identities are added to the collection already on the new core object.
            // JobIdentityCollection must be non-null here. An empty collection yields a request
            // that names no jobs.
            foreach (var identity in this.JobIdentityCollection.ConvertToCoreModel())
            {
                suspendJobsInfo.JobIdentityCollection.Add(identity);
            }

            // A null JobNote leaves the core note at whatever the core constructor set, rather
            // than failing.
            if (this.JobNote != null)
                suspendJobsInfo.JobNote = this.JobNote.ConvertToCoreModel();

            // The reason is passed through unchanged, null included, since it is optional.
            suspendJobsInfo.SuspendReason = this.SuspendReason;
            
            return suspendJobsInfo;
        }

        /// <summary>
        /// Converts Core Model SuspendJobsInfo to SDK Model SuspendJobsInfo.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.SuspendJobsInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core collection leaves the current identities in place.
            if (coreModelObject.JobIdentityCollection != null)
                this.JobIdentityCollection.ConvertFromCoreModel(coreModelObject.JobIdentityCollection);

            if (coreModelObject.JobNote != null)
            {
                // A new JobNote replaces the current one, so no field of an earlier note survives.
                // When the core note is null, the existing note is kept.
                this.JobNote = new JobNote();
                this.JobNote.ConvertFromCoreModel(coreModelObject.JobNote);
            }

            this.SuspendReason = coreModelObject.SuspendReason;
        }

        #endregion
    }
}
