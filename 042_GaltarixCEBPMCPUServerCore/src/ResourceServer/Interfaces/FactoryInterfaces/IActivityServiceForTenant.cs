using System.Diagnostics.CodeAnalysis;

using Agility.Sdk.Model.Activities;
using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    /// <summary>
    /// Interface for using Activity Service with a tenant connection configuration.
    /// This interface is the same as the interface for Activity Service on a Server, so any usages of Activity Service can use this interface instead
    /// and still be executed in the context of the tenant.
    /// </summary>
    public interface IActivityServiceForTenant : System.IDisposable
    {
        ///<inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Activities.IActivityService.LockActivities"/>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "TA contract uses this type")]
        LockedActivityCollection LockActivities(TenantInformation tenantInfo, LockActivitiesFilter activityFilter);

        ///<inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Activities.IActivityService.UnlockActivities"/>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "TA contract uses this type")]
        void UnlockActivities(TenantInformation tenantInfo, JobActivityIdentityCollection activitiesToUnlock);

        /// <inheritdoc cref="Core.Activities.IActivityService.TakeActivity"/>
        JobActivity TakeActivity(TenantInformation tenantInfo, JobActivityIdentity jobActivityIdentity);

        /// <inheritdoc cref="Core.Activities.IActivityService.CompleteActivity"/>
        void CompleteActivity(TenantInformation tenantInfo, JobActivityIdentity jobActivityIdentity,
            JobActivityOutput jobActivityOutput);

        /// <inheritdoc cref="Core.Activities.IActivityService.PartiallyCompleteActivity"/>
        void PartiallyCompleteActivity(TenantInformation tenantInfo, JobActivityIdentity jobActivityIdentity,
            JobActivityOutput jobActivityOutput);
    }
}
