namespace DalsaTix.Core.Model.Interfaces.Repository
{
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Resources;

    #region IWorkQueueRepository

    /// <summary>
    /// This Interface declares method to access Work Queue Repository
    /// </summary>
    public interface IWorkQueueRepository
    {
        #region WorkQueue

        /// <summary>
        /// Gets the work queue overview.
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="activityFilter">The activity filter</param>
        /// <returns>The WorkQueueOverview</returns>
        WorkQueueOverview GetWorkQueueOverview(ResourceIdentity resource, JobActivityFilter activityFilter);

        /// <summary>
        /// Gets the runtime work queue.
        /// </summary>
        /// <param name="resource">The resource</param>
        /// <param name="activityFilter">The activity filter</param>
        /// <returns>The activity summary collection</returns>
        JobActivitySummaryCollection GetRuntimeWorkQueue(ResourceIdentity resource, JobActivityFilter activityFilter);

        #endregion WorkQueue
    }
    #endregion IWorkQueueRepository

}
