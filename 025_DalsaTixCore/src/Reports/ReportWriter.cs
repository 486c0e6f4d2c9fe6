using System;
using System.Transactions;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Common.Database;
using Agility.Common.Validation;

namespace DalsaTix.Core.Reports
{
	/// <summary><para>Provides functionality for working with Report objects.</para></summary>
	public class ReportWriter
	{
        #region Reports

        /// <summary>
        /// <para>Add a new report</para>
        /// </summary>
        /// <param name="sessionId"> The session of the client </param>
        /// <param name="report"> The Report Information </param>
        /// <param name="dataAccessLevelRights">The DataAccessLevelRights</param>
        /// <param name="subordinateDataAccessLevelRights">The subordinateDataAccessLevelRights</param>
        /// <returns>
        /// The report
        /// </returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public Report AddReport(string sessionId, Report report, short dataAccessLevelRights, short subordinateDataAccessLevelRights)
        {
            Report returnData = null;
            // Required joins the caller's ambient transaction if there is one, so the add commits
            // only when that outer scope completes too.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.AddReport(sessionId, report, dataAccessLevelRights, subordinateDataAccessLevelRights);
                // Without Complete, disposing the scope would roll back or doom the transaction;
                // it is skipped when AddReport throws.
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Publish activity Record</para></summary>
        /// <param name="report"> Report Identity </param>
        /// <param name="reportStatus"> reportStatus to log</param>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public void PublishActivity(ReportIdentity report, short reportStatus)
        {
            // The activity record is written in the same ambient transaction as any publish work
            // by the caller, so both commit or roll back together.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                rr.PublishActivity(report, reportStatus);
                ts.Complete();
            }
        }

        /// <summary><para>This method will lock a report. If any other services try to get this report, the report information can not be retrieved.</para></summary>
        /// <param name="report">The report details of the report you want to lock. The report ID and the report version are the key properties.</param>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public void UpdateLockedBy(Report report)
        {
            // The report is checked before LockedBy is read, so a null report raises a validation
            // error instead of a NullReferenceException.
            ArgumentValidator.ValidateForNotNull("Report", report);
            // Both checks run before the scope is created, so a bad argument never opens a
            // transaction.
            ArgumentValidator.ValidateForNotNull("LockedBy", report.LockedBy);
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                rr.UpdateLockedBy(report);
                ts.Complete();
            }
        }

        /// <summary>
        /// <para>Update an existing report</para>
        /// </summary>
        /// <param name="sessionId"> The Session Of teh client </param>
        /// <param name="overwrite"> True = overwrite the exisitng </param>
        /// <param name="report"> The new report </param>
        /// <param name="dataAccessLevelRights">The dataAccessLevelRights value</param>
        /// <param name="subordinateDataAccessLevelRights">The subordinateDataAccessLevelRights</param>
        /// <returns>
        /// the report
        /// </returns>
        
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public Report UpdateReport(string sessionId, bool overwrite, Report report, short dataAccessLevelRights, short subordinateDataAccessLevelRights)
        {
            Report returnData = null;
            // Overwrite and both rights values are passed through unchecked; their rules are kept
            // by the repository.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.UpdateReport(sessionId, overwrite, report, dataAccessLevelRights, subordinateDataAccessLevelRights);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Update an existing report that is getting imported</para></summary>
        /// <param name="sessionId">The Id of the session</param>
        /// <param name="overwrite">Flag to indicate whether to overwrite the report. </param>
        /// <param name="report">The Report object to overwrite</param>
        /// <param name="dataAccessLevelRights">The dataAccessLevelRights value</param>
        /// <param name="subordinateDataAccessLevelRights">The subordinateDataAccessLevelRights</param>
        /// <returns>the report</returns>
        public Report UpdateReportForImport(string sessionId, bool overwrite, Report report, short dataAccessLevelRights, short subordinateDataAccessLevelRights)
        {
            Report returnData = null;
            // This matches UpdateReport but calls the repository's import path inside its own
            // Required scope.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.UpdateReportForImport(sessionId, overwrite, report, dataAccessLevelRights, subordinateDataAccessLevelRights);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Reverts an unpublished report to published.</para></summary>
        /// <param name="sessionId">The SessionId of the current user.</param> 
        /// <param name="overwrite">If true overwrite the existing definition.</param>
        /// <param name="report">The Report which we are reverting.</param>
        /// <param name="newVersion">The new version to use.</param> 
        /// <param name="dataAccessLevelRights">The dataAccessLevelRights value</param>
        /// <param name="subordinateDataAccessLevelRights">The subordinateDataAccessLevelRights</param>
        /// <returns>A Report containing the reverted report.</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public Report RevertReport(string sessionId, bool overwrite, Report report, double newVersion, short dataAccessLevelRights, short subordinateDataAccessLevelRights)
        {
            Report returnData = null;
            // newVersion is not checked against the current version here; any ordering rule is the
            // repository's.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.RevertReport(sessionId, overwrite, report, newVersion, dataAccessLevelRights, subordinateDataAccessLevelRights);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Publish a Report</para></summary>
        /// <param name="sessionId">Session Identifier of the current user.</param>
        /// <param name="overwrite">If true overwrite the existing report definition.</param>
        /// <param name="report">The Report we are trying to publish.</param>
        /// <param name="newVersion">The Version to use for the new definition or service.</param> 
        /// <param name="dataAccessLevelRights">The dataAccessLevelRights value</param>
        /// <param name="subordinateDataAccessLevelRights">The subordinateDataAccessLevelRights</param>
        /// <returns>A Report containing the details of the published Report.</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public Report PublishReport(string sessionId, bool overwrite, Report report, double newVersion, short dataAccessLevelRights, short subordinateDataAccessLevelRights)
        {
            Report returnData = null;
            // The publish runs under Required, so a publish inside an outer transaction becomes
            // durable only when that transaction commits.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.PublishReport(sessionId, overwrite, report, newVersion, dataAccessLevelRights, subordinateDataAccessLevelRights);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Unpublish a reports</para></summary>
        /// <param name="resourceId">The Owner of the Report</param>
        /// <param name="overwrite">If true overwrite the existing report definition.</param>
        /// <param name="report">the Report which we are trying to unpublish </param>
        /// <param name="dataAccessLevelRights">The dataAccessLevelRights value</param>
        /// <param name="subordinateDataAccessLevelRights">The subordinateDataAccessLevelRights</param>
        /// <returns>A Report containing the details of the unpublished Definition.</returns> 
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unpublish", Justification="Predefined Names or values")]
        public Report UnpublishReport(string resourceId, bool overwrite, Report report, short dataAccessLevelRights, short subordinateDataAccessLevelRights)
        {
            Report returnData = null;
            // The first argument is the owning resourceId, not a sessionId as in the other
            // writers.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.UnpublishReport(resourceId, overwrite, report, dataAccessLevelRights, subordinateDataAccessLevelRights);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Deletes the Specified report.</para></summary>  
        /// <param name="resourceId">The Owner of the Report</param>
        /// <param name="reportId">The Report to be deleted </param>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public void DeleteReport(string resourceId, string reportId)
        {
            // DeleteReportAccess is not called from here; a caller that needs both must call it
            // separately, ideally inside one outer scope.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                rr.DeleteReport(resourceId, reportId);
                ts.Complete();
            }
        }
        /// <summary> <para>Deletes any report access records for the given report.</para></summary>  
        /// <param name="reportId">The Report to be deleted </param>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public void DeleteReportAccess(string reportId)
        {
            // When called inside the caller's scope together with DeleteReport, both deletes
            // commit or roll back as a single unit.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                rr.DeleteReportAccess(reportId);
                ts.Complete();
            }
        }
        #endregion
    }
}
