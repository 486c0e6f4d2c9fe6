namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Server;
    using Galtarix.CEBPM.CPUServer.Core.Model;

    /// <summary>
    /// Provides the Job service for any tenant.
    /// </summary>
    public class JobServiceForTenant : TenantServiceFactory<IJobService, SdkServiceChannelFactory<IJobService>>, IJobServiceForTenant
    {
        /// <summary>
        /// Initializes a new instance of the 'JobServiceForTenant' class.
        /// </summary>
        public JobServiceForTenant()
            : base(SdkServicesCommunicator.CreateSdkJobServiceChannelFactory)
        {
        }

        /// <summary>
        /// Suspends the job.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobNote">The job note.</param>
        public void SuspendJob(TenantInformation tenantInfo, JobIdentity jobIdentity, JobNote jobNote)
        {
            // Suspending and noting a job both run inside a tenant scope that is disposed even if
            // the remote call throws.
            using (new TenantSpecificScope(tenantInfo))
            {
                Service.SuspendJob(tenantInfo.ServerSessionId, jobIdentity, jobNote);
            }
        }

        /// <summary>
        /// Adds the job note.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="noteInfo">The note information.</param>
        public void AddJobNote(TenantInformation tenantInfo, JobIdentity jobIdentity, NoteInfo noteInfo)
        {
            // The note is sent as given, with no local checks on it.
            using (new TenantSpecificScope(tenantInfo))
            {
                Service.AddJobNote(tenantInfo.ServerSessionId, jobIdentity, noteInfo);
            }
        }
    }
}
