using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.WorkQueueDefinitions;


namespace DalsaTix.Core.Reports
{
	/// <summary><para>Provides functionality for working with Report objects.</para></summary>
	public class ReportReader
	{
        #region Reports

        /// <summary><para>Runs the Reports extraction process.</para></summary>
        /// <param name="lastRunDate">Date of last Run of process</param>
        /// <param name="currentRunDate">Current Run Date of process</param>

        public void RunExtractionProcess(DateTime lastRunDate, DateTime currentRunDate)
        {
            // Suppress runs this call outside any ambient transaction from the caller, so the
            // repository work is not enlisted in it and a caller's rollback does not undo it.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                rr.RunExtractionProcess(lastRunDate, currentRunDate);
                // Complete is reached only if the repository call returns; if it throws, the scope
                // is disposed without completing and the exception passes to the caller unchanged.
                ts.Complete();
            }
        }

        /// <summary><para>Gets a collection of published reports made up of a resource collection and Report Definition collection.</para></summary>
        /// <param name="sessionId">The SessionId of the current user</param>
        /// <param name="reportFilter">A ReportFilter containing the Report Filter</param>
        /// <returns>A ReportMerged containing resources and reports</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public ReportMerged GetPublishedReports(string sessionId, ReportFilter reportFilter)
        {
            // Null stays the result only if the repository returns null; the suppressed scope
            // never replaces a thrown exception with a default value.
            ReportMerged returnData = null;
            // Every read in this class uses the same Suppress pattern, so a read made while a
            // write transaction is open on the thread does not enlist in that transaction.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetPublishedReports(sessionId, reportFilter);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Get report detail information.</para></summary>
        /// <remarks>
        /// <para>If reportId is empty, no Report Details will be returned - this is okay as this is expected step in a report design session.</para>
        /// </remarks>
        /// <param name="resourceId">The resourceId that owns the report</param>
        /// <param name="reportId">The reportId to retrieves details for</param>
        /// <returns>A Report object</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public Report GetPublishedReport(string resourceId, string reportId)
        {
            // The caller must handle a null Report, since the repository result is passed back as
            // is, including the empty reportId case noted above.
            Report returnData = null;
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetPublishedReport(resourceId, reportId);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Retrieves all versions of a particular report, for use in Designer</para></summary>
        /// <param name="reportId">reportId to retrieve versions for </param>
        /// <returns>A ReportEntityCollection containing Report versions</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public ReportEntityCollection GetReportVersionsForDesign(string reportId)
        {
            // This new collection is always overwritten by the repository result, so the caller
            // cannot rely on getting an empty collection rather than null.
            ReportEntityCollection returnData = new ReportEntityCollection();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetReportVersionsForDesign(reportId);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Get all non-published reports that are enabled.</para></summary>
        /// <returns><para>A ReportDefinitionCollection collection containing the Spp Report Definitions object</para></returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ToRun", Justification = "Ported as is")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this should be method")]
        public ReportEntityCollection GetReportsToRun()
        {
            // As in the other readers, the initial value is discarded once the repository returns,
            // and an exception leaves nothing assigned for the caller.
            ReportEntityCollection returnData = new ReportEntityCollection();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetReportsToRun();
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Get report detail information with permissionType set to the users highest value.</para></summary>
        /// <param name="reportId">The reportId to retrieves details for</param>
        /// <param name="version">The version of the report we are to open</param>
        /// <param name="isForLiveAgility">Boolean that indicates if this is being opened for modifications. Live Agility uses versions - 0 should only be used for zero version (This should be depreciated)</param>
        /// <param name="resourceIdentity">ResourceIdentity of the user in which we check for permissions.</param>
        /// <returns>A Report object</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public ReportMerged GetOpenReportDetails(string reportId, double version, bool isForLiveAgility, ResourceIdentity resourceIdentity)
        {
            // Version and isForLiveAgility are passed through unchecked; any meaning of version 0
            // is left to the repository.
            ReportMerged returnData = null;
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetOpenReportDetails(reportId, version, isForLiveAgility, resourceIdentity);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Gets a collection of fields associated with the Service</para></summary>
        /// <param name="definitionId">The definition to return the available fields for.</param> 
        /// <returns>A Display Field collection that contains fields to be used in a report layout.</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public DisplayFieldCollection GetAvailableMetadataFields(string definitionId)
        {
            // The field list comes only from the repository; this method adds no filtering of its
            // own.
            DisplayFieldCollection returnData = new DisplayFieldCollection();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetAvailableMetadataFields(definitionId);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Gets all Process Intelligence version of a particular definition. </para></summary>
        /// <param name="processId">The definition to return the versions for.</param>
        /// <returns>A collection of ints that represent the distinct process versions that exist for a given definition.</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public List<double> GetVersionsForPIProcess(string processId)
        {
            // The list is returned exactly as the repository built it, with no sorting or removal
            // of duplicates here.
            List<double> returnData = new List<double>();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetVersionsForPIProcess(processId);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Get entity definition instance for a Process Intelligence process.</para></summary>
        /// <param name="entityDefinitionIdentity">SPPEntityDefinitionIdentity containing the Id (process id), version, and categoryid of an process definition.</param>
        /// <returns>A SPPEntityDefinition object where the Id equals the definitionId passed in.</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public SPPEntityDefinition GetPIEntityDefinition(SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            // The identity is passed through without a null check, so any validation of Id,
            // version or category falls to the repository.
            SPPEntityDefinition returnData = null;
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetPIEntityDefinition(entityDefinitionIdentity);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Gets a collection of fields to be used in building the design layout</para></summary>
        /// <param name="resIdentity">The ResourceIdentity of the user retrieving the fields.</param>
        /// <param name="isForLiveAgility">true if the user is retrieving fields for a Service that has active Process Intelligence</param>
        /// <returns>A Report Field collection that describes fields associated with Service and Services Subordinate.</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        public ReportFieldCollection GetAvailableReportFields(ResourceIdentity resIdentity, bool isForLiveAgility)
        {
            // The user's permissions are applied by the repository through resIdentity; no rights
            // check is made at this level.
            ReportFieldCollection returnData = new ReportFieldCollection();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetAvailableReportFields(resIdentity, isForLiveAgility);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Get the Dataset related to the report</para></summary>
        /// <param name="sql">This parameter should contain the SQL text for the report</param>
        /// <param name="returnData">reference dataset with callers data in it</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification="Predefined Names or values")]
        public void GetTextReportData(String sql, ref DataSet returnData)
        {
            // There is no return value; the caller's DataSet is filled or replaced through the ref
            // parameter, inside the suppressed scope.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                // The SQL text goes to the repository as is, so the caller must supply a statement
                // that is fit to run.
                rr.GetTextReportData(sql, ref returnData);
                ts.Complete();
            }
        }

        /// <summary><para>Get the ArrayList related to report</para></summary>
        /// <param name="sql">SQL text of report</param>
        /// <param name="returnData">refernce array list to hold output data</param>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification="Predefined Names or values")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification="Predefined Names or values")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification="Predefined Names or values")]
        public void GetTextReportDataAsArray(string sql, ref ArrayList returnData)
        {
            // As with the DataSet version, the result reaches the caller only through the ref
            // ArrayList, and nothing is returned.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                rr.GetTextReportDataAsArray(sql, ref returnData);
                ts.Complete();
            }
        }

        /// <summary> <para>Generate the SQL script for a text report.</para></summary>
        /// <param name="sessionId">sessionid of the current user</param>
        /// <param name="report">the defintion of the report</param>
        /// <param name="dataAccessLevelRights">might not be used.</param>
        /// <param name="processIntelligenceConnection"> is a PI service in this workflow. </param>
        /// <param name="subordinateDataAccessLevelRights"> the Subordinate data access level of the user. </param>
        /// <returns>The SQL text.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SQL", Justification="Predefined Names or values")]
        public string GenerateTextReportSQLScript(string sessionId, Report report, short dataAccessLevelRights, bool processIntelligenceConnection, short subordinateDataAccessLevelRights)
        {
            // String.Empty is returned only if the repository does not assign a value; the
            // repository result, null included, replaces it.
            string returnData = string.Empty;
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                // Both rights values and the PI flag go straight to the script generator; any use
                // of them to restrict the SQL happens there.
                returnData = rr.GenerateTextReportSQLScript(sessionId, report, dataAccessLevelRights, processIntelligenceConnection, subordinateDataAccessLevelRights);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Get a published report given a report Id and version.</para></summary>
        /// <param name="reportId">The id of the report</param>
        /// <param name="version">Version of the report - version 0 is used in live agility.</param>
        /// <returns>A Report object that describes the report or entire service.</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public Report GetReport(string reportId, double version)
        {
            // The new Report is discarded and replaced by the repository result, so a missing
            // report is reported however the repository chooses.
            Report returnData = new Report();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetReport(reportId, version);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Get the latest version of a report from the given report Id.</para></summary>
        /// <param name="reportId">The id of the report</param>
        /// <returns>The latest version of a report</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public double GetReportLatestVersion(string reportId)
        {
            // Zero is returned only when the repository itself returns zero; a failed lookup
            // surfaces as an exception, not as zero.
            double returnData = 0;
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetReportLatestVersion(reportId);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Gets a collection of Published and unpublished reports and a collection of Resources.</para></summary>
        /// <param name="sessionId">The SessionId of the current user</param>
        /// <param name="reportFilter">A ReportFilter containing the Report Filter</param>
        /// <returns>A ReportMerged containing resources and reports</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public ReportMerged GetReportsForDesign(string sessionId, ReportFilter reportFilter)
        {
            // The repository's ReportMerged replaces this instance, which is never handed back on
            // its own.
            ReportMerged returnData = new ReportMerged();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetReportsForDesign(sessionId, reportFilter);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Gets a collection of Reports that are enabled for report viewing.</para></summary>
        /// <returns>All enabled Reports for report viewing</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ReportEntityCollection GetReportsForReportViewer()
        {
            // The initial value is overwritten by the repository result; nothing is filtered or
            // merged here.
            ReportEntityCollection returnData = new ReportEntityCollection();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetReportsForReportViewer();
                ts.Complete();
            }
            return returnData;
        }

        /// <summary>
        /// <para> Gets the users access type for a given report. </para>
        /// </summary>
        /// <param name="sessionId"> sessionId of the current user</param>
        /// <param name="reportId"> the reportId to check. </param>
        /// <returns> int of access level. </returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public int GetReportAccessType(string sessionId, string reportId)
        {
            // The starting value of 4 is always overwritten, because the repository call either
            // assigns a value or throws; it is never a fallback.
            int returnData = 4;
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetReportAccessType(sessionId, reportId);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Get checklist summary information.</para></summary>
        /// <returns>A checklist summary collection.</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Valid Data")]
        public ChecklistSummaryCollection GetChecklistSummaries()
        {
            // The repository result replaces this empty collection whatever it holds.
            ChecklistSummaryCollection returnData = new ChecklistSummaryCollection();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetChecklistSummaries();
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Gets only the reportId, name parameter, and version for a particular report. Will still bring back datbasename and server name for DSN reports</para></summary>
        /// <param name="reportIdentity"> A ReportIdentity with at minimum reportId set.</param>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public void GetReportIdentity(ReportIdentity reportIdentity)
        {
            // Nothing is returned; the repository is expected to fill in the passed ReportIdentity
            // object itself.
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                rr.GetReportIdentity(reportIdentity);
                ts.Complete();
            }
        }
        #endregion

        #region Workload

        /// <summary> <para>Gets a collection of workload data for a given process.</para></summary>
        /// <param name="process"> ProcessIdentity  with at one prop set to get data. Typically the processId, againstVersion, and processCategoryId </param>
        /// <param name="workloadStartTime"> When start of workload check was </param>
        /// <param name="workloadEndTime"> When end of workload check was </param>
        /// <returns> A collection of HistoricalWorkload data </returns>
        public HistoricalWorkloadCollection GetHistoricalWorkloadData(ProcessIdentity process, DateTime workloadStartTime, DateTime workloadEndTime)
        {
            // The start and end times are passed on without a check that start comes before end.
            HistoricalWorkloadCollection collection = new HistoricalWorkloadCollection();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                collection = rr.GetHistoricalWorkloadData(process, workloadStartTime, workloadEndTime);
                ts.Complete();
            }

            return collection;
        }
        #endregion

        #region Filter Methods
        /// <summary><para>Gets a collection of Categories to be used in filtering for reports.</para></summary>
        /// <returns>A CategoryIdentity collection.</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok for now.")]
        public CategoryIdentityCollection GetCategories()
        {
            // The category list is returned as the repository built it.
            CategoryIdentityCollection returnData = new CategoryIdentityCollection();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetCategories();
                ts.Complete();
            }
            return returnData;
        }
    
        /// <summary><para>Gets a collection of Resources to be used in filtering for reports.</para></summary>
        /// <param name="categoryIdentity">The resource category to retrieve associated with a associated resource</param>
        /// <param name="groupResourceIdentity">The resource group resource in which to retrieve results from</param>
        /// <returns>A ResourceIdentity collection</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public ResourceIdentityCollection GetResources(CategoryIdentity categoryIdentity, ResourceIdentity groupResourceIdentity)
        {
            // Either identity may be passed through as given; how null is treated depends on the
            // repository.
            ResourceIdentityCollection returnData = new ResourceIdentityCollection();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetResources(categoryIdentity, groupResourceIdentity);
                ts.Complete();
            }
            return returnData;
        }

        /// <summary><para>Gets a collection of Processes to be used in filtering for reports.</para></summary>
        /// <param name="categoryIdentity">The Process Category to retrieve processes for or null to retrieve all categories</param>
        /// <param name="workTypeIdentity">The WorkType Identity to retrieve related processes for or null to retrieve all categories</param>
        /// <returns>A ProcessIdentity collection</returns>
        /// <exception cref="DatabaseException">Throws DatabaseExcepption</exception>
        public ProcessIdentityCollection GetProcesses(CategoryIdentity categoryIdentity, WorkQueueDefinitionIdentity workTypeIdentity)
        {
            // The repository decides how null arguments are handled, since they reach it
            // unchanged.
            ProcessIdentityCollection returnData = new ProcessIdentityCollection();
            using (var ts = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IReportRepository rr = RepositoryFactory.CreateReportRepository();
                returnData = rr.GetProcesses(categoryIdentity, workTypeIdentity);
                ts.Complete();
            }
            return returnData;
        }
        #endregion
    }
}
