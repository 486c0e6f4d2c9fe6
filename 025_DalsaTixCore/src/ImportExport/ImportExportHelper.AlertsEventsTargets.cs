/*
 * Imports single items from a solution package: import sources, OAuth servers, currency codes,
 * business events, targets and alerts. Each Save method writes one item and catches its failures,
 * turning them into error or warning entries on the SpaPackageImportResult instead of throwing.
 * Rollback data is recorded only when the server setting AllowSolutionRollback is on and a
 * RollbackLog exists: a new item is logged by its identity, and an overwritten item is logged
 * through the earlier copy that the writer returns. ImportAlert and ImportTarget first pass any
 * attached event through ImportEvent and then add or update their own definition. A successful
 * alert import can also import the process it refers to. The remaining helpers turn capture import
 * results into warnings and fill in missing field names on device capture form controls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using ErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Core.BusinessEvents;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.ImportExport
{
    public partial class ImportExportHelper
    {
        #region Import ImportSource

        /// <summary>
        /// Saves the import source
        /// </summary>
        /// <param name="importSource">import source</param>
        /// <param name="overwrite">overwrite option</param>
        /// <param name="spaPackageImportResult">package import result</param>
        /// <returns>success status</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this is fine on Import")]
        public bool SaveImportSource(ImportSource importSource, bool overwrite, SpaPackageImportResult spaPackageImportResult)
        {
            // These argument checks run outside the try block, so a null import source or result
            // object throws to the caller and is never turned into an import entry.
            ArgumentValidator.ValidateForNotNull("importSource", importSource);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            // Filled in only when the connection runs in daemon mode, which is the only path that
            // throws the watch-connection error whose message needs this name.
            string importConnectionName = string.Empty;
            try
            {
                // Loads the target connection so its mode can be checked. A missing connection
                // skips the check and the import goes on.
                ImportConnection connection = RepositoryFactory.CreateServerRepository().GetImportConnection(importSource.ImportConnectionIdentity, false);
                if (connection != null && connection.Settings.ConnectionMode == ConnectionMode.Daemon)
                {
                    importConnectionName = connection.Identity.Name;
                    // A daemon (watch) connection rejects Email, File and Exchange sources. The
                    // exception goes to the UserException handler below, which records it as a
                    // warning rather than an error.
                    if (importSource.ImportSourceType == (short)ImportSourceType.Email || importSource.ImportSourceType == (short)ImportSourceType.File || importSource.ImportSourceType == (short)ImportSourceType.Exchange)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCodes.CannotImportSourceAssignedToWatchImportConnection);
                    }
                }
                ServerReader reader = new ServerReader();
                // A source whose identity already exists is rejected here with ResourceUpdated.
                // The overwrite flag therefore reaches AddImportSource only for identities not
                // found by this check.
                if (reader.DoesImportSourceExist(importSource.Identity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCodes.ResourceUpdated, null, importSource.Identity.Name);
                }
                ServerWriter serverWriter = new ServerWriter();
                // The returned value is the source's earlier state when an existing item was
                // replaced, and null when the item is new. The rollback branch below relies on
                // that to choose between the modified and new lists.
                ImportSource originalImportSource = serverWriter.AddImportSource(importSource, overwrite, true);
                // Rollback is recorded only when both the server setting allows it and the caller
                // supplied a log. Otherwise the import still succeeds with no undo data.
                if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                {
                    if (originalImportSource != null)
                    {
                        // The modified list is set up before use. The full earlier object is
                        // stored so a rollback can restore it.
                        spaPackageImportResult.RollbackLog.InitializeModifiedItems();

                        spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueImportSources(originalImportSource);
                    }
                    else
                    {
                        // For a new item only the identity is stored, which is enough for a
                        // rollback to remove it.
                        spaPackageImportResult.RollbackLog.InitializeNewItems();

                        spaPackageImportResult.RollbackLog.NewItems.AddUniqueImportSources(importSource.Identity);
                    }
                }

                // True is returned only on this path. Every handled failure falls through to the
                // false return at the end.
                return true;
            }
            catch (UserException ue)
            {
                // The error entry gets a new identity with the same Id and Name, so it does not
                // hold the caller's identity object.
                SpaPackageItemImportError<ImportSourceIdentity> importSourceError = new SpaPackageItemImportError<ImportSourceIdentity>();
                importSourceError.Identity = new ImportSourceIdentity { Id = importSource.Identity.Id, Name = importSource.Identity.Name };
                // Each recognised code maps to one entry and one message. The watch-connection
                // rejection is a warning and is formatted with the connection name first, then the
                // source name.
                if (ue.ErrorCode == ErrorCodes.CannotImportSourceAssignedToWatchImportConnection)
                {
                    importSourceError.Warning = new ImportWarningsInfo();
                    importSourceError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCodes.CannotImportSourceAssignedToWatchImportConnection), importConnectionName, importSourceError.Identity.Name));
                    spaPackageImportResult.ImportSources.Add(importSourceError);
                }
                else if ((ue.ErrorCode == ErrorCodes.ResourceAccessViolation) || (ue.ErrorCode == ErrorCodes.ObjectExistsInAnotherResource))
                {
                    // Both access violation and object-in-another-resource codes report the
                    // ResourceAccessViolation message, so the user sees the same text for either
                    // cause.
                    importSourceError.Error = new ImportErrorsInfo();
                    importSourceError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCodes.ResourceAccessViolation), importSourceError.Identity.Name));
                    spaPackageImportResult.ImportSources.Add(importSourceError);
                }
                else if (ue.ErrorCode == ErrorCodes.ResourceUpdated)
                {
                    // The ResourceUpdated error raised by the existence check above is reported as
                    // an error with the source name.
                    importSourceError.Error = new ImportErrorsInfo();
                    importSourceError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCodes.ResourceUpdated), importSource.Identity.Name));
                    spaPackageImportResult.ImportSources.Add(importSourceError);
                }
                else if (ue.ErrorCode != ErrorCodes.LicenseViolation && ue.ErrorCode != ErrorCodes.LicenseViolationUpdateOverwrite)
                {
                    // Any other user error becomes a warning formatted from its own code's
                    // message. The two license violation codes match no branch, so nothing is
                    // added to the result and the method returns false silently.
                    importSourceError.Warning = new ImportWarningsInfo();
                    importSourceError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ue.ErrorCode), importSourceError.Identity.Name));
                    spaPackageImportResult.ImportSources.Add(importSourceError);
                }
            }
            catch (System.Exception ex)
            {
                // Non-user exceptions are always reported as errors, carrying the raw exception
                // message.
                SpaPackageItemImportError<ImportSourceIdentity> importSourceError = new SpaPackageItemImportError<ImportSourceIdentity>();
                importSourceError.Identity = new ImportSourceIdentity { Id = importSource.Identity.Id, Name = importSource.Identity.Name };
                importSourceError.Error = new ImportErrorsInfo();
                importSourceError.Error.Errors.Add(ex.Message);
                spaPackageImportResult.ImportSources.Add(importSourceError);
            }

            // Reached after any caught failure, whether or not an entry was added to the result.
            return false;
        }
        #endregion

        #region Import Resource
        /// <summary>
        /// Saves the OAuth server for the specified resource
        /// </summary>
        /// <param name="resource">Resource Identity</param>
        /// <param name="oAuthServer">OAuthServer to save</param>
        /// <param name="overwrite">overwrite option</param>
        /// <param name="spaPackageImportResult">package import result</param>        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this is fine on Import")]        
        public void SaveOAuthServer(ResourceIdentity resource, Model.OAuthServer.OAuthServer oAuthServer, bool overwrite, SpaPackageImportResult spaPackageImportResult)
        {
            // Null checks run before the try block, so these failures throw to the caller instead
            // of being recorded.
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("oAuthServer", oAuthServer);            
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            try
            {
                OAuthServerWriter writer = new OAuthServerWriter();
                // The writer returns the replaced server when one already existed, and null when
                // the server was newly added under this resource's Id.
                Model.OAuthServer.OAuthServer originalOAuthServer = writer.AddOAuthServer(oAuthServer, resource.Id , overwrite, true);                
                // A null result means a new item, logged by identity so a rollback can delete it.
                if (originalOAuthServer == null)
                {
                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback &&
                        spaPackageImportResult.RollbackLog != null)
                    {
                        spaPackageImportResult.RollbackLog.InitializeNewItems();

                        spaPackageImportResult.RollbackLog.NewItems.AddUniqueOAuthServer(
                            oAuthServer.Identity);
                    }
                }
                else
                {
                    // A non-null result means an existing server was overwritten. Its earlier
                    // state is logged under modified items so a rollback can restore it.
                    if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback &&
                        spaPackageImportResult.RollbackLog != null)
                    {
                        spaPackageImportResult.RollbackLog.InitializeModifiedItems();
                        spaPackageImportResult.RollbackLog.ModifiedItems.AddUniqueOAuthServer(originalOAuthServer);                        
                    }
                }
            }
            catch (UserException ue)
            {
                // Every user error here is recorded as an error, never as a warning. Only the
                // access-denied case gets a formatted message.
                SpaPackageItemImportError<OAuthServerIdentity> OAuthServerImportError =
                        new SpaPackageItemImportError<OAuthServerIdentity>();
                OAuthServerImportError.Identity = new OAuthServerIdentity { Id = oAuthServer.Identity.Id, Name = oAuthServer.Identity.Name };
                // Access denied is formatted from its error string with the server name. All other
                // user errors keep the exception's own message.
                if ((ue.ErrorCode == ErrorCodes.ResourceAccessDenied) )
                {
                    OAuthServerImportError.Error = new ImportErrorsInfo();
                    OAuthServerImportError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture,
                        ErrorStrings.GetErrorString(ue.ErrorCode), oAuthServer.Identity.Name));
                    spaPackageImportResult.OAuthServers.Add(OAuthServerImportError);
                }
                else 
                {
                    OAuthServerImportError.Error = new ImportErrorsInfo();
                    OAuthServerImportError.Error.Errors.Add(ue.Message);
                    spaPackageImportResult.OAuthServers.Add(OAuthServerImportError);
                }
                    
            }
            catch (System.Exception ex)
            {
                // Non-user exceptions are recorded the same way as user errors, using the raw
                // exception message.
                SpaPackageItemImportError<OAuthServerIdentity> oAuthServerImportError =
                        new SpaPackageItemImportError<OAuthServerIdentity>();
                oAuthServerImportError.Identity = new OAuthServerIdentity { Id = oAuthServer.Identity.Id, Name = oAuthServer.Identity.Name };
                oAuthServerImportError.Error = new ImportErrorsInfo();
                oAuthServerImportError.Error.Errors.Add(ex.Message);
                spaPackageImportResult.OAuthServers.Add(oAuthServerImportError);
            }
        }
        #endregion

        #region Import Currency Codes
        /// <summary>
        /// Imports the Currency Codes
        /// </summary>
        /// <param name="resource">Resource Identity</param>
        /// <param name="currencyCode">CurrencyCode object to save</param>
        /// <param name="overwrite">overwrite option</param>
        /// <param name="spaPackageImportResult">package import result</param> 
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "this is fine on Import")]
        public void SaveCurrencyCodes(ResourceIdentity resource, CurrencyCode currencyCode, bool overwrite, SpaPackageImportResult spaPackageImportResult)
        {
            // Argument checks sit outside the try block and throw straight to the caller.
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("currencyCode", currencyCode);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            try
            {
                ServerWriter writer = new ServerWriter();
                // The log is copied into a local so it can be passed by reference. If the writer
                // assigns a different log through the ref, only this local sees it and
                // spaPackageImportResult.RollbackLog keeps its earlier reference.
                var rollBackLog = spaPackageImportResult.RollbackLog;
                
                // Rollback logging for currency codes is handed to the writer through the ref log;
                // this method does not check AllowSolutionRollback itself.
                var validationData = writer.AddCurrencyCode(currencyCode, resource, true, overwrite,ref rollBackLog);

                // One warning is added for each duplicate the writer reports, and each warning
                // carries the same currencyCode as its identity. For example, three duplicates
                // give three identical warnings.
                if (validationData != null && validationData.DuplicateData != null && validationData.DuplicateData.Count > 0)
                    validationData.DuplicateData.ForEach(x =>
                    {
                        SpaPackageItemImportError<CurrencyCode> importDuplicateCurrencyItem = new SpaPackageItemImportError<CurrencyCode>();
                        importDuplicateCurrencyItem.Identity = currencyCode;
                        importDuplicateCurrencyItem.Warning = new ImportWarningsInfo();
                        importDuplicateCurrencyItem.Warning.Warnings.Add(ErrorStrings.GetErrorString(ErrorCodes.CurrencyCodeAlreadyExists));
                        spaPackageImportResult.CurrencyCodes.Add(importDuplicateCurrencyItem);
                    });
            }
            catch (System.Exception ex)
            {
                // With no separate UserException handler, every failure, user error or not, is
                // recorded as an error with the exception message.
                SpaPackageItemImportError<CurrencyCode> currencyError =
                        new SpaPackageItemImportError<CurrencyCode>();
                currencyError.Identity = currencyCode;
                currencyError.Error = new ImportErrorsInfo();
                currencyError.Error.Errors.Add(ex.Message);
                spaPackageImportResult.CurrencyCodes.Add(currencyError);

            }
        }
        #endregion

        #region Importing capture data
        /// <summary>
        /// This method converts the capture data import errors into Process import errors so that 
        /// the structure for all objects in package are uniform.
        /// As of now the capture data import erros would be handled as warnings automatically.
        /// </summary>
        /// <param name="captureImportResults">Capture import result object.</param>
        /// <returns>Process object with import warnings.</returns>
        public ImportWarningsInfo PopulateCaptureDataImportErrorsAndWarningsIntoProcessWarningsErrors(Collection<CaptureImportResult> captureImportResults)
        {
            // A null collection returns null rather than an empty object. An empty collection
            // returns an ImportWarningsInfo with no warnings.
            ImportWarningsInfo importWarnings = null;
            if (captureImportResults != null)
            {
                importWarnings = new ImportWarningsInfo();
                foreach (CaptureImportResult captureImportResult in captureImportResults)
                {
                    // This is set again on every pass, so the returned type is the one mapped from
                    // the last result's object type.
                    importWarnings.ImportWarningType = Enums.GetImportWarningTypeFromCaptureObjectType(captureImportResult.ObjectType);
                    // Result types other than the two handled below leave this empty. Formatting
                    // an empty string gives an empty string, which is still added as a warning.
                    string warningMessage = string.Empty;
                    if (captureImportResult.ResultType == ImportResultType.ObjectAlreadyExists)
                    {
                        warningMessage = ErrorStrings.GetErrorString(ErrorCodes.ObjectAlreadyExistsOnImport);
                    }
                    else if (captureImportResult.ResultType == ImportResultType.ObjectImportNotSupported)
                    {
                        warningMessage = ErrorStrings.GetErrorString(ErrorCodes.ObjectImportNotSupported);
                    }
                    // The format arguments are the object type's description and the item name
                    // wrapped in double quotes, e.g. Invoice becomes "Invoice".
                    warningMessage = string.Format(CultureInfo.InvariantCulture, warningMessage, EnumDescriptor.GetDescription(captureImportResult.ObjectType), "\"" + captureImportResult.Name + "\"");
                    importWarnings.Warnings.Add(warningMessage);
                }
            }
            return importWarnings;
        }
        #endregion

        #region Importing TargetDefinition & AlertDefinition
        /// <summary>
        /// Imports the alert definition.
        /// alert definition  with same identity exists  and overwrite is false so this is no-op
        ///  alert definition with same identity does not exist so new alert is created
        ///  alert definition with same identity exists and overwrite is true so update operation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="exportTargetsAndEvents">The export targets and events.</param>
        /// <param name="overwrite">The overwrite.</param>
        /// <param name="exportedProcessCollection">The exported processes.</param>
        /// <param name="importAlertAssociatedProcesses">Whether the process associated with the alert is imported.</param>
        /// <param name="rollbackLog">The rollback Log.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "5", Justification = "Need not validate rollbackLog in this method as it can be null.")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "5#", Justification = "By Ref is required in this case.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public ImportAlertsResult ImportAlert(string sessionId, ExportTargetsAndEvents exportTargetsAndEvents, bool overwrite, ExportedProcessCollection exportedProcessCollection, bool importAlertAssociatedProcesses, ref RollbackLog rollbackLog)
        {
            // Set only when the alert was created or overwritten. The associated process is
            // imported only when this is true.
            bool alertAdded = false;
            bool rollbackEnabled = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
            // Session validation runs before the try block, so an invalid session throws to the
            // caller instead of becoming an alert error.
            ResourceIdentity resource = SessionValidator.Validate(ref sessionId);
            ImportAlertsResult alertProcessResult = new ImportAlertsResult();
            try
            {
                // A null package entry does nothing and returns an empty result.
                if (exportTargetsAndEvents != null)
                {
                     // The attached event is imported before the alert and its return value is
                     // ignored. An event failure does not stop the alert import.
                     if (exportTargetsAndEvents.EventDefinition != null)
                    {
                        ImportEvent(sessionId, exportTargetsAndEvents.EventDefinition, overwrite, ref rollbackLog);
                    }
                    BusinessEventReader reader = new BusinessEventReader();
                    BusinessEventWriter writer = new BusinessEventWriter();
                    // The three cases are: absent means add; present with overwrite means update;
                    // present without overwrite means no write. In the last case alertAdded stays
                    // false, so the process import below is skipped too.
                    bool isAlertDefinitionExists = reader.DoesAlertDefinitionExists(exportTargetsAndEvents.AlertDefinitionData.Identity);
                    if (!isAlertDefinitionExists)
                    {
                        writer.AddAlertDefinition(resource, exportTargetsAndEvents.AlertDefinitionData, true);
                        alertAdded = true;
                        if (rollbackEnabled && rollbackLog != null)
                        {
                            rollbackLog.InitializeNewItems();
                            rollbackLog.NewItems.AddUniqueAlerts(exportTargetsAndEvents.AlertDefinitionData.Identity);
                        }
                    }
                    else if (isAlertDefinitionExists && overwrite)
                    {
                        // The update returns the earlier alert definition. It is logged under
                        // modified items so a rollback can restore it.
                        AlertDefinition orgAlertDefiniton = writer.UpdateAlertDefinition(resource, exportTargetsAndEvents.AlertDefinitionData, overwrite, true);
                        alertAdded = true;
                        if (rollbackEnabled && rollbackLog != null)
                        {
                            rollbackLog.InitializeModifiedItems();
                            rollbackLog.ModifiedItems.AddUniqueAlerts(orgAlertDefiniton);
                        }
                    }
                    // The process is imported only if the alert was written and the caller asked
                    // for associated processes.
                    if (alertAdded && importAlertAssociatedProcesses)
                    {
                        if (exportedProcessCollection != null && exportedProcessCollection.Count > 0)
                        {
                            string exportedAlertProcessId = exportTargetsAndEvents.AlertDefinitionData.ProcessId;
                            // The process is found by checking whether its file name contains the
                            // alert's ProcessId as a substring. The first match in collection
                            // order is used.
                            ExportedProcess exportedProcess = exportedProcessCollection.FirstOrDefault(exportedProc => exportedProc.FileName.Contains(exportedAlertProcessId));
                            if (exportedProcess != null)
                            {
                                ProcessReader processReader = new ProcessReader();
                                // The process XML is read only to learn whether it carries
                                // categories and resources. A null result turns both imports off.
                                ImportProcessData importProcessData
                                       = processReader.GetMapsAndInfoInXml(exportedProcess.Xml, false);
                                ProcessImportOptions processOptions = new ProcessImportOptions();
                                // Existing work queue, checklist, entity, static data list and
                                // role definitions are always overwritten for an alert's process,
                                // whatever the overwrite argument says.
                                processOptions.OverwriteExistingWQDefinitions = true;
                                processOptions.OverwriteExistingChecklistData = true;
                                processOptions.OverwriteExistingEntityDefinitions = true;
                                processOptions.OverwriteExistingStaticDataLists = true;
                                processOptions.OverwriteExistingRoles = true;

                                processOptions.ImportCategories = importProcessData != null ? importProcessData.HasCategories : false;
                                processOptions.ImportResources = importProcessData != null ? importProcessData.HasResources : false;
                                // Groups with resource members follow the resource setting, so
                                // they are imported only when resources are.
                                processOptions.ImportGroupsWithResourceMembers = processOptions.ImportResources;
                                ProcessesImporterExporter processesImporter = new ProcessesImporterExporter(resource);
                                // The process import reports its problems through the returned
                                // error object, which is collected in the result. The process is
                                // not added to the rollback log here.
                                ProcessImportError processImportError = processesImporter.InternalImportMap(exportedProcess, processOptions, null, false);
                                alertProcessResult.ProcessImportErrors.Add(processImportError);
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // Any failure is reduced to the alert's name in AlertImportErrors and the
                // exception itself is dropped. If the alert data is null, nothing is recorded at
                // all.
                if (exportTargetsAndEvents.AlertDefinitionData != null)
                {
                    alertProcessResult.AlertImportErrors.Errors.Add(exportTargetsAndEvents.AlertDefinitionData.Name);
                }
            }

            return alertProcessResult;
        }

        /// <summary>
        /// Imports the event definition.
        /// event definition  with same identity exists  and overwrite is false so this is no-op
        ///  event definition with same identity does not exist so new event is created
        ///  event definition with same identity exists and overwrite is true so update operation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="eventDefinition">The event definition.</param>
        /// <param name="overwrite">The overwrite.</param>
        /// <param name="rollbackLog">The rollback Log.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Need not validate rollbackLog in this method as it can be null.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "By Ref is required in this case.")]
        public bool ImportEvent(string sessionId, EventDefinition eventDefinition, bool overwrite, ref RollbackLog rollbackLog)
        {
            // These checks run outside the try block, so a missing event, identity or Id throws to
            // the caller instead of returning false.
            ArgumentValidator.ValidateForNotNull("eventDefinition", eventDefinition);
            ArgumentValidator.ValidateForNotNull("Identity", eventDefinition.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", eventDefinition.Identity.Id);

            // Stays false only when an exception is caught. Otherwise every branch below sets it
            // to true.
            bool eventAdded = false;
            bool rollbackEnabled = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
            try
            {
                // Inside the try block, so a session validation failure here makes the method
                // return false instead of throwing.
                ResourceIdentity resource = SessionValidator.Validate(ref sessionId);
                BusinessEventReader reader = new BusinessEventReader();
                BusinessEventWriter writer = new BusinessEventWriter();
                // A null description is replaced with an empty string before the event is written,
                // so the writers always get a non-null value.
                if (eventDefinition.Description == null)
                {
                    eventDefinition.Description = string.Empty;
                }
                bool isEventDefinitionExists = reader.DoesEventDefinitionExists(eventDefinition.Identity);
                if (!isEventDefinitionExists)
                {
                    writer.AddEventDefinition(resource, eventDefinition, true);
                    eventAdded = true;
                    if (rollbackEnabled && rollbackLog != null)
                    {
                        rollbackLog.InitializeNewItems();
                        rollbackLog.NewItems.AddUniqueEvents(eventDefinition.Identity);
                    }
                }
                else if (isEventDefinitionExists && overwrite)
                {
                    // The update returns the event definition as it was before the overwrite. It
                    // is used as the rollback copy.
                    EventDefinition originalEventDefinition = writer.UpdateEventDefinition(resource, eventDefinition, overwrite, true);
                    eventAdded = true;
                    if (rollbackEnabled && rollbackLog != null)
                    {
                        // An event already logged as new during this import is not also logged as
                        // modified. For example, if ImportAlert creates event E and ImportTarget
                        // then overwrites E, E stays only in NewItems and a rollback deletes it.
                        bool listAlreadyExists = false;
                        if (rollbackLog.NewItems != null)
                        {
                            listAlreadyExists = rollbackLog.NewItems.DoesEventAlreadyExist(originalEventDefinition.Identity);
                        }

                        if (!listAlreadyExists)
                        {
                            rollbackLog.InitializeModifiedItems();
                            rollbackLog.ModifiedItems.AddUniqueEvents(originalEventDefinition);
                        }
                    }
                }
                else
                {
                    // An existing event with overwrite off counts as success even though nothing
                    // is written.
                    eventAdded = true;
                }
            }
            catch (System.Exception)
            {
                eventAdded = false;
            }

            return eventAdded;
        }

        /// <summary>
        /// Imports the target definition.
        /// target definition  with same identity exists  and overwrite is false so this is no-op
        ///  target definition with same identity does not exist so new target is created
        ///  target definition with same identity exists and overwrite is true so update operation.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="exportTargetsAndEvents">The export targets and events.</param>
        /// <param name="overwrite">The overwrite.</param>
        /// <param name="rollbackLog">The rollback Log.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "By Ref is required in this case.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Need not validate rollbackLog in this method as it can be null.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public bool ImportTarget(string sessionId, ExportTargetsAndEvents exportTargetsAndEvents, bool overwrite, ref RollbackLog rollbackLog)
        {
            // Returns false when exportTargetsAndEvents is null and when any exception is caught.
            // The existing-without-overwrite case returns true.
            bool targetAdded = false;
            bool rollbackEnabled = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
            try
            {
                if (exportTargetsAndEvents != null)
                {
                    // Validation happens inside the try block, so an invalid session makes the
                    // method return false instead of throwing.
                    ResourceIdentity resource = SessionValidator.Validate(ref sessionId);
                    if (exportTargetsAndEvents.EventDefinition != null)
                    {
                        // The event is imported first and its outcome is ignored. The target
                        // definition is processed even if the event import fails.
                        ImportEvent(sessionId, exportTargetsAndEvents.EventDefinition, overwrite, ref rollbackLog);
                    }
                    BusinessEventReader reader = new BusinessEventReader();
                    BusinessEventWriter writer = new BusinessEventWriter();
                    // The same add, update or skip choice as for alerts, driven by whether the
                    // identity exists and by overwrite.
                    bool isTargetDefinitionExists = reader.DoesTargetDefinitionExists(exportTargetsAndEvents.TargetDefinition.Identity);
                    if (!isTargetDefinitionExists)
                    {
                        writer.AddTargetDefinition(resource, exportTargetsAndEvents.TargetDefinition, true);
                        targetAdded = true;
                        if (rollbackEnabled && rollbackLog != null)
                        {
                            rollbackLog.InitializeNewItems();
                            rollbackLog.NewItems.AddUniqueTargets(exportTargetsAndEvents.TargetDefinition.Identity);
                        }
                    }
                    else if (isTargetDefinitionExists && overwrite)
                    {
                        // The definition returned before the overwrite is logged under modified
                        // items for a later rollback.
                        TargetDefinition originalTargetDefinition = writer.UpdateTargetDefinition(resource, exportTargetsAndEvents.TargetDefinition, overwrite, true);
                        targetAdded = true;
                        if (rollbackEnabled && rollbackLog != null)
                        {
                            rollbackLog.InitializeModifiedItems();
                            rollbackLog.ModifiedItems.AddUniqueTargets(originalTargetDefinition);
                        }
                    }
                    else
                    {
                        // An existing target left unchanged because overwrite is off still reports
                        // success.
                        targetAdded = true;
                    }
                }
            }
            catch (System.Exception)
            {
                targetAdded = false;
            }
            return targetAdded;
        }
        #endregion targetDefilition & alert Definition Importing

        #region Import Device Capture

        /// <summary>
        /// Updates the device capture form controls with field name.
        /// because in the case of Device capture form for DordalixComboBoxControl and DordalixTextFieldControl
        /// field name is a very important parameter. It is mandatory in case of these controls.
        /// In case Field name is null and Id is passed, UI would not identify when property value change event occurs
        /// since the handler is assigned by FieldName.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <exception cref="System.ArgumentNullException">exception if form is null</exception>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "ok")]
        public void UpdateDeviceCaptureFormControlsWithFieldName(Form form)
        {
            // Non-device-capture forms pass the null check but are left unchanged.
            ArgumentValidator.ValidateForNotNull("form", form);
            if (form.FormType == FormType.DeviceCaptureForm)
            {
                // The filter uses the ControlType property over all controls the form returns, and
                // only combo box and text field control types are kept.
                IEnumerable<FormControl> controlsToConsider = from control in form.GetAllControlsOfForm()
                                                              where (control.ControlType == FormControlType.DordalixComboBoxControl || control.ControlType == FormControlType.DordalixTextFieldControl)
                                                              select control;
                foreach (FormControl control in controlsToConsider)
                {
                    // The type check routes on the runtime class, not on ControlType. A control
                    // whose type is DordalixComboBoxControl but that is not that class is cast as a
                    // text field, and that cast throws if it is neither class.
                    if (control is DordalixComboBoxControl)
                    {
                        ((DordalixComboBoxControl)control).FieldName = string.IsNullOrEmpty(((DordalixComboBoxControl)control).FieldName) ? control.Name : ((DordalixComboBoxControl)control).FieldName;
                    }
                    else
                    {
                        ((DordalixTextFieldControl)control).FieldName = string.IsNullOrEmpty(((DordalixTextFieldControl)control).FieldName) ? control.Name : ((DordalixTextFieldControl)control).FieldName;
                    }
                }
            }
        }

        #endregion
    }
}
