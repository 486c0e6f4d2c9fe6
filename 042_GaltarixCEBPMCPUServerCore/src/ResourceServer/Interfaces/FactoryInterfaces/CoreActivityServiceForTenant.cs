namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using Galtarix.CEBPM.CPUServer.Core.Model;

    /// <summary>
    /// Provides the Core activity service for any tenant.
    /// </summary>
    public class CoreActivityServiceForTenant : TenantServiceFactoryCore<IActivityService, CoreServiceChannelFactory<IActivityService>>, ICoreActivityServiceForTenant
    {
        /// <summary>
        /// Initializes a new instance of the 'CoreActivityServiceForTenant' class.
        /// </summary>
        public CoreActivityServiceForTenant()
            : base(CoreServicesCommunicator.CreateCoreActivityServiceChannelFactory)
        {
        }
      
        /// <summary>
        /// Resets the timed out activities.
        /// </summary>
        /// <param name="tenantInfo">The tenant information.</param>
        /// <param name="activityFilter">The activity filter.</param>
        /// <param name="activityTimeoutIntervalInMinutes">The activity timeout interval in minutes.</param>
        public void ResetTimedOutActivities(TenantInformation tenantInfo, LockActivitiesFilter activityFilter, int activityTimeoutIntervalInMinutes)
        {
            // The timeout interval is passed on unchanged and is given in minutes.
            using (new TenantSpecificScope(tenantInfo))
            {
                Service.ResetTimedOutActivities(tenantInfo.ServerSessionId, activityFilter, activityTimeoutIntervalInMinutes);
            }
        }
    }
}
