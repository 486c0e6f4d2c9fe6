/*
 * Runs the export connectors configured for a process over either one captured document or every
 * document in a folder tree, and records which documents succeeded or failed.
 * ExecuteExportConnector turns job variables into batch fields, resolves the documents and opens
 * them through ExportIntegrationServiceHelper. It then calls ReleaseConnector once per document
 * when ordering by document, or once per document and mapping when ordering by connector;
 * ReleaseConnector runs each mapping through a ReleaseManager and passes failures to
 * ProcessConnectorError. When partial export is enabled, per-document text extensions record which
 * mappings already ran, so a retry skips them and a fully released document is not exported again.
 * Reporting data gathered during the release is sent in one call at the end, and a reporting
 * failure becomes a job note instead of an error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Capture.Export;
using Galtarix.TaldeRo.Common.Diagnostics;
using DalsaTix.Common.Configuration;
using Galtarix.TaldeRo.Common;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Users;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.TaldeRo.Common.EnumStrings;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
    /// <summary>
    /// Export Integration service implementation.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "it is ok", Scope = "Just for this class")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ExportIntegrationService : DefaultServiceBehavior, IExportIntegrationService
    {
        #region IExportIntegrationService Members

        /// <summary>
        /// Performs an export for given document id.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="exportConnectorInput">The export connector input.</param>
        /// <returns>Result of an export.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:Avoid excessive class coupling", Justification = "this is ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "needed to suppress reporting failures")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "documentProcessor", Justification = "this is ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:Avoid excessive cyclomatic complexity", Justification = "this is ok")]
        [SuppressMessage("Microsoft.Performance", "CA1809:Avoid excessive number of local variables", Justification = "this is ok")]
        public ExportConnectorResult ExecuteExportConnector(string sessionId, ExportConnectorInput exportConnectorInput)
        {
            // Every exception from this method ends up in the outer catch and is turned into a
            // fault, including the multitenant rejection below.
            try
            {
                // Taken before any lookups or releases so that the reporting call at the end
                // receives the moment the whole export run began.
                DateTime startTime = DateTime.Now;

                // The export is refused outright on multitenant deployments, before any argument
                // is checked or any service is called.
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ServerInvalidCommand, null);
                }

                // Only the input and its ProcessIdentity are required. JobActivityIdentity,
                // FolderId and DocumentId may each be absent, and every later use of
                // JobActivityIdentity is guarded by a null check.
                ArgumentValidator.ValidateForNotNull("exportConnectorInput", exportConnectorInput);
                ArgumentValidator.ValidateForNotNull("processIdentity", exportConnectorInput.ProcessIdentity);
                // Reads only the job id, sub-job id and embedded process count, so it does not
                // depend on the process fields copied below; with no job identity the collection
                // is empty.
                RuntimeFieldDataCollection batchFieldColection = CreateBatchFieldColection(sessionId, exportConnectorInput.JobActivityIdentity);

                // The job activity identity receives the process id, name and version from
                // ProcessIdentity; the name copied here later appears in the job note text for
                // reporting failures.
                if (exportConnectorInput.JobActivityIdentity != null)
                {
                    exportConnectorInput.JobActivityIdentity.ProcessId = exportConnectorInput.ProcessIdentity.Id;
                    exportConnectorInput.JobActivityIdentity.ProcessName = exportConnectorInput.ProcessIdentity.Name;
                    exportConnectorInput.JobActivityIdentity.ProcessVersion = exportConnectorInput.ProcessIdentity.Version;
                }

                // Shared context for the whole run: it goes into the result, is passed to each
                // connector release and is sent with the reporting call.
                CommonInfo commonInfo = new CommonInfo();
                commonInfo.ActivityType = (short)ActivityType.DocumentExport;
                if (exportConnectorInput.JobActivityIdentity != null)
                {
                    commonInfo.JobId = exportConnectorInput.JobActivityIdentity.JobId;
                    commonInfo.NodeId = exportConnectorInput.JobActivityIdentity.NodeId;
                    commonInfo.EmbeddedProcessCount = exportConnectorInput.JobActivityIdentity.EmbeddedProcessCount;
                }

                // The result starts as processed; ProcessConnectorError sets IsDocumentProcessed
                // to false and adds an entry to DocumentsNotProcessedCollection for each failed
                // document and mapping.
                ExportConnectorResult exportConnectorResult = new ExportConnectorResult(true, commonInfo);
                // Filled by every ReleaseConnector call with the ReleaseManager's DataToReport and
                // sent in a single ReportExportDocuments call after all documents are handled.
                List<ReportConnectorData> reportingConnectorData = new List<ReportConnectorData>();
                // Stays null if anything fails before a helper is created, for example the folder
                // lookup, so the finally block only closes documents that were opened.
                ExportIntegrationServiceHelper integrationServiceHelper = null;
                try
                {
                    Folder defaultFolder = new Folder();

                    // Without a folder id the default folder remains a new, empty Folder, which is
                    // also what the single-document path passes on as the document's folder.
                    if (exportConnectorInput.FolderId != null && !string.IsNullOrEmpty(exportConnectorInput.FolderId))
                    {
                        using (CoreServiceChannelFactory<ICaptureDocumentService> channel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                        {
                            ICaptureDocumentService service = channel.CreateChannel();
                            CaptureObject captureObject = new CaptureObject() { FolderId = exportConnectorInput.FolderId };
                            defaultFolder = service.GetFolder(sessionId, null, captureObject);
                        }
                    }

                    // StopOnError overrides whatever ErrorHandling value was sent and forces Stop
                    // mode.
                    if (exportConnectorInput.StopOnError)
                    {
                        exportConnectorInput.ErrorHandling = ErrorHandling.Stop;
                    }

                    // True in Stop and Skip modes. ReleaseConnector receives it as its stopOnError
                    // argument and then stops running further mappings for a document that already
                    // has a failure recorded.
                    bool shouldReportExportFailures = exportConnectorInput.ErrorHandling == ErrorHandling.Stop || exportConnectorInput.ErrorHandling == ErrorHandling.Skip;

                    // With no document id the whole folder tree is exported; otherwise only the
                    // named document is.
                    if (string.IsNullOrEmpty(exportConnectorInput.DocumentId))
                    {
                        // Filled by GetFolderDocuments with every folder in the tree keyed by id,
                        // so each document's folder can be found through its ParentId.
                        Dictionary<string, Folder> folderIdFoldersMap = new Dictionary<string, Folder>();
                        DocumentCollection documentCollection = new DocumentCollection();
                        // Documents are collected depth first: a folder's own documents come
                        // before those of its subfolders, and this order decides the 1-based index
                        // passed to each release.
                        documentCollection = GetFolderDocuments(defaultFolder, folderIdFoldersMap);
                        integrationServiceHelper = new ExportIntegrationServiceHelper(sessionId, exportConnectorInput.ProcessIdentity);
                        // All documents are opened before GetExportConnectorSettings,
                        // getExportConnectorSettingss or getDocuments are used on the helper.
                        integrationServiceHelper.OpenDocuments(documentCollection);

                        // By document: each document runs all of its own mappings before the next
                        // document starts.
                        if (exportConnectorInput.ExportOrder == ExportOrder.ByDocument)
                        {
                            for (int iIndex = 0; iIndex < documentCollection.Count; iIndex++)
                            {
                                Document document = documentCollection[iIndex];
                                // The indexer throws if a document's ParentId is not one of the
                                // folders collected from the tree.
                                Folder folderToRelease = folderIdFoldersMap[document.ParentId];
                                ExportConnectorMappingCollection exportConnectorMapping = integrationServiceHelper.GetExportConnectorSettings(document).ExportConnectorMappings;
                                // A new custom storage dictionary per document, shared by all of
                                // its mappings within the one ReleaseConnector call.
                                Dictionary<string, string> customStorageStringDictionary = new Dictionary<string, string>();

                                // The index is the document's 1-based position in the collected
                                // list, for example 3 for the third document.
                                ReleaseConnector(sessionId, documentCollection[iIndex], iIndex + 1, exportConnectorMapping,
                                    exportConnectorResult, exportConnectorInput.TakePageImageFromRendition,
                                    exportConnectorInput.PageRenditionNumber, exportConnectorInput.ExportSourceDocument, exportConnectorInput.ExportPageImage,
                                    exportConnectorInput.MarkCompleted, (short)exportConnectorInput.IncludeAnnotations, reportingConnectorData, integrationServiceHelper,
                                    customStorageStringDictionary, folderToRelease, folderIdFoldersMap, batchFieldColection, shouldReportExportFailures);

                                // In Skip mode the run ends after the first document that records
                                // any failure; in Stop mode the loop goes on with the next
                                // document.
                                if (exportConnectorInput.ErrorHandling == ErrorHandling.Skip && exportConnectorResult.DocumentsNotProcessedCollection.Count > 0)
                                {
                                    break;
                                }
                            }
                        }
                        else if (exportConnectorInput.ExportOrder == ExportOrder.ByConnector)
                        {
                            // By connector: each mapping of each settings entry runs over all of
                            // its documents before the next mapping starts. This map keeps one
                            // custom storage dictionary per document id, so values stored by an
                            // earlier connector are seen by later ones for the same document.
                            Dictionary<string, Dictionary<string, string>> docIdToCustomStorageDictionaryMap = new Dictionary<string, Dictionary<string, string>>();
                            foreach (ExportConnectorSettings exportConnectorSetting in integrationServiceHelper.getExportConnectorSettingss())
                            {
                                foreach (ExportConnectorMapping exportConnectorMapping in exportConnectorSetting.ExportConnectorMappings)
                                {
                                    // The documents the helper assigns to this mapping.
                                    List<Document> documentsToRelease = integrationServiceHelper.getDocuments(exportConnectorMapping);                                    
                                    // Wrapping the single mapping makes ReleaseConnector run
                                    // exactly one connector per call in this mode.
                                    ExportConnectorMappingCollection singleMappingCollection = new ExportConnectorMappingCollection();
                                    singleMappingCollection.Add(exportConnectorMapping);

                                    for (int iIndex = 0; iIndex < documentsToRelease.Count; iIndex++)
                                    {
                                        Document document = documentsToRelease[iIndex];
                                        // The index comes from the document's position in the full
                                        // folder list, not in this mapping's list, so a document
                                        // keeps the same index across connectors.
                                        int completeDocumentsIndex = documentCollection.IndexOf(document);
                                        Folder folderToRelease = folderIdFoldersMap[document.ParentId];
                                        Dictionary<string, string> customStorageStringDictionary = null;

                                        // search for existing custom storage
                                        docIdToCustomStorageDictionaryMap.TryGetValue(document.Id, out customStorageStringDictionary);

                                        // First time this document is seen in the run: its
                                        // dictionary is created and remembered for later mappings.
                                        if(customStorageStringDictionary == null)
                                        {
                                            customStorageStringDictionary = new Dictionary<string, string>();
                                            // assign dictionary to document
                                            docIdToCustomStorageDictionaryMap.Add(document.Id, customStorageStringDictionary);
                                        }
                                        
                                        // In Stop mode a document that failed under an earlier
                                        // connector is still passed here, but ReleaseConnector
                                        // finds its recorded failure and runs no connector for it.
                                        ReleaseConnector(sessionId, document, completeDocumentsIndex + 1, singleMappingCollection,
                                        exportConnectorResult, exportConnectorInput.TakePageImageFromRendition,
                                        exportConnectorInput.PageRenditionNumber, exportConnectorInput.ExportSourceDocument, exportConnectorInput.ExportPageImage,
                                        exportConnectorInput.MarkCompleted, (short)exportConnectorInput.IncludeAnnotations, reportingConnectorData, integrationServiceHelper,
                                        customStorageStringDictionary, folderToRelease, folderIdFoldersMap, batchFieldColection, shouldReportExportFailures);

                                        // These three identical checks unwind the nested loops in
                                        // Skip mode once any failure has been recorded: first the
                                        // document loop, then the mapping loop, then the settings
                                        // loop.
                                        if (exportConnectorInput.ErrorHandling == ErrorHandling.Skip && exportConnectorResult.DocumentsNotProcessedCollection.Count > 0)
                                        {
                                            break;
                                        }
                                    }

                                    if (exportConnectorInput.ErrorHandling == ErrorHandling.Skip && exportConnectorResult.DocumentsNotProcessedCollection.Count > 0)
                                    {
                                        break;
                                    }
                                }

                                if (exportConnectorInput.ErrorHandling == ErrorHandling.Skip && exportConnectorResult.DocumentsNotProcessedCollection.Count > 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Single-document path: the document is fetched by id and opened on its
                        // own, so the helper's settings lookups work the same way as in the folder
                        // path.
                        Document document = new Document();
                        CaptureObject captureObject = new CaptureObject() { DocumentId = exportConnectorInput.DocumentId };
                        using (CoreServiceChannelFactory<ICaptureDocumentService> channel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                        {
                            document = channel.CreateChannel().GetDocument(sessionId, null, captureObject, false);
                        }

                        integrationServiceHelper = new ExportIntegrationServiceHelper(sessionId, exportConnectorInput.ProcessIdentity);
                        integrationServiceHelper.OpenDocuments(new DocumentCollection { document });

                        ExportConnectorMappingCollection exportConnectorMapping = integrationServiceHelper.GetExportConnectorSettings(document).ExportConnectorMappings;
                        Dictionary<string, string> customStorageStringDictionary = new Dictionary<string, string>();

                        // The index is 1 here, the folder is the default folder from above and no
                        // folder map is passed.
                        ReleaseConnector(sessionId, document, 1, exportConnectorMapping,
                            exportConnectorResult, exportConnectorInput.TakePageImageFromRendition,
                            exportConnectorInput.PageRenditionNumber, exportConnectorInput.ExportSourceDocument, exportConnectorInput.ExportPageImage,
                            exportConnectorInput.MarkCompleted, (short)exportConnectorInput.IncludeAnnotations, reportingConnectorData, integrationServiceHelper,
                            customStorageStringDictionary, defaultFolder, null, batchFieldColection, shouldReportExportFailures);
                    }
                }
                finally
                {
                    // Runs even when a release or lookup throws, so documents opened by the helper
                    // are closed before the exception reaches the outer catch.
                    if (integrationServiceHelper != null)
                    {
                        integrationServiceHelper.CloseDocuments();
                    }
                }

                // Failures of the reporting call are collected here; with a single call there is
                // at most one entry, and it carries an empty document id.
                List<ExportDocumentReportingFailureInfo> exportDocumentReportingFailures = new List<ExportDocumentReportingFailureInfo>();
                // Nothing is reported when no release produced reporting data.
                if (reportingConnectorData.Count > 0)
                {
                    try
                    {
                        using (CoreServiceChannelFactory<ICaptureDocumentService> channel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                        {
                            ICaptureDocumentService service = channel.CreateChannel();
                            // MarkCompleted and the start time captured at the beginning are sent
                            // along with the collected data.
                            service.ReportExportDocuments(sessionId, commonInfo, reportingConnectorData, exportConnectorInput.MarkCompleted, startTime);
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged through ProcessException and not rethrown, so a
                        // reporting failure leaves the export result unchanged.
                        ExceptionHandler.ProcessException(ex);
                        exportDocumentReportingFailures.Add(new ExportDocumentReportingFailureInfo(string.Empty, ex.Message));
                    }
                }

                // Without a job activity identity there is no job to attach the note to, and the
                // reporting failure is only logged.
                if (exportDocumentReportingFailures.Count > 0 && exportConnectorInput.JobActivityIdentity != null)
                {
                    AddJobNoteForExportDocumentReportingFailures(exportConnectorInput.JobActivityIdentity, exportDocumentReportingFailures);
                }

                // Document-level failures are returned in the result rather than thrown.
                return exportConnectorResult;
            }
            catch (Exception ex)
            {
                // ProcessExceptionAsFault converts the exception into a fault that is thrown to
                // the caller.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Reads the inf file containing the export connector script.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="scriptName">Name of the script.</param>
        /// <returns>Export connector.</returns>
        public ExportConnector ReadInfFile(string fileName, string scriptName)
        {
            // Any failure, including session validation, becomes a fault through the catch below.
            try
            {
                // validate session
                using (CoreServiceChannelFactory<IUserService> channel = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    IUserService service = channel.CreateChannel();
                    // The check uses the system session id, not one supplied by the caller; the
                    // method takes no session parameter.
                    service.ValidateSession(GlobalSettings.SystemSessionId, false, AclType.None, PermissionType.Invalid, LogOnProtocol.WinService, false);
                }
                // The named script is read from the given inf file and returned as an
                // ExportConnector.
                InfReader infReader = new InfReader(fileName);
                return infReader.ReadScript(scriptName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        #endregion

        #region helper functions

        /// <summary>
        /// Reads the two partial-export text extensions of a document in one call. The first holds
        /// the released status; the second holds the semicolon-separated list of mappings already
        /// run, which is handed back through exportedMappings. A missing or short result gives
        /// empty strings, and only a status of "1" counts as fully exported.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.Compare(System.String,System.String)")]
        private bool HasBeenFullyExported(Document document, ref string exportedMappings)
        {
            bool fullyExported = false;
            StringCollection releaseExportConnectorsStatuses;
            using (CoreServiceChannelFactory<ICaptureDocumentService> channel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                // Get the field value
                releaseExportConnectorsStatuses = channel.CreateChannel().GetTextExtensionsNoThrow(
                    GlobalSettings.SystemSessionId,
                    null, 
                    document.Id,
                    new[] { "Galtarix.TA.Export.DocumentReleased", "Galtarix.TA.Export.ReleasedExportConnectors" });
            }
            // Index 0 matches the first requested key and index 1 the second, so a result with a
            // single entry leaves the mapping list empty.
            string exportedStatus = releaseExportConnectorsStatuses != null && releaseExportConnectorsStatuses.Count > 0 ? releaseExportConnectorsStatuses[0] : "";
            exportedMappings = releaseExportConnectorsStatuses != null && releaseExportConnectorsStatuses.Count > 1 ? releaseExportConnectorsStatuses[1] : "";
            // For example a status of "0" or "" returns false, and any stored mapping list is
            // still handed back so those mappings can be skipped.
            fullyExported = !string.IsNullOrEmpty(exportedStatus) && string.Compare(exportedStatus, "1", StringComparison.OrdinalIgnoreCase) == 0;
            return fullyExported;
        }

        /// <summary>
        /// Writes the partial-export outcome for a document after its mappings ran: the status
        /// extension is set to "1" when no mapping failed and "0" otherwise. On failure the list of
        /// mappings that did run is saved for the next attempt, and the document is rejected with
        /// the given error message.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.Model.Interfaces.Services.ICaptureDocumentService.SaveTextExtension(System.String,DalsaTix.Core.Model.Capture.ReportingData,System.String,System.String,System.String)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.Compare(System.String,System.String)")]
        private void FinalizeDocumentExport(Document document, bool hasError, string errorMsg, string exportedMappings)
        {
            using (CoreServiceChannelFactory<ICaptureDocumentService> channel = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                ICaptureDocumentService captureDocumentService = channel.CreateChannel();

                // Save the export status field value
                captureDocumentService.SaveTextExtension(
                    GlobalSettings.SystemSessionId,
                    null, document.Id,
                    "Galtarix.TA.Export.DocumentReleased", hasError == false ? "1" : "0");

                // On success the mapping list is not written; the "1" status alone makes the next
                // HasBeenFullyExported call skip the document.
                if (hasError)
                { 
                    // Save the export successfull mappings
                    if (!string.IsNullOrEmpty(exportedMappings))
                    {
                        // An empty list is not saved, so a document whose first mapping failed
                        // gets no stored mappings.
                        captureDocumentService.SaveTextExtension(
                            GlobalSettings.SystemSessionId,
                            null, document.Id,
                            "Galtarix.TA.Export.ReleasedExportConnectors", exportedMappings);
                    }

                    // Reject the document
                    captureDocumentService.RejectDocument(GlobalSettings.SystemSessionId, document.Id, errorMsg);
                }
            }
        }

        /// <summary>
        /// Releases the connector.
        /// </summary>
        /// <param name="sessionId">The SessionId.</param>
        /// <param name="document">The document.</param>
        /// <param name="index">The index.</param>
        /// <param name="connectorMappings">The connector mappings.</param>
        /// <param name="result">The result.</param>
        /// <param name="takePageImageFromRendition">Indicates where the page image to export shouldbe taken from.</param>
        /// <param name="pageRenditionNumber">A positive integer number representing a page version.</param>
        /// <param name="exportSourceDocument">Indicates whether the source document exists in the document flow as a source file <code>document</code> should be exported.</param>
        /// <param name="exportPageImage">Indicates whether the image <code>document</code> pages should be exported.</param>
        /// <param name="markCompleted">Indicates whether the type of export (partial/complete).</param>
        /// <param name="includeAnnotations">The include annotations.</param>
        /// <param name="reportingConnectorData">Collects data required for exchange data export reporting.</param>
        /// <param name="helper">The helper.</param>
        /// <param name="customStorageDictionary">Custom storage string collection. Will be filled with custom strings.</param>
        /// <param name="folder">The folder containing the document</param>
        /// <param name="folderIdFolderMap">The map of all folders, ID and folder</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:Avoid excessive class coupling", Justification = "this is ok")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "documentProcessor", Justification = "this is ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "all erros should be returned")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid excessive complexity", Justification = "this is ok")]
        private void ReleaseConnector(
                    string sessionId,
                    Document document,
                    int index,
                    ExportConnectorMappingCollection connectorMappings,
                    ExportConnectorResult result,
                    bool takePageImageFromRendition,
                    short pageRenditionNumber,
                    bool exportSourceDocument,
                    bool exportPageImage,
                    bool markCompleted,
                    short includeAnnotations,
                    List<ReportConnectorData> reportingConnectorData,
                    ExportIntegrationServiceHelper helper,
                    Dictionary<string,string> customStorageDictionary,
                    Folder folder,
                    Dictionary<string, Folder> folderIdFolderMap,
                    RuntimeFieldDataCollection batchFields,
                    bool stopOnError)
        {
            // Runs the given mappings for one document. Table fields are gathered first, and
            // partial export may skip the whole document or single mappings. Each mapping runs in
            // its own try block, so a connector's failure ends the loop only when stopOnError
            // finds the failure recorded. Partial-export state is written at the end.
            RuntimeFieldDataCollection tableFields = null;
            // The settings supply CurrentExportDocumentId for every mapping's inputs; the helper
            // must already have the document open.
            ExportConnectorSettings exportSettings = helper.GetExportConnectorSettings(document);

            // Get the document fields
            GetDocumentFields(sessionId, document, ref tableFields);

            string exportedMappings = "";
            // With partial export off every document is exported and exportedMappings starts
            // empty. With it on, a document whose status is "1" is skipped entirely and adds
            // nothing to the result, while a partly exported one loads its list of finished
            // mappings.
            bool doExport = !ApplicationSettings.EnablePartialExport || !HasBeenFullyExported(document, ref exportedMappings);

            bool errorWhileExport = false;
            string errorMessage = "";

            // A null or empty mapping collection is reported as an ExportMappingsNull failure in
            // the else branch; nothing is reported when the document was skipped.
            if (doExport && connectorMappings != null && connectorMappings.Count > 0)
            {
                bool errorBefore = false;
                foreach (ExportConnectorMapping mapping in connectorMappings)
                {
                    // Null entries in the collection are passed over without any counting or
                    // result entry.
                    if (mapping != null)
                    {
                        // In Stop and Skip modes, a failure already recorded for this document id
                        // ends its mapping loop; ids are compared ignoring case. For example, if
                        // the first of three mappings fails, the second iteration finds the entry
                        // and the remaining two connectors do not run.
                        if (stopOnError)
                        {
                            errorBefore = result.DocumentsNotProcessedCollection?.Find((dnp) =>
                                                  dnp.DocumentId.Equals(document.Id, StringComparison.OrdinalIgnoreCase)) != null;

                        }

                        if (errorBefore)
                        {
                            break;
                        }

                        // The connector is resolved before the try block, so an exception here is
                        // not handled by the catch below and leaves the method.
                        ExportConnector csvReportConnector = helper.GetConnector(mapping);
                        try
                        {
                            // A new ReleaseManager is used for each mapping, but it gets the
                            // shared custom storage dictionary, so strings stored by earlier
                            // connectors for this document stay available.
                            ReleaseManager releaseManager = new ReleaseManager();
                            releaseManager.CustomStorageString = customStorageDictionary;
                            // The mapping's Order is passed as the connector order, and the option
                            // flags come straight from the caller's input.
                            ReleaseExportConnectorInputs s = new ReleaseExportConnectorInputs(
                                mapping.Settings,
                                helper.ProcessId,
                                document,
                                csvReportConnector,
                                result.CommonInfo,
                                tableFields,
                                exportSettings.CurrentExportDocumentId,
                                (int)mapping.Order,
                                batchFields)
                            {
                                TakePageImageFromRendition = takePageImageFromRendition,
                                PageRenditionNumber = pageRenditionNumber,
                                ExportSourceDocument = exportSourceDocument,
                                ExportPageImage = exportPageImage,
                                MarkCompleted = markCompleted,
                                IncludeAnnotations = includeAnnotations,
                                SessionId = sessionId
                            };

                            // Key stored in the partial-export list, made of the connector's
                            // ReleaseProgId and the mapping order; for example, a ReleaseProgId of
                            // X with order 2 gives "X-2".
                            String currentExport = csvReportConnector.ReleaseProgId + "-" + mapping.Order.ToString(CultureInfo.InvariantCulture);
                            // The list is split on ';' and matched exactly. A mapping already in
                            // the list is not run again, but the lines after this block still add
                            // it to the processed collection.
                            if (string.IsNullOrEmpty(exportedMappings) || !exportedMappings.Split(';').Contains(currentExport))
                            {
                                // The helper is told which connector is used at which document
                                // index before the release runs.
                                helper.UseConnector(csvReportConnector, index);
                                // The CommonInfo returned by each run replaces the one in the
                                // result, so the next mapping is built with the updated value.
                                result.CommonInfo = releaseManager.ExecuteConnector(s, folder, folderIdFolderMap);

                                // Entries are joined with ';': an empty list plus "X-2" gives
                                // "X-2", and adding "Y-3" then gives "X-2;Y-3". Entries are added
                                // even with partial export off, which keeps a mapping with the
                                // same key from running twice in one call.
                                if(string.IsNullOrEmpty(exportedMappings) == false)
                                {
                                    exportedMappings += ";";
                                }
                                exportedMappings += currentExport;
                            }

                            // Report data is gathered per mapping and sent later in one call by
                            // ExecuteExportConnector.
                            if (releaseManager.DataToReport != null)
                            {
                                reportingConnectorData.AddRange(releaseManager.DataToReport);
                            }

                            // One processed entry per successful mapping, so a document with three
                            // mappings appears three times; for the fixed document type id the
                            // literal label replaces the type name.
                            DocumentProcessed documentWrittenToCSV = new DocumentProcessed()
                            {
                                DocumentId = document.Id,
                                DocumentTypeId = document.DocumentType.Identity.Id,
                                DocumentTypeName = document.DocumentType.Identity.Id == "298D0A0CFE2342A4BB66E240E9E2967D" ? "Default Document Type" : document.DocumentType.Identity.Name,
                                ConnectorDisplayName = mapping.ConnectorIdentity.DisplayName
                            };
                            result.DocumentProcessedCollection.Add(documentWrittenToCSV);
                            // Each performance counter instance is named by the current process
                            // id.
                            using (var counter = PerformanceCounters.CreateCounter(PerformanceCounterString.Desktop, PerformanceCounterString.TotalDocumentsReleased, System.Diagnostics.Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture)))
                            {
                                counter.Increment();
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error counter is raised once for every failed mapping.
                            using (var counter = PerformanceCounters.CreateCounter(PerformanceCounterString.Desktop, PerformanceCounterString.DocumentsReleaseErrors, System.Diagnostics.Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture)))
                            {
                                counter.Increment();
                            }

                            // Process the failed connector
                            ProcessConnectorError(ex, mapping, document, result);

                            // Move export document to rejected
                            errorWhileExport = true;
                            // Only the last failure's message is kept; it becomes the rejection
                            // message when partial export is on.
                            errorMessage = ex.Message;
                        }
                        finally
                        {
                            // Runs for every mapping attempt, successful or not, so
                            // DocumentsListReleased and the document average count once per
                            // mapping rather than once per document.
                            using (var counter = PerformanceCounters.CreateCounter(PerformanceCounterString.Desktop, PerformanceCounterString.DocumentsListReleased, System.Diagnostics.Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture)))
                            {
                                counter.Increment();
                            }



                            // Documents without pages add no sample to the pages-per-document
                            // average.
                            if (document != null && document.Pages != null && document.Pages.Count > 0)
                            {
                                AverageCountersManager.GetInstance().InsertCounterValue(PerformanceCounterString.AveragePagesPerDocument, document.Pages.Count);
                            }
                            AverageCountersManager.GetInstance().IncrementCounter(PerformanceCounterString.AverageDocuments);
                        }
                    }
                }

                // The partial-export outcome is written only after all mappings of this call ran,
                // and only when partial export is enabled.
                if (ApplicationSettings.EnablePartialExport)
                {
                    FinalizeDocumentExport(document, errorWhileExport, errorMessage, exportedMappings);
                }
            }
            else if (doExport)
            {
                // Raised when the document would be exported but has no mappings; the failure is
                // recorded without a connector name.
                UserException userException = ExceptionHandler.CreateUserException(ErrorCode.ExportMappingsNull, null);
                ProcessConnectorError(userException, null, document, result);
            }

        }

        /// <summary>
        /// Processes the connector error.
        /// </summary>
        /// <param name="ex">The ex</param>
        /// <param name="mapping">The mapping.</param>
        /// <param name="document">The Document.</param>
        /// <param name="result">The result.</param>
        private void ProcessConnectorError(Exception ex, ExportConnectorMapping mapping, Document document, ExportConnectorResult result)
        {
            // Turns a failure into a DocumentsNotProcessed entry and marks the whole result as not
            // processed. A null mapping, as for missing mappings, leaves ConnectorDisplayName
            // unset.
            DocumentsNotProcessed documentNotExported = new DocumentsNotProcessed();
            documentNotExported.ErrorMessage = ex.Message;
            if (ex.InnerException != null)
            {
                // The inner exception's message is appended directly after the outer one, with
                // nothing between them.
                documentNotExported.ErrorMessage = documentNotExported.ErrorMessage + string.Empty + ex.InnerException.Message;
            }

            if (mapping != null)
            {
                documentNotExported.ConnectorDisplayName = mapping.ConnectorIdentity.DisplayName;
            }

            documentNotExported.DocumentId = document.Id;
            documentNotExported.DocumentTypeId = document.DocumentType.Identity.Id;
            // Same display-name rule as for processed documents: the fixed type id is replaced by
            // the literal label.
            documentNotExported.DocumentTypeName = document.DocumentType.Identity.Id == "298D0A0CFE2342A4BB66E240E9E2967D" ? "Default Document Type" : document.DocumentType.Identity.Name;

            // The collection is created on the first failure if the result did not have one.
            if (result.DocumentsNotProcessedCollection == null)
            {
                result.DocumentsNotProcessedCollection = new DocumentsNotProcessedCollection();
            }

            // One failure is enough for IsDocumentProcessed to stay false for the whole run;
            // nothing in this class sets it back to true.
            result.IsDocumentProcessed = false;
            result.DocumentsNotProcessedCollection.Add(documentNotExported);
        }

        /// <summary>
        /// Gets the document fields.
        /// </summary>
        /// <param name="sessionId">The SessionId.</param>
        /// <param name="document">The document.</param>
        /// <param name="tableFields">The table fields.</param>
        private void GetDocumentFields(string sessionId, Document document, ref RuntimeFieldDataCollection tableFields)
        {
            // Fills tableFields only when at least one runtime field of the document is a table
            // field; otherwise the caller's value, null from ReleaseConnector, stays as it is.
            bool hasTable = false;
            RuntimeFieldIdentityCollection fieldIdentityCollection = new RuntimeFieldIdentityCollection();

            foreach (RuntimeFieldData field in document.Fields)
            {
                if (field.FieldType == (short)RuntimeFieldType.TableField)
                {
                    hasTable = true;
                }

                fieldIdentityCollection.Add(new RuntimeFieldIdentity(field.Id));
            }

            // A single table field is enough for all of the document type's table fields to be
            // processed through ProcessFields.
            if (hasTable == true)
            {
                tableFields = ProcessFields(sessionId, document);
            }
        }

        /// <summary>
        /// Processes the fields.
        /// </summary>
        /// <param name="sessionId">The SessionId.</param>
        /// <param name="document">The document.</param>
        /// <returns>
        /// Sorted table fields
        /// </returns>
        private RuntimeFieldDataCollection ProcessFields(string sessionId, Document document)
        {
            // Builds a flat collection of table values. The document type's table capture fields
            // are fetched, each is matched by id to the document's runtime field, and
            // ExportDataHelper writes the values into the returned collection using the type's
            // table export delimiter.
            ExportDataHelper exportHelper = new ExportDataHelper();

            // Get document type capture fields
            RuntimeFieldDataCollection tableFields = new RuntimeFieldDataCollection();
            using (CoreServiceChannelFactory<ICaptureConfigurationService> channel = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
            {
                ICaptureConfigurationService service = channel.CreateChannel();
                // Requests capture fields of the Table type for the document's type.
                DocumentTypeCaptureFieldsOutput documentTypeFields = service.GetDocumentTypeCaptureFields(sessionId, document.DocumentType.Identity, false, CaptureFieldType.Table);
                List<string> fieldNameCollection = new List<string>();
                foreach (CaptureField captureField in documentTypeFields.CaptureFields)
                {
                    if (!(captureField.FieldType == CaptureFieldType.Table))
                    {
                        fieldNameCollection.Add(captureField.Name);
                    }
                }

                // Fill runtime fields with the table field values
                foreach (CaptureField captureField in documentTypeFields.CaptureFields)
                {
                    RuntimeFieldData docField = null;
                    // Each table capture field is paired with the first runtime field that has the
                    // same id; a table field with no match adds nothing.
                    if (captureField.FieldType == CaptureFieldType.Table)
                    {
                        TableField tableField = (TableField)captureField;

                        foreach (RuntimeFieldData runtimeField in document.Fields)
                        {
                            if (((RuntimeField)runtimeField).Id == captureField.Identity.Id)
                            {
                                docField = (RuntimeFieldData)runtimeField;
                                // The delimiter is trimmed of surrounding whitespace before use.
                                exportHelper.ProcessRuntimeFields(
                                    tableField,
                                    tableFields,
                                    docField,
                                    documentTypeFields.DocumentType.TableFieldExportDelimiter.Trim(), null);
                                break;
                            }
                        }
                    }
                }
            }

            // Return current table
            return tableFields;
        }

        /// <summary>
        /// Adds the job note for export document reporting failures.
        /// </summary>
        /// <param name="jobActivityIdenity">JobActivityIdentity data.</param>
        /// <param name="exportDocumentReportingFailures">Information about export document reporting failures.</param>
        private void AddJobNoteForExportDocumentReportingFailures(JobActivityIdentity jobActivityIdenity, List<ExportDocumentReportingFailureInfo> exportDocumentReportingFailures)
        {
            // Builds one note: a BatchErrors header with the reporting activity type, job id,
            // process name and node id, followed by one formatted line per failure.
            string noteText = ErrorStrings.GetErrorString(ErrorCode.BatchErrors, new object[] { ActivityType.Reporting, jobActivityIdenity.JobId, jobActivityIdenity.ProcessName, jobActivityIdenity.NodeId });
            foreach (ExportDocumentReportingFailureInfo info in exportDocumentReportingFailures)
            {
                noteText += string.Format(CultureInfo.CurrentCulture, ErrorStringResources.ExportDocumentReportingFailureInfo, info.DocumentId, info.ErrorMessage);
            }

            using (CoreServiceChannelFactory<IJobService> channel = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                IJobService service = channel.CreateChannel();
                // The note is added under the server settings' system session with a fixed note
                // type id, for the job, sub-job and embedded process count of the activity.
                service.AddJobNote(GlobalSettings.ServerSettings.SystemSessionId, new JobIdentity { Id = jobActivityIdenity.JobId, SubJobId = jobActivityIdenity.SubJobId, EmbeddedProcessCount = jobActivityIdenity.EmbeddedProcessCount }, new NoteInfo { NoteText = noteText, TypeId = "BFA2271830084C368E1DFB83418D464E" }, false);
            }
        }

        /// <summary>
        /// Recursively collects the documents of a folder and all its subfolders, registering each
        /// folder in the map along the way. For a folder A with documents a1 and a2 and a subfolder
        /// B with b1, the result is a1, a2, b1, and the map holds A and B.
        /// </summary>
        private DocumentCollection GetFolderDocuments(Folder folder, Dictionary<string, Folder> folderIdFolderMap)
        {
            DocumentCollection docs = new DocumentCollection();
            if (folder.Documents != null)
            {
                docs.AddRange(folder.Documents);
            }
            // Dictionary.Add throws if the same folder id appears twice in the tree.
            folderIdFolderMap.Add(folder.Id, folder);

            if (folder.Folders != null)
            {
                for (int i = 0; i < folder.Folders.Count; i++)
                {
                    Folder subFolder = folder.Folders[i];
                    // Each subfolder's documents, including deeper levels, follow the parent's own
                    // documents in subfolder order.
                    docs.AddRange(GetFolderDocuments(subFolder, folderIdFolderMap));
                }
            }
            return docs;
        }
        #endregion

        #region GetBatchData

        /// <summary>
        /// Creates the batch field colection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <returns>RuntimeFieldDataCollection</returns>
        private RuntimeFieldDataCollection CreateBatchFieldColection(string sessionId, JobActivityIdentity jobActivityIdentity)
        {
            // Turns the job's variables into runtime fields that are passed to every connector as
            // batch fields. The session is validated first; with no job identity or an empty job
            // id, no job service call is made and the collection is empty.
            RuntimeFieldDataCollection batchFields = new RuntimeFieldDataCollection();

            SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.Invalid);
            VariableCollection variableCollection;
            JobIdentity ji = null;

            if (jobActivityIdentity != null)
            {
                ji = new JobIdentity(jobActivityIdentity.JobId, jobActivityIdentity.SubJobId, jobActivityIdentity.EmbeddedProcessCount);
            }

            if (ji != null && !string.IsNullOrEmpty(ji.Id))
            {
                using (CoreServiceChannelFactory<IJobService> channel = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
                {
                    // Variables are requested in JSON format.
                    variableCollection = channel.CreateChannel().GetJobVariables(sessionId, ji, DataFormat.Json, true);
                }

                RuntimeFieldData batchField = null;
                // Each variable becomes one field: its type is cast to the field type, its display
                // name becomes the field name, and its value and id are copied.
                foreach (Variable vari in variableCollection)
                {
                    batchField = new RuntimeFieldData();
                    batchField.FieldType = (short)vari.VariableType;
                    batchField.Name = vari.Identity.DisplayName;
                    batchField.Value = vari.Value;
                    batchField.Id = vari.Identity.Id;
                    batchFields.Add(batchField);
                }
            }

            return batchFields;
        }
        #endregion

    }
}
