namespace DalsaTix.Core.Model.Interfaces.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Reports;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Integration.Common.ErrorHandling;

    [ServiceContract]
    public interface IReportService
    {       
        /// <summary>
        /// Handles the exporting of reports.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportIdentityCollection">The identities of the reports to export.</param>
        /// <param name="exportAssociatedProcess">Indicates if the associated process should also be 
        /// exported.</param>
        /// <param name="exportLinkedReports">Indicates if linked reports should be exported.</param>
        /// <param name="exportOptions">The details of any processes to export.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ExportedReportCollection ExportReports(
            string sessionId,
            ReportIdentityCollection reportIdentityCollection,
            bool exportAssociatedProcess, 
            bool exportLinkedReports, 
            ProcessExportOptions exportOptions);

        /// <summary>
        /// Handles the importing of reports.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="exportedReportCollection">The exported reports to import.</param>
        /// <param name="importOptions">The details to define how the import process should handle 
        /// conflicts with the import.</param>
        /// <returns>A collection details any reports that could not be imported.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ReportImportErrorCollection ImportReports(
            string sessionId,
            ExportedReportCollection exportedReportCollection,
            ReportImportOptions importOptions);

        /// <summary>
        /// Handles publishing a report.
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="report">The report to publish.</param>
        /// <param name="reportStatus">The status of the report.</param>
        /// <param name="dataFormat">The format of the report's data (e.g. XML or JSON)</param>
        /// <returns>The identity of the new report.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ReportIdentity AddReport(
            string sessionId,
            Report report,
            short reportStatus,
            DataFormat dataFormat);

        /// <summary>
        /// Deletes a report.
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="reportIdentity">The identity of the report to delete.</param>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        void DeleteReport(string sessionId, ReportIdentity reportIdentity);
       
        /// <summary>
        /// Gets a collection of categories that are referenced by reports.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>A collection of category identities.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        CategoryIdentityCollection GetCategories(string sessionId);

        /// <summary>
        /// Gets a list of processes that use the given category and work type identifier.
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="categoryIdentity">The identity of the category.</param>
        /// <param name="workTypeIdentity">The identity of the work type.</param>
        /// <returns>A list of process identities that use the given category and work type.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ProcessIdentityCollection GetProcesses(
            string sessionId,
            CategoryIdentity categoryIdentity,
            WorkQueueDefinitionIdentity workTypeIdentity);

        /// <summary>
        /// Gets a collection of all the resources that exist.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryIdentity">The category to filter the resources on.</param>
        /// <param name="groupResourceIdentity">The group resource we need to return the users for.</param>
        /// <returns>A collection of resources.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ResourceIdentityCollection GetResources(
            string sessionId, 
            CategoryIdentity categoryIdentity,
            ResourceIdentity groupResourceIdentity);

        /// <summary>
        /// Gets the identity of a report, which is the id and last modified date.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportIdentity">The identity of the report to retrieve.</param>
        /// <returns>The identity of the report.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ReportIdentity GetReportIdentity(string sessionId, ReportIdentity reportIdentity);

        /// <summary>
        /// Gets all of the reports
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportFilter">The report filter.</param>
        /// <returns>The reports and report categories.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ReportMerged GetReportsForDesign(string sessionId, ReportFilter reportFilter);

        /// <summary>
        /// Gets the versions of a report for design.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportIdentity">The identity of the report.</param>
        /// <returns>A collection of the report's versions.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReportEntityCollection GetReportVersionsForDesign(string sessionId, ReportIdentity reportIdentity);

        /// <summary>
        /// Gets the array of report data for extended properties.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportIdentity">The identity of the report.</param>
        /// <param name="runtimeFields">The column names the user has defined on the run filter dialog.</param>
        /// <returns>The report data in a jagged format.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        [SuppressMessage(
            "Microsoft.Performance", 
            "CA1814:PreferJaggedArraysOverMultidimensional", 
            MessageId = "Body",
            Justification = "Predefined Names or values")]
        ReportObjectArrayData GetReportDataAsArray(string sessionId, ReportIdentity reportIdentity, FilterFieldCollection runtimeFields);

        /// <summary>
        /// Gets the data and layout for a report.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportIdentity">The identity of the report whose data you want to return.</param>
        /// <returns>The report, including the layout, columns and data.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        Report GetReport(string sessionId, ReportIdentity reportIdentity);

        /// <summary>
        /// Gets the latest version number for a report.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportIdentity">The identity of the report.</param>
        /// <returns>The latest version number.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        double GetReportLatestVersion(string sessionId, ReportIdentity reportIdentity);

        /// <summary>
        /// Gets all of the reports by category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The merged report and category structure.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ReportEntityCollection GetReportsForReportViewer(string sessionId);

        /// <summary>
        /// Gets a report from the database that has been marked as visible in the View.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportId">The id of the report.</param>
        /// <returns>A report object.</returns>
        /// <exception cref="ReportCalcException">Report was not found.</exception>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        Report GetPublishedReport(string sessionId, string reportId);

        /// <summary>
        /// Gets a collection of the reports to run.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>A report view collection.</returns>
        [SuppressMessage(
            "Microsoft.Naming", 
            "CA1702:CompoundWordsShouldBeCasedCorrectly", 
            MessageId = "ToRun", 
            Justification = "Porting as is")]
        [OperationContract]
        ReportEntityCollection GetReportsToRun(string sessionId);

        /// <summary>
        /// Gets the details of a published report for open report dialog in Live Agility UI.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportIdentity">The identity of the report.</param>
        /// <param name="version">The version of the report.</param>
        /// <param name="isForLiveAgility">Is this for Live Agility?</param>
        /// <returns>The published report.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ReportMerged GetOpenReportDetails(
            string sessionId, 
            ReportIdentity reportIdentity, 
            double version, 
            bool isForLiveAgility);
        
        /// <summary>
        /// Gets a collection of available metadata fields within the system.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="definitionId">The definition id.</param>
        /// <returns>A collection of metadata fields.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        DisplayFieldCollection GetAvailableMetadataFields(string sessionId, string definitionId);
        
        /// <summary>
        /// Gets PI and case information for the days we specify.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="report">The report whose data we need to generate.</param>
        /// <returns>A collection of dynamic data.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ReportData GetReportData(string sessionId, Report report);

        /// <summary>
        /// Updates the lock by status.
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="report">The report to update.</param>
        /// <exception cref="ReportCalcException">
        /// Report is locked by another user.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateLockedBy(string sessionId, Report report);

        /// <summary>
        /// Ends a report design session.
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="report">The identity of the report being ended.</param>
        /// <param name="reportStatus">The status of the report.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void PublishActivity(string sessionId, ReportIdentity report, short reportStatus);

        /// <summary>
        /// Unpublished a report for the first time.
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="overwrite">Indicates if the report should be overwritten.</param>
        /// <param name="reportIdentity">The identity of the report to unpublish.</param>
        /// <returns>The merged report including the category.</returns>
        [OperationContract(Name = "UnpublishReport")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unpublish", Justification = "Predefined Names or values")]
        Report UnpublishReport(
            string sessionId,
            bool overwrite,
            ReportIdentity reportIdentity);

        /// <summary>
        /// Publishes a report for the first time.
        /// </summary>
        /// <param name="sessionId">The current session id.</param>
        /// <param name="overwrite">Indicates if the report should be overwritten.</param>
        /// <param name="reportIdentity">The identity of the report to publish.</param>
        /// <returns>The published report.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract(Name = "PublishReport")]
        Report PublishReport(
            string sessionId,
            bool overwrite,
            ReportIdentity reportIdentity);

        /// <summary>
        /// Reverts a report to an older version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="overwrite">Indicates if the report should be overwritten.</param>
        /// <param name="reportIdentity">The identity of the report to publish.</param>
        /// <returns>The published report.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract(Name = "RevertReport")]
        Report RevertReport(
            string sessionId,
            bool overwrite,
            ReportIdentity reportIdentity);

        /// <summary>
        /// Updates report attributes when adding a new report.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="overwrite">Indicates if the report should be overwritten.</param>
        /// <param name="report">The report that needs to have its attributes updated.</param>
        /// <returns>The updated report.</returns>
        [OperationContract(Name = "UpdateReportForImport")]
        [FaultContract(typeof(CustomExceptionDetail))]
        Report UpdateReportForImport(
            string sessionId,
            bool overwrite,
            Report report);

        /// <summary>
        /// Gets the merged report not including the process or category.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="overwrite">Indicates if the report should be overwritten.</param>
        /// <param name="report">The report that needs to have its attributes updated.</param>
        /// <returns>The updated report.</returns>
        [OperationContract(Name = "UpdateReport")]
        [FaultContract(typeof(CustomExceptionDetail))]
        Report UpdateReport(
            string sessionId,
            bool overwrite,
            Report report);

        /// <summary>
        /// Gets the latest published reports.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportFilter">The report filter.</param>
        /// <returns>The reports and report categories.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReportMerged GetPublishedReports(string sessionId, ReportFilter reportFilter);

        /// <summary>
        /// Runs the extraction process daily to keep data warehouse up to date.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="lastRunDate">The date the process was last run.</param>
        /// <param name="currentRunDate">The current run date.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RunExtractionProcess(string sessionId, DateTime lastRunDate, DateTime currentRunDate);

        /// <summary>
        /// Gets the type of access to a report.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportId">The report id.</param>
        /// <returns>Type of access (full or partial).</returns>
        /// <exception cref="ReportCalcException">
        /// Report did not exist.
        /// Report was not published.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetReportAccessType(string sessionId, string reportId);
        /// <summary>
        /// Gets a collection of all the assembled fields available in the system.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="isForLiveAgility">Indicates if the report is being used in LA only.</param>
        /// <returns>A collection of assembled fields.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        ReportFieldCollection GetAvailableReportFields(string sessionId, bool isForLiveAgility);

        /// <summary>
        /// Gets the PI checklist fields.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The collection of report fields.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReportFieldCollection GetPIChecklistFields(string sessionId);

        /// <summary>
        /// Gets a list of fields for a PI entity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <returns>A list of fields with id and full localized names.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ReportFieldCollection GetPIEntityFields(
            string sessionId,
            SPPEntityDefinitionIdentity entityDefinitionIdentity);
        
        /// <summary>
        /// Gets an entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <returns>The entity definition.</returns>
        [FaultContract(typeof(CustomExceptionDetail))]
        [OperationContract]
        SPPEntityDefinition GetPIEntityDefinition(
            string sessionId, 
            SPPEntityDefinitionIdentity entityDefinitionIdentity);

        /// <summary>
        /// Gets the versions for a PI Reporting process.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processId">The process id.</param>
        /// <returns>A collection of version numbers.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        List<double> GetVersionsForPIProcess(
            string sessionId, 
            string processId);
    }
}
