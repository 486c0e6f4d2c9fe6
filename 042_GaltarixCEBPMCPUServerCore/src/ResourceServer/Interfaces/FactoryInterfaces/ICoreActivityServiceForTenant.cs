using Galtarix.CEBPM.CPUServer.Core.Model;

using AC = DalsaTix.Core.Model.Activities;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    /// <summary>
    /// Interface for using Core Activity Service with a tenant connection configuration.
    /// </summary>
    public interface ICoreActivityServiceForTenant
    {
        /// <inheritdoc cref="Galtarix.CEBPM.CPUServer.Core.Activities.ICoreActivityService.ResetTimedOutActivities"/>
        void ResetTimedOutActivities(TenantInformation tenantInfo, AC.LockActivitiesFilter activityFilter, int activityTimeoutIntervalInMinutes);
    }
}
