using System;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Core.Exception;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Monitor;
using DalsaTix.Core.Model.Resources;
using System.Transactions;

namespace DalsaTix.Core.Monitor
{
    /// <summary>
    /// Class that encapsulates write operations for the monitor component
    /// </summary>
    public class MonitorWriter 
    {
        /// <summary>
        /// Updates the performance escalation status on the previously identified resource
        /// </summary>
        /// <param name="resource">Resource for whom the escalation has to be generated</param>
        public void UpdateResourcePerformanceEscalationInfo(ResourceIdentity resource)
        {
            // Complete must run before the scope is disposed, or a transaction this scope owns
            // rolls back. An exception from the repository skips Complete and undoes the update.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateMonitorRepository().UpdateResourcePerformanceEscalationInfo(resource);
                transactionScope.Complete();
            }
        }




        /// <summary>
        /// Updates the budget escalation status on the previously identified job
        /// </summary>
        /// <param name="jobOverrunSummary">Job for whom the escalation has to be generated</param>
        public void UpdateJobBudgetEscalationInfo(DateTime escalationRaisedTime, JobOverrunSummary jobOverrunSummary)
        {
            // The caller passes the run's monitor time, not the current clock, as the raised time.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateMonitorRepository().UpdateJobBudgetEscalationInfo(escalationRaisedTime, jobOverrunSummary);
                transactionScope.Complete();
            }
        }








        /// <summary>
        /// Updates the business process overrun escalation status on the previously identified jobs
        /// </summary>
        /// <param name="jobs">Jobs for whom the escalation has to be generated</param>
        public void UpdateJobOverrunEscalationInfo(JobOverrunSummaryCollection jobs)
        {
            // The whole batch is updated in one scope, so under a transaction it owns, the batch
            // is stamped entirely or not at all.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateMonitorRepository().UpdateJobOverrunEscalationInfo(jobs);
                transactionScope.Complete();
            }
        }






        /// <summary>
        /// Updates the business process duration overrun escalation status on the previously identified jobs
        /// </summary>
        /// <param name="jobOverrunSummaryCollection">Jobs for whom the escalation has to be generated</param>
        public void UpdateJobDurationOverrunEscalationInfo(JobOverrunSummaryCollection jobOverrunSummaryCollection)
        {
            // This is a single bulk update for every job read in the duration stage.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateMonitorRepository().UpdateJobDurationOverrunEscalationInfo(jobOverrunSummaryCollection);
                transactionScope.Complete();
            }
        }


        /// <summary>
        /// Updates the document type overrun escalation status on previously identified document types
        /// </summary>
        public void UpdateDocumentTypeEscalationInfo(MonitorRuntimeSettings monitorRuntimeSettings, JobDocumentTypeOverdueSummary documentTypeSummary)
        {
            // The settings are passed through to the repository, which records the escalation for
            // one document type.
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateMonitorRepository().UpdateDocumentTypeEscalationInfo(monitorRuntimeSettings, documentTypeSummary);
                transactionScope.Complete();
            }
        }

        /// <summary>
        /// Updates the overrun escalation status on a previously identified activity
        /// </summary>
        public void UpdateActivitiesOverrunEscalationInfo(MonitorRuntimeSettings monitorRuntimeSettings, ActivityOverrunSummary activitySummary, DalsaTix.Core.Model.Enumerations.OverrunExceptionIndicator overrunExceptionMapIndicator)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateMonitorRepository().UpdateActivitiesOverrunEscalationInfo(monitorRuntimeSettings, activitySummary, (short)overrunExceptionMapIndicator);
                transactionScope.Complete();
            }
        }
    }
}
