/*
 * Gives the SDK activity service calls a tenant context. Each method enters a TenantSpecificScope
 * for the tenant, makes one call on the service with the tenant's server session id, and leaves
 * the scope when that call returns or throws. Results such as the locked activities or the taken
 * activity come back exactly as the service returned them.
 */
namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Interfaces.Services;
    using Galtarix.CEBPM.CPUServer.Core.Model;

    /// <summary>
    /// Provides the SDK Activity service for any tenant; each call runs inside the tenant's scope
    /// with the tenant's server session.
    /// </summary>
    public class ActivityServiceForTenant : TenantServiceFactory<IActivityService, SdkServiceChannelFactory<IActivityService>>, IActivityServiceForTenant
    {
        /// <summary>
        /// The base wraps this channel factory method in a Lazy, so constructing this object makes
        /// no connection; the factory and its channel are created only when the Lazy's value is
        /// first read.
        /// </summary>
        public ActivityServiceForTenant()
            : base(SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory)
        {
        }

        public LockedActivityCollection LockActivities(TenantInformation tenantInfo, LockActivitiesFilter activityFilter)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                // Returning inside the using still disposes the scope, but only after the service
                // call has finished.
                return Service.LockActivities(tenantInfo.ServerSessionId, activityFilter);
            }
        }

        public void UnlockActivities(TenantInformation tenantInfo, JobActivityIdentityCollection activitiesToUnlock)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                Service.UnlockActivities(tenantInfo.ServerSessionId, activitiesToUnlock);
            }
        }

        public JobActivity TakeActivity(TenantInformation tenantInfo, JobActivityIdentity jobActivityIdentity)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                return Service.TakeActivity(tenantInfo.ServerSessionId, jobActivityIdentity);
            }
        }

        public void CompleteActivity(TenantInformation tenantInfo, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                Service.CompleteActivity(tenantInfo.ServerSessionId, jobActivityIdentity, jobActivityOutput);
            }
        }

        /// <summary>
        /// This differs from CompleteActivity only in the service operation it forwards to; both
        /// pass the same identity and output unchanged.
        /// </summary>
        public void PartiallyCompleteActivity(TenantInformation tenantInfo, JobActivityIdentity jobActivityIdentity, JobActivityOutput jobActivityOutput)
        {
            using (new TenantSpecificScope(tenantInfo))
            {
                Service.PartiallyCompleteActivity(tenantInfo.ServerSessionId, jobActivityIdentity, jobActivityOutput);
            }
        }
    }
}
