using System;
using DalsaTix.Core.Capture;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Factories;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Monitor;

using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Server;
using DalsaTix.Core.WorkQueue;
using System.Transactions;

namespace DalsaTix.Core.Monitor
{
    /// <summary>
    /// Classes that encapsulates read operations for the monitor component
    /// </summary>
    public class MonitorReader
    {
        /// <summary>
        /// Retrieves the resources based on the modified date.
        /// This API is used to retrieve the resources that has been idle/has not changed during the idle duration specified
        /// </summary>
        /// <param name="lastActiveTime">The modified threshold date.</param>
        /// <returns>Collection of items that matched the criteria</returns>
        public ResourceIdentityCollection RetrieveResourcesForEvaluation(System.DateTime lastActiveTime)
        {
            // This empty collection is always replaced by the repository result, so the method
            // returns whatever the repository returns, null included.
            var resource = new ResourceIdentityCollection();

            // Suppress runs the read with no transaction at all. Complete here only satisfies the
            // scope pattern; there is nothing to commit.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                // Resources whose last change is older than the given time are returned.
                resource = RepositoryFactory.CreateMonitorRepository().RetrieveResourcesForEvaluation(lastActiveTime);
                transactionScope.Complete();
            }

            return resource;
        }

        /// <summary>
        /// Retrieves the over budget jobs.
        /// </summary>
        public JobOverrunSummaryCollection RetrieveOverBudgetJobs()
        {
            // The reads below follow the same pattern: a suppressed scope, then the repository
            // result is returned as is.
            var jobOverrunSummaryCollection = new JobOverrunSummaryCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobOverrunSummaryCollection = RepositoryFactory.CreateMonitorRepository().RetrieveOverBudgetJobs();
                transactionScope.Complete();
            }

            return jobOverrunSummaryCollection;
        }

        /// <summary>
        /// Retrieves the overrun jobs with overdue milestone.
        /// </summary>
        /// <returns>Collection of items that matched the criteria</returns>
        public JobOverrunSummaryCollection RetrieveJobsWithOverdueMilestone(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            var jobOverrunSummaryCollection = new JobOverrunSummaryCollection();

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobOverrunSummaryCollection = RepositoryFactory.CreateMonitorRepository().RetrieveJobsWithOverdueMilestone(monitorRuntimeSettings);
                transactionScope.Complete();
            }

            return jobOverrunSummaryCollection;
        }





        /// <summary>
        /// Retrieves the overrun jobs.
        /// </summary>
        /// <returns>Collection of items that matched the criteria</returns>
        public JobOverrunSummaryCollection RetrieveJobsInCostOverrun(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            // The monitor caller repeats this read while it returns a full batch of the configured
            // size, so the repository is expected to limit the result to that size.
            var jobOverrunSummaryCollection = new JobOverrunSummaryCollection();

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobOverrunSummaryCollection = RepositoryFactory.CreateMonitorRepository().RetrieveJobsInCostOverrun(monitorRuntimeSettings);
                transactionScope.Complete();
            }

            return jobOverrunSummaryCollection;
        }



        /// <summary>
        /// Retrieves the overrun jobs.
        /// </summary>
        /// <returns>Collection of items that matched the criteria</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InDuration", Justification = "Ported as is")]
        public JobOverrunSummaryCollection RetrieveJobsInDurationOverrun(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            // This read is not repeated by the caller; it returns the complete result in one call.
            var jobOverrunSummaryCollection = new JobOverrunSummaryCollection();

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobOverrunSummaryCollection = RepositoryFactory.CreateMonitorRepository().RetrieveJobsInDurationOverrun(monitorRuntimeSettings);
                transactionScope.Complete();
            }

            return jobOverrunSummaryCollection;
        }



        /// <summary>
        /// Retrieves the overrun activities.
        /// </summary>
        /// <returns>Collection of items that matched the criteria</returns>
        public ActivityOverrunSummaryCollection RetrieveOverdueActivities(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            // These activity reads are not called from the monitor class itself.
            ActivityOverrunSummaryCollection activityOverrunSummaryCollection =
                new ActivityOverrunSummaryCollection();

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activityOverrunSummaryCollection = RepositoryFactory.CreateMonitorRepository().RetrieveOverdueActivities(monitorRuntimeSettings);
                transactionScope.Complete();
            }

            return activityOverrunSummaryCollection;
        }





        /// <summary>
        /// Retrieves the overdue activities
        /// </summary>
        /// <param name="monitorRuntimeSettings">Monitor settings</param>
        /// <returns>Collection of items that matched the criteria</returns>
        public ActivityOverrunSummaryCollection RetrieveOverdueActivitiesForJob(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            var activityOverrunSummaryCollection = new ActivityOverrunSummaryCollection();

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activityOverrunSummaryCollection = RepositoryFactory.CreateMonitorRepository().RetrieveOverdueActivitiesForJob(monitorRuntimeSettings);
                transactionScope.Complete();
            }

            return activityOverrunSummaryCollection;
        }




        /// <summary>
        /// Retrieves the overrun activities
        /// </summary>
        /// <param name="monitorRuntimeSettings">Monitor settings</param>
        /// <returns>Collection of items that matched the criteria</returns>
        public ActivityOverrunSummaryCollection RetrieveOverrunActivities(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            var activityOverrunSummaryCollection = new ActivityOverrunSummaryCollection();

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                activityOverrunSummaryCollection = RepositoryFactory.CreateMonitorRepository().RetrieveOverrunActivities(monitorRuntimeSettings);
                transactionScope.Complete();
            }

            return activityOverrunSummaryCollection;
        }



        /// <summary>
        /// Retrieves the overrun jobs
        /// </summary>
        /// <param name="monitorRuntimeSettings">Monitor settings</param>
        /// <returns>Collection of items that matched the criteria</returns>
        public JobOverrunSummaryCollection RetrieveOverdueJobs(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            var jobOverrunSummaryCollection = new JobOverrunSummaryCollection();

            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                jobOverrunSummaryCollection = RepositoryFactory.CreateMonitorRepository().RetrieveOverdueJobs(monitorRuntimeSettings);
                transactionScope.Complete();
            }

            return jobOverrunSummaryCollection;

        }





        /// <summary>
        /// Retrieves document types that are late to complete.
        /// </summary>
        public JobDocumentTypeOverdueSummaryCollection RetrieveOverrunDocumentTypes(MonitorRuntimeSettings monitorRuntimeSettings)
        {
            // Complete is never called, which is harmless under Suppress because no transaction
            // exists. Returning from inside the using still disposes the scope before the result
            // reaches the caller.
            using (var transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                return RepositoryFactory.CreateMonitorRepository().RetrieveOverrunDocumentTypes(monitorRuntimeSettings);
            }
        }
    }
}
