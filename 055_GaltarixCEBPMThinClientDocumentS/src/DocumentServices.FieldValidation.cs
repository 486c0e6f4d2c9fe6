/*
 * Applies edits to fields of a document or folder held in a batch session, and reads or writes
 * their validation data. Each update loads the data-layer document or folder through
 * GetSessionFieldsAndParent and applies each change in memory through InternalUpdateFieldInMemory.
 * It then adds a changed document's id to the session's DocIdsToBeCommitted list and saves the
 * session without committing to the repository. Each update path releases the loaded objects with
 * DataLayerManager.Cleanup in a finally block. The validation-data methods copy validity, error
 * text and typed values out of the fields, or pass supplied validation data to an overload that
 * takes session data and then save the session.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Galtarix.CEBPM.DataLayer;
    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Extensions.Logical;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Helpers;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

    /// <summary>
    /// The DocumentServices class implements the business logic. Do not place code that has knowledge of the 
    /// request/reply model here.
    /// </summary>
    internal partial class DocumentServices : IDocumentServices, IDocumentValidationServices, IDocumentEditingServices, IDocumentServicesCommon, IDocumentServicesMaintenance, IDisposable
    {
        /// <summary>
        /// Bulk counterpart of InternalUpdateFieldInSession: all changed fields of one document or
        /// folder are applied against a single load of the entity, registered once and saved once.
        /// </summary>
        private void InternalUpdateFields(InternalSessionData sessionData, string id, bool isFolder, IList<Field> changedFields, bool setExtractionConfident = false)
        {
            // A missing id or an empty change list returns at once, so nothing is loaded, locked
            // or saved.
            if (string.IsNullOrEmpty(id) || (changedFields.Count <= 0))
            {
                return;
            }

            IFolder dlFolder = null;
            IFolder dlBaseFolder = null;
            IDocument dlDoc = null;
            try
            {
                // For a folder, dlFolder is the folder itself. For a document, dlFolder is the
                // base folder outside an atomic operation and null inside one. Either way
                // dlBaseFolder carries the base.
                IFieldCollection dlFields = GetSessionFieldsAndParent(sessionData, id, isFolder, out dlFolder, out dlBaseFolder, out dlDoc);

                InternalUpdateFieldsInMemory(sessionData, dlFolder, dlDoc, dlFields, isFolder, changedFields, setExtractionConfident);

                // The flag is set only when this call newly adds the document id. That way
                // SaveSession is told the session data changed only on the first edit of a
                // document, not on repeated edits.
                var docIdsUpdated = false;

                if (!isFolder)
                {
                    if (!sessionData.DocIdsToBeCommitted.Contains(dlDoc.Id))
                    {
                        sessionData.DocIdsToBeCommitted.Add(dlDoc.Id);
                        docIdsUpdated = true;
                    }
                }

                // Folder updates pass the folder and no document; document updates pass the
                // document together with its base folder. commitToRepository is false, so changes
                // stay in the session until a later commit.
                DataLayerManager.SaveSession(sessionData, dlFolder ?? dlBaseFolder, null, isFolder ? null : dlDoc, null, commitToRepository: false, isSessionDataUpdated: docIdsUpdated);
            }
            finally
            {
                // Runs even when the update throws, so the folder and document loaded above are
                // released. dlFolder ?? dlBaseFolder resolves to the base folder for documents in
                // both atomic and non-atomic operations.
                DataLayerManager.Cleanup(sessionData.BatchId, dlFolder ?? dlBaseFolder, dlDoc);
            }
        }

        /// <summary>
        /// Walks the changed fields and turns each into one or more single-value updates. Table
        /// fields give one update per changed cell; other fields give one update for the whole
        /// field.
        /// </summary>
        private static void InternalUpdateFieldsInMemory(SessionData sessionData, IFolder dlFolder, IDocument dlDoc, IFieldCollection dlFields, bool isFolder, IEnumerable<Field> changedFields, bool setExtractionConfident = false)
        {
            foreach (var field in changedFields)
            {
                // Each changed field must exist in the loaded collection; the lookup asks for an
                // exception rather than a null when the id is missing.
                var dlField = Field.GetDataLayerFieldById(dlFields, field.Id, throwExceptionIfNotFound: true);

                if (setExtractionConfident)
                {
                    // The extraction-confident mark is applied only in Extraction or ScanActivity
                    // sessions, even when the caller requests it in another activity.
                    if (sessionData.ActivityType == ActivityType.Extraction || sessionData.ActivityType == ActivityType.ScanActivity)
                    {
                        dlField.ExtractionConfident = true;
                    }
                }

                if (field.Type == FieldType.Table)
                {
                    // Only cells listed in ChangedCells are written, each with an identity
                    // carrying its row and column. For example, a change at row 2, column 0
                    // becomes FieldIdentity(id, 2, 0).
                    foreach (var tableCell in field.Table.ChangedCells)
                    {
                        var fieldIdentity = new FieldIdentity(field.Id, tableCell.Row, tableCell.Col);
                        InternalUpdateFieldInMemory(sessionData, dlFolder, dlDoc, isFolder, fieldIdentity, dlField, tableCell, UpdateFieldAction.Update);
                    }
                }
                else
                {
                    // Row and column -1 mark a non-table value: InternalUpdateFieldInMemory treats
                    // only TableColumn >= 0 as a table cell.
                    var fieldIdentity = new FieldIdentity(field.Id, -1, -1);
                    InternalUpdateFieldInMemory(sessionData, dlFolder, dlDoc, isFolder, fieldIdentity, dlField, field, UpdateFieldAction.Update);
                }
            }
        }

        /// <summary>
        /// Update a document or folder, and set the Confirmed flag in a table or non-table field to 1
        /// </summary>
        /// <param name="info"></param>
        /// <param name="id"></param>
        /// <param name="isFolder"></param>
        /// <param name="fieldIdentity"></param>
        /// <param name="field"></param>
        public void SetFieldAsConfirmed(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field)
        {
            // Confirm and ForceValid pass commitOnlyToMemoryCache as true. Verify and Unverify
            // leave it false.
            InternalUpdateFieldInSession(SessionDataManager.GetSessionData(info), id, isFolder, fieldIdentity, field, UpdateFieldAction.Confirm, true);
        }

        public void SetFieldAsConfirmed(string batchId, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field)
        {
            // Looks the session up by batch id and asks for an error if none is found, rather than
            // resolving it from CommonInfo.
            InternalUpdateFieldInSession(SessionDataManager.GetSessionData(batchId, errorIfNotFound: true), id, isFolder, fieldIdentity, field, UpdateFieldAction.Confirm, true);
        }

        /// <summary>
        /// Update a document or folder, and set the ForcedValid flag in a table or non-table field to 1
        /// </summary>
        /// <param name="info"></param>
        /// <param name="id"></param>
        /// <param name="isFolder"></param>
        /// <param name="fieldIdentity"></param>
        /// <param name="field"></param>
        public void SetFieldAsForcedValid(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field)
        {
            InternalUpdateFieldInSession(SessionDataManager.GetSessionData(info), id, isFolder, fieldIdentity, field, UpdateFieldAction.ForceValid, true);
        }

        public void SetFieldAsForcedValid(string batchId, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field)
        {
            InternalUpdateFieldInSession(SessionDataManager.GetSessionData(batchId, errorIfNotFound: true) , id, isFolder, fieldIdentity, field, UpdateFieldAction.ForceValid, true);
        }

        /// <summary>
        /// Update a document or folder, and set the Verified flag in a table or non-table field to 1
        /// </summary>
        /// <param name="info"></param>
        /// <param name="id"></param>
        /// <param name="isFolder"></param>
        /// <param name="fieldIdentity"></param>
        /// <param name="field"></param>
        /// <param name="activityVerificationStates"></param>
        public void SetFieldAsVerified(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field, IDictionary<string, bool> activityVerificationStates = null)
        {
            // A null value is replaced by an empty string before verifying. The batch-id overload
            // below does not do this and passes no activity verification states.
            if (field.Value == null)
            {
                field.Value = String.Empty;
            }
            InternalUpdateFieldInSession(SessionDataManager.GetSessionData(info), id, isFolder, fieldIdentity, field, UpdateFieldAction.Verify, false, activityVerificationStates);
        }

        public void SetFieldAsVerified(string batchId, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field)
        {
            InternalUpdateFieldInSession(SessionDataManager.GetSessionData(batchId, errorIfNotFound: true), id, isFolder, fieldIdentity, field, UpdateFieldAction.Verify);
        }

        /// <summary>
        /// Update a document or folder, and unverify a table or non-table field
        /// </summary>
        /// <param name="info"></param>
        /// <param name="id"></param>
        /// <param name="isFolder"></param>
        /// <param name="fieldIdentity"></param>
        /// <param name="field"></param>
        /// <param name="activityVerificationStates"></param>
        public void SetFieldAsUnverified(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field, IDictionary<string, bool> activityVerificationStates = null)
        {
            // Uses the same path as verification with the Unverify action. Any activity
            // verification states given are written to the document after the field update.
            InternalUpdateFieldInSession(SessionDataManager.GetSessionData(info), id, isFolder, fieldIdentity, field, UpdateFieldAction.Unverify, false, activityVerificationStates);
        }

        public void SetFieldAsUnverified(string batchId, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field)
        {
            InternalUpdateFieldInSession(SessionDataManager.GetSessionData(batchId, errorIfNotFound: true), id, isFolder, fieldIdentity, field, UpdateFieldAction.Unverify);
        }

        /// <summary>
        /// Single-field update shared by the Confirm, ForceValid, Verify and Unverify entry points.
        /// It loads the field and its parent, records field statistics, applies the change in
        /// memory, registers the document for commit and saves the session. Exceptions are logged
        /// and rethrown, and cleanup always runs.
        /// </summary>
        private void InternalUpdateFieldInSession(InternalSessionData sessionData, string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field, UpdateFieldAction fieldAction = UpdateFieldAction.Update, bool commitOnlyToMemoryCache = false, IDictionary<string, bool> activityVerificationStates = null)
        {
            // The performance debug info is built from the entity kind and the action, and the
            // begin log is written only when information logging is on for it.
            string debugInfo = PerformanceLogger.GetDebugInfo(isFolder ? EntityOption.Folder : EntityOption.Document, Utils.ConvertToValidateOption(fieldAction), BatchEditOption.None);
            Logger.MethodLogger ml1 = Logger.IsInformation(debugInfo)
                ? Logger.LogInfoBegin("DocumentServices.InternalUpdateFieldInSession[" + sessionData.BatchId + "] " + (isFolder ? "folderId=" : "docId=") + id + " : field=" + fieldIdentity.FieldId + " : action=" + fieldAction)
                : null;

            IFolder dlFolder = null;
            IDocument dlDoc = null;
            IFolder dlBaseFolder = null;
            bool dataUpdatesMade = false; //1.10

            try
            {
                // The out arguments are bound in swapped order. dlBaseFolder receives the loaded
                // folder (or, for a document outside an atomic operation, its base), while
                // dlFolder receives the base folder.
                IField dlField = GetSessionFieldAndParent(sessionData, id, isFolder, fieldIdentity, out dlBaseFolder, out dlFolder, out dlDoc);

                //Set modified date on target
                ActivityStatisticsManager.SaveFieldStatistics(dlDoc, dlField, fieldIdentity, field);

                // dlBaseFolder is passed as the folder argument. For a folder it is the folder
                // itself; for a document it may be null, which is accepted because dlDoc is set.
                InternalUpdateFieldInMemory(sessionData, dlBaseFolder, dlDoc, isFolder, fieldIdentity, dlField, field, fieldAction);

                if (!isFolder)
                {
                    // Diagnostic line that shows the dirty flag and commit-list membership before
                    // the document is registered below.
                    Logger.LogInfo("InternalUpdateFieldInSession: sessionData.IsDirty=" + sessionData.IsDirty + " : DocIdsToBeCommitted.Contains(" + dlDoc.Id + ")=" + sessionData.DocIdsToBeCommitted.Contains(dlDoc.Id));
                }
                if (!isFolder)
                {
                    // As in InternalUpdateFields, dataUpdatesMade turns true only when the id is
                    // added for the first time.
                    if (!sessionData.DocIdsToBeCommitted.Contains(dlDoc.Id))
                    {
                        sessionData.DocIdsToBeCommitted.Add(dlDoc.Id);
                        dataUpdatesMade = true;
                    }
                }
                // Verification states are applied to the document object, so this branch expects a
                // document update; only the Verify and Unverify entry points taking CommonInfo
                // supply them.
                if (activityVerificationStates != null)
                {
                    dlDoc.SetActivityVariantVerificationStates(activityVerificationStates);
                }
                // dlBaseFolder ?? dlFolder picks the folder for folder updates and the base folder
                // for documents. Confirm and ForceValid ask for a memory-cache-only commit here.
                DataLayerManager.SaveSession(sessionData, dlBaseFolder ?? dlFolder, null, isFolder ? null : dlDoc, null, commitToRepository: false, isSessionDataUpdated: dataUpdatesMade, commitOnlyToMemoryCache: commitOnlyToMemoryCache);
            }
            catch (Exception e)
            {
                // The exception is logged with its message and rethrown unchanged, so callers
                // still see the original failure.
                Logger.LogError(e.Message, e);
                throw;
            }
            finally
            {
                // Cleanup and the end log run on success and on failure alike.
                DataLayerManager.Cleanup(sessionData.BatchId, dlBaseFolder ?? dlFolder, dlDoc);
                Logger.LogEnd(ml1, debugInfo);
            }
        }

        /// <summary>
        /// Writes one value (a plain field or one table cell) into the data-layer field and then
        /// applies the requested action through FieldActionHelper. Read-only fields are left
        /// untouched, including the action step.
        /// </summary>
        private static void InternalUpdateFieldInMemory(SessionData sessionData, IFolder dlFolder, IDocument dlDoc, bool isFolder, FieldIdentity fieldIdentity, IField dlField, BaseField changedField, UpdateFieldAction fieldAction)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                ? Logger.LogInfoBegin("DocumentServices.InternalUpdateFieldInMemory[" + sessionData.BatchId + "] isFolder=" + isFolder + " : fieldId=" + dlField.Id + " : fieldAction=" + fieldAction, false)
                : null;

            // At least one parent is needed; a folder update passes a folder and a null document,
            // and a document update passes the document.
            if (dlDoc == null && dlFolder == null)
            {
                throw new ArgumentException("Only one of dlDoc and dlFolder can be null.");
            }

            // Non-table identities use column -1, so any column index of 0 or more selects the
            // cell branch.
            var isTableCell = (fieldIdentity.TableColumn >= 0); //object is a table cell ?

            // A Verify or Unverify action counts as verification even when the session's activity
            // is something else, such as extraction.
            bool isVerificationActivity = sessionData.ActivityType == ActivityType.VerificationActivity || fieldAction == UpdateFieldAction.Verify || fieldAction == UpdateFieldAction.Unverify;

            // When the field is read-only, nothing below runs, so neither the value nor the
            // Confirm/ForceValid/Verify flags change.
            if (!dlField.IsReadOnly)
            {
                //1. Attribute is not read only.

                if (isTableCell)
                {
                    // Row and column indexes come straight from the identity and must be within
                    // the table's bounds.
                    ITableColumn tableColumn = dlField.Table.Columns[fieldIdentity.TableColumn];
                    ITableRow tableRow = dlField.Table.Rows[fieldIdentity.TableRow];
                    // The row's start page is read before the cell is updated, so the page check
                    // below sees the row as it was before this change.
                    int tableRowStartPage = tableRow.StartPage;

                    // The cell is converted using its column's type, not the field's type.
                    changedField.UpdateDataLayer(tableRow[fieldIdentity.TableColumn], tableColumn.ColumnType);

                    //1.10 of 995817: Set Table row page index only if the row has no pages
                    if (tableRowStartPage == -1 && changedField.PageIndex != -1)
                    {
                        // SR00000637: Set the PageIndex first - UpdateDataLayer does nothing if changed page index is -1
                        var tableRowUtil = new TableRow(tableRow, fieldIdentity.TableRow, false, false) { PageIndex = changedField.PageIndex };
                        // Runs only when the row had no page (-1) and the change carries one. The
                        // wrapper is given the page index first so its UpdateDataLayer has a page
                        // to write. Example: a row with StartPage -1 and a change with PageIndex 3
                        // gets page 3, while a row already on page 1 keeps it.
                        tableRowUtil.UpdateDataLayer(tableRow, dlField.Table.Columns);
                    }

                    // During verification, a dirty field has its typed cell value cleared after
                    // the text update.
                    if (isVerificationActivity && dlField.Dirty)
                    {
                        changedField.ClearTypedValue(dlField, tableColumn.ColumnType);
                    }
                }
                else
                {
                    // Automatic means used in verification with the Automatic verification mode.
                    var isAutomaticAttribute = dlField.UseInVerification && (dlField.VerificationMode == FieldVerificationMode.Automatic); //start of #859981
                    // See #859981. This IF is to prevent overwriting data for Automatic attribute if there is work done on it in prior activity. 
                    if (!isVerificationActivity || !isAutomaticAttribute)
                    {
                        // Reached when the session is not a verification activity or the field is
                        // not automatic. Example: extraction with an automatic field updates it,
                        // verification with an automatic field skips it, and verification with a
                        // manual field updates it.
                        changedField.UpdateDataLayer(dlField, dlField.FieldType);

                        if (isVerificationActivity && dlField.Dirty)
                        {
                            // Same clearing of the typed value for dirty fields as in the table
                            // branch, using the field's own type.
                            changedField.ClearTypedValue(dlField, dlField.FieldType);
                        }

                        if (isAutomaticAttribute)
                        {
                            // Only reachable outside verification, because automatic fields are
                            // skipped during verification; an automatic field written earlier is
                            // therefore already marked verified when verification starts.
                            dlField.Verified = true;
                        }
                    }
                }

                // Applies the Confirm, ForceValid, Verify, Unverify or Update semantics after the
                // value has been written.
                FieldActionHelper.ProcessFieldAction(fieldAction, dlFolder, dlDoc, isFolder, fieldIdentity, dlField, changedField, isTableCell, isVerificationActivity);
            }

            Logger.LogEnd(ml);
        }

        /// <summary>
        /// This method is called multiple times by the InternalUpdateFieldInSession. Does not require any additional logging.
        /// </summary>
        /// <param name="sessionData"></param>
        /// <param name="id"></param>
        /// <param name="isFolder"></param>
        /// <param name="fieldIdentity"></param>
        /// <param name="dlFolder"></param>
        /// <param name="dlDoc"></param>
        /// <param name="dlBase"></param>
        /// <returns></returns>
        private IField GetSessionFieldAndParent(InternalSessionData sessionData, string id, bool isFolder, FieldIdentity fieldIdentity, out IFolder dlFolder, out IFolder dlBase, out IDocument dlDoc)
        {
            // The out arguments are passed through in the same order, so the folder/base binding
            // is decided by this method's caller.
            var fields = GetSessionFieldsAndParent(sessionData, id, isFolder, out dlFolder, out dlBase, out dlDoc);

            // The field must exist; the lookup asks for an exception instead of returning null.
            return Field.GetDataLayerFieldById(fields, fieldIdentity.FieldId, throwExceptionIfNotFound: true);
        }

        /// <summary>
        /// This method is called multiple times by the InternalUpdateFieldInSession. Does not require any additional logging.
        /// </summary>
        /// <param name="sessionData"></param>
        /// <param name="id"></param>
        /// <param name="isFolder"></param>
        /// <param name="dlFolder"></param>
        /// <param name="dlBase"></param>
        /// <param name="dlDoc"></param>
        /// <returns></returns>
        private IFieldCollection GetSessionFieldsAndParent(InternalSessionData sessionData, string id, bool isFolder, out IFolder dlFolder, out IFolder dlBase, out IDocument dlDoc)
        {
            // Loads the session folder or document for an id and returns its field collection. It
            // also reports the parent objects that callers later save and release.
            IFieldCollection fields;

            if (isFolder)
            {
                // Folders are loaded without their documents and with the lock type the data layer
                // reports for folder-only updates in this batch.
                dlFolder = DataLayerManager.GetSessionFolder(
                    sessionData,
                    id,
                    out dlBase,
                    DataLayerManager.GetUpdateFolderOnlyOperationLockType(sessionData.BatchId),
                    FolderLoadOptions.NoDocs);

                // Folder updates have no document, which callers use to pick the folder path when
                // saving.
                dlDoc = null;
                fields = dlFolder.Fields;
            }
            else
            {
                // dlFolder starts null for documents and is set to the base folder only outside an
                // atomic operation.
                dlFolder = null;
                // The document is not added to the updated-doc list here; callers register it in
                // DocIdsToBeCommitted themselves so they can tell whether this call newly marked it.
                dlDoc = DataLayerManager.GetSessionDocument(sessionData, id, out dlBase);
                if (!IsAtomicOperation(sessionData.BatchId))
                {
                    dlFolder = dlBase;
                }
                // Fields come from the document, even when a base folder was also loaded.
                fields = dlDoc.Fields;
            }
            return fields;
        }

        #region Validation Data

        public FieldValidationData GetDocumentFieldValidationData(CommonInfo info, string docId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            // Document variant of GetFieldValidationData, passing false for isFolder.
            return GetFieldValidationData(info, docId, false, fieldIdentities);
        }

        public void UpdateDocumentFieldValidationData(CommonInfo info, string docId, FieldValidationData fieldValidationData,
            IDocument dataLayerDocument = null, bool commitDataLayerDocument = true, bool preserveDataLayerLock = false)
        {
            // The supplied data-layer document, if any, is used instead of loading one; commit and
            // lock-preservation flags pass through unchanged.
            UpdateFieldValidationData(info, docId, false, fieldValidationData, dataLayerDocument, null, commitDataLayerDocument, preserveDataLayerLock);
        }

        public FieldValidationData GetFolderFieldValidationData(CommonInfo info, string folderId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return GetFieldValidationData(info, folderId, true, fieldIdentities);
        }

        public void UpdateFolderFieldValidationData(CommonInfo info, string folderId, FieldValidationData fieldValidationData,
            IFolder dataLayerFolder = null, bool commitDataLayerFolder = true, bool preserveDataLayerLock = false)
        {
            UpdateFieldValidationData(info, folderId, true, fieldValidationData, null, dataLayerFolder, commitDataLayerFolder, preserveDataLayerLock);
        }

        /// <summary>
        /// Builds one item per requested identity, holding validity, error text, a typed value and
        /// the raw text. It adds the text and binary validation results stored on the document or
        /// folder.
        /// </summary>
        private FieldValidationData GetFieldValidationData(CommonInfo info, string id, bool isFolder, IEnumerable<FieldIdentity> fieldIdentities)
        {
            // The out arguments below are bound with dlBase first, so for a folder dlBase holds
            // the loaded folder; for a document dlFolder holds the base folder. Loading happens
            // before the try, so Cleanup runs only when loading succeeded.
            IFolder dlFolder;
            IFolder dlBase;
            IDocument dlDoc;

            //1.15 Stopped fetching "Rows" within docs 
            IFieldCollection fields = GetSessionFieldsAndParent(SessionDataManager.GetSessionData(info), id, isFolder, out dlBase, out dlFolder, out dlDoc);

            FieldValidationData fieldValidationData;

            try
            {
                IList<FieldValidationDataItem> fieldValidationDataItems = new List<FieldValidationDataItem>();

                foreach (FieldIdentity fieldIdentity in fieldIdentities)
                {
                    var fvdItem = new FieldValidationDataItem();
                    IField dlField = Field.GetDataLayerFieldById(fields, fieldIdentity.FieldId, throwExceptionIfNotFound: true);

                    fvdItem.FieldIdentity = fieldIdentity;
                    // For table cells, validity, error text and value come from the addressed
                    // cell; the column's type decides which typed value is read.
                    if (fieldIdentity.IsTableCell())
                    {
                        ITable table = dlField.Table;
                        ITableCell tableCell = table.Rows[fieldIdentity.TableRow][fieldIdentity.TableColumn];
                        fvdItem.IsValid = tableCell.Valid;
                        fvdItem.ErrorDescription = tableCell.ErrorDescription;
                        // Date columns give DateValue and Currency columns give DoubleValue; any
                        // other type falls back to the cell text.
                        switch (table.Columns[fieldIdentity.TableColumn].ColumnType)
                        {
                            case FieldType.Date:
                                fvdItem.FieldValue = tableCell.DateValue;
                                break;
                            case FieldType.Currency:
                                fvdItem.FieldValue = tableCell.DoubleValue;
                                break;
                            default:
                                fvdItem.FieldValue = tableCell.Text;
                                break;
                        }

                        // The raw text is always returned as well, whatever typed value was chosen
                        // above.
                        fvdItem.FieldTextValue = tableCell.Text;
                    }
                    else
                    {
                        fvdItem.IsValid = dlField.Valid;
                        fvdItem.ErrorDescription = dlField.ErrorDescription;
                        switch (dlField.FieldType)
                        {
                            case FieldType.Date:
                                fvdItem.FieldValue = dlField.DateValue;
                                break;
                            case FieldType.Currency:
                                fvdItem.FieldValue = dlField.DoubleValue;
                                break;
                            default:
                                fvdItem.FieldValue = dlField.Text;
                                break;
                        }

                        fvdItem.FieldTextValue = dlField.Text;
                    }

                    fieldValidationDataItems.Add(fvdItem);
                }

                // For folders the extension is read from dlBase, which holds the loaded folder
                // because of the out-argument order above.
                var fieldTextValidationResults = (isFolder ? dlBase.GetTextExtension(TEXT_VALIDATION_RESULTS_EXT) : dlDoc.GetTextExtension(TEXT_VALIDATION_RESULTS_EXT));
                // A stored text result equal to NO_TEXT_VALIDATION_RESULTS is returned as null, so
                // callers see no text results instead of the placeholder value.
                fieldValidationData = new FieldValidationData()
                {
                    TextValidationResults = (fieldTextValidationResults == NO_TEXT_VALIDATION_RESULTS) ? null : fieldTextValidationResults,
                    ValidationResults = (isFolder ? dlBase.GetBinaryExtension(VALIDATION_RESULTS_EXT) : dlDoc.GetBinaryExtension(VALIDATION_RESULTS_EXT)),
                };

                fieldValidationData.FieldValidationDataItems = fieldValidationDataItems;
            }
            catch (Exception e)
            {
                // Only the message is logged here, without the exception object, and the exception
                // is rethrown.
                Logger.LogError(e.Message, null);
                throw;
            }
            finally
            {
                // Releases the loaded folder or document whether or not the read succeeded.
                DataLayerManager.Cleanup(info.BatchId, dlBase ?? dlFolder, dlDoc);
            }

            return fieldValidationData;
        }

        /// <summary>
        /// Writes validation data for a folder and, optionally, one of its documents in a single
        /// session save. Without a parent folder id it delegates to the document-only overload and
        /// returns.
        /// </summary>
        public void UpdateFieldValidationData(CommonInfo info, string docId, string parentFolderId, FieldValidationData docFieldData, FieldValidationData folderFieldData,
            IDocument dataLayerDocument = null, IFolder dataLayerFolder = null, bool commitDataLayerDocumentOrFolder = true, bool preserveDataLayerLock = false)
        {
            Logger.MethodLogger ml = Logger.IsInformation()
                ? Logger.LogInfoBegin("DocumentServices.UpdateFieldValidationData" +
                                      "[" + info.BatchId + "] " +
                                      "docId=" + docId + " : folderId=" + parentFolderId +
                                      " : num docFieldValidationDataItems=" + ((docFieldData != null) && (docFieldData.FieldValidationDataItems != null) ? docFieldData.FieldValidationDataItems.Count().ToString() : "NULL") +
                                      " docFieldValidationResults=" + ((docFieldData != null) && (docFieldData.ValidationResults != null) ? "NOT NULL" : "NULL") +
                                      " : num folderFieldValidationDataItems=" + ((folderFieldData != null) && (folderFieldData.FieldValidationDataItems != null) ? folderFieldData.FieldValidationDataItems.Count().ToString() : "NULL") +
                                      " folderFieldValidationResults=" + ((folderFieldData != null) && (folderFieldData.ValidationResults != null) ? "NOT NULL" : "NULL"))
                : null;

            //if we are in direct mode we don't need a folder at all
            if (string.IsNullOrEmpty(parentFolderId) && string.IsNullOrEmpty(docId) && dataLayerDocument == null && dataLayerFolder == null)
            {
                // At least one way to reach an entity is required: a document id, a folder id, or
                // a supplied data-layer object.
                throw new ArgumentNullException("docId, parentFolderId, dataLayerDocument, dataLayerFolder");
            }

            // Without a folder id the document path runs alone, so folderFieldData is ignored in
            // that case.
            if (string.IsNullOrEmpty(parentFolderId))
            {
                UpdateFieldValidationData(info, docId, false, docFieldData, dataLayerDocument, null, commitDataLayerDocumentOrFolder, preserveDataLayerLock);
                return;
            }

            IFolder dlBaseFolder = null;
            // Session data is resolved only on the folder path, because the document-only path
            // above resolves its own.
            var sessionData = SessionDataManager.GetSessionData(info);

            // Restricts the folder load to the named document when a document id is given;
            // otherwise an empty list is passed.
            var requiredDocIds = string.IsNullOrEmpty(docId) ? Utils.EMPTY_STRING_LIST : new List<string> { docId };
            // A supplied document's parent folder takes precedence over a supplied folder; the
            // folder is loaded only when neither gives one.
            var dlFolder = dataLayerDocument == null ? dataLayerFolder : dataLayerDocument.ParentFolder;
            if(dlFolder == null)
            {
                // The folder is loaded with a write lock that detaches documents, and dlBaseFolder
                // is filled from the load.
                dlFolder = DataLayerManager.GetSessionFolder(sessionData, parentFolderId, out dlBaseFolder, FolderLockType.WriteLockDetachDocs, requiredDocIds);
            }
            else if (!IsAtomicOperation(sessionData.BatchId))
            {
                // For supplied objects outside an atomic operation, the base is the root folder,
                // or the folder itself when it has no root.
                dlBaseFolder = dlFolder.RootFolder ?? dlFolder;
            }

            // The folder's data is written first with commit set to false, so nothing reaches the
            // repository before the single save below.
            UpdateFieldValidationData(sessionData, true, dlBaseFolder, dlFolder, null, dlFolder.Fields, folderFieldData, false, preserveDataLayerLock, false);

            IDocument dlDoc = null;
            // The document step runs when either a document id or a document object is given.
            if (!string.IsNullOrEmpty(docId) || dataLayerDocument != null)
            {
                //Always find/match with the explicit id when possible
                dlDoc = dataLayerDocument ?? dlFolder.FindDocument(docId);

                // Both a supplied document and a FindDocument match on docId are accepted; neither
                // yielding a document is reported as an argument error on docId.
                if (dlDoc == null)
                {
                    throw new ArgumentException("Document Id '" + docId + "' does not belong to folder '" + parentFolderId + '\'', "docId");
                }

                // The document's data is written against the same base folder, again without
                // committing.
                UpdateFieldValidationData(sessionData, false, dlBaseFolder, null, dlDoc, dlDoc.Fields, docFieldData, false, preserveDataLayerLock, false);
            }

            // One save covers both folder and document changes. The repository commit happens only
            // in an atomic operation with the commit flag set.
            DataLayerManager.SaveSession(sessionData, dlFolder, null, null, null,
                IsAtomicOperation(sessionData.BatchId) && commitDataLayerDocumentOrFolder,
                false,
                true,
                preserveDataLayerLock
                );

            Logger.LogEnd(ml);
        }

        /// <summary>
        /// Loads the document, lets the handler compute validation data from it and, when the
        /// handler returns data, writes that data back to the same document object. The handler's
        /// result, null or not, is returned to the caller.
        /// </summary>
        public FieldValidationData UpdateFieldValidationDataWithPostValidationChanges(CommonInfo info, string docId, UpdateFieldValidationHandler updateFieldValidationData)
        {
            IFolder dlBase;
            var sessionData = SessionDataManager.GetSessionData(info);
            // The document is loaded directly instead of through GetSessionFieldsAndParent, and
            // the loaded object is then reused for the write-back.
            var dlDoc = DataLayerManager.GetSessionDocument(sessionData, docId, out dlBase, false, false, null);
            var fieldValidationData = updateFieldValidationData(dlDoc);
            // A null result from the handler means no update, so nothing is written or committed.
            if (fieldValidationData != null)
            {
                // Passing dlDoc skips a second load, and the default commit flag of true applies.
                UpdateFieldValidationData(info, docId, false, fieldValidationData, dlDoc, null);
            }

            return fieldValidationData;
        }

        /// <summary>
        /// Writes validation data to one document or folder, reusing supplied data-layer objects
        /// when given and loading the entity otherwise.
        /// </summary>
        private void UpdateFieldValidationData(CommonInfo info, string id, bool isFolder, FieldValidationData fieldValidationData,
            IDocument dataLayerDocument = null, IFolder dataLayerFolder = null, bool commitDataLayerDocumentOrFolder = true, bool preserveDataLayerLock = false)
        {
            string debugInfo = PerformanceLogger.GetDebugInfo(isFolder ? EntityOption.Folder : EntityOption.Document, ValidateOption.All, BatchEditOption.None);
            Logger.MethodLogger ml = Logger.IsInformation(debugInfo)
                ? Logger.LogInfoBegin("DocumentServices.UpdateFieldValidationData info[" + info.BatchId + "] " + (isFolder ? "folderId=" : "docId=") + id
                    + " : num fieldValidationDataItems=" + fieldValidationData.FieldValidationDataItems.Count()
                    + " : fieldValidationDataItems=" + fieldValidationData.FieldValidationDataItems.Aggregate("", (current, item) => current + "[id: " + item.FieldIdentity.FieldId + ", isValid: " + item.IsValid + "]")
                    + " : fieldValidationResults=" + (fieldValidationData.ValidationResults != null ? "NOT NULL" : "NULL"))
                : null;

            // The id is checked even when a data-layer object is supplied.
            Utils.CheckForNull("id", id);
            
            IFolder dlBaseFolder = null;
            IFolder dlFolder = dataLayerFolder;
            IDocument dlDoc = dataLayerDocument;

            // The session is resolved from info here, independent of any supplied objects.
            var sessionData = SessionDataManager.GetSessionData(info);

            //6.4 SR2883 Revert to the behaviour of the old Release 6 copy of DocumentServices

            if ((isFolder && dataLayerFolder == null) || (!isFolder && dataLayerDocument == null))
            {
                //We don't have datalayer objects already, so fetch them from the datalayer folder/document
                GetSessionFieldsAndParent(sessionData, id, isFolder, out dlFolder, out dlBaseFolder, out dlDoc);
            }
            else
            {
                // With supplied objects, a base folder is derived only for multi-document sessions
                // outside atomic operations; otherwise dlBaseFolder stays null.
                if (!sessionData.IsSingleDocument && !IsAtomicOperation(sessionData.BatchId))
                {
                    //1.10 SR2883 copied from 1.3
                    dlBaseFolder = isFolder ? 
                        dlFolder.RootFolder ?? dlFolder :
                        dlDoc.RootFolder;
                }
            }

            // Fields come from the folder for folder updates and from the document otherwise,
            // whether supplied or loaded.
            var fields = isFolder ? dlFolder.Fields : dlDoc.Fields;
            // skipValidationResultsUpdate is set to true on this path, unlike the combined
            // folder-and-document update, which passes false.
            UpdateFieldValidationData(sessionData, isFolder, dlBaseFolder, dlFolder, dlDoc, fields, fieldValidationData, skipValidationResultsUpdate: true, commitDataLayerDocumentOrFolder: commitDataLayerDocumentOrFolder, preserveDataLayerLock: preserveDataLayerLock);

            Logger.LogEnd(ml, debugInfo);
        }

        #endregion
    }
}
