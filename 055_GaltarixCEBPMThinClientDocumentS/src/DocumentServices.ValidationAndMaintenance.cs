/*
 * Applies incoming field validation results to data-layer folders and documents, reads validation
 * summaries back, updates folder review states, and supports rule-time maintenance. The
 * maintenance work covers saving a rule-built folder hierarchy, saving page image mappings, and
 * packing the client's modification response. Every public entry point first loads the
 * InternalSessionData for the batch through SessionDataManager. Most of them decide whether to
 * take a write lock, and whether to commit on save, from whether the batch is an atomic operation.
 * UpdateFieldValidationData writes field states, values and result extensions, then saves the
 * session; its finally block releases data-layer objects unless the caller asked to keep the lock.
 * GetModifications builds the response from the document's fields and a list of folder
 * modifications, walking up from the folder to the session base folder and, during document
 * review, down through all subfolders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    #region ComMembers

    /// <summary>
    /// Provides functionality to retrieve and edit document and folder entities.
    /// </summary>
    internal partial class DocumentServices :
        IDocumentServices, IDocumentValidationServices, IDocumentEditingServices, IDocumentServicesCommon, IDocumentServicesMaintenance, IDisposable
    {
        /// <summary>
        /// Works on a folder when isFolder is true and on a document otherwise; the entity selected
        /// by isFolder must be non-null. saveSession controls both the save and the cleanup in
        /// finally. commitDataLayerDocumentOrFolder only takes effect when the batch is an atomic
        /// operation. preserveDataLayerLock skips cleanup and is also passed to SaveSession.
        /// skipValidationResultsUpdate leaves the two result extensions untouched, but consistency
        /// and activity-variant states are still written.
        /// </summary>
        private void UpdateFieldValidationData(InternalSessionData sessionData, bool isFolder,
            IFolder dlBase, IFolder dlFolder, IDocument dlDoc, IFieldCollection fields, FieldValidationData fieldValidationData,
            bool saveSession = true, bool commitDataLayerDocumentOrFolder = true, bool preserveDataLayerLock = false, bool skipValidationResultsUpdate = false)
        {
            // The message is built only when information logging is on. It reads dlFolder.Id or
            // dlDoc.Id according to isFolder.
            Logger.MethodLogger ml = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServices.UpdateFieldValidationData sessionData[" + sessionData.BatchId + "] " + (isFolder ? "folderId=" : "docId=")
                + (isFolder ? dlFolder.Id : dlDoc.Id) + " : num fieldValidationDataItems=" + fieldValidationData.FieldValidationDataItems.Count() + " fieldValidationResults=" + (fieldValidationData.ValidationResults != null ? "NOT NULL" : "NULL")) : null;

            try
            {
                // Update in memory fields
                IEnumerable<IGrouping<string, FieldValidationDataItem>> groupedValidationDataItems = fieldValidationData.FieldValidationDataItems.GroupBy(f => f.FieldIdentity.FieldId);
                // Grouping by field id means the data-layer field is looked up once per field. All
                // items for that field, such as several table cells of the same table field, then
                // share one Field wrapper. For example, three items for cells of one table field
                // give one group and one lookup.
                foreach (IGrouping<string, FieldValidationDataItem> fieldValidationDataItems in groupedValidationDataItems)
                {
                    // dlField is kept alongside the wrapper because table column types and the
                    // extraction-confident flags are read from or written to the data-layer object
                    // directly.
                    IField dlField = Field.GetDataLayerFieldById(fields, fieldValidationDataItems.Key);
                    // New values are written into this wrapper, or into one of its table cells,
                    // before being pushed back in memory through InternalUpdateFieldInMemory.
                    Field curField = new Field(dlField, isFolder);

                    foreach (FieldValidationDataItem fieldValidationDataItem in fieldValidationDataItems)
                    {
                        FieldIdentity fieldIdentity = fieldValidationDataItem.FieldIdentity;
                        bool isValid = fieldValidationDataItem.IsValid;
                        if (isFolder)
                        {
                            // A valid item is passed an empty error description, so any earlier
                            // error text on the field is replaced rather than kept.
                            SetFolderFieldState(dlFolder, dlBase, fieldIdentity, sessionData.ActivityType, isValid, isValid ? "" : fieldValidationDataItem.ErrorDescription);
                        }
                        else
                        {
                            SetDocumentFieldState(sessionData, dlDoc, fieldIdentity, sessionData.ActivityType, isValid, isValid ? "" : fieldValidationDataItem.ErrorDescription);

                            // Outside an atomic operation, one invalid document field switches
                            // dlFolder to the session base folder. The switch holds for all
                            // remaining items and for the save and cleanup below, so later
                            // in-memory updates and the folder save then act on the base folder.
                            if (!isValid && !IsAtomicOperation(sessionData.BatchId))
                            {
                                dlFolder = dlBase; //if not folder, save dlFolder=dlBase since nested docs modify session base folder level
                            }
                        }

                        //update value - for those fields which were revalidated, along with new statuses, we also receive new valid values for the field
                        if (fieldValidationDataItem.UpdateValue)
                        {
                            // Table cells are addressed by the identity's row and column indexes
                            // into both the wrapper's table and the data-layer table.
                            if (fieldIdentity.IsTableCell())
                            {
                                ITable dlFieldTable = dlField.Table;
                                // A cell's type comes from its data-layer table column, not from
                                // the field type. The updated cell, not the whole field, is what
                                // gets passed on for the in-memory update.
                                FieldManager.UpdateFieldValue(curField.Table.Rows[fieldIdentity.TableRow].Cells[fieldIdentity.TableColumn], dlFieldTable.Columns[fieldIdentity.TableColumn].ColumnType, fieldValidationDataItem.FieldValue, fieldValidationDataItem.FieldTextValue);
                                InternalUpdateFieldInMemory(sessionData, dlFolder, dlDoc, isFolder, fieldIdentity, dlField, curField.Table.Rows[fieldIdentity.TableRow].Cells[fieldIdentity.TableColumn], UpdateFieldAction.Update);
                            }
                            else
                            {
                                // Non-table fields use the wrapper's own type for converting the
                                // new value and text.
                                FieldManager.UpdateFieldValue(curField, curField.Type, fieldValidationDataItem.FieldValue, fieldValidationDataItem.FieldTextValue);
                                InternalUpdateFieldInMemory(sessionData, dlFolder, dlDoc, isFolder, fieldIdentity, dlField, curField, UpdateFieldAction.Update);
                            }
                        }

                        // This flag is only ever set to true here and never cleared. It is written
                        // on the data-layer field or cell, not on the wrapper.
                        if(fieldValidationDataItem.SetExtractionConfident)
                        {
                            if (fieldIdentity.IsTableCell())
                            {
                                dlField.Table.Rows[fieldIdentity.TableRow].Cells[fieldIdentity.TableColumn].ExtractionConfident = true;
                            }
                            else
                            {
                                dlField.ExtractionConfident = true;
                            }
                        }
                    }
                }


                // Save field validation results
                Stream validationResultsStream = fieldValidationData.ValidationResults;
                // A null text result is not written as null; the sentinel
                // NO_TEXT_VALIDATION_RESULTS is stored instead, and the summary getters map it
                // back to null.
                string validationResultsText = fieldValidationData.TextValidationResults;
                // Only a non-null stream is rewound; a null stream is passed to SetBinaryExtension
                // as is.
                if (validationResultsStream != null)
                {
                    Logger.LogInfo("reset stream for fieldValidationData.ValidationResults");
                    // Rewinding makes the extension get written from the first byte, whatever
                    // position the stream was left at by whoever filled it.
                    validationResultsStream.Seek(0, SeekOrigin.Begin);
                }
                // The folder and document branches mirror each other for the result extensions.
                // Only the document branch also records activity-variant states and verification
                // states.
                if (isFolder)
                {
                    if (!skipValidationResultsUpdate)
                    {
                        // Skipped when skipValidationResultsUpdate is true, so existing stored
                        // results survive a state-only update.
                        dlFolder.SetBinaryExtension(VALIDATION_RESULTS_EXT, validationResultsStream);

                        dlFolder.SetTextExtension(TEXT_VALIDATION_RESULTS_EXT, validationResultsText == null ? NO_TEXT_VALIDATION_RESULTS : validationResultsText);
                    }
                    // Runs whether or not the extensions were rewritten, after all field states
                    // for the folder have been set.
                    LogicalLayerApi.EnsureConsistency(dlFolder);
                    if (saveSession)
                    {
                        // The folder is committed only when the batch is atomic and the caller
                        // allows it. The document slot is null here, whereas the document branch
                        // passes dlDoc.
                        DataLayerManager.SaveSession(sessionData, dlFolder, null, null, null,
                            IsAtomicOperation(sessionData.BatchId) && commitDataLayerDocumentOrFolder, false, true, preserveDataLayerLock);
                    }
                }
                else
                {
                    if (!skipValidationResultsUpdate)
                    {
                        dlDoc.SetBinaryExtension(VALIDATION_RESULTS_EXT, validationResultsStream);

                        dlDoc.SetTextExtension(TEXT_VALIDATION_RESULTS_EXT, validationResultsText == null ? NO_TEXT_VALIDATION_RESULTS : validationResultsText);
                    }

                    // Activity-variant validity and verification states are copied from the
                    // incoming data even when the result extensions are skipped.
                    LogicalLayerApi.SetActivityVariantValidityStates(dlDoc, fieldValidationData.ActivityVariantValidityStates);
                    LogicalLayerApi.SetActivityVariantVerificationStates(dlDoc, fieldValidationData.ActivityVariantVerificationStates);

                    // Verification marks are applied only if the document is valid after the field
                    // states above were set. They always use VerificationActivity, not the
                    // session's activity type, with an empty error description.
                    if (dlDoc.Valid && fieldValidationData.FieldsVerified != null)
                    {
                        foreach (var fieldVerification in fieldValidationData.FieldsVerified)
                        {
                            SetDocumentFieldState(sessionData, dlDoc, fieldVerification.Key, ActivityType.VerificationActivity, fieldVerification.Value, "");
                        }
                    }
                    //IMPORTANT: Folder is saved in two cases in which UpdateFieldValidationData is called - when using Validate key rather than Document or Folder in json task message
                    //           In other cases, it the concern of the client - JsonBatchEditSubmitErrorResult class SaveFolder method calls SaveSession with commitDataLayerDocumentOrFolder=false
                    //           There are other cases however where session data and document single unit saved, e.g. async operations complete event which unsolicitedly performs batchedit with save followed by complete such as reject or hold
                    if (saveSession)
                    {
                        // dlFolder here may be the caller's folder, null, or the base folder if an
                        // invalid field switched it above. It is saved together with the document
                        // in one call.
                        DataLayerManager.SaveSession(sessionData, dlFolder, null, dlDoc, null,
                            IsAtomicOperation(sessionData.BatchId) && commitDataLayerDocumentOrFolder, true, true, preserveDataLayerLock);
                    }
                }
            }
            catch (Exception err)
            {
                // Only the message is logged, without the exception object, and the bare throw
                // keeps the original stack trace.
                Logger.LogError(err.Message, null);
                throw;
            }
            finally
            {
                // Cleanup runs on success and on failure, but only for calls that save and do not
                // keep the lock. dlBase is the fallback when no folder was given.
                if (saveSession && !preserveDataLayerLock)
                {
                    DataLayerManager.Cleanup(sessionData.BatchId, dlFolder ?? dlBase, dlDoc);
                }
                Logger.LogEnd(ml);
            }
        }


        /// <summary>
        /// Gets the validation summary of a folder or document.
        /// </summary>
        /// <param name="info">The thin client common info object.</param>
        /// <param name="docId">The document id to get when only specified document validation summary is required,
        /// or additional document to retrieve when folder validation summary is also required. null otherwise.</param>
        /// <param name="parentFolderId">The folder id to get when folder validation summary requested,
        /// or the parent folder id when only document validation summary (and not folder validation summary) is requested, null otherwise.</param>
        /// <param name="getSubFolders">Indicates that folder validation summary (when requested) will retrieve subfolders.</param>
        /// <param name="getDocuments">Indicates that folder validation summary (when requested) will retrieve documents.</param>
        /// <param name="getFolderFieldValidationResults"> Indicates that folder validation summary (when requested) will retrieve folder field validation data.</param>
        /// <param name="getDocumentFieldValidationResults">Indicates that document validation summary (when requested) will retrieve document field validation data.</param>
        /// <param name="dataLayerDocument">The Data layer document. If not null, indicates document already available.</param>
        /// <param name="dataLayerFolder">The Data layer folder. If not null, indicates folder already available.</param>
        /// <param name="lockObjects">Indicates that if Data Layer document or folder are not available then get and lock them. If true, indicates that the document/folder lock should not be released in case it already had been acquired.</param>
        public ValidationSummary GetValidationSummary(
            CommonInfo info, string docId, string parentFolderId, bool getSubFolders, bool getDocuments, bool getFolderFieldValidationResults, bool getDocumentFieldValidationResults,
            IDocument dataLayerDocument = null, IFolder dataLayerFolder = null, bool lockObjects = false)
        {
            // Only this method's own log entry is opened here; the document-only path below
            // returns through GetDocumentValidationSummary's own logging.
            Logger.MethodLogger ml = Logger.IsInformation()
                ? Logger.LogInfoBegin("DocumentServices.GetValidationSummary[" + info.BatchId + "] docId=" + docId + " : parentFolderId=" + parentFolderId + " : getSubFolders=" + getSubFolders + " : getDocuments=" + getDocuments + " : getFolderFieldValidationResults=" + getFolderFieldValidationResults + " : getDocumentFieldValidationResults=" + getDocumentFieldValidationResults)
                : null;

            // With no parent folder id, only a document summary is produced and the folder part is
            // null. lockObjects is passed on as the document lock flag.
            if (string.IsNullOrEmpty(parentFolderId))
            {
                return new ValidationSummary(null, GetDocumentValidationSummary(info, docId, getDocumentFieldValidationResults, dataLayerDocument, lockObjects));
            }

            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);

            // The load options only shape the FolderValidationSummary built below. For example,
            // getSubFolders=false and getDocuments=true give Fields | AllDocs.
            FolderLoadOptions folderLoadOpts = getSubFolders ? FolderLoadOptions.Subfolders : FolderLoadOptions.Fields;
            if (getDocuments)
            {
                folderLoadOpts = folderLoadOpts | FolderLoadOptions.AllDocs;
            }

            IFolder validationFolder = dataLayerFolder;
            if (validationFolder == null)
            {
                // A write lock is taken when the caller asks for it or the batch is not atomic;
                // otherwise no lock id and FolderLockType.None are used.
                bool lockFolder = lockObjects || !DataLayerManager.IsAtomicOperation(sessionData.BatchId);
                // When documents are requested the list is null. Otherwise it is an empty list
                // when docId is empty, or a one-item list holding docId. It is passed to the
                // folder fetch.
                IList<string> documentIds = getDocuments
                                                ? null
                                                : string.IsNullOrEmpty(docId) ? Utils.EMPTY_STRING_LIST : new List<string> { docId };
                validationFolder = DataLayerManager.GetDataLayerFolderById(sessionData, parentFolderId,
                                                                                lockFolder ? SessionDataManager.GetLockId(sessionData) : string.Empty,
                                                                                lockFolder ? FolderLockType.Write : FolderLockType.None,
                                                                                false, documentIds, false);
            }
            // The recursive read-only check walks the whole loaded tree, so it is done only when
            // debug logging is on.
            if (Logger.IsDebug())
            {
                Logger.LogDebug("AreAllDocsLoaded=" + AreAllDocsLoaded(validationFolder));
            }
            FolderValidationSummary folderValidationSummary = new FolderValidationSummary(validationFolder, sessionData.ActivityType, folderLoadOpts);
            if (getFolderFieldValidationResults)
            {
                // The stored sentinel for missing text is turned back into null so callers never
                // see the marker.
                folderValidationSummary.ValidationResults = validationFolder.GetBinaryExtension(VALIDATION_RESULTS_EXT);

                string validationResultsText = validationFolder.GetTextExtension(TEXT_VALIDATION_RESULTS_EXT);
                folderValidationSummary.TextValidationResults = validationResultsText == NO_TEXT_VALIDATION_RESULTS ? null : validationResultsText;
            }
            DocumentValidationSummary documentValidationSummary = null;
            // A supplied data-layer document is used as is; otherwise docId is looked up inside
            // the folder fetched or supplied above.
            if (!string.IsNullOrEmpty(docId) || dataLayerDocument != null)
            {
                IDocument validationDoc = dataLayerDocument ?? validationFolder.FindDocument(docId);
                // A docId not found in that folder is reported as an argument error on docId
                // rather than returning a summary without a document part.
                if (validationDoc == null)
                {
                    throw new ArgumentException("Document Id '" + docId + "' does not belong to folder '" + parentFolderId + '\'', "docId");
                }
                documentValidationSummary = new DocumentValidationSummary(validationDoc, sessionData.ActivityType);
                if (getDocumentFieldValidationResults)
                {
                    documentValidationSummary.ValidationResults = validationDoc.GetBinaryExtension(VALIDATION_RESULTS_EXT);

                    string validationResultsText = validationDoc.GetTextExtension(TEXT_VALIDATION_RESULTS_EXT);
                    documentValidationSummary.TextValidationResults = validationResultsText == NO_TEXT_VALIDATION_RESULTS ? null : validationResultsText;
                }
            }

            Logger.LogEnd(ml);
            return new ValidationSummary(folderValidationSummary, documentValidationSummary);
        }
        /// <summary>
        /// Gets the document validation summary of a document.
        /// </summary>
        public DocumentValidationSummary GetDocumentValidationSummary(CommonInfo info, string docId,
            bool getFieldValidationResults,
            IDocument dataLayerDocument = null, bool lockDocument = false)
        {
            // debugInfo decides whether information logging is on for this call and is passed
            // again when the log entry is closed.
            string debugInfo = PerformanceLogger.GetDebugInfo(EntityOption.Document, ValidateOption.All, BatchEditOption.None);
            Logger.MethodLogger ml = Logger.IsInformation(debugInfo)
                ? Logger.LogBegin(LogLevel.Info, "DocumentServices.GetDocumentValidationSummary[" + info.BatchId + "] docId=" + docId + " : getFieldValidationResults=" + getFieldValidationResults)
                : null;

            // docId is checked even when dataLayerDocument is supplied, so callers must always
            // pass it.
            Utils.CheckForNull("docId", docId);

            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            // A supplied document skips the fetch and its lock. Otherwise it is fetched with a
            // write lock when lockDocument is set or the batch is not atomic, and with no lock id
            // and DocumentLockType.None otherwise.
            IDocument dlDoc = dataLayerDocument ?? DataLayerManager.GetDataLayerDocumentById(sessionData, docId,
                                                                                                    lockDocument || !DataLayerManager.IsAtomicOperation(sessionData.BatchId) ? SessionDataManager.GetLockId(sessionData) : string.Empty,
                                                                                                    lockDocument || !DataLayerManager.IsAtomicOperation(sessionData.BatchId) ? DocumentLockType.Write : DocumentLockType.None,
                                                                                                    true);

            DocumentValidationSummary documentValidationSummary = new DocumentValidationSummary(dlDoc, sessionData.ActivityType);
            // The same sentinel-to-null mapping as in GetValidationSummary applies to the text
            // results.
            if (getFieldValidationResults)
            {
                documentValidationSummary.ValidationResults = dlDoc.GetBinaryExtension(VALIDATION_RESULTS_EXT);

                string validationResultsText = dlDoc.GetTextExtension(TEXT_VALIDATION_RESULTS_EXT);
                documentValidationSummary.TextValidationResults = validationResultsText == NO_TEXT_VALIDATION_RESULTS ? null : validationResultsText;
            }

            Logger.LogEnd(ml, debugInfo);
            return documentValidationSummary;
        }

        /// <summary>
        /// Gets the folder validation summary of a folder.
        /// </summary>
        /// <param name="info">The thin client common info object.</param>
        /// <param name="folderId">The folder id.</param>
        /// <param name="getDocuments">Indicates whether to get the Documents properties.</param>
        /// <param name="getSubFolders">Indicates whether to get the SubFolders properties.</param>
        /// <param name="getFieldValidationResults">Indicates whether to get the folder validation results of the specified folder.</param>
        /// <param name="dataLayerFolder">The Data layer folder. If not null, indicates folder already available.</param>
        /// <param name="lockFolder">Indicates that if Data Layer folder is not available then get and lock it. If true, indicates that the folder lock should not be released in case it already had been acquired.</param>
        public FolderValidationSummary GetFolderValidationSummary(CommonInfo info, string folderId,
            bool getDocuments, bool getSubFolders, bool getFieldValidationResults,
            IFolder dataLayerFolder = null, bool lockFolder = false)
        {
            string debugInfo = PerformanceLogger.GetDebugInfo(EntityOption.Folder, ValidateOption.All, BatchEditOption.None);
            Logger.MethodLogger ml = Logger.IsInformation(debugInfo)
                ? Logger.LogInfoBegin("DocumentServices.GetFolderValidationSummary[" + info.BatchId + "] folderId=" + folderId + " : getDocuments=" + getDocuments + " : getSubFolders=" + getSubFolders + " : getFieldValidationResults=" + getFieldValidationResults)
                : null;
            try
            {
                Utils.CheckForNull("folderId", folderId);

                // Delegates with a null docId and getDocumentFieldValidationResults false, so only
                // the folder part comes back. The argument order matches GetValidationSummary,
                // which takes getSubFolders before getDocuments.
                return GetValidationSummary(info, null, folderId, getSubFolders, getDocuments, getFieldValidationResults, false, null, dataLayerFolder, lockFolder).FolderValidationSummary;
            }
            catch (Exception err)
            {
                // Unlike UpdateFieldValidationData, the exception object is logged together with
                // its message.
                Logger.LogError(err.Message, err);
                throw;
            }
            finally
            {
                Logger.LogEnd(ml, debugInfo);
            }
        }

        /// <summary>
        /// True only when no document in this folder or any descendant folder is read-only. A
        /// folder with no documents and no subfolders counts as fully loaded, because All is true
        /// on an empty sequence.
        /// </summary>
        private static bool AreAllDocsLoaded(IFolder dlFolder)
        {
            return dlFolder.Documents.All(d => !d.IsReadOnly) &&
                        dlFolder.Subfolders.All(AreAllDocsLoaded);
        }

        /// <summary>Updates the folder validation data.</summary>
        /// <param name="info">The session common info.</param>
        /// <param name="folderReviewValidationData">A enumerable collection of update data per folder.</param>
        /// <param name="baseFolderId">The session base folder id.</param>
        public void UpdateFolderReviewValidationData(CommonInfo info, IEnumerable<FolderReviewValidationData> folderReviewValidationData, string baseFolderId = null)
        {
            // The commit decision is taken from the batch id before the session data is loaded.
            bool commitDataLayerFolder = IsAtomicOperation(info.BatchId);

            // An empty input returns before any session data is loaded or any save is made.
            if (!folderReviewValidationData.Any()) return;

            InternalSessionData sessionData = SessionDataManager.GetSessionData(info);
            // An empty id list is passed when loading the folder, in both branches.
            IList<string> lockIds = Utils.EMPTY_STRING_LIST;

            IFolder validationFolder;
            // With a base folder id, that folder is loaded through GetSessionFolder with a write
            // lock; without one, the session base folder is loaded.
            IFolder dlBase = !string.IsNullOrEmpty(baseFolderId)
                                    ? DataLayerManager.GetSessionFolder(sessionData, baseFolderId, out validationFolder, FolderLockType.Write, lockIds)
                                    : DataLayerManager.GetSessionBaseFolder(sessionData, lockIds);
            foreach (var currentFolderValidationData in folderReviewValidationData)
            {
                string currentFolderId = currentFolderValidationData.FolderId;
                // An id equal to the base folder's id maps to the base itself; any other id is
                // searched among its subfolders.
                IFolder currentFolder = currentFolderId == dlBase.Id
                                            ? dlBase
                                            : dlBase.FindSubfolder(currentFolderId);

                // Valid and Invalid pass the incoming error description through as given, even for
                // Valid. The override and restore actions delegate to their helpers, and any other
                // action value is ignored.
                switch (currentFolderValidationData.Action)
                {
                    case FolderReviewAction.Valid:
                        SetFolderState(currentFolder, info.ActivityType, true, currentFolderValidationData.ErrorDescription);
                        break;
                    case FolderReviewAction.Invalid:
                        SetFolderState(currentFolder, info.ActivityType, false, currentFolderValidationData.ErrorDescription);
                        break;
                    case FolderReviewAction.OverrideProblem:
                        PerformOverrideFolderProblem(sessionData, currentFolder, dlBase);
                        break;
                    case FolderReviewAction.RestoreProblem:
                        PerformRestoreFolderProblem(sessionData, currentFolder);
                        break;
                    default:
                        break;
                }
            }
            // One save covers every folder in the input, committed only for atomic batches. No
            // cleanup call follows it here.
            DataLayerManager.SaveSession(sessionData, dlBase, null, null, null, commitDataLayerFolder, false, false, false);
        }

        #region IDocumentServicesMaintenance

        /// <summary>
        /// Registers and saves new classes created by the rule into session data as a folder hierarchy, returns saved folder.
        /// </summary>
        public Folder SaveFolderHierarchy(string batchId, Folder folder, IList<string> createdDocuments = null)
        {
            // Deserialize session data
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId, true);

            // The debug settings come from the loaded session data, so logging can differ per
            // batch.
            string debugInfo = sessionData.DebugInfo;
            Logger.MethodLogger ml = Logger.IsInformation(debugInfo) ? Logger.LogInfoBegin("ThinClientServer.SaveFolderHierarchy [" + batchId + ']', true, debugInfo)
                : null;
            if (Logger.IsDebug(debugInfo))
                Logger.Log(Logger.IsDebugAsError(debugInfo) ? LogLevel.Error : LogLevel.Debug, "folder = " + folder.ToJson());

            Folder updatedFolder = null;
            try
            {
                if (Logger.IsDebug())
                    Logger.LogDebug("sessionData.IsSingleDocument=" + sessionData.IsSingleDocument + (sessionData.IsSingleDocument ? " : folder.Documents[0].Id=" + folder.Documents[0].Id : ""));

                // Each tuple holds a folder index, a document index and a page index, as used to
                // locate a page in updatedFolder below.
                var foundClassificationResults = new List<Tuple<int, int, int>>();
                // A single-document session needs at least one document in folder; any other case
                // goes to the folder-creation path.
                if (sessionData.IsSingleDocument && !folder.Documents[0].Id.Equals("-1"))
                {
                    Document singleDoc = folder.Documents[0];
                    foundClassificationResults = DocumentManager.FindPagesToLicense(singleDoc, 0, 0);
                    BatchEditResults batchEditResults = DocumentManager.UpdateDocument(sessionData, singleDoc);
                    updatedFolder = folder;
                    // updatedFolder is the same object as the caller's folder, so the caller's
                    // first document is replaced with the updated one.
                    updatedFolder.Documents[0] = batchEditResults.SourceResult.Document;
                }
                else
                {
                    foundClassificationResults = FolderManager.FindPagesToLicense(folder);
                    BatchEditResults batchEditResults = FolderManager.CreateFolder(sessionData, folder, -1, true, createdDocuments);
                    updatedFolder = batchEditResults.SourceResult.Folder;
                }
                // The session is written back only when at least one page was found to need a
                // license.
                if (foundClassificationResults != null && foundClassificationResults.Count > 0)
                {
                    foreach (var foundClassification in foundClassificationResults)
                    {
                        Folder foundFolder = FolderManager.FindFolderByIndex(updatedFolder, foundClassification.Item1);
                        // Indexes outside the resolved folder's documents, or outside the
                        // document's pages, are skipped silently. For example, with tuple (0, 2,
                        // 5) the page id is added only if folder index 0 has a third document with
                        // a sixth page.
                        if (foundFolder.Documents != null && foundFolder.Documents.Count - 1 >= foundClassification.Item2)
                        {
                            Document foundDoc = foundFolder.Documents[foundClassification.Item2];
                            if (foundDoc.Pages != null && foundDoc.Pages.Count - 1 >= foundClassification.Item3)
                            {
                                Page foundPage = foundDoc.Pages[foundClassification.Item3];
                                sessionData.NewPagesNotLicensed.Add(foundPage.Id);
                            }
                        }
                    }
                    SessionDataManager.PutSessionData(sessionData, false, false, false);
                }
                return updatedFolder;
            }
            catch (Exception ex)
            {
                Logger.LogError("IDocumentServices.SaveFolderHierarchy ERROR: " + ex.Message, ex);
                throw;
            }
            finally
            {
                // The final folder is logged in finally, so it also appears in the log after a
                // failure.
                if (Logger.IsDebug(debugInfo))
                    Logger.Log(Logger.IsDebugAsError(debugInfo) ? LogLevel.Error : LogLevel.Debug, "updatedFolder = " + updatedFolder.ToJson());
                Logger.LogEnd(ml, debugInfo);
            }
        }

        /// <summary>
        /// Gets the current active activity variant name for the given batch ID.
        /// </summary>
        /// <param name="batchId"> The batch ID.</param>
        public string GetSessionActivityVariant(string batchId)
        {
            // Deserialize session data
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId, true);
            // Reads the stored activity variant name directly, without logging or locking.
            return sessionData.ActivityVariantName;
        }

        /// <summary>
        /// Saves new images added during rule execution to be found later on getFolder service request. In single document mode also saves new document classification information.
        /// </summary>
        public void SavePageImageMapping(string batchId, string originalImageRendition, string json)
        {
            Logger.MethodLogger ml = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServices.SavePageImageMapping[" + batchId + ']', false) : null;
            
            if (Logger.IsDebug())
                Logger.LogDebug("json = " + json);

            // Deserialize session data
            InternalSessionData sessionData = SessionDataManager.GetSessionData(batchId, true);
            // The mapper is built from the repository and the rendition name and loaded with the
            // JSON before either branch uses it.
            JsonCommand.PageImageMapper task = new JsonCommand.PageImageMapper(Repository, originalImageRendition);
            task.setJson(json);
            // In single-document mode only the session document is updated and saved. Otherwise
            // the base folder is loaded and updated, and the save passes no document.
            if (sessionData.IsSingleDocument)
            {
                IFolder validationFolder;
                IDocument dlDoc = DataLayerManager.GetSessionDocument(sessionData, sessionData.DocumentId, out validationFolder, false, false);
                task.UpdateDocument(sessionData, dlDoc, false);
                DataLayerManager.SaveSession(sessionData, null, null, dlDoc, null, false, true, false, false);
            }
            else
            {
                // The document ids named by the mapping are passed in when loading the base
                // folder.
                IList<string> createdDocIds = task.GetDocumentIds().ToList();

                IFolder dlBase = DataLayerManager.GetSessionBaseFolder(sessionData, createdDocIds);
                task.UpdateFolder(sessionData, dlBase, false);
                // Neither branch commits the data-layer objects; the save only persists session
                // state and the updated entity.
                DataLayerManager.SaveSession(sessionData, dlBase, null, null, null, false, true, false, false);
                Logger.LogInfo("SavePageImageMapping: sessionData.NewPagesNotLicensed.Count = " + sessionData.NewPagesNotLicensed.Count);
                Logger.LogInfo("SavePageImageMapping: sessionData.ImagesAndExtendedInfoDictionary.Count = " + sessionData.ImagesAndExtendedInfoDictionary.Count);
            }
            Logger.LogEnd(ml);

        }
        #endregion

        /// <summary>
        /// Also saves the session, without commit, before returning, so every call persists pending
        /// session changes. isHierarchyLoaded chooses between the document's in-memory parent and a
        /// fresh fetch of that parent under a write lock.
        /// </summary>
        private ValidationDataContainer GetModifications(InternalSessionData sessionData, IFolder dlFolder, IDocument dlDoc, bool isHierarchyLoaded = true)
        {
            // Pack the client response
            ValidationDataContainer data = new ValidationDataContainer(true, false, false, true, "", "", true, null );

            // If multipage, set folder field list and extend response folder modification tree
            if (!sessionData.IsSingleDocument)
            {
                // A supplied folder always wins. Without one, a multi-document session needs a
                // non-null dlDoc to find the parent.
                dlFolder = dlFolder ?? (isHierarchyLoaded 
                                                ? dlDoc.ParentFolder 
                                                : DataLayerManager.GetDataLayerFolderById(sessionData, dlDoc.ParentFolder.Id, SessionDataManager.GetLockId(sessionData), 
                                                                                                FolderLockType.Write , false));

                if (dlFolder != null)
                {
                    var changes = sessionData.Changes;
                    // Folder fields already recorded in the session changes are preferred. They
                    // are recomputed from the folder only when no changes exist or the recorded
                    // list is null or empty.
                    data.FolderFieldList = changes == null || Utils.IsNullOrEmpty( changes.FolderFields ) ? FieldManager.GetUpdatedFields(sessionData, dlFolder.Fields, true) : changes.FolderFields;

                    data.FoldersModified = GetFolderModifications(sessionData, dlFolder);
                }
            }

            // Return document field list to response
            if (dlDoc != null)
            {
                // Document fields are always recomputed; the session changes are not consulted for
                // them.
                data.DocFieldList = FieldManager.GetUpdatedFields(sessionData, dlDoc.Fields, false);
                // Validity combines review-valid, valid and verified through DocumentManager, the
                // same way GetFolderModification does for folders.
                data.DocValid = DocumentManager.GetValid(sessionData, dlDoc.ReviewValid, dlDoc.Valid, dlDoc.Verified);
                data.DocValidInActivity = DocumentManager.GetValidInActivity(sessionData, dlDoc.ReviewValid, dlDoc.Valid, dlDoc.Verified,
                    dlDoc.ActivityVariantValidityStates, dlDoc.ActivityVariantVerificationStates);
                data.DocReviewValid = dlDoc.ReviewValid;
                data.DocReviewForceValid = dlDoc.ReviewForceValid;
                data.DocVerified = dlDoc.Verified;
                data.DocErrorMsg = dlDoc.ErrorDescription;
                data.DocClassificationUnconfident = dlDoc.ClassificationUnconfident;
                data.DocClassificationResults = dlDoc.ClassificationResults.Select(r => new ClassificationResult(r)).ToList();
                data.DocDisplayName = dlDoc.DisplayName;
                data.OnlineLearningOptions = dlDoc.OnlineLearningOptions;
                // Field statistics are filled into the field list after it is built, so they refer
                // to the fields just returned.
                ActivityStatisticsManager.SetFieldsStatistics(data.DocFieldList, dlDoc);
            }
            // dlFolder can be null here in single-document mode.
            DataLayerManager.SaveSession(sessionData, dlFolder, null, dlDoc, null, false, false, false, false);

            return data;
        }


        /// <summary>
        /// Descendants come first, when the session is in document review or the flag forces them.
        /// Then the folder itself and each ancestor follow, up to the base folder. For example,
        /// with base B containing F1 containing F2 and no review, calling with F2 yields F2, F1, B.
        /// </summary>
        private static List<FolderModification> GetFolderModifications(InternalSessionData sessionData,
            IFolder dlFolder, bool forceAddChildFolders = false)
        {
            List<FolderModification> folderModifications = new List<FolderModification>();

            IFolder dlCurFolder = dlFolder;
            string baseFolderId = InternalSessionData.GetBaseFolderId(sessionData, true);
            bool shouldAddFolderChildren = sessionData.ActivityType == ActivityType.DocumentReviewActivity;
            if (shouldAddFolderChildren || forceAddChildFolders)
            {
                AddChildFolderModifications(sessionData, dlFolder, folderModifications);
            }

            // The walk stops after adding the base folder, or at the first folder with no parent
            // if the base id is never met.
            while (dlCurFolder != null)
            {
                // Create the folder modification and add it to the modifications list that will be returned back to the client
                folderModifications.Add(GetFolderModification(sessionData, dlCurFolder));

                // Stop at the session base folder
                dlCurFolder = dlCurFolder.Id != baseFolderId ? dlCurFolder.ParentFolder : null;
            }

            return folderModifications;
        }

        /// <summary>
        /// Depth-first preorder: each subfolder is added before its own children. For example,
        /// children A (with child A1) and B give A, A1, B.
        /// </summary>
        private static void AddChildFolderModifications(InternalSessionData sessionData, IFolder dlFolder, List<FolderModification> folderModifications)
        {
            IFolderCollection dlFolders = dlFolder.Subfolders;
            // The subfolder count is read once before the loop.
            int iSz = dlFolders.Count;
            for (int iFolder = 0; iFolder < iSz; iFolder++)
            {
                // Create the folder modification from data layer folder object
                IFolder dlSubFolder = dlFolders[iFolder];
                FolderModification folderModification = GetFolderModification(sessionData, dlSubFolder);

                // Add it to the modifications list that will be returned back to the client
                folderModifications.Add(folderModification);

                // Add child folder modifications
                AddChildFolderModifications(sessionData, dlSubFolder, folderModifications);
            }
        }

        /// <summary>
        /// Valid and ValidInActivity use the same DocumentManager rules as the document fields in
        /// GetModifications. ValidInActivity is set after construction because the constructor does
        /// not take it.
        /// </summary>
        private static FolderModification GetFolderModification(InternalSessionData sessionData, IFolder dlCurFolder)
        {
            // Create the folder modification from data layer folder object
            bool valid = DocumentManager.GetValid(sessionData,dlCurFolder.ReviewValid, dlCurFolder.Valid, dlCurFolder.Verified);
            bool validInActivity = DocumentManager.GetValidInActivity(sessionData,dlCurFolder.ReviewValid, dlCurFolder.Valid, dlCurFolder.Verified, 
                dlCurFolder.ActivityVariantValidityStates, dlCurFolder.ActivityVariantVerificationStates);
            FolderModification folderModification =
                new FolderModification(dlCurFolder.Id, dlCurFolder.DisplayName, valid, dlCurFolder.ReviewValid,
                                              dlCurFolder.ReviewForceValid, dlCurFolder.Verified, dlCurFolder.ErrorDescription)
                {ValidInActivity = validInActivity};

            return folderModification;
        }


    }
    #endregion
}
