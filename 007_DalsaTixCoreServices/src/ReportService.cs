/*
 * Exposes report operations as a WCF service. Each public method validates the session, creates a
 * ReportReader or ReportWriter, hands the work to it, and turns any exception into a fault through
 * ExceptionHandler. Write paths read the two data-level access settings from GlobalSettings and
 * pass them to the writer. Publishing and reverting number the new version as the latest stored
 * version plus 1.0. Report data is read by first generating SQL into the report and then running
 * it, after which sum, average, count, max and min rows are computed in memory. Export wraps each
 * report with its process and linked reports in a ROOT document, and import reads those children
 * back by position, collecting errors per report instead of stopping.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.ServiceModel.Activation;
    using System.Text;
    using System.Xml;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Checklists;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Checklists;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Reports;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Reports;
    using DalsaTix.Core.Users;
    using DalsaTix.Integration.Common.Xml;

    /// <summary>
    /// The Report service.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Valid ")]
    public class ReportService : DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, IReportService
    {
        /// <summary>
        /// Report field data type: Boolean.
        /// </summary>
        private const short BooleanDataType = 1;

        /// <summary>
        /// Report field data type: Date and time.
        /// </summary>
        private const short DateTimeDataType = 2;

        /// <summary>
        /// Report field data type: Decimal.
        /// </summary>
        private const short DecimalDataType = 3;

        /// <summary>
        /// Report field data type: Number.
        /// </summary>
        private const short NumberDataType = 4;

        /// <summary>
        /// Report field data type: Choice.
        /// </summary>
        private const short ChoiceDataType = 5;

        /// <summary>
        /// Report field data type: Text.
        /// </summary>
        private const short TextDataType = 6;

        /// <summary>
        /// Report field data type: Money.
        /// </summary>
        private const short MoneyDataType = 7;

        /// <summary>
        /// Report field data type: Image.
        /// </summary>
        private const short ImageDataType = 8;

        /// <summary>
        /// Report field data type: Long text.
        /// </summary>
        private const short LongTextDataType = 10;

        /// <summary>
        /// Highest report field data type that only supports a record count.
        /// </summary>
        private const short LastCountOnlyDataType = 13;

        /// <summary>
        /// Run the Extraction Report process.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="lastRunDate">Last run date's value.</param>
        /// <param name="currentRunDate">Current run date's value.</param>
        public void RunExtractionProcess(string sessionId, DateTime lastRunDate, DateTime currentRunDate)
        {
            // Session validation sits inside the try, so an invalid session reaches the client as
            // a fault like any other failure. Both run dates are handed unchanged to
            // ReportReader.RunExtractionProcess, which does the actual work; nothing is returned
            // to the caller.
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // Get all reports to run
                reportReader.RunExtractionProcess(lastRunDate, currentRunDate);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets the published reports.
        /// </summary>
        /// <param name="sessionId">Identifier for the session.</param>
        /// <param name="reportFilter">Reports filter.</param>
        /// <returns>Report entity collection.</returns>
        public ReportMerged GetPublishedReports(string sessionId, ReportFilter reportFilter)
        {
            // Null is the starting value. Any failure leaves the method by throwing a fault, so
            // the return below is reached only after the reader call has completed and assigned
            // its result.
            ReportMerged reportEntityColl = null;

            // The filter must be checked for null before the session check, because the resource
            // identity that SessionValidator returns is written onto the filter. That replaces any
            // ResourceIdentity the client put there, so the reader filters by the identity tied to
            // the session rather than one sent in the request.
            try
            {
                // Parameter validation.
                ArgumentValidator.ValidateForNotNull("reportFilter", reportFilter); 

                // Validate the session.
                reportFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // The reader receives both the validated session id and the filter, which by now
                // carries the session's resource identity.
                reportEntityColl = reportReader.GetPublishedReports(sessionId, reportFilter);
                
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // Reached only when the reader call succeeded. The value is whatever the reader
            // returned, which may still be null.
            return reportEntityColl;
        }

        /// <summary>
        /// Gets report versions for design time.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportIdentity">Identity of the report.</param>
        /// <returns>Report entity collection.</returns>
        public ReportEntityCollection GetReportVersionsForDesign(string sessionId, ReportIdentity reportIdentity)
        {
            // Starts as an empty collection. On success the reader's collection replaces it; on
            // failure a fault is thrown, so this empty default is never what an error returns.
            ReportEntityCollection reportVersions = new ReportEntityCollection();

            try
            {
                // Parameter validation.
                ArgumentValidator.ValidateForNotNull("reportIdentity", reportIdentity);
                // Both the identity object and its Id must be present. Only the Id is used below,
                // so the identity's Version has no effect on which versions are listed.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("reportId", reportIdentity.Id);

                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // The lookup is keyed by report Id alone, and the reader returns the collection of
                // versions held for that Id.
                reportVersions = reportReader.GetReportVersionsForDesign(reportIdentity.Id);
                
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return reportVersions;
        }

        /// <summary>
        /// Returns a collection  of display fields within that data type
        /// </summary>
        /// <param name="sessionId">Session Identifier.</param>
        /// <param name="definitionId">Report Identifier</param>
        /// <returns>Display field collection</returns>
        public DisplayFieldCollection GetAvailableMetadataFields(string sessionId, string definitionId)
        {
            // Empty default that the reader's collection replaces on success.
            DisplayFieldCollection availableFields = new DisplayFieldCollection();

            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                 // definitionId is not validated in this method; it goes to the reader exactly as
                 // received, so any null or empty handling is up to the reader.
                 availableFields = reportReader.GetAvailableMetadataFields(definitionId);

            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return availableFields;
        }

        /// <summary>
        /// Returns a published report based on the specified parameters.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportId">The report Identity.</param>
        /// <returns>Report.</returns>
        public Report GetPublishedReport(string sessionId, string reportId)
        {
            // Stays null if the reader finds nothing. Errors surface as faults, never as a null
            // result.
            Report report = null;

            try
            {
                // Validate the session.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // The report is resolved for the session's resource Id, not the raw session id
                // string, together with the report Id. The resource identity is needed for that
                // reason, which is why this method keeps the value Validate returns.
                report = reportReader.GetPublishedReport(resourceIdentity.Id, reportId);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // May be null when the reader returns no report for this resource and Id.
            return report;
        }

        /// <summary>
        /// Gets the reports to run.
        /// </summary>
        /// <param name="sessionId">SessionId parameter</param>
        /// <returns>Collection of Report entity</returns>
        public ReportEntityCollection GetReportsToRun(string sessionId)
        {
            // Empty default that the reader's collection replaces after a successful call.
            ReportEntityCollection reportsToRun = new ReportEntityCollection();

            try
            {
                // Only the session is checked. The identity it returns is not kept, because the
                // list of reports to run takes no caller-specific input.
                SessionValidator.Validate(ref sessionId);

                // A new reader is created per call. No reader or writer instance is shared between
                // service calls anywhere in this class.
                ReportReader reportReader = new ReportReader();

                // Get all reports to run
                reportsToRun = reportReader.GetReportsToRun();
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The reader's full list of reports to run, or an empty collection if the reader
            // returned one.
            return reportsToRun;
        }
        
        /// <summary>
        /// Retreives Report entity data (for Live) - new methodology for the shared database server.
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="reportIdentity">Report identity.</param>
        /// <param name="version">Version.</param>
        /// <param name="isForLiveAgility">determines if the call originates from agility or studio</param>
        /// <returns>The report merged entity.</returns>
        public ReportMerged GetOpenReportDetails(string sessionId, ReportIdentity reportIdentity, double version, bool isForLiveAgility)
        {
            // Starts as an empty merged report, which the reader's result replaces.
            ReportMerged reportEntity = new ReportMerged();
            // This check runs before the try block. A null reportIdentity therefore throws the
            // validator's exception directly instead of a fault built by ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("reportIdentity", reportIdentity);

            // Only failures from here on are converted into faults.
            try
            {
                // Validate the session.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // The reader receives the report Id, the separate version argument, the
                // Live/Studio flag and the session's resource identity. reportIdentity.Version is
                // not read here; the version parameter alone decides which version is opened.
                reportEntity = reportReader.GetOpenReportDetails(reportIdentity.Id, version, isForLiveAgility, resourceIdentity);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // Returned as produced by the reader. The merged entity is what both the Live and
            // Studio callers consume.
            return reportEntity;
        }

        /// <summary>
        /// Gets the versions for PIProcess.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processId">The process id.</param>
        /// <returns>List of double.</returns>
        public List<double> GetVersionsForPIProcess(string sessionId, string processId)
        {
            // Empty list default. If the process has no versions and the reader returns an empty
            // list, the caller sees an empty list rather than null.
            List<double> versions = new List<double>();
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // processId is passed through unchecked; its validation, if any, happens in the
                // reader.
                versions = reportReader.GetVersionsForPIProcess(processId);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The list of version numbers produced by the reader for that process.
            return versions;
        }        
        
        /// <summary>
        /// Gets the PI entity definition.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <returns>SPPEntityDefinition Value.</returns>
        public SPPEntityDefinition GetPIEntityDefinition(string sessionId, SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            // Stays null if the reader finds no definition. GetPIEntityFields relies on that null
            // to return an empty field list.
            SPPEntityDefinition sppEntityDefinition = null;                    
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // The identity object goes to the reader as received; no null check is made on
                // entityDefinitionIdentity in this method.
                sppEntityDefinition = reportReader.GetPIEntityDefinition(entityDefinitionIdentity);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // Also called from GetPIEntityFields, which is why this public method can run twice
            // per request with its own session check.
            return sppEntityDefinition;
        }

        /// <summary>
        /// Gets the Publish Activity of Report Proj.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="report">Report parameter</param>
        /// <param name="reportStatus">Report status to update</param>
        public void PublishActivity(string sessionId, ReportIdentity report, short reportStatus)
        {
            // Argument checks are inside the try, so a null identity or empty Id becomes a fault.
            // The checks run before session validation, so bad arguments are rejected even for an
            // invalid session.
            try
            {
                // Parameter Validation.
                ArgumentValidator.ValidateForNotNull("Report Identity", report);
                // The Id is required because the writer publishes by identity. reportStatus is
                // forwarded as a raw short without a range check here.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Report Id", report.Id);
                // Validate session 
                SessionValidator.Validate(ref sessionId);
                
                // Create Report Writer object
                ReportWriter roportWriter = new ReportWriter();

                // Call the publish activity
                roportWriter.PublishActivity(report, reportStatus);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Updates LockedBy.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="report">Report parameter</param>
        public void UpdateLockedBy(string sessionId, Report report)
        {
            // The report object sent by the client is modified before it is written: only its lock
            // owner is changed here.
            try
            {
                //// Parameter Validation.
                ArgumentValidator.ValidateForNotNull("report", report);
                // Validate session 
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // LockedBy is always set to the session's resource identity, overwriting whatever
                // the client sent. The writer then stores that lock owner.
                report.LockedBy = resourceIdentity;

                // Create Report Writer object
                ReportWriter reportWriter = new ReportWriter();

                // Update the locked by value
                reportWriter.UpdateLockedBy(report);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets the available report fields.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="isForLiveAgility">determines if the call originates from agility or studio</param>
        /// <returns>The report field collection.</returns>
        public ReportFieldCollection GetAvailableReportFields(string sessionId, bool isForLiveAgility)
        {
            // Empty default that the reader's collection replaces on success.
            ReportFieldCollection reportFields = new ReportFieldCollection();
            try
            {
                // Validate the session.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // Get all Report Fields
                reportFields = reportReader.GetAvailableReportFields(resourceIdentity, isForLiveAgility);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The available fields as built by the reader for this resource.
            return reportFields;
        }

        /// <summary>
        /// Adds the report as per the status.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="report">The report.</param>
        /// <param name="reportStatus">The report status.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns>The report identity.</returns>
        public ReportIdentity AddReport(string sessionId, Report report, short reportStatus, DataFormat dataFormat)
        {
            // Starts as an empty identity. It is returned unchanged when reportStatus matches none
            // of Design, Publish or Update, so an unknown status saves nothing and yields an empty
            // identity without error.
            ReportIdentity reportIdentity = new ReportIdentity();

            try
            {
                // Parameter validation.
                ArgumentValidator.ValidateForNotNull("Report", report);

                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Get the apply data level access rights.
                short roleInheritance = GlobalSettings.ServerSettings.ApplyDataLevelAccessRights;

                // Get the apply data level access rights to subordinates.
                short roleInheritanceForSubordinate = GlobalSettings.ServerSettings.SubordinateDataLevelAccessRights;

                // Declare the report writer.
                ReportWriter reportWriter = new ReportWriter();

                // for design
                if (reportStatus == (short)ReportStatus.Design)
                {
                    // Save the report.
                    Report reportResult = reportWriter.AddReport(sessionId, report, roleInheritance, roleInheritanceForSubordinate);
                    // The identity comes from the report the writer returns. Its Id and Version
                    // therefore reflect what was stored, not what the client sent.
                    reportIdentity = reportResult.GetReportIdentity();
                }

                // for publish
                else if ((short)ReportStatus.Publish == reportStatus)
                {
                    // Create the report reader.
                    ReportReader reportReader = new ReportReader();

                    // Check if the ID passed is not null
                    if (string.IsNullOrEmpty(report.ID))
                    {
                        // A null ID is normalized to an empty string so that the latest-version
                        // lookup below always receives a string. A new report without an ID is
                        // then looked up by the empty string.
                        report.ID = string.Empty;
                    }

                    // Check if the ID exists
                    double latestReportVersion = reportReader.GetReportLatestVersion(report.ID);

                    // Used for the data to be saved.
                    double latestVersion = latestReportVersion + 1.0;

                    // Save and Publish the report.
                    Report reportResult = reportWriter.PublishReport(sessionId, true, report, latestVersion, roleInheritance, roleInheritanceForSubordinate);
                    // The publish is written as version latest + 1.0, so a stored latest of 2.0
                    // publishes as 3.0. The identity is read from the writer's result so that the
                    // Id and Version fed into the process variables below match what was actually
                    // stored.
                    reportIdentity = reportResult.GetReportIdentity();

                    // A job is started only when the published report is tied to a process.
                    // Reports with no ProcessID are simply published and the method returns their
                    // identity.
                    if (!string.IsNullOrEmpty(reportResult.ProcessID))
                    {
                        // Only Id and Name are filled. The identity's Version keeps its default
                        // when it is sent to the process service.
                        ProcessIdentity processIdentity = new ProcessIdentity();
                        processIdentity.Id = reportResult.ProcessID;
                        processIdentity.Name = reportResult.ProcessName;

                        // The process service returns the initialization for that process in the
                        // caller's dataFormat. Its input variables are the ones the new job will
                        // start with, so they are edited in place below.
                        ProcessInitialization processInitialization = this.ConnectToProcessServiceForGetProcessInitialization(sessionId, processIdentity, dataFormat);

                        // With no initialization or with no input variables at all, the report
                        // stays published and no job is created. No error is raised for that case.
                        if (processInitialization != null && processInitialization.InputVariables.Count > 0)
                        {
                            // The two variables are found by their names. Both must exist for a
                            // job to be created; otherwise a user exception names the one that is
                            // missing.
                            JobVariable reportID = processInitialization.InputVariables.FindJobVariable("REPORTID");

                            // Found in the same input variable collection as REPORTID.
                            JobVariable reportVersion = processInitialization.InputVariables.FindJobVariable("REPORTVERSION");

                            // Only when both variables exist are values written and the job
                            // created.
                            if (reportID != null && reportVersion != null)
                            {
                                // Each input variable is compared by Id, case-insensitively, with
                                // the two found variables. Only those two get new values; every
                                // other variable keeps the value from the initialization.
                                foreach (JobVariable variable in processInitialization.InputVariables)
                                {
                                    if (string.Compare(reportID.Id, variable.Id, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        // Receives the Id of the report just published, taken from
                                        // the writer's result.
                                        variable.Value = reportIdentity.Id;
                                    }
                                    else if (string.Compare(reportVersion.Id, variable.Id, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        // Receives the newly published version, for example 3.0
                                        // when the previous latest was 2.0.
                                        variable.Value = reportIdentity.Version;
                                    }
                                }

                                // The job is created after the variables are filled, because the
                                // same ProcessInitialization object carries the values to the job
                                // service. The returned job identity is not kept.
                                this.ConnectToJobServiceForCreateJob(sessionId, processIdentity, processInitialization);
                            }
                            else if (reportID == null)
                            {
                                // When REPORTID is missing this error is chosen, even if
                                // REPORTVERSION is missing too. The publish call above has already
                                // completed, and nothing in this method reverses it before the
                                // exception becomes a fault.
                                throw ExceptionHandler.CreateUserException(ErrorCode.ReportVariableReportIdNotCasing, null);
                            }
                            else if (reportVersion == null)
                            {
                                // Reached only when REPORTID exists and REPORTVERSION does not.
                                throw ExceptionHandler.CreateUserException(ErrorCode.ReportVariableReportVersionNotCasing, null);
                            }
                        }
                    }
                }

                // for update
                else if ((short)ReportStatus.Update == reportStatus)
                {
                    // Update the report.
                    Report reportResult = reportWriter.UpdateReport(sessionId, true, report, roleInheritance, roleInheritanceForSubordinate);

                    // The update path always passes overwrite as true. UpdateReport, by contrast,
                    // forwards the caller's choice.
                    reportIdentity = reportResult.GetReportIdentity();
                }
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // Returns the identity produced by whichever branch ran, or the empty default for an
            // unknown status.
            return reportIdentity;
        }
        
        /// <summary>
        /// Updates the entity based on the parameters.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="overwrite">Value determining overwrite the item or not.</param>
        /// <param name="report">The report to be update.</param>
        /// <returns>The report entity.</returns>
        public Report UpdateReport(string sessionId, bool overwrite, Report report)
        {
            // Null default. The writer's result replaces it, and failures leave by a fault.
            Report reportDesign = null;
            
            try
            {
                // Parameter validation.
                ArgumentValidator.ValidateForNotNull("report", report);

                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Get the apply data level access rights.
                short roleInheritance = GlobalSettings.ServerSettings.ApplyDataLevelAccessRights;

                // Get the apply data level access rights to subordinates.
                short roleInheritanceForSubordinate = GlobalSettings.ServerSettings.SubordinateDataLevelAccessRights;

                // Declare the report writer.
                ReportWriter reportWriter = new ReportWriter();

                // overwrite is forwarded exactly as the client gave it, with both access-right
                // settings read from GlobalSettings for this call.
                reportDesign = reportWriter.UpdateReport(sessionId, overwrite, report, roleInheritance, roleInheritanceForSubordinate);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The report as the writer returns it after the update.
            return reportDesign;
        }

        /// <summary>
        /// Updates the entity for Import.
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="overwrite">Value determining overwrite the item or not.</param>
        /// <param name="report">Report entity.</param>
        /// <returns>Report after the update.</returns>
        public Report UpdateReportForImport(string sessionId, bool overwrite, Report report)
        {
            // Null default, replaced by the writer's result.
            Report reportDesign = null;

            try
            {
                // Parameter validation.
                ArgumentValidator.ValidateForNotNull("report", report);

                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Get the apply data level access rights.
                short roleInheritance = GlobalSettings.ServerSettings.ApplyDataLevelAccessRights;

                // Get the apply data level access rights to subordinates.
                short roleInheritanceForSubordinate = GlobalSettings.ServerSettings.SubordinateDataLevelAccessRights;

                // Declare the report writer.
                ReportWriter reportWriter = new ReportWriter();

                // Same flow as UpdateReport, but it goes through the writer's import variant.
                // ImportIndividualReport uses that variant too when an imported version is newer
                // than the stored one.
                reportDesign = reportWriter.UpdateReportForImport(sessionId, overwrite, report, roleInheritance, roleInheritanceForSubordinate);                 
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The report as returned by the import update.
            return reportDesign;
        }

        /// <summary>
        /// Reverts to the specified version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="overwrite">Value determining overwrite the item or not.</param>
        /// <param name="reportIdentity">identity of the report.</param>
        /// <returns>The report entity.</returns>
        public Report RevertReport(string sessionId, bool overwrite, ReportIdentity reportIdentity)
        {
            // Null default, replaced by the reverted report from the writer.
            Report reportDesign = null;
            
            try
            {
                // Parameter validation.
                ArgumentValidator.ValidateForNotNull("reportIdentity", reportIdentity);
                // The Id is required for both the latest-version lookup and the read of the target
                // version.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ReportIdentity Id", reportIdentity.Id);

                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Get the apply data level access rights.
                short roleInheritance = GlobalSettings.ServerSettings.ApplyDataLevelAccessRights;

                // Get the apply data level access rights to subordinates.
                short roleInheritanceForSubordinate = GlobalSettings.ServerSettings.SubordinateDataLevelAccessRights;

                // Declare the report writer and reader.
                ReportWriter reportWriter = new ReportWriter();
                // The reader supplies both the latest version number and the content of the
                // version being reverted to.
                ReportReader reportReader = new ReportReader();
                // The latest stored version sets the new version number, whatever version is being
                // reverted to.
                double reportVersion = reportReader.GetReportLatestVersion(reportIdentity.Id);

                // The content comes from the version named in reportIdentity. Example: latest 3.0
                // and reportIdentity.Version 2.0 means version 2.0 is read and handed to the
                // writer with 4.0 as its version.
                Report report = reportReader.GetReport(reportIdentity.Id, reportIdentity.Version);

                // One more than the latest, so the revert always gets a number higher than every
                // stored version.
                double latestVersion = reportVersion + 1.0;

                // Since it is a Revert, we need to create a new version.
                reportDesign = reportWriter.RevertReport(sessionId, overwrite, report, (double)latestVersion, roleInheritance, roleInheritanceForSubordinate);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The report the writer created for the revert.
            return reportDesign;
        }

        /// <summary>
        /// Publishes the specified version of the report based on the passed parameters.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="overwrite">Value determining overwrite the item or not.</param>
        /// <param name="reportIdentity">identity of the report.</param>
        /// <returns>The report entity.</returns>
        public Report PublishReport(string sessionId, bool overwrite, ReportIdentity reportIdentity)
        {
            // Null default, replaced by the writer's published report.
            Report reportDesign = null;
            
            try
            {
                // Parameter validation.
                ArgumentValidator.ValidateForNotNull("reportIdentity", reportIdentity);
                // The Id is needed to look up both the latest version and the version to publish.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ReportIdentity Id", reportIdentity.Id);

                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Get the apply data level access rights.
                short roleInheritance = GlobalSettings.ServerSettings.ApplyDataLevelAccessRights;

                // Get the apply data level access rights to subordinates.
                short roleInheritanceForSubordinate = GlobalSettings.ServerSettings.SubordinateDataLevelAccessRights;

                // Declare the report writer and reader.
                ReportWriter reportWriter = new ReportWriter();
                // The reader supplies both the latest version number and the content of the
                // version being published.
                ReportReader reportReader = new ReportReader();
                // The latest stored version, used only to number the new one.
                double reportVersion = reportReader.GetReportLatestVersion(reportIdentity.Id);

                // The content to publish comes from reportIdentity.Version, which can be older
                // than the latest.
                Report report = reportReader.GetReport(reportIdentity.Id, reportIdentity.Version);

                // Example: publishing 1.0 while 3.0 is the latest hands the writer version 1.0's
                // content with 4.0 as the version number.
                double latestVersion = reportVersion + 1.0;

                // Publishing creates a new version.
                reportDesign = reportWriter.PublishReport(sessionId, overwrite, report, (double)latestVersion, roleInheritance, roleInheritanceForSubordinate);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The report the writer returns after publishing.
            return reportDesign;
        }

        /// <summary>
        /// Unpublish the specified version of the report based on the passed parameters.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="overwrite">Value determining overwrite the item or not.</param>
        /// <param name="reportIdentity">The report identity.</param>
        /// <returns>The report entity.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "reportReader", Justification = "This is valid.")]
        public Report UnpublishReport(string sessionId, bool overwrite, ReportIdentity reportIdentity)
        {
            // Null default, replaced by the writer's result.
            Report reportDesign = null;

            try
            {
                // Parameter validation.
                ArgumentValidator.ValidateForNotNull("ReportIdentity", reportIdentity);
                // Id and Version together select the exact stored report to unpublish, so both are
                // checked.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Report Id", reportIdentity.Id);
                // Rejects a negative version number before any lookup is made.
                ArgumentValidator.ValidateNumberForNegative("Report Version", reportIdentity.Version);
                
                // Validate the session.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);

                // Get the apply data level access rights.
                short roleInheritance = GlobalSettings.ServerSettings.ApplyDataLevelAccessRights;

                // Get the apply data level access rights to subordinates.
                short roleInheritanceForSubordinate = GlobalSettings.ServerSettings.SubordinateDataLevelAccessRights;

                // Declare the report writer.
                ReportWriter reportWriter = new ReportWriter();

                // Declare the report reader.
                ReportReader reportReader = new ReportReader();

                // Get the version form the database for the id
                Report report = reportReader.GetReport(reportIdentity.Id, reportIdentity.Version);

                // Unlike PublishReport, the writer receives the caller's resource Id as its first
                // argument, not the session id. No new version number is computed: the fetched
                // version itself is unpublished.
                reportDesign = reportWriter.UnpublishReport(resourceIdentity.Id, overwrite, report, roleInheritance, roleInheritanceForSubordinate);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The report the writer returns after unpublishing.
            return reportDesign;
        }

        /// <summary>
        /// Returns the Report data based on the report identifier.
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="report">report entity.</param>
        /// <returns>Report Data.</returns>
        public ReportData GetReportData(string sessionId, DalsaTix.Core.Model.Server.Report report)
        {
            // Declared outside the try and created only after both validations pass.
            ReportReader reportReader = null;

            try
            {
                // Parameter validation.
                ArgumentValidator.ValidateForNotNull("report", report);

                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // One reader serves both the SQL generation and the data read inside GetData.
                reportReader = new ReportReader();

                // GetData must run before PopulateFunctionData. GetData generates the SQL, reads
                // the DataSet and renames its columns to the display names, and the sum code finds
                // its columns by those names.
                ReportData reportData = new ReportData();

                // Get the report data.
                reportData.Data = this.GetData(sessionId, reportReader, report);

                // populate function row data
                this.PopulateFunctionData(report, ref reportData);
                
                // Return the report data.
                return reportData;
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Deletes the selected reports from the grid.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="reportIdentity">Report Identity.</param>
        public void DeleteReport(string sessionId, DalsaTix.Core.Model.Server.ReportIdentity reportIdentity)
        {
            // Both argument checks and the session check are inside the try, so every failure
            // becomes a fault.
            try
            {
                // Parameter validation.
                ArgumentValidator.ValidateForNotNull("reportIdentity", reportIdentity);
                // Deletion works by Id: the writer receives the validated user's Id and the report
                // Id. The identity's Version is not passed on.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("reportId", reportIdentity.Id);

                // Validate the session.
                ResourceIdentity user = SessionValidator.Validate(ref sessionId);

                // Create the report writer.
                ReportWriter reportWriter = new ReportWriter();

                // Delete the report using Report Id.
                reportWriter.DeleteReport(user.Id, reportIdentity.Id);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Returns the Report data as array based on the report identifier.
        /// </summary>
        /// <param name="sessionId">Session identifier.</param>
        /// <param name="reportIdentity">Report identity.</param>
        /// <param name="runtimeFields">Runtime filter fields.</param>
        /// <returns>Report Data.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Predefined Names or values")]
        public ReportObjectArrayData GetReportDataAsArray(string sessionId, ReportIdentity reportIdentity, FilterFieldCollection runtimeFields)
        {
            // Both are declared outside the try; the array is sized only after every block of data
            // has been read.
            ReportReader reportReader = null;
            // Final rectangular array built by stacking every block the reader returns.
            object[,] objArray = null;
            // Everything below, including the early null return, runs inside the fault-converting
            // try.
            try
            {
                // Parameter validation.
                ArgumentValidator.ValidateForNotNull("reportIdentity", reportIdentity);
                // Id and version together pick the exact report whose data is produced.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("report Id", reportIdentity.Id);
                // A negative version is rejected before any database call.
                ArgumentValidator.ValidateNumberForNegative("report version", reportIdentity.Version);

                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // The same reader fetches the report, generates its SQL and reads its data.
                reportReader = new ReportReader();

                // Get the report entity  based on the report id and version.
                Report report = reportReader.GetReport(reportIdentity.Id, reportIdentity.Version);

                // A missing report yields a null result to the client, not a fault.
                if (report == null)
                {
                    // Nothing is generated or read when the report does not exist.
                    return null;
                }

                ////To assign filters at runtime.
                if (runtimeFields != null)
                {
                    // Runtime filters replace the report's filter fields only when supplied. A
                    // null argument keeps whatever RuntimeFilterFields GetReport returned.
                    report.RuntimeFilterFields = runtimeFields;
                }

                ////To store the list of data
                ArrayList listOfData = new ArrayList();
                // Fills report.GeneratedSQL, which the next call reads. Skipping it would run
                // whatever SQL text the report already held.
                this.GenerateSQLScript(sessionId, report, reportReader);

                // Get the all report data in datatable.
                reportReader.GetTextReportDataAsArray(report.GeneratedSQL, ref listOfData);
                // The reader returns the rows as a list of two-dimensional blocks. These counters
                // size one array that can hold them all.
                int rows = 0;
                // Column count, taken from the blocks in the loop below.
                int columns = 0;

                ////To find the number of total rows and no of column to create the final two dimentional array.
                foreach (object[,] data in listOfData)
                {
                    // Rows add up across blocks, while the column count is overwritten by each
                    // block, so the last block's width is used. For example, blocks of 3×4 and 2×4
                    // give a 5×4 array.
                    rows += data.GetLength(0);
                    // Overwritten on every block, which is why all blocks are expected to share
                    // one width.
                    columns = data.GetLength(1);
                }

                ////To create the final two dimentional array.
                objArray = new object[rows, columns];

                ////To populate the values in the final two dimentional array.
                int listIndex = 0;

                // Blocks are copied in list order into consecutive rows of the final array.
                foreach (object[,] data in listOfData)
                {
                    // Every row of the current block goes to the next free output row.
                    for (int row = 0; row < data.GetLength(0); row++)
                    {
                        // Reset for each row so that every row is copied from its first column.
                        int columnIndex = 0;
                        // Target column, advanced together with columnIndex.
                        int j = 0;

                        // Each cell keeps its column position; only the row index moves between
                        // blocks.
                        for (int column = 0; column < data.GetLength(1); column++)
                        {
                            // Copies one cell from the block into the combined array.
                            objArray[listIndex, j] = data[row, columnIndex];
                            columnIndex++;
                            j++;
                        }

                        // listIndex is the output row and keeps running across blocks. In the 3×4
                        // plus 2×4 example, the second block's first row lands at index 3.
                        listIndex++;
                    }
                }

                // Wraps the combined rows in the result type the client receives.
                ReportObjectArrayData reportData = new ReportObjectArrayData();

                // Get the report data.
                reportData.Data = ReportObjectArrayData.ConvertTwoDimArrayToJaggedArray(objArray);
                // Aggregates are computed only when the conversion produced data.
                if (reportData.Data != null)
                {
                    // The report type is compared upper-cased with the invariant culture, so any
                    // casing of GRAPHICAL skips the function rows here.
                    if (report.TypeOfReport.ToUpper(System.Globalization.CultureInfo.InvariantCulture) != "GRAPHICAL")
                    {
                        // populate function row data
                        this.PopulateFunctionDataAsArray(report, ref reportData);
                    }
                }

                // Return the report data.
                return reportData;
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Gets the report entity based on the ID and version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportIdentity">Identity of the report.</param>
        /// <returns>Report entity.</returns>
        public Report GetReport(string sessionId, ReportIdentity reportIdentity)
        {
            // Empty default, replaced by the reader's report.
            Report report = new Report();
            // This check and the next run before the try, so failures throw the validator's
            // exception rather than a fault from ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("reportIdentity", reportIdentity);
            // The Id must be present; the version may be any value the reader accepts.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("reportId", reportIdentity.Id);

            // Only the session check and the read are converted into faults.
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // Get the report for the id and version.
                report = reportReader.GetReport(reportIdentity.Id, reportIdentity.Version);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The report for the exact Id and version, as the reader returns it.
            return report;
        }

        /// <summary>
        /// Gets the report latest version.
        /// </summary>
        /// <param name="sessionId">Value of the session.</param>
        /// <param name="reportIdentity">List of the report Identity.</param>
        /// <returns>The report version.</returns>
        public double GetReportLatestVersion(string sessionId, ReportIdentity reportIdentity)
        {
            // Default of 0.0. ImportIndividualReport treats that same value as meaning the report
            // is not stored.
            double reportLatestVersion = 0.0;
            // Runs outside the try, so a null identity is not turned into a fault.
            ArgumentValidator.ValidateForNotNull("reportIdentity", reportIdentity);
            // An empty Id is likewise rejected before the try.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("reportId", reportIdentity.Id);

            // Only the session check and the lookup below are fault-converted.
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // Call the get GetReportLatestVersion method to get the latest report version
                reportLatestVersion = reportReader.GetReportLatestVersion(reportIdentity.Id);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The latest stored version for the Id, as the reader reports it.
            return reportLatestVersion;
        }

        /// <summary>
        /// Gets reports entity collection.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="reportFilter">Report filter.</param>
        /// <returns>Report Instance.</returns>
        public ReportMerged GetReportsForDesign(string sessionId, ReportFilter reportFilter)
        {
            // Empty default, replaced by the reader's merged result.
            ReportMerged reportEntityColl = new ReportMerged();
            // Runs before the try, so a null filter throws the validator's exception directly.
            ArgumentValidator.ValidateForNotNull("reportFilter", reportFilter);

            // From here on, failures become faults.
            try
            {
                // Validate the session.
                reportFilter.ResourceIdentity = SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // Get the list of reports for the filter.
                reportEntityColl = reportReader.GetReportsForDesign(sessionId, reportFilter);                
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The design-time list for the filter, which now carries the session's resource
            // identity.
            return reportEntityColl;
        }        

        /// <summary>
        /// Gets the reports for report viewer.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The report entity.</returns>
        public ReportEntityCollection GetReportsForReportViewer(string sessionId)
        {
            // Empty default, replaced by the reader's list.
            ReportEntityCollection reports = new ReportEntityCollection();
            // The list does not depend on the caller, so only the session is checked.
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // Get the list of reports for the report viewer.
                reports = reportReader.GetReportsForReportViewer();
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // Reports available to the report viewer, as listed by the reader.
            return reports;
        }

        /// <summary>
        /// Gets the report access type.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportId">The report id.</param>
        /// <returns>Report rights</returns>
        public int GetReportAccessType(string sessionId, string reportId)
        {
            // Default before the reader call. The reader's result replaces it whenever the call
            // completes.
            int reportRights = (int)PermissionType.None;

            // The reader receives the session id string itself, not the resource identity,
            // together with the report Id.
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // Call the get report method to get the report rights.
                reportRights = reportReader.GetReportAccessType(sessionId, reportId);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The reader's permission value, as an int.
            return reportRights;
        }

        /// <summary>
        /// Gets the process instance fields for PI checklists.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>The report field collection.</returns>
        public ReportFieldCollection GetPIChecklistFields(string sessionId)
        {
            // Collects the three fixed checklist fields in the order template, item, response.
            ReportFieldCollection piChecklistItems = new ReportFieldCollection();

            // Database reads for both option lists happen inside the fault-converting try.
            try
            {
                // The resource identity is kept because the checklist item query below is made for
                // this caller.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // Supplies the checklist summaries used as template options.
                ReportReader reportReader = new ReportReader();

                // Template options come from the checklist summaries. Each summary's Name becomes
                // an option's ID and its DisplayText the shown name.
                ChecklistSummaryCollection checklistSummaryCollection = reportReader.GetChecklistSummaries();

                // All three fields use the Checklist field type and the Text data type. The first
                // two are drop-downs filled from stored checklists, and the third is a plain text
                // box.
                ReportField checklistTemplateReportField = new ReportField();
                checklistTemplateReportField.DisplayName = "Template Name";
                checklistTemplateReportField.Name = "TemplateName";
                checklistTemplateReportField.TableName = "CLV.TemplateText";
                // ID and Lookup carry the same fixed key for this field.
                checklistTemplateReportField.ID = "5E0BB535023D46CB975D0B5912E3E54D";
                checklistTemplateReportField.Lookup = "5E0BB535023D46CB975D0B5912E3E54D";
                // A drop-down, whose options are the summaries added below.
                checklistTemplateReportField.ControlTypeToDisplay = (short)ReportControlType.DropDownList;
                checklistTemplateReportField.DataType = TextDataType;
                checklistTemplateReportField.FieldType = (short)ReportFieldType.Checklist;

                // One option entry per checklist summary.
                ReportFieldEntityCollection fieldEntities = new ReportFieldEntityCollection();
                // With no summaries, the field is still added, just without an option list.
                if (checklistSummaryCollection != null && checklistSummaryCollection.Count > 0)
                {
                    foreach (ChecklistSummary checklistSummary in checklistSummaryCollection)
                    {
                        ReportFieldEntity fieldEntity = new ReportFieldEntity();
                        fieldEntity.ID = checklistSummary.Name;
                        fieldEntity.Name = checklistSummary.DisplayText;
                        fieldEntities.Add(fieldEntity);
                    }

                    // Options are attached only when at least one summary exists.
                    checklistTemplateReportField.arrItemsToDisplay = fieldEntities;
                }

                // Added first, so the template field is always at index 0 of the result.
                piChecklistItems.Add(checklistTemplateReportField);

                // The checklist items come from a separate reader, not from ReportReader.
                ChecklistReader checklistReader = new ChecklistReader();
                ChecklistItemFilter checklistItemFilter = new ChecklistItemFilter();
                // A new ChecklistItemFilter with no properties set is passed, together with the
                // session's resource identity.
                ChecklistItemCollection checklistItems = checklistReader.GetChecklistItems(checklistItemFilter, resourceIdentity);

                // Second fixed field, for checklist item names.
                ReportField checklistItemReportField = new ReportField();
                checklistItemReportField.DisplayName = "Item Name";
                checklistItemReportField.Name = "ItemName";
                checklistItemReportField.TableName = "CLV.ItemText";
                // As with the template field, ID and Lookup hold the same fixed key.
                checklistItemReportField.ID = "D55AF1F4F5AF499AA34B2B3C53FD08D6";
                checklistItemReportField.Lookup = "D55AF1F4F5AF499AA34B2B3C53FD08D6";
                checklistItemReportField.ControlTypeToDisplay = (short)ReportControlType.DropDownList;
                checklistItemReportField.DataType = TextDataType;
                checklistItemReportField.FieldType = (short)ReportFieldType.Checklist;

                // One option entry per checklist item.
                ReportFieldEntityCollection fieldEntities2 = new ReportFieldEntityCollection();
                // An empty or null item list leaves this field without options.
                if (checklistItems != null && checklistItems.Count > 0)
                {
                    foreach (ChecklistItem checklistItem in checklistItems)
                    {
                        ReportFieldEntity fieldEntity2 = new ReportFieldEntity();
                        // Item options use the item identity's Name as ID and the item's display
                        // text as the shown name.
                        fieldEntity2.ID = checklistItem.Identity.Name;
                        fieldEntity2.Name = checklistItem.DisplayText.ToString();
                        fieldEntities2.Add(fieldEntity2);
                    }

                    // Attached only when items were found.
                    checklistItemReportField.arrItemsToDisplay = fieldEntities2;
                }

                // The item field follows the template field at index 1.
                piChecklistItems.Add(checklistItemReportField);

                // Third fixed field, for responses. It gets no option list.
                ReportField checklistReponseReportField = new ReportField();
                checklistReponseReportField.DisplayName = "Response";
                checklistReponseReportField.Name = "Response";
                checklistReponseReportField.TableName = "CLV.TemplateColumn";
                checklistReponseReportField.ID = "BFF3A2F8E89247428812581A52F68746";
                checklistReponseReportField.Lookup = "BFF3A2F8E89247428812581A52F68746";
                // A text box rather than a drop-down, since no values are offered for it.
                checklistReponseReportField.ControlTypeToDisplay = (short)ReportControlType.Textbox;
                checklistReponseReportField.DataType = TextDataType;
                checklistReponseReportField.FieldType = (short)ReportFieldType.Checklist;

                // The response field is always last, at index 2.
                piChecklistItems.Add(checklistReponseReportField);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // Always three fields on success, whether or not any options were found.
            return piChecklistItems;
        }

        /// <summary>
        /// Gets the PI entity fields.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="entityDefinitionIdentity">The entity definition identity.</param>
        /// <returns>The report field collection.</returns>
        public ReportFieldCollection GetPIEntityFields(string sessionId, SPPEntityDefinitionIdentity entityDefinitionIdentity)
        {
            // Runs before the try, so a null identity throws the validator's exception directly.
            ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);
            // Starts empty; an unknown entity definition therefore returns no fields.
            ReportFieldCollection fields = new ReportFieldCollection();

            try
            {
                // GetPIEntityDefinition is this class's own public method, so the session is
                // validated a second time inside it. Its failures arrive here already turned into
                // faults and then pass through ExceptionHandler again below.
                SessionValidator.Validate(ref sessionId);
                SPPEntityDefinition pientityDefinition = this.GetPIEntityDefinition(sessionId, entityDefinitionIdentity);

                // A null definition returns an empty collection.
                if (pientityDefinition != null)
                {
                    // Every data field of the entity is considered in order, and the output keeps
                    // that order.
                    foreach (ProcessDataFieldEntity pientity in pientityDefinition.Entity.DataFieldsEntity.Fields)
                    {
                        // Array, Unknown and Link fields are skipped. Every other data field
                        // becomes exactly one report field.
                        if (pientity.Field.Type != (ProcessDataType.Array) && pientity.Field.Type != (ProcessDataType.Unknown) && pientity.Field.Type != (ProcessDataType.Link))
                        {
                            ReportField reportField = new ReportField();
                            // The field's Name serves as both the display name and the internal
                            // name.
                            reportField.DisplayName = pientity.Field.Name;
                            reportField.Name = reportField.DisplayName;
                            // TableName holds the entity definition's ID, so all fields from one
                            // entity share it.
                            reportField.TableName = pientityDefinition.Identity.ID;
                            reportField.ID = pientity.Field.ID;
                            // ID and Lookup both take the process field's ID.
                            reportField.Lookup = pientity.Field.ID;
                            // Text box is the default control. DateTime and choice-like fields
                            // replace it in the switch.
                            reportField.ControlTypeToDisplay = (short)ReportControlType.Textbox;

                            // Maps process data types onto this class's report data type codes. A
                            // type with no case here keeps ReportField's default DataType.
                            switch (pientity.Field.Type)
                            {
                                case ProcessDataType.Boolean: // Boolean
                                    // Boolean fields keep the text box control.
                                    reportField.DataType = BooleanDataType;
                                    break;
                                case ProcessDataType.DateTime: // Date & Time
                                    reportField.DataType = DateTimeDataType;
                                    // Date and time fields switch to a date-time picker.
                                    reportField.ControlTypeToDisplay = (short)ReportControlType.DateTimePicker;
                                    break;
                                case ProcessDataType.Decimal: // Decimal
                                    // Decimal process fields use the Decimal code.
                                    reportField.DataType = DecimalDataType;
                                    break;
                                case ProcessDataType.Number: // Number
                                    // Number process fields use the Number code.
                                    reportField.DataType = NumberDataType;
                                    break;
                                case ProcessDataType.MultilineText: // Text and Multi-line Text
                                case ProcessDataType.Text:
                                // Currency is grouped with the text types here, not mapped to
                                // MoneyDataType.
                                case ProcessDataType.Currency:
                                    // The Long Text code is chosen only when MaxLength equals
                                    // 8016; any other length gives the ordinary Text code.
                                    if (reportField.MaxLength == 8016)
                                    {
                                        // (Long Text)
                                        reportField.DataType = LongTextDataType;
                                    }
                                    else
                                    {
                                        // (Text and Multi-line Text)
                                        reportField.DataType = TextDataType;
                                    }

                                    break;
                                // External metadata and choice fields both become Text drop-downs
                                // whose options come from the field's choice source.
                                case ProcessDataType.ExternalMetadata: // External Metadata                                    
                                case ProcessDataType.Choice:
                                    reportField.DataType = TextDataType;
                                    reportField.ControlTypeToDisplay = (short)ReportControlType.DropDownList;
                                    // Holds the options built from the field's choice source.
                                    ReportFieldEntityCollection reportFieldEntities = new ReportFieldEntityCollection();
                                    // With no choice items, the drop-down gets no option list.
                                    if (pientity.Field.ChoiceItemsSource != null && pientity.Field.ChoiceItemsSource.Count > 0)
                                    {
                                        foreach (ChoiceDataSourceEntity choicedataSourceEntity in pientity.Field.ChoiceItemsSource)
                                        {
                                            ReportFieldEntity reportFieldEntity = new ReportFieldEntity();
                                            // ValueMember becomes the option ID and DisplayMember
                                            // the shown name, each converted with ToString.
                                            reportFieldEntity.ID = choicedataSourceEntity.ValueMember.ToString();
                                            reportFieldEntity.Name = choicedataSourceEntity.DisplayMember.ToString();
                                            if (choicedataSourceEntity.IsInputPrompt)
                                            {
                                                // If any choice item is an input prompt, the field's
                                                // Source is set to this fixed string. Later items
                                                // never clear it.
                                                reportField.Source = "IsInputPrompt";
                                            }

                                            reportFieldEntities.Add(reportFieldEntity);
                                        }

                                        // Options are attached after every choice item has been
                                        // read.
                                        reportField.arrItemsToDisplay = reportFieldEntities;
                                    }

                                    break;
                                default:
                                    break;
                            }

                            // Added whatever its type, as long as it passed the Array, Unknown and
                            // Link filter.
                            fields.Add(reportField);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // One report field per kept data field, in the entity's field order.
            return fields;
        }

        /// <summary>
        /// Exports the reports to export format.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="reportIdentityCollection">List of report identities to be exported.</param>
        /// <param name="exportAssociatedProcess">Determines whether to export the associated process or not.</param>
        /// <param name="exportLinkedReports">Boolean determines if Linked reports are to be exported as well or not.</param>
        /// <param name="exportOptions">The export options to be passed to process service.</param>
        /// <returns>List of exported reports.</returns>
        public ExportedReportCollection ExportReports(string sessionId, ReportIdentityCollection reportIdentityCollection, bool exportAssociatedProcess, bool exportLinkedReports, ProcessExportOptions exportOptions)
        {
            // Runs before the try, so a null collection throws the validator's exception directly.
            ArgumentValidator.ValidateForNotNull("reportIdentityCollection", reportIdentityCollection);
            string xml = string.Empty;
            // Receives one ExportedReport per requested identity, in the same order.
            ExportedReportCollection reports = new ExportedReportCollection();
            string linkedReports = string.Empty;
            Report report = null;
            double latestVersion = 0.0;

            // XML declaration to strip from the serialized report.
            string exportedProcessData = "<?xml version=\"1.0\" encoding=\"utf-16\"?>";
            // One reader serves every report in the batch and every latest-version lookup.
            ReportReader reportReader = new ReportReader();

            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Each identity produces one ExportedReport whose XML is a ROOT element with
                // children in a fixed order: ReportDetails, processdetails, linkdetails, and
                // linkMapdetails only when processes are exported. ImportReports reads the first
                // three by position, so this order must be kept.
                foreach (ReportIdentity reportIdentity in reportIdentityCollection)
                {
                    // Only the latest version is exported; the Version in the requested identity
                    // is not used.
                    latestVersion = reportReader.GetReportLatestVersion(reportIdentity.Id);
                    // The full report at that latest version is what gets serialized.
                    report = reportReader.GetReport(reportIdentity.Id, latestVersion);
                    // The lock owner is cleared so that the exported copy carries no lock.
                    report.LockedBy = null;
                    // A fresh document per report, so nothing from one report leaks into another's
                    // XML.
                    XmlDocument xmlDocument = new XmlDocument();
                    xml = XmlConverter.ConvertToXml(report);
                    // The serializer's utf-16 declaration is removed because an XML declaration
                    // cannot appear inside another element. What remains is wrapped in
                    // ReportDetails under ROOT.
                    xmlDocument.InnerXml = "<ROOT><ReportDetails>" + xml.Replace(exportedProcessData, string.Empty) + "</ReportDetails></ROOT>";
                    // The processdetails element is always added. It stays empty when processes
                    // are not exported or the report has no ProcessID, so it keeps its place as
                    // ROOT's second child.
                    XmlNode node = xmlDocument.CreateNode(XmlNodeType.Element, "processdetails", string.Empty);

                    if (exportAssociatedProcess && !string.IsNullOrEmpty(report.ProcessID))
                    {                        
                        // GetProcessAsXml turns on resources, group members and categories in the
                        // export options before calling the process service, which also changes
                        // the caller's exportOptions object.
                        string processXml = this.GetProcessAsXml(sessionId, report.ProcessID, exportOptions);

                        // May be an empty string when the process has no versions to export.
                        node.InnerXml = processXml;
                    }

                    // Both the process and link sections are appended under this root.
                    XmlNode rootNode = xmlDocument.SelectSingleNode("ROOT");
                    rootNode.AppendChild(node);

                    // Both link sections are created for every report, even when no links are
                    // followed.
                    XmlNode linkDetailsNode = xmlDocument.CreateNode(XmlNodeType.Element, "linkdetails", string.Empty);
                    XmlNode linkDetailsMapNode = xmlDocument.CreateNode(XmlNodeType.Element, "linkMapdetails", string.Empty);
                    string linkMapDetails = string.Empty;

                    // Linked reports are followed only when a link exists, is not "0" and does not
                    // point back to the report itself.
                    if (exportLinkedReports && report.LinkedReportID != null && report.LinkedReportID != "0" && report.ID != report.LinkedReportID)
                    {
                        // GetLinkedReportXml returns the XML of every report in the chain and,
                        // through the ref argument, the matching process XML.
                        linkedReports = this.GetLinkedReportXml(sessionId, report.LinkedReportID, ref linkMapDetails);
                        linkDetailsNode.InnerXml = linkedReports;

                        if (exportAssociatedProcess)
                        {
                            // The process XML of linked reports is kept only when associated
                            // processes are exported.
                            linkDetailsMapNode.InnerXml = linkMapDetails;
                        }
                    }

                    // linkdetails is always the third child, empty when no links were followed.
                    rootNode.AppendChild(linkDetailsNode);

                    if (exportAssociatedProcess)
                    {
                        // The fourth child appears only with process export. Import does not read
                        // it by position.
                        rootNode.AppendChild(linkDetailsMapNode);
                    }
                    
                    ExportedReport exportedReport = new ExportedReport();
                    // The whole document, without an XML declaration, becomes the exported text,
                    // paired with the identity the caller asked for.
                    exportedReport.Xml = xmlDocument.InnerXml;
                    exportedReport.Report = reportIdentity;
                    reports.Add(exportedReport);
                }
            }
            catch (Exception)
            {
                // Rethrows the original exception unchanged, so export failures are not converted
                // by ExceptionHandler the way they are in the other public methods.
                throw;
            }

            // One entry per requested identity.
            return reports;
        }

        /// <summary>
        /// Imports the reports as per the specified options.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="exportedReportCollection">Collection of reports to be imported.</param>
        /// <param name="importOptions">Import options.</param>
        /// <returns>Collection of report import errors.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Valid ")]
        public ReportImportErrorCollection ImportReports(string sessionId, ExportedReportCollection exportedReportCollection, ReportImportOptions importOptions)
        {
            // Both checks run before the try, so null arguments throw the validator's exception
            // directly.
            ArgumentValidator.ValidateForNotNull("exportedReportCollection", exportedReportCollection);
            ArgumentValidator.ValidateForNotNull("reportImportOptions", importOptions);
            // Collects every error from main reports, linked reports and processes. An empty
            // collection means everything imported.
            ReportImportErrorCollection reportImportErrors = new ReportImportErrorCollection();

            // Only session failures and errors outside the per-report handler reach the outer
            // fault conversion.
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // These hold the pieces of the current report's document and are declared once for
                // the whole loop.
                XmlDocument xmlDoc = null;
                XmlNodeList xmlNodeList = null;
                string reportXml = string.Empty;
                string linkedReportsXml = string.Empty;
                string processXml = string.Empty;
                // Set by each import call through its out parameter.
                ReportIdentity reportIdentity = null;
                // Each exported report is handled in its own try, so one bad entry adds an error
                // and the loop moves on.
                foreach (ExportedReport exportedReport in exportedReportCollection)
                {
                    try
                    {
                        reportIdentity = null;
                        // The XML is parsed by the shared helper; a parse error is caught by the
                        // per-report handler below.
                        xmlDoc = XmlHelper.GetXmlDocument(exportedReport.Xml, null);
                        // Children are taken by position, matching ExportReports: 0 is report
                        // details, 1 is process details, 2 is linked reports. XmlNodeList returns
                        // null for an index past its end, which the checks below rely on.
                        if (xmlDoc.SelectSingleNode("ROOT") != null)
                        {
                            xmlNodeList = xmlDoc.SelectSingleNode("ROOT").ChildNodes;

                            if (xmlNodeList[0] != null)
                            {
                                // The inner XML of ReportDetails is the serialized report.
                                reportXml = xmlNodeList[0].InnerXml;
                            }

                            if (xmlNodeList[1] != null)
                            {
                                // Empty when the export held no process.
                                processXml = xmlNodeList[1].InnerXml;
                            }

                            if (xmlNodeList[2] != null)
                            {
                                // The concatenated linked reports, or empty.
                                linkedReportsXml = xmlNodeList[2].InnerXml;
                            }
                        }

                        // The main report is imported first. Its error, if any, is recorded and
                        // also blocks the linked reports and the process below.
                        ReportImportError reportImportError = this.ImportIndividualReport(sessionId, reportXml, out reportIdentity);
                        if (reportImportError != null)
                        {
                            // Null means success; only real errors are collected.
                            reportImportErrors.Add(reportImportError);
                        }

                        // Linked reports are imported only when the option is on, the main import
                        // succeeded and the link section had content.
                        if (importOptions.ImportLinkedReports && (reportImportError == null && !string.IsNullOrEmpty(linkedReportsXml)))
                        {
                            // Each child of linkdetails is one serialized linked report. Each is
                            // imported separately and its errors are collected.
                            for (int i = 0; i < xmlNodeList[2].ChildNodes.Count; i++)
                            {
                                // The child's inner XML is wrapped again in a Report element so
                                // that XmlConverter can turn it back into a Report.
                                reportXml = "<Report>" + xmlNodeList[2].ChildNodes[i].InnerXml + "</Report>";
                                // reportIdentity is overwritten by each linked import and is not
                                // read afterwards.
                                ReportImportError reportImportErrorLinked = this.ImportIndividualReport(sessionId, reportXml, out reportIdentity);
                                if (reportImportErrorLinked != null)
                                {
                                    reportImportErrors.Add(reportImportErrorLinked);
                                }
                            }
                        }

                        // Process import is a separate option from linked reports.
                        if (importOptions.ImportAssociatedProcesses)
                        {
                            // Runs only after a successful main import and when the export
                            // contained process XML.
                            if (reportImportError == null && !string.IsNullOrEmpty(processXml))
                            {
                                // The process XML travels to the process service in its own export
                                // wrapper.
                                ExportedProcess exportedProcess = new ExportedProcess();
                                exportedProcess.Xml = processXml;
                                // The process XML goes to the process service with the caller's
                                // process import options.
                                ProcessImportError processImportError = this.ConnectToProcessServiceForImportProcess(sessionId, exportedProcess, importOptions.ProcessImportOptions);

                                if (processImportError != null)
                                {
                                    // Each process error becomes a separate report error that
                                    // carries the process's Name and Id instead of a report's,
                                    // with the failure reason as its text.
                                    if (processImportError.Errors != null && processImportError.Errors.Count > 0)
                                    {
                                        foreach (ImportErrorsInfo errors in processImportError.Errors)
                                        {
                                            ReportImportError reportImportErrorReport = new ReportImportError();
                                            reportImportErrorReport.Error = errors.FailedReason;
                                            reportImportErrorReport.Report.Name = processImportError.Process.Name;
                                            reportImportErrorReport.Report.Id = processImportError.Process.Id;

                                            reportImportErrors.Add(reportImportErrorReport);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ////record the error and continue with the next report
                        ReportImportError reportImportErrorFailed = new ReportImportError();
                        // The exception message becomes the error text, and the entry's own report
                        // identity identifies it.
                        reportImportErrorFailed.Error = ex.Message;
                        reportImportErrorFailed.Report = exportedReport.Report;
                        reportImportErrors.Add(reportImportErrorFailed);
                    }
                }
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // Errors from every report, in the order they occurred.
            return reportImportErrors;
        }

        /// <summary>
        /// Get the report identity from Id.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportIdentity">Value of the report identity.</param>
        /// <returns>The report identity.</returns>
        public ReportIdentity GetReportIdentity(string sessionId, ReportIdentity reportIdentity)
        {            
            // The identity object itself is what the reader works on.
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // Fill in the report identity.
                reportReader.GetReportIdentity(reportIdentity);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The same object that was passed in is returned after the reader filled it in.
            return reportIdentity;
        }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Category identity collection.</returns>
        public CategoryIdentityCollection GetCategories(string sessionId)
        {
            // Empty default, replaced by the reader's categories.
            CategoryIdentityCollection categories = new CategoryIdentityCollection();
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // Categories are not filtered by caller; the session is checked only for access.
                categories = reportReader.GetCategories();
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The reader's category list.
            return categories;
        }

        /// <summary>
        /// Gets the resources.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <param name="groupResourceIdentity">The group resource identity.</param>
        /// <returns>resource identity collection.</returns>
        public ResourceIdentityCollection GetResources(string sessionId, CategoryIdentity categoryIdentity, ResourceIdentity groupResourceIdentity)
        {
            // Both checks run before the try, so null arguments are not fault-converted.
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            // The group resource is required together with the category.
            ArgumentValidator.ValidateForNotNull("groupResourceIdentity", groupResourceIdentity);
            // Empty default, replaced by the reader's result.
            ResourceIdentityCollection resources = new ResourceIdentityCollection();
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // Both identities go to the reader, which selects the resources.
                resources = reportReader.GetResources(categoryIdentity, groupResourceIdentity);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The resources the reader returns for that category and group.
            return resources;
        }

        /// <summary>
        /// Gets the processes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="categoryIdentity">The category identity.</param>
        /// <param name="workTypeIdentity">The work type identity.</param>
        /// <returns>The process identity collection.</returns>
        public ProcessIdentityCollection GetProcesses(string sessionId, CategoryIdentity categoryIdentity, WorkQueueDefinitionIdentity workTypeIdentity)
        {
            // Both checks run before the try, as in GetResources.
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            // The work type identity is required as well.
            ArgumentValidator.ValidateForNotNull("workTypeIdentity", workTypeIdentity);
            // Empty default, replaced by the reader's result.
            ProcessIdentityCollection processes = new ProcessIdentityCollection();
            try
            {
                // Validate the session.
                SessionValidator.Validate(ref sessionId);

                // Create the report reader.
                ReportReader reportReader = new ReportReader();

                // The category and work type together select the processes.
                processes = reportReader.GetProcesses(categoryIdentity, workTypeIdentity);
            }
            catch (Exception e)
            {
                // Pass the exception to the ExceptionHandler and get the FaultException to throw.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // The processes the reader returns.
            return processes;
        }

        /// <summary>
        /// Imports a single report from its XML; also used for linked reports.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="reportNode">The report XML.</param>
        /// <param name="reportIdentity">The identity of the imported report.</param>
        /// <returns>The import error, or null on success.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Valid ")]
        private ReportImportError ImportIndividualReport(string sessionId, string reportNode, out ReportIdentity reportIdentity)
        {
            // Null means success; any outcome other than add or update sets it.
            ReportImportError reportImportError = null;
            Report report = null;
            double latestVersion = 0.0;

            // Used only for the latest-version lookup.
            ReportReader reportReader = new ReportReader();
            // Deserialization and the version lookup run outside this method's try, so their
            // exceptions go to the caller. ImportReports records them per report.
            report = (Report)XmlConverter.ConvertFromXml(reportNode, typeof(Report));

            // The out identity is set right after deserializing and before any write, so the
            // caller has it even if the write fails.
            reportIdentity = report.GetReportIdentity();
            // The imported report is written without a lock owner.
            report.LockedBy = null;

            // The stored latest version for the report's ID decides the action: 0.0 means add, a
            // lower stored version means update, otherwise the import is rejected.
            latestVersion = reportReader.GetReportLatestVersion(report.ID);

            // Get the apply data level access rights.
            short roleInheritance = GlobalSettings.ServerSettings.ApplyDataLevelAccessRights;

            // Get the apply data level access rights to subordinates.
            short roleInheritanceForSubordinate = GlobalSettings.ServerSettings.SubordinateDataLevelAccessRights;

            // Declare the report writer.
            ReportWriter reportWriter = new ReportWriter();
            // Only the writer calls are guarded here; their failures become an error object
            // instead of an exception.
            try
            {
                // 0.0 is treated as no stored report, so the report is added as given.
                if ((double)0.0 == latestVersion)
                {
                    // Added with the version it carries in the imported XML.
                    reportWriter.AddReport(sessionId, report, roleInheritance, roleInheritanceForSubordinate);
                }
                else if (report.Version > latestVersion)
                {
                    // An incoming version above the stored latest updates with overwrite on, for
                    // example stored 3.0 and incoming 4.0.
                    reportWriter.UpdateReportForImport(sessionId, true, report, roleInheritance, roleInheritanceForSubordinate);
                }
                else
                {
                    // An incoming version equal to or below the stored latest, for example 2.0 or
                    // 3.0 against 3.0, is rejected with the ArchivedVersionExists message.
                    reportImportError = new ReportImportError();
                    reportImportError.Error = ErrorStrings.GetErrorString(ErrorCode.ArchivedVersionExists, new object[] { string.Empty });
                    // The error names the imported report's identity.
                    reportImportError.Report = report.GetReportIdentity();
                }
            }
            catch (Exception ex)
            {
                // Write failures keep their exception message as the error text instead of
                // propagating.
                reportImportError = new ReportImportError();
                reportImportError.Error = ex.Message;
                reportImportError.Report = report.GetReportIdentity();
            }

            // Null after a successful add or update.
            return reportImportError;
        }

        /// <summary>
        /// Walks the chain of linked reports starting at reportId. It serializes the latest version
        /// of each report and collects the XML of each report's process, then returns the
        /// concatenated report XML and sets linkedMapDetails to the concatenated linkProcess
        /// elements.
        /// </summary>
        private string GetLinkedReportXml(string sessionId, string reportId, ref string linkedMapDetails)
        {
            // The serializer's declaration, removed from every report in the chain.
            string exportedProcessData = "<?xml version=\"1.0\" encoding=\"utf-16\"?>";

            // "0" marks the absence of a link, so nothing is exported.
            if (reportId == "0")
            { 
                return string.Empty; 
            }

            // Accumulates the serialized reports in chain order.
            StringBuilder linkReportXml = new StringBuilder();
            string linkedProcessXml = string.Empty;
            // Accumulates one linkProcess element per report, in the same order.
            StringBuilder linkedProcessMapXml = new StringBuilder();
            string linkProcessMapXml = string.Empty;
            
            Report report = null;
            double latestVersion;
            ReportReader reportReader = new ReportReader();
            // Ids already visited. The loop stops when it reaches one again, so a cycle such as
            // A→B→A exports A and B once each.
            List<string> exportedReportIds = new List<string>();
            do
            {
                // Replaced on the next lines by the report read from the reader.
                report = new Report();
                exportedReportIds.Add(reportId);

                // Each linked report is exported at its latest version.
                latestVersion = reportReader.GetReportLatestVersion(reportId);
                report = reportReader.GetReport(reportId, latestVersion);

                // A null link is turned into "0", both so that it serializes as no link and so
                // that the loop condition ends the walk.
                if (report.LinkedReportID == null)
                {
                    report.LinkedReportID = "0";
                }

                linkProcessMapXml = XmlConverter.ConvertToXml(report);
                // The utf-16 declaration is stripped so the XML can be placed inside linkdetails.
                linkProcessMapXml = linkProcessMapXml.Replace(exportedProcessData, string.Empty);

                string processXml = string.Empty;
                // A fresh options object for each report. GetProcessAsXml sets its resource, group
                // member and category flags.
                ProcessExportOptions exportOptions = new ProcessExportOptions();

                // Reports without a process still add an empty linkProcess element.
                if (!string.IsNullOrEmpty(report.ProcessID))
                {
                    processXml = this.GetProcessAsXml(sessionId, report.ProcessID, exportOptions);
                }

                // Every report adds one linkProcess element, so the Nth linkProcess belongs to the
                // Nth report.
                linkedProcessXml = "<linkProcess>" + processXml + "</linkProcess>";

                linkedProcessMapXml.Append(linkedProcessXml);
                linkReportXml.Append(linkProcessMapXml);

                // Example: A links to B, B links to C, and C has no link. A, B and C are exported,
                // and the walk stops at C's "0".
                reportId = report.LinkedReportID;
            }
            while (report.LinkedReportID != "0" && !exportedReportIds.Contains(reportId));

            // The process XML leaves through the ref parameter; the report XML is the return
            // value.
            linkedMapDetails = linkedProcessMapXml.ToString();
            return linkReportXml.ToString();
        }

        /// <summary>
        /// Returns the XML of a process's latest published version, or an empty string when the
        /// process has no map versions or the process service returns nothing.
        /// </summary>
        private string GetProcessAsXml(string sessionId, string processId, ProcessExportOptions exportOptions)
        {
            ProcessReader reader = new ProcessReader();
            ProcessIdentity identity = new ProcessIdentity();
            // Only the Id is set at first; the version is filled once it is known.
            identity.Id = processId;
            double latestProcessVersion = 0.0;
            string xml = string.Empty;

            // Without any map version there is nothing to export, and the empty string is
            // returned.
            bool isVersionsExists = reader.DoesProcessMapVersionExists(identity);
            if (isVersionsExists)
            {
                // The latest version with Publish status is the one exported.
                latestProcessVersion = reader.GetLatestProcessVersion(identity, ProcessStatusType.Publish).LatestVersion;
                identity.Version = latestProcessVersion;

                // These three flags are turned on regardless of what the caller set, and the
                // change stays on the object that was passed in.
                exportOptions.ExportResources = true;
                exportOptions.ExportGroupResourceMembers = true;
                exportOptions.ExportCategories = true;

                // The export goes through the process service over a short-lived channel.
                ExportedProcessCollection exportedProcesses = this.ConnectToProcessServiceForExportProcess(sessionId, identity, exportOptions);
                if (exportedProcesses != null && exportedProcesses.Count > 0)
                {
                    // Only the first exported process's XML is used.
                    xml = exportedProcesses[0].Xml;
                }
            }

            // Empty when no published version exists or the service returned no processes.
            return xml;
        }

        /// <summary>
        /// Generates the report's SQL, runs it into a DataSet and renames the first table's columns
        /// to the display names by position.
        /// </summary>
        private DataSet GetData(string sessionId, ReportReader reportReader, Report report)
        {
            // Must run first, because the read below uses report.GeneratedSQL.
            this.GenerateSQLScript(sessionId, report, reportReader);

            // Filled through the ref argument by the reader.
            DataSet data = null;

            // Get the report data based on the name.
            reportReader.GetTextReportData(report.GeneratedSQL, ref data);

            // With no display fields, the query's own column names are kept.
            if (report.DisplayFields.Count > 0)
            {
                for (int fieldCount = 0; fieldCount < report.DisplayFields.Count; fieldCount++)
                {
                    // Column i is given display field i's name, so the query's column order must
                    // match DisplayFields and the table must have at least as many columns.
                    data.Tables[0].Columns[fieldCount].ColumnName = report.DisplayFields[fieldCount].DisplayName;
                }
            }

            // Returned with the renamed columns that PopulateFunctionData matches against.
            return data;
        }

        /// <summary>
        /// Computes GeneratedSQL from the report definition with the current data-level access
        /// settings. The literal true is always passed as the fourth argument.
        /// </summary>
        private void GenerateSQLScript(string sessionId, Report report, ReportReader reportReader)
        {
            // Get the apply data level access rights.
            short roleInheritance = GlobalSettings.ServerSettings.ApplyDataLevelAccessRights;

            // Get the apply data level access rights to subordinates.
            short roleInheritanceForSubordinate = GlobalSettings.ServerSettings.SubordinateDataLevelAccessRights;

            // The SQL is stored on the report itself, where the data readers pick it up.
            report.GeneratedSQL = reportReader.GenerateTextReportSQLScript(sessionId, report, roleInheritance, true, roleInheritanceForSubordinate);
        }

        /// <summary>
        /// Builds SUM rows for the DataSet form of report data. Only FunctionType.Sum is handled;
        /// other functions add nothing.
        /// </summary>
        private void PopulateFunctionData(Report report, ref ReportData reportData)
        {
            FunctionDataCollection functionData = new FunctionDataCollection();
            // Without display fields, no function rows are produced.
            if (report.DisplayFields != null && report.DisplayFields.Count > 0)
            {
                // check for function
                foreach (DisplayField displayFieldData in report.DisplayFields)
                {
                    // Fields without a function are skipped.
                    if (displayFieldData.Function != (int)FunctionType.NotUsed)
                    {
                        switch (displayFieldData.Function)
                        {
                            // calculate sum of the data and send it
                            case (int)FunctionType.Sum:
                                // One result per summed field, added even if no column matches.
                                FunctionData functiondataSum = new FunctionData();

                                // The column is found by its name, which GetData set to the
                                // display name.
                                for (int tableColumn = 0; tableColumn < reportData.Data.Tables[0].Columns.Count; tableColumn++)
                                {
                                    if (reportData.Data.Tables[0].Columns[tableColumn].ColumnName == displayFieldData.DisplayName)
                                    {
                                        functiondataSum.Column = tableColumn;
                                        // The label is built from a fixed English prefix, unlike
                                        // the array path, which uses localized strings.
                                        functiondataSum.Name = "SUM of " + displayFieldData.DisplayName;

                                        // get data type and calculate sum
                                        Type dataType = reportData.Data.Tables[0].Columns[tableColumn].DataType;

                                        // The sum loop is picked by the column's CLR type. For any
                                        // other type Value stays unset, but the FunctionData is
                                        // still added.
                                        if (dataType.FullName == "System.Decimal")
                                        {
                                            decimal sumValue = 0;
                                            for (int index = 0; index < reportData.Data.Tables[0].Rows.Count; index++)
                                            {
                                                // Cells are cast directly, so every row in this
                                                // column must hold a decimal value.
                                                sumValue = sumValue + (decimal)reportData.Data.Tables[0].Rows[index].ItemArray[tableColumn];
                                            }

                                            functiondataSum.Value = sumValue.ToString(CultureInfo.InvariantCulture);
                                        }
                                        else if (dataType.FullName == "System.Double")
                                        {
                                            double sumValue = 0;
                                            for (int index = 0; index < reportData.Data.Tables[0].Rows.Count; index++)
                                            {
                                                // Double columns are summed as double and printed
                                                // with the invariant culture.
                                                sumValue = sumValue + (double)reportData.Data.Tables[0].Rows[index].ItemArray[tableColumn];
                                            }

                                            functiondataSum.Value = sumValue.ToString(CultureInfo.InvariantCulture);
                                        }
                                        else if (dataType.FullName == "System.Int16")
                                        {
                                            short sumValue = 0;
                                            for (int index = 0; index < reportData.Data.Tables[0].Rows.Count; index++)
                                            {
                                                // The running total is cast back to short at each
                                                // step.
                                                sumValue = (short)(sumValue + (short)reportData.Data.Tables[0].Rows[index].ItemArray[tableColumn]);
                                            }

                                            functiondataSum.Value = sumValue.ToString(CultureInfo.InvariantCulture);
                                        }

                                        else if (dataType.FullName == "System.Int32")
                                        {
                                            int sumValue = 0;
                                            for (int index = 0; index < reportData.Data.Tables[0].Rows.Count; index++)
                                            {
                                                // Int32 cells go through Convert.ToInt32 rather than
                                                // a direct cast.
                                                sumValue = sumValue + Convert.ToInt32(reportData.Data.Tables[0].Rows[index].ItemArray[tableColumn], CultureInfo.InvariantCulture);
                                            }

                                            functiondataSum.Value = sumValue.ToString(CultureInfo.InvariantCulture);
                                        }
                                    }
                                }

                                // Added even when no column matched the display name; in that case
                                // only its defaults are set.
                                functionData.Add(functiondataSum);
                                break;

                            default:
                                break;
                        }
                    }
                }
            }

            // FunctionData on reportData is left untouched when no sum was produced.
            if (functionData != null && functionData.Count > 0)
            {
                reportData.FunctionData = functionData;
            }
        }

        /// <summary>
        /// Builds aggregate rows for the jagged-array form. fieldIndex counts every display field,
        /// with or without a function, so it equals the column position.
        /// </summary>
        private void PopulateFunctionDataAsArray(Report report, ref ReportObjectArrayData reportData)
        {
            FunctionDataCollection functionData = new FunctionDataCollection();
            int fieldIndex = 0;
            // The report type is compared upper-cased with the invariant culture.
            if (report.TypeOfReport.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "GRAPHICAL")
            {
                DisplayFieldCollection displayFieldCollection = new DisplayFieldCollection();
                DisplayField displayField = report.ValueField;
                displayFieldCollection.Add(displayField);
                // For GRAPHICAL reports the value field temporarily becomes the only display
                // field, so its aggregate uses column 0.
                report.DisplayFields = displayFieldCollection;
            }

            if (report.DisplayFields != null && report.DisplayFields.Count > 0)
            {
                // If any display field groups, Count works differently in RetrieveAggregateValue:
                // it adds up the column's values instead of counting rows.
                bool haveGroupings = false;
                foreach (DisplayField displayFieldData in report.DisplayFields)
                {
                    if (displayFieldData.GroupBy)
                    {
                        haveGroupings = true;
                        // One grouping field is enough, so the search stops at the first.
                        break;
                    }
                }

                // check for function and also check the data type of the field.
                foreach (DisplayField displayFieldData in report.DisplayFields)
                {
                    // Only fields with a function add an entry; this new FunctionData is replaced
                    // by the computed one.
                    FunctionData functiondata = new FunctionData();

                    if (displayFieldData.Function != (int)FunctionType.NotUsed)
                    {
                        // May change the DisplayField itself when its type has to be inferred from
                        // the data.
                        functiondata = this.RetrieveAggregateValue(displayFieldData, ref reportData, fieldIndex, haveGroupings);
                        functionData.Add(functiondata);
                    }

                    // Advances for every field so that the index keeps matching the column.
                    fieldIndex++;
                }
            }

            if (report.TypeOfReport.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "GRAPHICAL")
            {
                // DisplayFields is left null afterwards for graphical reports, not restored to its
                // earlier value.
                report.DisplayFields = null;
            }

            if (functionData != null && functionData.Count > 0)
            {
                // Set only when at least one aggregate was produced.
                reportData.FunctionData = functionData;
            }
        }

        /// <summary>
        /// Computes one aggregate for the column at fieldIndex. Custom fields are aggregated
        /// according to their DataType code. Any other field has its type inferred from the first
        /// row's value, is rewritten as Custom with that code, and then the method calls itself.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Predefined Names or values")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Predefined Names or values")]
        private FunctionData RetrieveAggregateValue(DisplayField diplayFieldData, ref ReportObjectArrayData reportData, int fieldIndex, bool haveGroupings)
        {
            FunctionData functiondata = new FunctionData();
            // Column is set first, so even an aggregate that cannot be computed still identifies
            // its column.
            functiondata.Column = fieldIndex;
            if (diplayFieldData.FieldType == (int)ReportFieldType.Custom)
            {
                // Choice values are summed as short. In every branch, empty cells, including null
                // and DBNull, which Convert.ToString turns into empty strings, are skipped.
                if (diplayFieldData.DataType == ChoiceDataType)
                {
                    short aggregateShortValue = 0;
                    switch (diplayFieldData.Function)
                    {
                        case (int)FunctionType.Sum:
                            // Each label is a localized prefix followed by the field's display
                            // name.
                            functiondata.Name = Strings.GetString(StringName.CalculatingSum) + diplayFieldData.DisplayName;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    // Each non-empty cell is parsed from its invariant string
                                    // form. A non-numeric value throws FormatException, which this
                                    // branch does not catch, so it reaches the caller's fault
                                    // handling.
                                    aggregateShortValue = (short)(aggregateShortValue + short.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
                                }
                            }

                            functiondata.Value = aggregateShortValue.ToString(CultureInfo.InvariantCulture);
                            break;
                        case (int)FunctionType.Avg:
                            functiondata.Name = Strings.GetString(StringName.CalculatingAverage) + diplayFieldData.DisplayName;
                            // Counts only non-empty cells, so empties do not pull the average
                            // down.
                            short recordCount = 0;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    aggregateShortValue = (short)(aggregateShortValue + short.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
                                    recordCount++;
                                }
                            }

                            // Average over non-empty cells: values 2, empty and 4 give a sum of 6
                            // over 2 records, shown as 3.00.
                            decimal sumValue = Convert.ToDecimal(aggregateShortValue);
                            decimal recordsCountValue = Convert.ToDecimal(recordCount);
                            decimal avgValue = new decimal(0);
                            // With no non-empty cells, the average stays 0 and prints as 0.00.
                            if (recordsCountValue > new decimal(0))
                            {
                                avgValue = sumValue / recordsCountValue;
                            }

                            functiondata.Value = avgValue.ToString("0.00", CultureInfo.InvariantCulture);
                            break;
                        case (int)FunctionType.Count:
                            functiondata.Name = Strings.GetString(StringName.CalculatingRecordCount) + diplayFieldData.DisplayName;
                            // Without groupings the count is the number of rows, empty cells
                            // included; 5 rows give "5".
                            if (!haveGroupings)
                            {
                                functiondata.Value = Convert.ToString(reportData.Data.GetLength(0), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // With groupings, the column's values are added up instead of
                                // counted.
                                for (int index = 0; index < reportData.Data.GetLength(0); index++)
                                {
                                    if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                    {
                                        aggregateShortValue = (short)(aggregateShortValue + short.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
                                    }
                                }

                                functiondata.Value = aggregateShortValue.ToString(CultureInfo.InvariantCulture);
                            }

                            break;
                        case (int)FunctionType.Max:
                            functiondata.Name = Strings.GetString(StringName.CalculatingMax) + diplayFieldData.DisplayName;
                            // Max keeps the largest value that exceeds the starting value of 0.
                            short maxValue = 0;
                            short monimumValue = 0;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    monimumValue = short.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                    if (monimumValue > maxValue)
                                    {
                                        maxValue = monimumValue;
                                    }
                                }
                            }

                            // Printed as a whole number.
                            functiondata.Value = maxValue.ToString(CultureInfo.InvariantCulture);
                            break;
                        case (int)FunctionType.Min:
                            functiondata.Name = Strings.GetString(StringName.CalculatingMin) + diplayFieldData.DisplayName;
                            short minValue = 0;
                            short min = 0;
                            // Min is seeded with the first non-empty value so that a starting 0
                            // does not hide a larger minimum. For example, 5, 3, 7 yields 3.
                            bool isMinSeeded = false;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    min = short.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                    if (!isMinSeeded)
                                    {
                                        minValue = min;
                                        isMinSeeded = true;
                                    }

                                    if (min < minValue)
                                    {
                                        minValue = min;
                                    }
                                }
                            }

                            // 0 when no non-empty cell exists.
                            functiondata.Value = minValue.ToString(CultureInfo.InvariantCulture);
                            break;
                        default:
                            break;
                    }
                }

                // Decimal codes use double arithmetic, and Sum, Avg, Max and Min are printed with
                // two decimals.
                if (diplayFieldData.DataType == DecimalDataType)
                {
                    double aggregateValue = 0;

                    switch (diplayFieldData.Function)
                    {
                        case (int)FunctionType.Sum:
                            functiondata.Name = Strings.GetString(StringName.CalculatingSum) + diplayFieldData.DisplayName;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    aggregateValue = aggregateValue + double.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                }
                            }

                            // For example, 1.5 and 2.25 sum to 3.75, printed "3.75"; 1 and 2 print
                            // "3.00".
                            functiondata.Value = aggregateValue.ToString("0.00", CultureInfo.InvariantCulture);
                            break;
                        case (int)FunctionType.Avg:
                            functiondata.Name = Strings.GetString(StringName.CalculatingAverage) + diplayFieldData.DisplayName;
                            short recordCount = 0;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    aggregateValue = aggregateValue + double.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                    recordCount++;
                                }
                            }

                            // Divides by the number of non-empty cells, or leaves 0 when there
                            // were none.
                            if (recordCount > 0)
                            {
                                aggregateValue = aggregateValue / recordCount;
                            }
                            else
                            {
                                aggregateValue = 0;
                            }

                            functiondata.Value = aggregateValue.ToString("0.00", CultureInfo.InvariantCulture);
                            break;
                        case (int)FunctionType.Count:
                            functiondata.Name = Strings.GetString(StringName.CalculatingRecordCount) + diplayFieldData.DisplayName;
                            if (!haveGroupings)
                            {
                                functiondata.Value = Convert.ToString(reportData.Data.GetLength(0), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                for (int index = 0; index < reportData.Data.GetLength(0); index++)
                                {
                                    if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                    {
                                        aggregateValue = aggregateValue + double.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                    }
                                }

                                // Unlike the other results here, the grouped count is printed
                                // without the two-decimal format.
                                functiondata.Value = aggregateValue.ToString(CultureInfo.InvariantCulture);
                            }

                            break;
                        case (int)FunctionType.Max:
                            functiondata.Name = Strings.GetString(StringName.CalculatingMax) + diplayFieldData.DisplayName;
                            // Compared against a starting value of 0, as in the other Max
                            // branches.
                            double maxValue = 0;
                            double minValue = 0;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    minValue = double.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                    if (minValue > maxValue)
                                    {
                                        maxValue = minValue;
                                    }
                                }
                            }

                            functiondata.Value = maxValue.ToString("0.00", CultureInfo.InvariantCulture);
                            break;
                        case (int)FunctionType.Min:
                            functiondata.Name = Strings.GetString(StringName.CalculatingMin) + diplayFieldData.DisplayName;
                            double value = 0;
                            double locminValue = 0;
                            // Seeded by the first non-empty value, as in the Choice branch.
                            bool isMinSeeded = false;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    locminValue = double.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                    if (!isMinSeeded)
                                    {
                                        value = locminValue;
                                        isMinSeeded = true;
                                    }

                                    if (locminValue < value)
                                    {
                                        value = locminValue;
                                    }
                                }
                            }

                            functiondata.Value = value.ToString("0.00", CultureInfo.InvariantCulture);
                            break;
                        default:
                            break;
                    }
                }

                // Number codes use int. Sum, Count, Max and Min print as whole numbers, and Avg
                // prints with two decimals through decimal division.
                if (diplayFieldData.DataType == NumberDataType)
                {
                    int aggregateValue = 0;

                    switch (diplayFieldData.Function)
                    {
                        case (int)FunctionType.Sum:
                            functiondata.Name = Strings.GetString(StringName.CalculatingSum) + diplayFieldData.DisplayName;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    aggregateValue = aggregateValue + int.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                }
                            }

                            functiondata.Value = aggregateValue.ToString(CultureInfo.InvariantCulture);
                            break;
                        case (int)FunctionType.Avg:
                            functiondata.Name = Strings.GetString(StringName.CalculatingAverage) + diplayFieldData.DisplayName;
                            short recordCount = 0;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    aggregateValue = aggregateValue + int.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                    recordCount++;
                                }
                            }

                            decimal sumValue = Convert.ToDecimal(aggregateValue, CultureInfo.InvariantCulture);
                            decimal recordsCountValue = Convert.ToDecimal(recordCount, CultureInfo.InvariantCulture);
                            decimal avgValue = new decimal(0);
                            if (recordsCountValue > new decimal(0))
                            {
                                // For example, 1 and 2 give 3 / 2 = 1.5, printed "1.50".
                                avgValue = sumValue / recordsCountValue;
                            }

                            functiondata.Value = avgValue.ToString("0.00", CultureInfo.InvariantCulture);
                            break;
                        case (int)FunctionType.Count:
                            functiondata.Name = Strings.GetString(StringName.CalculatingRecordCount) + diplayFieldData.DisplayName;
                            if (!haveGroupings)
                            {
                                functiondata.Value = Convert.ToString(reportData.Data.GetLength(0), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                for (int index = 0; index < reportData.Data.GetLength(0); index++)
                                {
                                    if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                    {
                                        aggregateValue = aggregateValue + int.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                    }
                                }

                                functiondata.Value = aggregateValue.ToString(CultureInfo.InvariantCulture);
                            }

                            break;
                        case (int)FunctionType.Max:
                            functiondata.Name = Strings.GetString(StringName.CalculatingMax) + diplayFieldData.DisplayName;
                            int maxValue = 0;
                            int minValue = 0;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    minValue = int.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                    if (minValue > maxValue)
                                    {
                                        maxValue = minValue;
                                    }
                                }
                            }

                            functiondata.Value = maxValue.ToString(CultureInfo.InvariantCulture);
                            break;
                        case (int)FunctionType.Min:
                            functiondata.Name = Strings.GetString(StringName.CalculatingMin) + diplayFieldData.DisplayName;
                            int value = 0;
                            int locMinValue = 0;
                            // Seeded by the first non-empty value.
                            bool isMinSeeded = false;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    locMinValue = int.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                    if (!isMinSeeded)
                                    {
                                        value = locMinValue;
                                        isMinSeeded = true;
                                    }

                                    if (locMinValue < value)
                                    {
                                        value = locMinValue;
                                    }
                                }
                            }

                            functiondata.Value = value.ToString(CultureInfo.InvariantCulture);
                            break;
                        default:
                            break;
                    }
                }

                // Money and Text share decimal parsing. Text columns can hold non-numeric values,
                // so each parse is guarded: one FormatException stops the loop, and the result is
                // replaced by an empty FunctionData that holds only the column.
                if (diplayFieldData.DataType == MoneyDataType || diplayFieldData.DataType == TextDataType)
                {
                    decimal aggregateValue = 0;

                    switch (diplayFieldData.Function)
                    {
                        case (int)FunctionType.Sum:
                            functiondata.Name = Strings.GetString(StringName.CalculatingSum) + diplayFieldData.DisplayName;
                            bool isDataTypeIsWrong = false;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    try
                                    {
                                        aggregateValue = aggregateValue + decimal.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                    }
                                    catch (FormatException)
                                    {
                                        // break leaves the row loop at the first value that cannot
                                        // be parsed.
                                        isDataTypeIsWrong = true;
                                        break;
                                    }
                                }
                            }

                            if (!isDataTypeIsWrong)
                            {
                                functiondata.Value = aggregateValue.ToString("0.00", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                // The replacement drops the Name set above, so no aggregate text
                                // is shown for this column.
                                functiondata = new FunctionData();
                                functiondata.Column = fieldIndex;
                            }

                            break;
                        case (int)FunctionType.Avg:
                            // Despite its name, this holds the average once it is computed.
                            decimal recordCount = 0;
                            functiondata.Name = Strings.GetString(StringName.CalculatingAverage) + diplayFieldData.DisplayName;
                            short count = 0;
                            bool dataTypeIsWrong = false;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    try
                                    {
                                        aggregateValue = aggregateValue + decimal.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                        count++;
                                    }
                                    catch (FormatException)
                                    {
                                        dataTypeIsWrong = true;
                                        break;
                                    }
                                }
                            }

                            if (!dataTypeIsWrong)
                            {
                                if (count > 0)
                                {
                                    // For example, 10.00 and 5.50 over 2 cells give 7.75, printed
                                    // "7.75".
                                    recordCount = aggregateValue / count;
                                }
                                else
                                {
                                    recordCount = 0;
                                }

                                functiondata.Value = recordCount.ToString("0.00", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                functiondata = new FunctionData();
                                functiondata.Column = fieldIndex;
                            }

                            break;
                        case (int)FunctionType.Count:
                            bool dataTypeIsWrongForCount = false;
                            functiondata.Name = Strings.GetString(StringName.CalculatingRecordCount) + diplayFieldData.DisplayName;
                            if (!haveGroupings)
                            {
                                // Without groupings, text cells are never parsed; the row count is
                                // returned directly.
                                functiondata.Value = Convert.ToString(reportData.Data.GetLength(0), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                for (int index = 0; index < reportData.Data.GetLength(0); index++)
                                {
                                    if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                    {
                                        try
                                        {
                                            aggregateValue = aggregateValue + decimal.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                        }
                                        catch (FormatException)
                                        {
                                            dataTypeIsWrongForCount = true;
                                            break;
                                        }
                                    }
                                }

                                if (!dataTypeIsWrongForCount)
                                {
                                    // A grouped count over these types is printed without a fixed
                                    // number of decimals.
                                    functiondata.Value = aggregateValue.ToString(CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    functiondata = new FunctionData();
                                    functiondata.Column = fieldIndex;
                                }
                            }

                            break;
                        case (int)FunctionType.Max:
                            functiondata.Name = Strings.GetString(StringName.CalculatingMax) + diplayFieldData.DisplayName;
                            decimal maxValue = 0;
                            decimal minValue = 0;
                            bool dataTypeIsWrongForMax = false;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    try
                                    {
                                        minValue = decimal.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                        if (minValue > maxValue)
                                        {
                                            maxValue = minValue;
                                        }
                                    }
                                    catch (FormatException)
                                    {
                                        dataTypeIsWrongForMax = true;
                                        break;
                                    }
                                }
                            }

                            if (!dataTypeIsWrongForMax)
                            {
                                // Printed with two decimals, like Sum and Avg in this branch.
                                functiondata.Value = maxValue.ToString("0.00", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                functiondata = new FunctionData();
                                functiondata.Column = fieldIndex;
                            }

                            break;
                        case (int)FunctionType.Min:
                            functiondata.Name = Strings.GetString(StringName.CalculatingMin) + diplayFieldData.DisplayName;
                            decimal min = 0;
                            decimal minlocValue = 0;
                            bool isMinSeeded = false;
                            bool dataTypeIsWrongForMin = false;
                            for (int index = 0; index < reportData.Data.GetLength(0); index++)
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture)))
                                {
                                    try
                                    {
                                        minlocValue = decimal.Parse(Convert.ToString(reportData.Data[index][fieldIndex], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                                        // The first parsed value seeds the minimum.
                                        if (!isMinSeeded)
                                        {
                                            min = minlocValue;
                                            isMinSeeded = true;
                                        }

                                        if (minlocValue < min)
                                        {
                                            min = minlocValue;
                                        }
                                    }
                                    catch (FormatException)
                                    {
                                        dataTypeIsWrongForMin = true;
                                        break;
                                    }
                                }
                            }

                            if (!dataTypeIsWrongForMin)
                            {
                                functiondata.Value = min.ToString("0.00", CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                functiondata = new FunctionData();
                                functiondata.Column = fieldIndex;
                            }

                            break;
                        default:
                            break;
                    }
                }

                // Types that only support a record count.
                if (diplayFieldData.DataType == BooleanDataType || diplayFieldData.DataType == DateTimeDataType ||
                    (diplayFieldData.DataType >= ImageDataType && diplayFieldData.DataType <= LastCountOnlyDataType))
                {
                    // Boolean, DateTime and codes 8 through 13 get only a record count, always the
                    // total number of rows whatever the groupings. Other functions on these types
                    // leave only Column set.
                    if (diplayFieldData.Function == (int)FunctionType.Count)
                    {
                        functiondata.Name = Strings.GetString(StringName.CalculatingRecordCount) + diplayFieldData.DisplayName;
                        functiondata.Value = Convert.ToString(reportData.Data.GetLength(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            else
            {
                // The runtime type of the first row's value decides the code, so the first row
                // must exist and hold a non-null value in this column.
                Type dataType = reportData.Data[0][fieldIndex].GetType();
                // The field is switched to Custom before the method calls itself, so that call
                // takes the Custom branch and does not recurse again. The change stays on the
                // caller's DisplayField.
                diplayFieldData.FieldType = (int)ReportFieldType.Custom;
                if (dataType.FullName == "System.Decimal")
                {
                    // Decimal values use the Money branch, which prints two decimals and copes
                    // with text that cannot be parsed.
                    diplayFieldData.DataType = MoneyDataType;
                    functiondata = this.RetrieveAggregateValue(diplayFieldData, ref reportData, fieldIndex, haveGroupings);
                }
                else if (dataType.FullName == "System.Double")
                {
                    // Double values use the Decimal code, which works in double arithmetic.
                    diplayFieldData.DataType = DecimalDataType;
                    functiondata = this.RetrieveAggregateValue(diplayFieldData, ref reportData, fieldIndex, haveGroupings);
                }
                else if (dataType.FullName == "System.Int16")
                {
                    // Int16 maps to the Choice code, whose branch uses short arithmetic.
                    diplayFieldData.DataType = ChoiceDataType;
                    functiondata = this.RetrieveAggregateValue(diplayFieldData, ref reportData, fieldIndex, haveGroupings);
                }
                else if (dataType.FullName == "System.Int32")
                {
                    // Int32 maps to the Number code.
                    diplayFieldData.DataType = NumberDataType;
                    functiondata = this.RetrieveAggregateValue(diplayFieldData, ref reportData, fieldIndex, haveGroupings);
                }
                else if (dataType.FullName == "System.Boolean")
                {
                    // Boolean maps to a count-only code.
                    diplayFieldData.DataType = BooleanDataType;
                    functiondata = this.RetrieveAggregateValue(diplayFieldData, ref reportData, fieldIndex, haveGroupings);
                }
                else if (dataType.FullName == "System.DateTime")
                {
                    // DateTime also supports only Count.
                    diplayFieldData.DataType = DateTimeDataType;
                    functiondata = this.RetrieveAggregateValue(diplayFieldData, ref reportData, fieldIndex, haveGroupings);
                }

                // String and Byte are tested outside the else-if chain, but each type can match
                // only one test.
                if (dataType.FullName == "System.String")
                {
                    diplayFieldData.DataType = TextDataType;
                    functiondata = this.RetrieveAggregateValue(diplayFieldData, ref reportData, fieldIndex, haveGroupings);
                }

                if (dataType.FullName == "System.Byte")
                {
                    // Byte maps to the Image code, which supports only Count.
                    diplayFieldData.DataType = ImageDataType;
                    functiondata = this.RetrieveAggregateValue(diplayFieldData, ref reportData, fieldIndex, haveGroupings);
                }
            }

            // For a type not listed above, the result holds only the column index.
            return functiondata;
        }

        /// <summary>
        /// Opens a process service channel just for this call. The factory is disposed when the
        /// using block ends, after the result has been obtained.
        /// </summary>
        private ProcessInitialization ConnectToProcessServiceForGetProcessInitialization(string sessionId, ProcessIdentity processIdentity, DataFormat dataFormat)
        {
            using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                IProcessService processService = processServiceChannelFactory.CreateChannel();
                // The result is returned from inside the using, so it is read before the factory
                // is disposed.
                return processService.GetProcessInitialization(sessionId, processIdentity, dataFormat);
            }
        }

        /// <summary>
        /// Creates the job through the job service, always with DataFormat.Text, whatever format
        /// was used to fetch the initialization.
        /// </summary>
        private JobIdentity ConnectToJobServiceForCreateJob(string sessionId, ProcessIdentity processIdentity, ProcessInitialization processInitialization)
        {
            using (CoreServiceChannelFactory<IJobService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService processService = processServiceChannelFactory.CreateChannel();
                // Passes the filled-in initialization, so the job starts with the REPORTID and
                // REPORTVERSION values set by AddReport.
                return processService.CreateJob(sessionId, processIdentity, processInitialization, DataFormat.Text);
            }
        }

        /// <summary>
        /// Exports a process through a short-lived process service channel that is disposed after
        /// the call.
        /// </summary>
        private ExportedProcessCollection ConnectToProcessServiceForExportProcess(string sessionId, ProcessIdentity processIdentity, ProcessExportOptions exportOptions)
        {
            using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                IProcessService processService = processServiceChannelFactory.CreateChannel();
                // Returns whatever collection the service produced; GetProcessAsXml checks it for
                // null and emptiness.
                return processService.ExportProcess(sessionId, processIdentity, exportOptions);
            }
        }

        /// <summary>
        /// Imports a process through a short-lived process service channel and returns the
        /// service's error report, which ImportReports converts into report errors.
        /// </summary>
        private ProcessImportError ConnectToProcessServiceForImportProcess(string sessionId, ExportedProcess processToImport, ProcessImportOptions importOptions)
        {
            using (CoreServiceChannelFactory<IProcessService> processServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                IProcessService processService = processServiceChannelFactory.CreateChannel();
                // The caller's process import options pass straight through to the service.
                return processService.ImportProcess(sessionId, processToImport, importOptions);
            }
        }
    }
}
