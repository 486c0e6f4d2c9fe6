using Agility.Common.Validation;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Used to serialize the SuspendJobInfo
    /// </summary>
    [DataContract(Name = "SuspendJobInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SuspendJobInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.SuspendJobInfo>
    {
        /// <summary>
        /// Constructor for SuspendJobInfo
        /// </summary>
        public SuspendJobInfo()
        {
            // This is the single-job counterpart of SuspendJobsInfo. Both members are created so a
            // new instance converts without further setup.
            JobIdentity = new JobIdentity();
            JobNote = new JobNote();
        }

        /// <summary>
        /// Gets or sets <see cref="JobIdentity"/>
        /// </summary>
        /// <remarks>
        /// Identity of the job to be suspended
        /// </remarks>
        [DataMember(Name = "JobIdentity", Order = 0, IsRequired = false)]
        public JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Gets or sets <see cref="JobNote"/>
        /// </summary>
        /// <remarks>
        /// note that was attached to the job during suspension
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
        /// Converts the SDK Model SuspendJobInfo to Core Model SuspendJobInfo.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Jobs.SuspendJobInfo ConvertToCoreModel()
        {
            var suspendJobInfo = new DalsaTix.Core.Model.Jobs.SuspendJobInfo();

            // Both references are null-checked. A null member leaves the corresponding core member
            // at the value its constructor gave it.
            if (this.JobIdentity != null)
                suspendJobInfo.JobIdentity = this.JobIdentity.ConvertToCoreModel();

            if (this.JobNote != null)
                suspendJobInfo.JobNote = this.JobNote.ConvertToCoreModel();

            // SuspendReason is optional and is copied as-is, null included.
            suspendJobInfo.SuspendReason = this.SuspendReason;

            return suspendJobInfo;
        }

        /// <summary>
        /// Converts Core Model SuspendJobInfo to SDK Model SuspendJobInfo.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.SuspendJobInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // New instances replace the current ones, so values from an earlier conversion are not
            // merged in. Null core members leave the current values in place.
            if (coreModelObject.JobIdentity != null)
            {
                this.JobIdentity = new JobIdentity();
                this.JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            }

            if (coreModelObject.JobNote != null)
            {
                this.JobNote = new JobNote();
                this.JobNote.ConvertFromCoreModel(coreModelObject.JobNote);
            }

            this.SuspendReason = coreModelObject.SuspendReason;
        }

        #endregion
    }
}
