/*
 * Reads work-queue data for a resource by opening a scope from TransactionFactory with
 * TransactionScopeOption.Suppress, getting a work-queue repository from RepositoryFactory and
 * returning what the repository produces. Both methods follow the same steps: create the scope,
 * create the repository, make one repository call, then complete the scope. Only the overview path
 * checks its arguments, and it also changes the caller's filter before the query.
 */
namespace DalsaTix.Core.WorkQueue
{
    #region using directives

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Resources;

    #endregion

    public class WorkQueueReader
    {              
        /// <summary>
        /// Checks that the logon resource, the filter and the filter's ResourceId are not null
        /// before any scope or repository is created.
        /// </summary>
        public WorkQueueOverview GetWorkQueueOverview(ResourceIdentity resource, JobActivityFilter activityFilter)
        {            
            ArgumentValidator.ValidateForNotNull("LogonResource", resource);
            ArgumentValidator.ValidateForNotNull("activityFilter", activityFilter);
            ArgumentValidator.ValidateForNotNull("PassedResource", activityFilter.ResourceId);

            WorkQueueOverview overview = new WorkQueueOverview();
           
            // Asks the factory for a Suppress scope with a null second argument. Complete is
            // reached only if the repository call returns without throwing, and the using block
            // disposes the scope either way.
            using (var transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress, default(int?)))
            {                                                                                           
                var reader = RepositoryFactory.CreateWorkQueueRepository(); 
                // Sets the flag on the caller's own filter object, so the caller sees it as true
                // after the call and on any later reuse of that filter.
                activityFilter.ReturnActivitiesByRagCount = true;
                overview = reader.GetWorkQueueOverview(resource, activityFilter);
               
                transaction.Complete();
            }
            return overview;
        }

        /// <summary>
        /// Unlike GetWorkQueueOverview, checks no arguments and leaves the filter's flags as given,
        /// passing both straight to the repository.
        /// </summary>
        public JobActivitySummaryCollection GetRuntimeWorkQueue(ResourceIdentity resource, JobActivityFilter activityFilter)
        {
            JobActivitySummaryCollection activities = new JobActivitySummaryCollection();
            using (var transaction = TransactionFactory.CreateTransaction(System.Transactions.TransactionScopeOption.Suppress, default(int?)))
            {
                var reader = RepositoryFactory.CreateWorkQueueRepository();
                activities = reader.GetRuntimeWorkQueue(resource, activityFilter);

                transaction.Complete();
            }
            return activities;
        }
    }
}
